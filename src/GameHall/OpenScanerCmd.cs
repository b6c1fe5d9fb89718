/*
 * Opens a scanner on Android when the camera permission is granted. HasCameraPermisson first locks
 * the mask, shows loading and stops input under the "open android scaner" key, and these stay
 * until Close releases them. On the denied path, Close is the alert's callback. OpenScanner stops
 * Main's timeout check before calling the activity.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using GameHall;

namespace GameHall
{
    public class OpenScanerCmd : SimpleCommand
    {
        public OpenScanerCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            if (HasCameraPermisson())
            {
                OpenScanner();
            }
            else
            {
                SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("140020"), TextManager.Instance.GetByID("140019"), TextManager.Instance.GetByID("140021"), () => Close(), false));
            }
        }

        /// <summary>
        /// Runs Close and then, on iOS only, opens the system settings through UTICom.OpenSettings.
        /// </summary>
        private void Settings()
        {
            Close();
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Common.UTICom.OpenSettings();
            }
        }

        private void Close()
        {
            InputMng.instance.Start("open android scaner");
            UIMask.Instance.UnLock("open android scaner");
            UILoading.Instance.Hide("open android scaner");
        }

        /// <summary>
        /// The lock, loading and input stop happen here as side effects of the check. Off Android
        /// the result stays false, so the alert path is taken.
        /// </summary>
        private bool HasCameraPermisson()
        {
            bool r = false;

            UIMask.Instance.Lock("open android scaner", 10);
            UILoading.Instance.Show("open android scaner");

            InputMng.instance.Stop("open android scaner");

            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                r = obj_Activity.Call<bool>("HasCameraPermission");
            }

            return r;
        }

        private void OpenScanner()
        {
            Main.instance.StopTimeOutCheck();
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("UnityonClickOPenScan");
            }
        }
    }
}
