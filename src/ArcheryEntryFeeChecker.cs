/*
 * Sets the entry-fee label and ticket icon once at start: free play hides the icon, and otherwise
 * the ticket price is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArcheryEntryFeeChecker : MonoBehaviour {

    public Text EntryFeeText;
    public Image TicketImage;

    void Start()
    {
        if (bowAndArrow.CanPlayFree())
        {
            TicketImage.gameObject.SetActive(false);
            EntryFeeText.text = "Free Play";
            
        }
        else
        {
            TicketImage.gameObject.SetActive(true);
            EntryFeeText.text = "5 tickets for 3 arrows";

        }
	}
}
