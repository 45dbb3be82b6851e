using UnityEngine;

/// <summary>
/// Short-lived effects shown over the bingo cards.
/// </summary>
public static class BingoVisualEffects
{
    /// <summary>
    /// "+N XP" rising from the daubed cell, then fading away.
    /// </summary>
    public static void ShowXPAwardedEffect(Vector3 position, int xp)
    {
        var effect = new GameObject("XPAwardedEffect");
        var text = new GameObject("Text", typeof(ShadowedText));
        text.transform.SetParent(effect.transform, false);
        effect.AddComponent<FloatingTextUI>().Show(position, string.Format("+{0} XP", xp), 0.5f, 0.5f, 0.5f);
    }
}
