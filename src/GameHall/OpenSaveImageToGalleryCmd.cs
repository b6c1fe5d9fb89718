/*
 * Saves an image to the gallery through the Android activity's SaveImageToGallery. A non-empty
 * byte array body is sent as is. A null, empty or non-byte-array body starts a coroutine on Main
 * that first captures the whole screen as a JPEG.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using GameHall;

namespace GameHall
{
    public class OpenSaveImageToGalleryCmd : SimpleCommand
    {
        public OpenSaveImageToGalleryCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            byte[] imageData = notification.Body as byte[];

            if (imageData == null || imageData.Length == 0)
            {
                Main.instance.StartCoroutine(ScreenShortDate());
            }
            else
            {
                GotoSave(imageData);
            }
        }

        System.Collections.IEnumerator ScreenShortDate()
        {
            int width = Screen.width;
            int height = Screen.height;
            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

            // ReadPixels has to run after the frame is rendered, so the capture waits for the end
            // of the frame. The texture is sized to the screen beforehand.
            yield return new WaitForEndOfFrame();

            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();

            byte[] imagedate = tex.EncodeToJPG();
            // Only the encoded bytes are kept, so the texture is destroyed before saving.
            UnityEngine.Object.Destroy(tex);

            GotoSave(imagedate);
        }

        private void GotoSave(byte[] data)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("SaveImageToGallery", data);
            }
        }
    }
}
