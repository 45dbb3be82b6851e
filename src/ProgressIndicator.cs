/*
 * Shows one shared busy indicator with a message. The static Show finds or creates an instance,
 * caches it in myInstance, and either fades a canvas group in or simply activates the object; Hide
 * fades out or deactivates that cached instance. Fades run as coroutines that change alpha by 0.05
 * each frame, and the ring animator only plays once a fade-in completes.
 */
using System.Collections;
using UnityEngine;

public class ProgressIndicator : MonoBehaviour
{
	public Transform rotatingIcon;
	public Transform rotatingIconShadow;
	public ShadowedText text;

    public CanvasGroup thisCanvasGroup;
    public UnityEngine.UI.Text uguiText;
    public Animator ringAnimator;

	public bool Enabled = true;
    public bool useUGUI = true;
	public bool testShow;
	public bool testHide;

	public static ProgressIndicator myInstance;
	
	public float rotationSpeed = - 20;

    public void Awake()
    {
        if(ringAnimator != null)
        {
            // A disabled animator stands still until the fade-in plays the ring again.
            ringAnimator.enabled = false;
        }
    }

	public static void Show(string text)
	{
		var instance = ProgressIndicator.myInstance;
		
		if (instance == null)
		{
            // Lookup order is the cached instance, then any loaded one, then a new copy of the
            // prefab that survives scene loads and sits 5 units along -z.
            instance = GameObject.FindObjectOfType<ProgressIndicator>();

            if(instance == null)
            {
			    var gameObj = Instantiate(Resources.Load("ProgressIndicatorPrefab")) as GameObject;
			    instance = gameObj.GetComponent<ProgressIndicator>();
                gameObj.transform.position = Vector3.back * 5;

                DontDestroyOnLoad(gameObj);
            }
            
            ProgressIndicator.myInstance = instance;
        }
		
		if (instance != null)
		{
			instance.SetText(text);
            
            if(instance.useUGUI)
            {
                instance.BeginFadeIn();
            }
            else
            {
                instance.gameObject.SetActive(true);
            }
		}
	}
	
	public static void Hide()
	{
		// Only the cached instance is hidden, so Hide before any Show does nothing.
		if(ProgressIndicator.myInstance != null)
        {       
            if(myInstance.useUGUI)
            {
                ProgressIndicator.myInstance.BeginFadeOut(true);
            }
            else
            {
			    ProgressIndicator.myInstance.gameObject.SetActive(false);
            }
		}
    }
	
	private void Update()
	{
		// Inspector test toggles; each resets itself after firing once.
		if(testShow)
		{
			testShow = false;
			ProgressIndicator.Show("Test...");
		}
		if(testHide)
		{
			testHide = false;
            ProgressIndicator.Hide();
		}
		
		if(rotatingIcon != null)
		{
			// Icon and shadow turn by the same angle each frame, rotationSpeed degrees per second,
			// so they stay aligned.
			rotatingIcon.transform.Rotate(Vector3.forward * this.rotationSpeed * UnityEngine.Time.deltaTime);
		}
		
		if(rotatingIconShadow != null)
		{
			rotatingIconShadow.transform.Rotate(Vector3.forward * this.rotationSpeed * UnityEngine.Time.deltaTime);
		}
	}

	public void SetText(string text)
	{
		// Either text target may be unassigned; each assigned one receives the message.
		if(this.text != null)
		{
			this.text.Text = text;
		}

        if (uguiText != null)
        {
            uguiText.text = text;
        }
	}

    public void BeginFadeIn()
    {
        // A fade still running stops, so the two do not fight over the alpha.
        StopAllCoroutines();
        StartCoroutine(FadeIn());
    }

    public void BeginFadeOut(bool disableWhenDone)
    {
        StopAllCoroutines();
        StartCoroutine(FadeOut(disableWhenDone));
    }

    IEnumerator FadeIn()
    {
        thisCanvasGroup.alpha = 0;
        thisCanvasGroup.gameObject.SetActive(true);

        var opacity = 0f;

        // Alpha climbs from 0 by 0.05 per frame, about twenty frames, before the ring starts.
        while(opacity <= 1f)
        {
            yield return new WaitForEndOfFrame();
            thisCanvasGroup.alpha = opacity;
            opacity += 0.05f;
        }

        if(ringAnimator != null)
        {
            ringAnimator.enabled = true;
            ringAnimator.Play("ProgressRingStart");
        }
    }

    IEnumerator FadeOut(bool disableWhenDone)
    {
        if(ringAnimator != null)
        {
            ringAnimator.enabled = false;
        }
        // Starting from the current alpha means a fade-out that interrupts a fade-in drops from
        // whatever level it had reached.
        var opacity = thisCanvasGroup.alpha;

        while (opacity >= 0f)
        {
            yield return new WaitForEndOfFrame();
            thisCanvasGroup.alpha = opacity;
            opacity -= 0.05f;
        }

        if(disableWhenDone)
        {
            thisCanvasGroup.gameObject.SetActive(false);
        }
    }
}
