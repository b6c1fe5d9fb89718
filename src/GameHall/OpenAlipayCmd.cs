/*
 * Starts an Alipay payment. A body that is neither empty nor "-" has its first two characters
 * dropped, and the store loading view is requested through "set opensdk loding". On Android the
 * rest of the body goes to Unity_openAlipay.
 */
using System;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using GameHall;

namespace GameHall
{
    public class OpenAlipayCmd : SimpleCommand
    {
        public OpenAlipayCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            string body = notification.Body.ToString();

            if (!string.IsNullOrEmpty(body) && !body.Equals("-"))
            {
                // For example, "1,abc" yields "abc". A body shorter than two characters makes
                // Substring throw.
                string alipayMsg = body.Substring(2);

                // The loading request is sent on every platform, even though only Android makes
                // the Java call.
                SendNotification("set opensdk loding", new StoreLoadingUi(true, "StoreMediatorAlipaysdk", 30));

                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    obj_Activity.Call("Unity_openAlipay", alipayMsg);
                }
            }
        }
    }
}
