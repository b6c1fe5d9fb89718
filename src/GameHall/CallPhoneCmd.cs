/*
 * Passes the phone number in the notification body to the Android activity's Unity_callPhone,
 * which it gets through UnityPlayer.currentActivity. Other platforms do nothing.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using GameHall;

namespace GameHall
{
    public class CallPhoneCmd : SimpleCommand
    {
        public CallPhoneCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            // The body is read with `as`, so a body that is not a string reaches CallServer as
            // null.
            string phone = notification.Body as string;
            CallServer(phone);
        }

        public void CallServer(string phone)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("Unity_callPhone", phone);
            }
        }
    }
}
