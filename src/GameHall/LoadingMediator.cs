/*
 * Keeps the loading view alive between two notifications. "LoadingMediatorshow" builds a new
 * LoadingView object and "LoadingMediatordestroy" destroys it. The view makes its text label as it
 * is created, raises initFinish on its first frame, and keeps the bar value and label text that
 * callers set.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// Shows and removes the loading view.
    /// </summary>
    public class LoadingMediator : Mediator
    {
        public LoadingMediator() : base("LoadingMediator", null)
        {
        }

        /// <summary>
        /// Hides the base property so callers get the view typed. It gives null when nothing is
        /// shown.
        /// </summary>
        public new LoadingView ViewComponent
        {
            get { return base.ViewComponent as LoadingView; }
        }

        public override IList<string> ListNotificationInterests()
        {
            return new List<string> { "LoadingMediatorshow", "LoadingMediatordestroy" };
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case "LoadingMediatorshow":
                    base.ViewComponent = new GameObject("LoadingView").AddComponent<LoadingView>();
                    break;
                case "LoadingMediatordestroy":
                    // A destroy with no view shown only clears the reference.
                    if (ViewComponent != null)
                    {
                        Object.Destroy(ViewComponent.gameObject);
                    }
                    base.ViewComponent = null;
                    break;
            }
        }
    }

    /// <summary>
    /// The loading bar (value 0 to 1) and its text. initFinish is raised on the view's first
    /// frame, once whoever showed it has subscribed.
    /// </summary>
    public class LoadingView : MonoBehaviour
    {
        public event System.Action initFinish;

        public float value;

        private UILabel _label;

        private void Awake()
        {
            // Awake runs inside AddComponent, so the label exists before any SetProgress call can
            // reach it.
            GameObject label = new GameObject("LoadingText");
            label.transform.parent = transform;
            _label = label.AddComponent<UILabel>();
        }

        private void Start()
        {
            // Start runs a frame after AddComponent returns, which gives the caller time to
            // subscribe. A handler added after that frame is never called.
            if (initFinish != null)
            {
                initFinish();
            }
        }

        public void SetProgressValue(float progress)
        {
            SetProgressValue(progress, true);
        }

        /// <summary>
        /// With showText false the text stays as it is (the count of a download queue, say).
        /// </summary>
        public void SetProgressValue(float progress, bool showText)
        {
            value = progress;
            if (showText)
            {
                // The percentage is truncated, not rounded: 0.456 gives (int)45.6 = 45, shown as
                // "45%".
                _label.text = (int)(progress * 100) + "%";
            }
        }

        public void SetProgress(int done, int total)
        {
            // Only the text changes, shown as for example "3/10"; the bar value stays as it is.
            _label.text = done + "/" + total;
        }

        public void Nothing()
        {
            // Clears both the bar and the text; NothingStr clears only the text.
            value = 0;
            _label.text = string.Empty;
        }

        public void NothingStr()
        {
            _label.text = string.Empty;
        }
    }
}
