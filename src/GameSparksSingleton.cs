using UnityEngine;


/// <summary>
/// Has no members of its own; all behaviour comes from ZALRADEXSingleton.
/// </summary>
public class GameSparksSingleton : ZALRADEXSingleton<GameSparksSingleton> {

}
