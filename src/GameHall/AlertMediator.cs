/*
 * Shows alerts driven by PureMVC notifications. AlertMediator downloads the alert bundle on its
 * load notification; when the bundle arrives, OnLoaded puts an AlertView on the instantiated
 * object and raises loadFinishWithName. A show notification that arrives before that adds an
 * AlertView to Main's deaufltAlert object instead. AlertView builds its labels on the first Show
 * and fills them from an AlertInfo. AlertButton closes the view and then runs its callback.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
    public enum BtnColor
    {
        red,
        green,
    }

    /// <summary>
    /// An alert: title, text and one or two buttons, each with its callback.
    /// </summary>
    public class AlertInfo
    {
        public string title;
        public string text;
        public string[] buttons;
        public Action[] callbacks;
        public BtnColor[] colors;
        public bool showClose;

        /// <summary>
        /// One button, with showClose set to true.
        /// </summary>
        public AlertInfo(string title, string text, string btnText, Action callback)
            : this(title, text, btnText, callback, true)
        {
        }

        public AlertInfo(string title, string text, string btnText, Action callback, bool showClose)
            : this(title, text, btnText, null, callback, null, BtnColor.green, BtnColor.green, showClose)
        {
        }

        /// <summary>
        /// There are always two slots. A null second text hides the second button when the alert is
        /// shown.
        /// </summary>
        public AlertInfo(string title, string text, string btnText1, string btnText2, Action callback1, Action callback2, BtnColor color1, BtnColor color2, bool showClose)
        {
            this.title = title;
            this.text = text;
            buttons = new string[] { btnText1, btnText2 };
            callbacks = new Action[] { callback1, callback2 };
            colors = new BtnColor[] { color1, color2 };
            this.showClose = showClose;
        }
    }

    /// <summary>
    /// Loads the alert view (uilist row "alert") and shows alerts on it; until it is loaded,
    /// Main's default alert is used.
    /// </summary>
    public class AlertMediator : Mediator
    {
        public event Action<string> loadFinishWithName;

        private NguiDownloader _loader;

        public AlertMediator() : base("AlertMediator", null)
        {
        }

        /// <summary>
        /// Hides the base property and gives null while no AlertView has been set.
        /// </summary>
        public new AlertView ViewComponent
        {
            get { return base.ViewComponent as AlertView; }
        }

        public override IList<string> ListNotificationInterests()
        {
            return new List<string> { "AlertMediatorload", "AlertMediatorshow message", "AlertMediatorexitalert" };
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case "AlertMediatorload":
                    UIAsset asset = AssetsManager.Instance.GetUIAsset(UILib.alert);
                    // The loader is kept in a field so OnLoaded can take the instantiated object
                    // from it.
                    _loader = new NguiDownloader(DownloadManager.Pipe.P0, asset.Name, asset.Url, asset.Version, ThreadPriority.Normal, OnLoaded);
                    break;
                case "AlertMediatorshow message":
                    if (ViewComponent == null)
                    {
                        // Used only while no view exists. A bundle that loads later replaces this
                        // default view with its own.
                        base.ViewComponent = Main.instance.deaufltAlert.AddComponent<AlertView>();
                    }
                    ViewComponent.Show(notification.Body as AlertInfo);
                    break;
                case "AlertMediatorexitalert":
                    if (ViewComponent != null)
                    {
                        ViewComponent.Close();
                    }
                    break;
            }
        }

        private void OnLoaded(string name)
        {
            // The view is instantiated inactive, and Show activates it. Unload(false) releases the
            // bundle but keeps the instantiated object.
            base.ViewComponent = _loader.Get(false).AddComponent<AlertView>();
            _loader.Unload(false);
            if (loadFinishWithName != null)
            {
                loadFinishWithName(name);
            }
        }
    }

    public class AlertView : MonoBehaviour
    {
        private UILabel _title;
        private UILabel _text;
        private AlertButton[] _buttons;

        private UILabel Label(string name)
        {
            GameObject label = new GameObject(name);
            label.layer = 5;
            label.transform.parent = transform;
            return label.AddComponent<UILabel>();
        }

        public void Show(AlertInfo info)
        {
            // _title being null marks the first Show; the labels and buttons are built once and
            // reused after that.
            if (_title == null)
            {
                _title = Label("AlertTitle");
                _text = Label("AlertText");
                _buttons = new AlertButton[] { Label("AlertButton1").gameObject.AddComponent<AlertButton>(), Label("AlertButton2").gameObject.AddComponent<AlertButton>() };
            }
            _title.text = info.title;
            _text.text = info.text;
            for (int i = 0; i < _buttons.Length; i++)
            {
                // View and callback are reset on every Show, so a button always runs the callback
                // of the alert shown now. Index i matches the two-slot arrays built by AlertInfo.
                _buttons[i].view = this;
                _buttons[i].callback = info.callbacks[i];
                _buttons[i].GetComponent<UILabel>().text = info.buttons[i];
                // A null button text hides that button.
                _buttons[i].gameObject.SetActive(info.buttons[i] != null);
            }
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A button of the alert: NGUI calls OnClick; the alert closes, then the callback runs.
    /// </summary>
    public class AlertButton : MonoBehaviour
    {
        internal AlertView view;
        internal Action callback;

        private void OnClick()
        {
            // The view closes before the callback runs, so a callback that shows another alert
            // reopens the same view and it stays open.
            view.Close();
            if (callback != null)
            {
                callback();
            }
        }
    }
}
