using UnityEngine;

namespace Common
{
    /// <summary>
    /// Calls to the iOS side; on other platforms they do nothing.
    /// </summary>
    public static class UTICom
    {
        public static void OpenSettings()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                iOSNative.Call("OpenSettings");
            }
        }

        /// <summary>
        /// Finishes the store transaction made at the given time.
        /// </summary>
        public static void TransactionFinish(string time)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                iOSNative.Call("TransactionFinish", time);
            }
        }
    }
}
