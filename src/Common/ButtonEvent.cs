namespace Common
{
    /// <summary>
    /// Click handlers that a game hangs on the hall's buttons while it is loaded.
    /// </summary>
    public static class ButtonEvent
    {
        public static event System.Action<string> onClick;

        public static void Clear()
        {
            onClick = null;
        }
    }
}
