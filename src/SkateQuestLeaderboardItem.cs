/*
 * Leaderboard row that fills its rank, score and name texts from a string-keyed dictionary and
 * downloads the player's picture in a coroutine. Each data change stops earlier downloads and
 * starts one for the userPicture URL. The finished texture becomes a sprite fitted to a 150 by 150
 * box. Data that is not such a dictionary shows "n/a" and clears the picture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkateQuestLeaderboardItem : ListItem {
	
	public SpriteRenderer profilePicture;
	public ShadowedText rankText;
	public ShadowedText skillText;
	public ShadowedText nameText;
	public Vector3 profilePictureSize = new Vector3(150, 150);

	override protected void OnDataContextChanged(object oldData, object newData) {
		Debug.Log("SkateQuestLeaderboardItem.OnDataContextChanged new:" + (newData==null?"null":newData.ToString()));
		base.OnDataContextChanged(oldData, newData);
		// A download for the earlier data stops, so its picture does not land on this row.
		StopAllCoroutines();

		IDictionary<string, object> item = newData as IDictionary<string, object>;
		if(item ==null) {
			profilePicture.sprite = null;
			rankText.Text = "n/a";
			skillText.Text = "n/a";
			nameText.Text = "n/a";

		} else {

			string profilePictureUrl = item["userPicture"] as string;
			if(!string.IsNullOrEmpty(profilePictureUrl)) {
				StartCoroutine(LoadThumbnailCoro(profilePicture, profilePictureUrl));
			}
			rankText.Text = item["rank"].ToString();
			skillText.Text = item["score"].ToString();
			nameText.Text = item["userName"] as string;
		}
	}

	IEnumerator LoadThumbnailCoro(SpriteRenderer target, string url) {

		using (var www = new WWW(url)) {
			yield return www;

			// The texture property makes a new texture on each read, so it is read once.
			var texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
			if(texture!=null) {
				Debug.Log("Found thumbnail:"+url);
				target.sprite = CreateSpriteFromTexture2D(texture, new Vector2(150,150));
			} else {
				Debug.Log("Thumbnail not found: " + url);
				target.sprite = null;
			}
		}
	}

	Sprite CreateSpriteFromTexture2D(Texture2D texture, Vector2 desiredSize)
	{
		if(texture == null)
			return null;
		
		// For a 300x200 texture, min(0.5, 0.75) gives 0.5, so pixels per unit is 200 and the
		// sprite is 1.5 by 1 units, the size of 150x100 pixels at 100 per unit.
		float scaleFactor = Mathf.Min(desiredSize.x/texture.width, desiredSize.y/texture.height);
		float pixelsToUnits = 100f/scaleFactor;

		Sprite sprite = Sprite.Create(texture, 
			new Rect(0,0,texture.width, texture.height), 
			new Vector2(0.5f,0.5f), 
			pixelsToUnits);
		return sprite;
	}
}
