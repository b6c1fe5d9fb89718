namespace GameHall
{
    public enum MsgType
    {
        Nomal,
    }

    /// <summary>
    /// A message that shows for some seconds and goes.
    /// </summary>
    public class AlertTweenInfo
    {
        public string text;
        public float seconds;
        public MsgType type;

        public AlertTweenInfo(string text, float seconds, MsgType type)
        {
            this.text = text;
            this.seconds = seconds;
            this.type = type;
        }
    }

    /// <summary>
    /// Shows or hides the busy view of a payment SDK, under a key, for at most some seconds.
    /// </summary>
    public class StoreLoadingUi
    {
        public bool show;
        public string key;
        public float seconds;

        public StoreLoadingUi(bool show, string key, float seconds)
        {
            this.show = show;
            this.key = key;
            this.seconds = seconds;
        }
    }

    public class ShareWxData
    {
        public string Url;
        public string Title;
        public string Description;
        public byte[] Iconarr;
    }

    public class StoreOrder
    {
        public string Upmptn;
    }

    public class TakeInCallBackInfo
    {
        public int tableId;
        public int errorCode;
        public string errorInfo;
    }
}
