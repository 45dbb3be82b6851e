/*
 * Puts an app icon sprite onto whichever of two optional targets is assigned: a world-space
 * SpriteRenderer, a UI Image, or both. A resources path is loaded synchronously and applied at
 * once. Any other string is treated as a URL and downloaded in a coroutine, then turned into a
 * sprite sized toward 100x100 before it is applied. A failed download assigns null, which clears
 * both targets.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AppIconLoader : MonoBehaviour
{
    public SpriteRenderer target;
    public Image targetImage;

    public void LoadAppIcon(string url, bool fromResourcesFolder)
    {
        if (fromResourcesFolder)
        {
            // Resources.Load returns null when nothing exists at the path, so a wrong icon name
            // clears the targets instead of failing.
            var sprite = Resources.Load<Sprite>(url);

            if (target != null)
            {
                target.sprite = sprite;
            }

            if (targetImage != null)
            {
                targetImage.sprite = sprite;
            }
        }
        else
        {
            StartCoroutine(LoadThumbnailCoro(target, url));
        }
    }

    private IEnumerator LoadThumbnailCoro(SpriteRenderer target, string url)
    {
        if (target == null && targetImage == null)
        {
            yield return null;
            yield break;
        }

        WWW www = new WWW(url);
        yield return www;

        Sprite sprite = null;

        if (string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            sprite = CreateSpriteFromTexture2D(www.texture, new Vector2(100f, 100f));
        }
        else
        {
            sprite = null;
        }
        www.Dispose();

        if (target != null)
        {
            this.target.sprite = sprite;
        }

        if (targetImage != null)
        {
            targetImage.sprite = sprite;
        }
    } 

    private Sprite CreateSpriteFromTexture2D(Texture2D texture, Vector2 desiredSize)
    {
        if (texture == null)
        {
            return null;
        }

        // Mathf.Min fits the whole texture inside the desired box. For example, a 300x300 texture
        // with a 100x100 box gives modifier 0.333 and pixelsPerUnit 300, so the sprite spans one
        // world unit, the same as 100 pixels at the default 100 pixels per unit.
        float modifier = Mathf.Min(desiredSize.x / texture.width, desiredSize.y / texture.height);
        float pixelsPerUnit = 100f / modifier;

        return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), pixelsPerUnit);
    }
}
