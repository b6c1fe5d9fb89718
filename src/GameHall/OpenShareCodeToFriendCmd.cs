/*
 * Works like the circle share but passes type 1 to ShareToWxWithWebPage with the ShareWxData url,
 * title, description and icon bytes. It locks the mask and shows loading under "wechat share"
 * before the Android call, on every platform, and does not release them itself.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using GameHall;

namespace GameHall
{
    public class OpenShareCodeToFriendCmd : SimpleCommand
    {
        public OpenShareCodeToFriendCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            // The explicit cast throws for a body that is not a ShareWxData. A null body gets
            // through and is skipped by the check below.
            ShareWxData shareWxdata = (ShareWxData)notification.Body;

            if (shareWxdata != null )
            {
                UIMask.Instance.Lock("wechat share", 99);
                UILoading.Instance.Show("wechat share");
                GotoShare(shareWxdata.Url, shareWxdata.Title, shareWxdata.Description, 1, shareWxdata.Iconarr );
            }
            
        }    

        private void GotoShare(string url, string title, string des, int type, byte[] arr)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("ShareToWxWithWebPage", url, title, des, type, arr);
            }
        }
    }
}
