/*
 * Expands or collapses a HUD: the open and close buttons swap visibility, and every object in
 * elements is shown or hidden with them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBingoGameHUD : MonoBehaviour 
{
	public Button openButton;
	public Button closeButton;

	public GameObject[] elements;

	public void OnOpenButtonClicked()
	{
		this.closeButton.gameObject.SetActive(true);
		this.openButton.gameObject.SetActive(false);
		
		for (int i = 0; i < elements.Length; i++)
		{
			elements[i].SetActive(true);
		}
	}

	public void OnCloseButtonClicked()
	{
		this.closeButton.gameObject.SetActive(false);
		this.openButton.gameObject.SetActive(true);
		
		for (int i = 0; i < elements.Length; i++)
		{
			elements[i].SetActive(false);
		}
	}
}
