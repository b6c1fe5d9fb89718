/*
 * On Android, calls the current activity's Unity_openPhoto with no arguments. The notification
 * body is ignored and other platforms do nothing.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using GameHall;

namespace GameHall
{
    public class OpenPhotoCmd : SimpleCommand
    {
        public OpenPhotoCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("Unity_openPhoto");
            }
        }
    }
}
