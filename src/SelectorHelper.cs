/*
 * Pushes scale, colour, texture and spin settings onto the object's child renderers, projectors,
 * the Quad and Quad2 children and a particle system child. Update applies them on the first frame
 * and again whenever any public field differs from the snapshot saved at the last apply, so edits
 * at runtime show on the next frame. ApplySettings ends by saving that snapshot, which keeps it
 * from running every frame. Spinning is handed to a SelectorBase on Quad2.
 */
using System;
using UnityEngine;

[System.Serializable]
 public class SelectorHelper : MonoBehaviour
 {
 	public float Scale;
 	public bool Rotate;
 	public float DegreesPerSecond;
 	public Texture2D Texture;
 	public Color Color;
	/// <summary>
	/// The fields from here to _instanceColor are the snapshot from the last apply; they are
	/// serialized but hidden.
	/// </summary>
	[SerializeField] [HideInInspector] private float _origScale;
	[SerializeField] [HideInInspector] private bool _origRotate;
	[SerializeField] [HideInInspector] private float _origDegreesPerSecond;
	[SerializeField] [HideInInspector] private Texture2D _origTexture;
	[SerializeField] [HideInInspector] private Color _origColor;
	[SerializeField] [HideInInspector] private Color _instanceColor;
	public Color InstanceColor = Color.white;

	/// <summary>
	/// Not serialized, so every loaded instance applies its settings once on its first Update.
	/// </summary>
	private bool _initialized;

	public void Reset()
	{
		Scale = 1.0f;
		Rotate = true;
		DegreesPerSecond = 15;


	}
	// Use this for initialization
	public void Start()
	{
	}

	// Update is called once per frame
	public void Update()
	{
	    if (!_initialized || SettingsHaveChanged())
        {
            ApplySettings();
        }
	}

    public void ApplySettings()
    {
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        foreach (var mr in renderers)
        {
            // Using material rather than sharedMaterial gives each renderer its own material copy,
            // so other objects are not recoloured.
            mr.material.SetColor("_Color", Color);
            mr.material.SetTexture("_MainTex", Texture);
        }

        Transform quad = transform.FindChild("Quad");
        if (quad != null)
        {
            quad.localScale = new Vector3(Scale, Scale, Scale);
        }

        Transform quad2 = transform.FindChild("Quad2");
        if (quad2 != null)
        {
            Vector3 baseScale = Vector3.one;
            SelectorBase selBase = quad2.GetComponent<SelectorBase>();
            if (selBase != null)
            {
                baseScale = selBase.BaseScale;
                // The base does the spinning, as this helper's switch and speed say.
                selBase.Rotate = Rotate;
                selBase.RotateDegreesPerSecond = DegreesPerSecond;
            }
            // Combines this helper's Scale with the base's own scale, e.g. Scale 2 with BaseScale
            // (1, 0.5, 1) gives (2, 1, 2).
            quad2.localScale = new Vector3(Scale * baseScale.x, Scale * baseScale.y, Scale * baseScale.z);
        }

        Projector[] projectors = gameObject.GetComponentsInChildren<Projector>();
        foreach (Projector p in projectors)
        {
            p.material.SetColor("_Color", Color);
            p.material.SetTexture("_ShadowTex", Texture);
            p.orthographicSize = Scale;
        }

        Transform particles = transform.FindChild("Particle System");
        if (particles != null)
        {
            // This tint goes on the shared material, so it reaches every renderer that uses the
            // same material.
            particles.GetComponent<Renderer>().sharedMaterial.SetColor("_TintColor", Color);
            ParticleSystem system = particles.GetComponent<ParticleSystem>();
            // Start size is three times Scale, e.g. Scale 1.5 gives particles of size 4.5.
            system.startSize = 3f * Scale;
            particles.GetComponent<ParticleSystem>().startColor = InstanceColor;
        }

        _initialized = true;
        SaveOriginalSettings();
    }

    private bool SettingsHaveChanged()
    {
        // Floats are compared with a 0.001 tolerance so tiny drift does not trigger a reapply; the
        // other fields are compared exactly.
        return (Math.Abs(_origScale - Scale) > 0.001f ||
                _origRotate != Rotate ||
                Math.Abs(_origDegreesPerSecond - DegreesPerSecond) > 0.001f ||
                _origTexture != Texture ||
                _origColor != Color ||
                _instanceColor != InstanceColor);
    }

	private void SaveOriginalSettings()
	{
		_origScale = Scale;
		_origRotate = Rotate;
		_origDegreesPerSecond = DegreesPerSecond;
		_origTexture = Texture;
		_origColor = Color;
		_instanceColor = InstanceColor;
	}
}
