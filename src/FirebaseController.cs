/*
 * Subscribes to Firebase Cloud Messaging token and message events at Start and, while the stored
 * first-launch flag still reads 0, sends the AppsFlyer first-launch event. Each received
 * registration token goes to WWWController, which creates it on the server until the token-sent
 * flag is set and updates it afterwards. Incoming messages are only logged.
 */
using Firebase.Messaging;
using UnityEngine;

public class FirebaseController : MonoBehaviour
{
    private void Start()
    {
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        // A missing key reads as 0, so a fresh install counts as a first launch.
        bool isFirstLaunch = PlayerPrefs.GetInt(Constants.Bool_IsFirstLaunch, 0) == 0 ? true : false;
        if(isFirstLaunch)
            AppsFlyerController.Instance.SendAppsFlyerEvent(AppsFlyerController.RichEventTypes.FirstLaunch);
    }

    private void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        
        // A missing or 0 flag takes the create path; any other stored value takes the update path.
        bool isSendToken = PlayerPrefs.GetInt(Constants.Bool_IsTokenSended, 0) == 0 ? false : true;
        if(!isSendToken)
        {
            WWWController.Instance.CreateFbTokenOnServer(token.Token);
        }
        else
        {
            WWWController.Instance.UpdateFbTokenOnServer(token.Token);
        }
    }

    private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message from: " + e.Message.From);
    }

}
