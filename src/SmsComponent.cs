/*
 * Bridges Unity to an Android Java SmsController so the game can send SMS text and report its sent
 * and delivered status back through UnityEvents bound in the Inspector. Awake builds the Java
 * controller from the current activity, registers this GameObject's name and two callback method
 * names with it, and sets its mode. SendMessgeToEtecsa then picks an entry from messageList,
 * appends player data from GetData and hands both to sendSmsMessage. The Java side answers by
 * calling sentNotification and deliveredNotification with a numeric string, which is parsed and
 * forwarded as a MessageStatus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so the event shows in the Inspector and listeners that take a MessageStatus can be
/// bound there.
/// </summary>
[System.Serializable]
public class EventReceived : UnityEngine.Events.UnityEvent<MessageStatus> { }

public class SmsComponent : MonoBehaviour
{

    public enum Mode
    {
        DEVELOPMENT,
        RELEASE
    } 
    /// <summary>
    /// Read only in Awake to choose setDevMode or setRelMode, so changing it after Awake does not
    /// reach the Java controller.
    /// </summary>
    public Mode appMode = Mode.RELEASE;

	public bool showLogs = true;

	public EventReceived sent_Notification;

	public EventReceived delivered_Notification;

	public string LastMessageSent;

	public string LastNumberCalled;

    public List<TextMessage> messageList;

    private AndroidJavaObject _ActivityContext;

	private AndroidJavaClass _SmsControllerClass;

	private AndroidJavaObject _SmsControllerObject;



	/// <summary>
	/// Builds a slash-separated payload that starts with a space, so it can be appended straight
	/// after a message body. With nick "abc", hero 2, level 5, worlds whose indexWord values are 1
	/// and 3, and a TipoCompra whose value is 4, the result is " abc/2/5/3/4". The world part is
	/// the largest indexWord, or 0 when worlds is empty.
	/// </summary>
	public string GetData(TipoCompra tipoCompra)
	{
		int idHero = DataStore1.dataUser.GetHeroSelect().index_hero;
		var ultimoMundoGanado = 0;
		foreach (var mundo in DataStore1.dataUser.dataAdventure.worlds)
			if (ultimoMundoGanado < mundo.indexWord) ultimoMundoGanado = mundo.indexWord;

		string data = " " + DataStore1.dataUser.nick + "/" + idHero + "/"	+ DataStore1.dataUser.UserLevel + "/" + ultimoMundoGanado + "/" + (int)tipoCompra;

		return data;
	}
  
    public void Awake()
	{
		// Everything that needs Java runs only on Android; on other platforms only the listener
		// checks at the end run.
		if (Application.platform == RuntimePlatform.Android)
		{
			using (var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				_ActivityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
			}
			_SmsControllerObject = new AndroidJavaObject("cu.uci.vertex.smscomponent.SmsController", _ActivityContext);

			if (_SmsControllerObject != null)
			{
				if (showLogs)
					Debug.Log("SmsController instance created.");
			}
			else
			{
				if(showLogs)
					Debug.Log("Cannot create SmsController instance.");
				// Returning here also skips listener registration, the mode call and the
				// persistent-listener checks.
				return;
			}

			// The Java side receives this GameObject's current name here, and the mode is set only
			// after both listeners are registered.
			registerSentNotificationListener(_SmsControllerObject);

			registerDeliveredNotificationListener(_SmsControllerObject);

			if (appMode == Mode.DEVELOPMENT)
				_SmsControllerObject.Call("setDevMode");
			else
				_SmsControllerObject.Call("setRelMode");
			
		}

		// Only persistent listeners, the ones set in the Inspector, are counted; listeners added
		// from code with AddListener do not satisfy this check.
		if (sent_Notification.GetPersistentEventCount() == 0)
			Debug.LogError("No event atached to 'Sent Notification Event'. Unable to recive event notificacion from Android OS.");

		if (delivered_Notification.GetPersistentEventCount() == 0)
			Debug.LogError("No event atached to 'Delivered Notification Event'. Unable to recive event notificacion from Android OS.");
	}

    public void SendMessgeToEtecsa(int posTextMessage,TipoCompra tipoCompra = TipoCompra.None)
    {
        // Negative or out-of-range indices are only logged and nothing is sent.
        if(posTextMessage >= 0 && messageList.Count > posTextMessage)
        {
			string msg = messageList[posTextMessage].Message + GetData(tipoCompra);
			if (showLogs)
                Debug.Log("Send to : [" + msg + "]");
			sendSmsMessage(msg, messageList[posTextMessage].Phone);
        }else
        {
            if (showLogs)
                Debug.Log("PosTextMessage not finded");
        }
    }
	/// <summary>
	/// Android toast for debugging, only available while the SmsController instance exists
	/// so use this only for development
	/// </summary>
	/// <param name="message">Message to debug</param>
	public void DebugToast(string message)
	{
		if (_SmsControllerObject == null)
		{
			if (showLogs)
				Debug.Log("Error cannot debug toast message. No instance of SmsController class avaliable.");
			return;
		}

		/// it's necesary run this on the android UI thread 
		_SmsControllerObject.Call("runOnUiThread",
			new AndroidJavaRunnable(() =>
			{
				_SmsControllerObject.Call("debugToast", message);
			}));
	}

	/// <summary>
	/// Send SMS message to the given number
	/// </summary>
	/// <param name="message">SMS message</param>
	public bool sendSmsMessage(string message, string number)
	{
		// Stored before any platform or controller check, so GetDataPasarela reports this attempt
		// even when nothing is sent.
		LastMessageSent = message;
		LastNumberCalled = number;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (_SmsControllerObject == null)
            {
                if (showLogs)
                    Debug.Log("Error cannot send the message. No instance of SmsController class avaliable.");
                return false;
            }

            // The Java method reports whether it sent the message; a false result is logged as a
            // possible mode problem.
            bool result = _SmsControllerObject.Call<bool>("sendSMS", new object[] { message, number });
            if (result)
            {
                if (showLogs)
                    Debug.Log("Message sent.");
                return true;
            }
            else
            {
                if (showLogs)
                    Debug.Log("Message not sent. Check if the Mode is in " + Mode.RELEASE.ToString() + ".");
                return false;
            }
        }

        // Off Android no SMS is sent: both events fire at once with RESULT_ERROR_NO_SERVICE, and
        // the method still returns true.
        sent_Notification.Invoke(MessageStatus.RESULT_ERROR_NO_SERVICE);
        delivered_Notification.Invoke(MessageStatus.RESULT_ERROR_NO_SERVICE);
        if (showLogs)
            Debug.Log("Delivered Notification raise: " + MessageStatus.RESULT_ERROR_NO_SERVICE.ToString());
        return true;
    }

	/// <summary>
	/// This get the class instance to propertly set  the callback listner
	/// </summary>
	/// <param name="_Instance">Instance of java lass SmsController</param>
	private void registerSentNotificationListener(AndroidJavaObject _Instance)
	{
		if (showLogs)
			Debug.Log("Register Sent Notification Listener");

		// The second string must match the name of the public sentNotification method below that
		// receives the callback.
		_Instance.Call("registerSentNotificationListener", new object[] {this.gameObject.name,"sentNotification" });
	}

	/// <summary>
	/// This get the class instance to propertly set the callback listner
	/// </summary>
	/// <param name="_Instance">Instance of java lass SmsController</param>	
	private void registerDeliveredNotificationListener(AndroidJavaObject _Instance)
	{
		if (showLogs)
            Debug.Log("Register Delivered Notification Listener");

            // Same pairing as for sent notifications, naming deliveredNotification as the
            // receiving method.
            _Instance.Call("registerDeliveredNotificationListener", new object[] {this.gameObject.name,"deliveredNotification" });
	}

	/// <summary>
	/// Callback received from android class SmsController.
	/// </summary>
	/// <param name="message"></param>
	public void deliveredNotification(string message)
	{
		if (showLogs)
			Debug.Log("Delivered message recived from javaClass: " + message);

		int status = 0;
		// When parsing fails the error is logged but status stays 0, and that 0 is still cast and
		// forwarded to listeners.
		if (!int.TryParse(message, out status))
			Debug.LogError("Message cannot be cast to int value");

		// The integer is cast without a range check, so any number from Java becomes a
		// MessageStatus value even if no named member matches it.
		MessageStatus status_s = (MessageStatus)status;

		delivered_Notification.Invoke(status_s);
	}

	/// <summary>
	/// Callback received from android class SmsController.
	/// </summary>
	/// <param name="message"></param>
	public void sentNotification(string message)
	{
		if (showLogs)
			Debug.Log("Sent message recived from javaClass: " + message);

		int status = 0;
		// As in deliveredNotification, an unparsable string is forwarded as status 0.
		if (!int.TryParse(message, out status))
			Debug.LogError("Message cannot be cast to int value");

		MessageStatus status_s = (MessageStatus)status;

		sent_Notification.Invoke(status_s);
	}

    /// <summary>
    /// Joins the last number and message with a pipe; after sending "hi" to "555" it returns
    /// "555|hi".
    /// </summary>
    public string GetDataPasarela()
    {
        string msg = LastNumberCalled + "|" + LastMessageSent;
        return msg;
    }

    /// <summary>
    /// One configurable SMS entry; Phone and Message are used when sending, and Name is not read in
    /// this class.
    /// </summary>
    [System.Serializable]
    public struct TextMessage
    {
        public string Name;
        public string Phone;
        public string Message;
    }

}
