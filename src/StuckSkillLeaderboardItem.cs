/*
 * Leaderboard row with rank, skill and name texts; on each data change it logs the new data, lets
 * the base class handle it, and sets all three texts to "n/a".
 */
using UnityEngine;
using GameSparks.Core;
using ValviTix;

public class StuckSkillLeaderboardItem : ListItem {
	
	public ShadowedText rankText;
	public ShadowedText skillText;
	public ShadowedText nameText;

	override protected void OnDataContextChanged(object oldData, object newData) {
		Debug.Log("StuckSkillLeaderboardItem.OnDataContextChanged new:" + (newData==null?"null":newData.ToString()));
		base.OnDataContextChanged(oldData, newData);

		object item = null;
		if(item ==null) {
			rankText.Text = "n/a";
			skillText.Text = "n/a";
			nameText.Text = "n/a";

		} 
	}

}
