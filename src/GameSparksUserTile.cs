/*
 * Singleton compact user tile that toggles its root object; opening the full profile shows the
 * profile UI and hides this tile. _rootUI must be assigned, as neither toggle checks it.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class GameSparksUserTile : ZALRADEXSingleton<GameSparksUserTile>
{
    public GameObject _rootUI;

    public void Show()
    {
        _rootUI.SetActive( true );
    }

    public void Hide()
    {
        _rootUI.SetActive( false );
    }

    public void OpenFullProfileUI()
    {
        GameSparksProfileUI.SharedInstance.Show();
        this.Hide();
    }
}
