// Stand-in for the iTween plug-in: moves, scales, fades and colours reach their target values over `time`
// (linearly; a punch comes back to where it started), then `oncomplete` is sent to the target by name.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Scale, Punch, Fade, Color }

    Kind kind;
    Vector3 from, to;
    Color fromColor, toColor;
    bool isLocal;
    float time = 1f, elapsed;
    string oncomplete;
    object oncompleteparams;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return hash;
    }

    static float Number(Hashtable h, string key, float fallback)
    {
        return h.ContainsKey(key) ? System.Convert.ToSingle(h[key]) : fallback;
    }

    static iTween Launch(GameObject target, Kind kind, Hashtable h)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        // Keys that the plug-in also honours, such as delay, easetype, speed and oncompletetarget,
        // are never read here, so every tween starts at once and reports to its own object.
        tween.time = Number(h, "time", 1f);
        tween.isLocal = h.ContainsKey("islocal") && (bool)h["islocal"];
        tween.oncomplete = h["oncomplete"] as string;
        tween.oncompleteparams = h["oncompleteparams"];
        return tween;
    }

    public static void MoveTo(GameObject target, Hashtable h)
    {
        var tween = Launch(target, Kind.Move, h);
        tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
        var to = h.ContainsKey("position") ? (Vector3)h["position"] : tween.from;
        tween.to = new Vector3(Number(h, "x", to.x), Number(h, "y", to.y), Number(h, "z", to.z));
    }

    public static void ScaleTo(GameObject target, Hashtable h)
    {
        var tween = Launch(target, Kind.Scale, h);
        tween.from = target.transform.localScale;
        tween.to = h.ContainsKey("scale") ? (Vector3)h["scale"] : tween.from;
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }

    public static void PunchScale(GameObject target, Hashtable h)
    {
        var tween = Launch(target, Kind.Punch, h);
        tween.from = target.transform.localScale;
        tween.to = tween.from + new Vector3(Number(h, "x", 0), Number(h, "y", 0), Number(h, "z", 0));
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        PunchScale(target, Hash("x", amount.x, "y", amount.y, "z", amount.z, "time", time));
    }

    public static void FadeTo(GameObject target, Hashtable h)
    {
        var tween = Launch(target, Kind.Fade, h);
        tween.from = new Vector3(Alpha(target), 0, 0);
        tween.to = new Vector3(Number(h, "alpha", tween.from.x), 0, 0);
    }

    public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }

    /// <summary>Starts at that alpha and fades back to the current one.</summary>
    public static void FadeFrom(GameObject target, float alpha, float time)
    {
        var current = Alpha(target);
        SetAlpha(target, alpha);
        FadeTo(target, current, time);
    }

    public static void ColorFrom(GameObject target, Color color, float time)
    {
        var tween = Launch(target, Kind.Color, Hash("time", time));
        tween.toColor = CurrentColor(target);
        tween.fromColor = color;
        SetColor(target, color);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time <= 0 ? 1f : Mathf.Clamp01(elapsed / time);
        Apply(t);
        if (t < 1f)
            return;
        Destroy(this);
        if (!string.IsNullOrEmpty(oncomplete))
            gameObject.SendMessage(oncomplete, oncompleteparams, SendMessageOptions.DontRequireReceiver);
    }

    void Apply(float t)
    {
        switch (kind)
        {
            case Kind.Move:
                if (isLocal)
                    transform.localPosition = Vector3.Lerp(from, to, t);
                else
                    transform.position = Vector3.Lerp(from, to, t);
                break;
            case Kind.Scale:
                transform.localScale = Vector3.Lerp(from, to, t);
                break;
            case Kind.Punch:
                // The punch is a single linear rise to its peak at the halfway point and back
                // down, without the plug-in's springy shake.
                transform.localScale = t >= 1f ? from : Vector3.Lerp(from, to, 1f - System.Math.Abs(2f * t - 1f));
                break;
            case Kind.Fade:
                SetAlpha(gameObject, Mathf.Lerp(from.x, to.x, t));
                break;
            case Kind.Color:
                SetColor(gameObject, new Color(Mathf.Lerp(fromColor.r, toColor.r, t), Mathf.Lerp(fromColor.g, toColor.g, t),
                    Mathf.Lerp(fromColor.b, toColor.b, t), Mathf.Lerp(fromColor.a, toColor.a, t)));
                break;
        }
    }

    static Color CurrentColor(GameObject go)
    {
        foreach (var c in go.GetComponentsInChildren<Component>(true))
            switch (c)
            {
                case SpriteRenderer s: return s.color;
                case Renderer r: return r.material.color;
                case TextMesh m: return m.color;
                case UnityEngine.UI.Graphic g: return g.color;
            }
        return Color.white;
    }

    static float Alpha(GameObject go) { return CurrentColor(go).a; }

    static void SetAlpha(GameObject go, float alpha)
    {
        var c = CurrentColor(go);
        SetColor(go, new Color(c.r, c.g, c.b, alpha));
    }

    /// <summary>The colour of every renderer, world text and UI graphic under the object.</summary>
    static void SetColor(GameObject go, Color color)
    {
        foreach (var c in go.GetComponentsInChildren<Component>(true))
            switch (c)
            {
                case SpriteRenderer s: s.color = color; break;
                case Renderer r: r.material.color = color; break;
                case TextMesh m: m.color = color; break;
                case UnityEngine.UI.Graphic g: g.color = color; break;
            }
    }
}
