/*
 * Singleton that shows or hides the full profile panel by toggling its root object, and reports
 * visibility from that root's active flag. Hiding also shows the compact user tile again, the
 * reverse of the tile's OpenFullProfileUI.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;



public class GameSparksProfileUI : ZALRADEXSingleton<GameSparksProfileUI> {

    public GameObject _rootUI;

    public bool IsVisible
    {
        get
        {
            if( _rootUI != null )
            {
                return _rootUI.activeSelf;
            }
            return false;
        }
    }

    public void Show()
    {
        if( _rootUI != null )
        {
            _rootUI.SetActive( true );
        }
    }

    public void Hide()
    {
        if( _rootUI != null )
        {
            DisableRoot();
        }
        GameSparksUserTile.SharedInstance.Show();
    }

    void DisableRoot()
    {
        _rootUI.SetActive( false );
    }

}
