/*
 * Sends the notification body's text to the Android activity's SendSmsToFriend when the text is
 * not empty. The body must be non-null, because ToString runs before the emptiness check. Other
 * platforms do nothing.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using GameHall;

//Begin sharing text.

namespace GameHall
{
    public class OpenSendSmsToFriends : SimpleCommand
    {
        public OpenSendSmsToFriends()
        {

        }

        public override void Execute(INotification notification)
        {
            string msg = notification.Body.ToString();
            if (!string.IsNullOrEmpty(msg))
            {
                SendSms(msg);
            }
        }

        private void SendSms(string msg)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("SendSmsToFriend", msg);
            }
        }
    }
}
