/*
 * Wraps the base GameObjectDownloader so each instance it hands out is prepared as UI. Both Get
 * overloads take the base object, move it and every descendant onto layer 5, and assign fonts to
 * its labels before returning it. Fonts come from the shared GameFont instance: labels with no
 * font get either its bitmap title font or its default TrueType font, and labels using some other
 * TrueType font are switched to the bitmap title font.
 */
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// 处理NGUI界面，替换字体。
    /// </summary>
    public class NguiDownloader : GameObjectDownloader
    {
        private float _start;

        public NguiDownloader(DownloadManager.Pipe pipe,
            string sName, string sUrl, int nVersion, ThreadPriority priority,
            System.Action<string> UserPostProcess)
            : base(pipe, sName, sUrl, nVersion, priority, UserPostProcess)
        {
        }

        public override GameObject Get()
        {
            GameObject view = base.Get();
            ResetFont(view);
            return view;
        }
        public override GameObject Get(bool active)
        {
            GameObject view = base.Get(active);
            ResetFont(view);
            return view;
        }

        private void ResetFont(GameObject view)
        {
            // SetLayer only visits children, so the root's layer is set here.
            view.layer = 5;
            SetLayer(view.transform);
            // Passing true includes inactive labels, so hidden parts of the view are fixed too.
            UILabel[] labels = view.GetComponentsInChildren<UILabel>(true);
            foreach (UILabel label in labels)
            {
                //没设置font
                if (label.trueTypeFont == null)
                {
                    if (label.bitmapFont == null)
                    {
                        //以_TF结尾，或者，Tag等于"Font"
                        if (label.name.EndsWith("_TF") || label.tag.Equals("Font"))
                        {
                            label.bitmapFont = GameFont.Instance.titleFont;
                        }
                        else
                        {
                            label.trueTypeFont = GameFont.Instance.font;
                        }
                    }
                }
                else
                {
                    //不是默认字体，且没有位图字体
                    if (!(label.trueTypeFont.name.Equals(GameFont.Instance.font.name)))//not default font
                    {
                        if (label.bitmapFont == null)//no bitmap font
                        {
                            label.trueTypeFont = null;
                            label.bitmapFont = GameFont.Instance.titleFont;
                        }
                    }
                }

            }
        }
        private void SetLayer(Transform root)
        {
            foreach (Transform child in root)
            {
                child.gameObject.layer = 5;
                SetLayer(child);
            }
        }
    }
}
