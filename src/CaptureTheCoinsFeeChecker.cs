/*
 * Sets the entry-fee label and ticket icon once at start, depending on whether Capture the Coins
 * can be played free.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaptureTheCoinsFeeChecker : MonoBehaviour {

    public Text EntryFeeText;
    public Image TicketImage;

    void Start()
    {
        if (CaptureTheCoinsGameController.CanPlayFree())
        {
            TicketImage.gameObject.SetActive(false);
            EntryFeeText.text = "Free Play";
        }
        else
        {
            TicketImage.gameObject.SetActive(true);
            EntryFeeText.text = "1 ticket for 3 rounds";
            
        }
    }
}
