/*
 * Derives from SceneBase and adds no members of its own.
 */
using UnityEngine;

public class Tutorial : SceneBase {


}
