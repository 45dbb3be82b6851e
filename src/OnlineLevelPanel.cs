/*
 * Lays out a panel of save buttons in a grid and hides it on a tap on its close button or
 * background; InPlayMode is a static flag shared by every panel.
 */
using UnityEngine;
using System.Collections.Generic;
using ValviTix.Services;

public class OnlineLevelPanel : GUIControl
{
	/// <summary>
	/// close button
	/// </summary>
	public Transform closeButton;
	public Transform fullBackground;
	/// <summary>
	/// Game Data
	/// </summary>
	public string gameData;
	public List<Transform> saveButtons = new List<Transform>();

	public static bool InPlayMode = true;

	// Use this for initialization
	void Start () {
		if(saveButtons != null && saveButtons.Count > 0)
		{
			for(int i = 0; i < saveButtons.Count; i++)
			{
				Transform tx = saveButtons[i];
				// Five columns 2.2 apart and rows 1.9 apart: index 7 sits in column 2, row 1, at x
				// 0.0 and y -1.5.
				tx.localPosition = new Vector3(-4.4f + i%5 * (2.2f),0.4f+i/5 * -1.9f,-5);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	protected override bool OnReceiveInput (Transform tx)
	{
		if(tx == closeButton|| tx == fullBackground)
		{
			Hide();
			// Returning true marks the input as handled; any other transform falls through as
			// unhandled.
			return true;
		}
		if(saveButtons.Contains(tx))
		{
		}

		return false;
	}

	public void Show()
	{
		this.gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void SwitchToDesignMode()
	{
		InPlayMode = false;
		UpdateButtonsIcons();
	}

	public void SwitchToPlayMode()
	{
		InPlayMode = true;
		UpdateButtonsIcons();
	}

	public void UpdateButtonsIcons()
	{
		for(int i = 0; i < saveButtons.Count; i++)
		{
		}
	}
	
	private void UpdateButton(Transform txButton, string gameData)
	{
	}
}
