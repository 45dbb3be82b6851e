using UnityEngine;

public class OnScreenBackButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClicked()
    {
        // Goes back through whichever SceneBase is found in the loaded scene; does nothing when
        // none exists.
        SceneBase activeScene = GameObject.FindObjectOfType<SceneBase>();

        if(activeScene != null)
        {
            activeScene.NavigateBack();
        }
    }
}
