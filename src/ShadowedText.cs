/*
 * Keeps a TextMesh and a child "Shadow" copy of it showing the Text field, with the copy offset by
 * shadowOffset and tinted shadowColor, in edit mode as well as play mode. Start finds or builds
 * the shadow once. Update pushes Text into both meshes whenever it differs from the main mesh or
 * forceUpdate is set. forceUpdate also rebuilds the shadow first and is then cleared.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShadowedText : MonoBehaviour
{
	public string Text = string.Empty;
	
	public Vector3 shadowOffset = new Vector3(0.01f, -0.01f, 0.01f);
	public Color shadowColor = new Color(0, 0, 0, 0.5f);
	public TextMesh mainText;
	public TextMesh shadowText;
	public bool forceUpdate;
	public bool copyFontMaterial;

	private bool _inited;
	private float timeDelta;
	
	void Awake()
	{
	}
	
	void CreateShadow()
	{
		// The old shadow is destroyed before cloning, so the clone of the main text does not carry
		// it along as a child.
		if (shadowText != null)
		{
			shadowText.gameObject.name = "DeletedShadowText - " + shadowText.gameObject.name;
			shadowText.transform.parent = null;
			DestroyImmediate(shadowText.gameObject);
		}
		
		// The script is disabled during Instantiate so the clone's copy starts disabled. Its
		// Start, which would build a shadow of its own, therefore never runs before the copy is
		// destroyed.
		ShadowedText script = mainText.GetComponent<ShadowedText>();
		script.enabled = false;
		GameObject shadow = Instantiate(mainText.gameObject);
		script.enabled = true;
		
		script = shadow.GetComponent<ShadowedText>();
		if (script != null)
		{
			DestroyImmediate(script);
		}
		
		shadowText = shadow.GetComponent<TextMesh>();
		shadowText.name = "Shadow";
		if (shadowText.font != null) shadowText.GetComponent<Renderer>().material = shadowText.font.material;
		shadowText.transform.parent = mainText.transform;
		shadowText.transform.localPosition = shadowOffset;
		shadowText.transform.localScale = Vector3.one;
		shadowText.color = shadowColor;
	}
	
	void Start()
	{
		Initialize();
	}
	
	void Initialize()
	{
		if (_inited)
			return;
		
		_inited = true;
		
		mainText = gameObject.GetComponent<TextMesh>();
		
		if (mainText == null)
		{
			mainText = gameObject.AddComponent<TextMesh>();
		}
		
		// The renderer's material is taken from the font; a text mesh added here has no font yet.
		if (mainText.font != null) mainText.GetComponent<Renderer>().material = mainText.font.material;
		Transform shadow = transform.FindChild("Shadow");
		
		if (shadow == null)
		{
			CreateShadow();
		}
		else
		{
			shadowText = shadow.gameObject.GetComponent<TextMesh>();
		
			if (shadowText == null)
			{
				CreateShadow();
			}
		}
	}
	
	void Update()
	{
		timeDelta += Time.deltaTime;
		// Text is the source of truth: edits made straight to the TextMesh are overwritten on the
		// next frame.
		if (forceUpdate || Text != mainText.text)
		{
			timeDelta = 0;
			UpdateShadow();
		}
	}
	
	void UpdateShadow()
	{
		if (mainText == null)
			return;

		if (shadowText == null || forceUpdate)
		{
			CreateShadow();
		}
		
		mainText.text = shadowText.text = Text;
		shadowText.transform.localPosition = shadowOffset;
		shadowText.color = shadowColor;
		forceUpdate = false;
	}
}
