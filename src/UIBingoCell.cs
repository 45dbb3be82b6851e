/*
 * Draws one card cell and redraws only when the shared BingoCellData's Version differs from the
 * last drawn one.
 */
using System;
using ValviTix.Bingo.BingoData;
using ValviTix.Bingo;
using UnityEngine;

public class UIBingoCell : MonoBehaviour 
{
	public TextMesh NumberText;
	public SpriteRenderer DaubMark;
	public SpriteRenderer BonusMark;

	float _lastUpdate = -1;
	
	public BingoCellData Data {get; set;}

	public void Init(int column, int row, int number)
	{
		// One local unit per cell, with rows going down: column 2, row 4 sits at (2, -4).
		this.transform.localPosition = new Vector3(column, -row, 0);
		
		Data = new BingoCellData()
		{
			Number = number,
		};
	}

	void Update()
	{
		if (Data != null && Data.Version != _lastUpdate)
			UpdateUI();
	}

	void UpdateUI()
	{
		_lastUpdate = this.Data.Version;		
		
		// Free cells hide the number and both marks; other cells show Number + 1 and a daub mark
		// when daubed by the player.
		if (Data.State.IsFreeCell())
		{
			NumberText.gameObject.SetActive(false);
			DaubMark.gameObject.SetActive(false);
			BonusMark.gameObject.SetActive(false);
		}
		else
		{
			NumberText.text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", Data.Number + 1);
			DaubMark.gameObject.SetActive(Data.State.IsDaubedByPlayer());
		}
	}
}
