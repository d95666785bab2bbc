/*
 * Turns the MessageStatus values raised by the SMS component's events into on-screen text. Both
 * handlers take a single MessageStatus, matching the EventReceived event type, so they can be
 * bound as listeners in the Inspector. Each writes only to its own Text field and skips the write
 * when that field is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class sms : MonoBehaviour
{

    public Text textSentNotification;
    public Text textDeliveredStatus;
    public void SentNotification(MessageStatus sentStatus)
    {
        // Statuses not listed here leave the label unchanged; only RESULT_OK also writes a line to
        // the console.
        switch (sentStatus)
        {
            case MessageStatus.RESULT_OK:
                Debug.Log("The message has been sent.");
                if (textSentNotification!=null)
                {
                    textSentNotification.text = "The message has been sent.";

                }
                break;
            case MessageStatus.RESULT_ERROR_GENERIC_FAILURE:
                if (textSentNotification!=null)
                {
                    textSentNotification.text = "ERROR_GENERIC_FAILURE";
                }
                break;
            case MessageStatus.RESULT_ERROR_NO_SERVICE:
                if (textSentNotification!=null)
                {
                    textSentNotification.text= "ERROR_NO_SERVICE";
                }
                break;
            case MessageStatus.RESULT_ERROR_NULL_PDU:
                if (textSentNotification != null)
                {
                    textSentNotification.text = "ERROR_NULL_PDU";
                }
                break;
            case MessageStatus.RESULT_ERROR_RADIO_OFF:
                if (textSentNotification != null)
                {
                    textSentNotification.text = "ERROR_RADIO_OFF";
                }
                break;
            case MessageStatus.RESULT_USER_CANCELLED:
                if (textSentNotification != null)
                {
                    textSentNotification.text = "USER_CANCELLED";
                }
                break;
        }
    }

    public void Delivereds_notification(MessageStatus deliveredStatus)
    {
        // Only RESULT_OK and RESULT_USER_CANCELLED are handled; every other delivery status,
        // including the RESULT_ERROR_NO_SERVICE raised off Android, leaves the label as it was.
        switch (deliveredStatus)
        {
            case MessageStatus.RESULT_OK:
                Debug.Log("The message has been recived.");
                if (textDeliveredStatus!=null)
                {
                    textDeliveredStatus.text = "The message has been recived.";
                }
                break;
            case MessageStatus.RESULT_USER_CANCELLED:
                Debug.Log("The message has not been recived.");
                if (textDeliveredStatus != null)
                {
                    textDeliveredStatus.text = "The message has not been recived.";
                }
                break;

        }
    }

}
