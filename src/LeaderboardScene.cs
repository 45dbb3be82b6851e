/*
 * Scene type with no members of its own; its behaviour comes from SceneBase.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.Api.Requests;

public class LeaderboardScene : SceneBase 
{
}
