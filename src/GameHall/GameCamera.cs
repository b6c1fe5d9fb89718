using UnityEngine;

namespace GameHall
{
    public class GameCamera
    {
        private static GameCamera _instance;

        public static GameCamera Instance
        {
            get { return _instance ?? (_instance = new GameCamera()); }
        }

        /// <summary>
        /// Makes the UI camera (on the UI layer) and hands it to Main.
        /// </summary>
        public void Load()
        {
            GameObject camera = new GameObject("UICamera");
            camera.layer = 5;
            Main.instance.uiCamera = camera.AddComponent<UICamera>();
        }
    }
}
