/*
 * Derives from ZALRADEXSingleton, exposes a public GameSparksSettings field and, in
 * OnStartOverride, adds a DefaultPlatform component to its own GameObject.
 */
using GameSparks;
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using UnityEngine;

public class GameSparksUnity : ZALRADEXSingleton<GameSparksUnity>
{
    public GameSparksSettings settings;
    protected override void OnStartOverride()
    {
        gameObject.AddComponent<DefaultPlatform>();
    }
}
