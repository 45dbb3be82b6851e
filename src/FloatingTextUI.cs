/*
 * Shows a text that rises, fades out and then destroys its own GameObject. Show starts an iTween
 * move, its oncomplete calls StartFadeOut by name, and the fade's oncomplete calls DestroySelf.
 * Awake must run before Show because it finds the ShadowedText.
 */
using UnityEngine;

public class FloatingTextUI : MonoBehaviour {

    public float flyUpDistance;
    public float flyUpDuration;
    public float fadeOutDuration;

    private ShadowedText shadowedText;

    private void Awake()
    {
        this.shadowedText = this.GetComponentInChildren<ShadowedText>();
    }
    
    public void Show(Vector3 position, string text, float upDistance, float upDuration, float fadeDuration)
    {
        this.shadowedText.Text = text;
        this.fadeOutDuration = fadeDuration;
        this.transform.position = position;
        // iTween calls the oncomplete methods by name, so renaming StartFadeOut or DestroySelf
        // breaks the chain.
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(position.x, position.y + upDistance, position.z),
                                              "time", upDuration, "oncomplete", "StartFadeOut"));
    }

    void StartFadeOut()
    {
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", fadeOutDuration, "oncomplete", "DestroySelf"));
    }

    void DestroySelf()
    {
        GameObject.Destroy(gameObject);
    }
}
