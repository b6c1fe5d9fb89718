/*
 * Opens a UPMP payment on Android for a StoreOrder body whose Upmptn is neither empty nor "-". It
 * requests the store loading view through "set opensdk loding" and passes Upmptn with the server
 * mode to Unity_OpenUpmpPay. A body of another type is read as null and ignored.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using GameHall;

namespace GameHall
{
    public class OpenUpmpPayCmd : SimpleCommand
    {
        public OpenUpmpPayCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            StoreOrder storeOrder = notification.Body as StoreOrder;
            // The mode string is the same, "00", on every call.
            string serverMode = "00";
            if (storeOrder !=null)
            {
                if (!string.IsNullOrEmpty(storeOrder.Upmptn) && storeOrder.Upmptn != "-")
                {
                    SendNotification("set opensdk loding", new StoreLoadingUi(true, "StoreMediatorUpmpPaysdk", 30));

                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                        AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                        obj_Activity.Call("Unity_OpenUpmpPay", storeOrder.Upmptn, serverMode);
                    }
                }
            }
        }
    }
}
