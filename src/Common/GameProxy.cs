using PureMVC.Patterns;

namespace Common
{
    /// <summary>
    /// Holds the game that is loaded now, if any.
    /// </summary>
    public class GameProxy : Proxy
    {
        public IGame CurGame;

        /// <summary>
        /// True while a share flow has the player outside the app.
        /// </summary>
        public bool IsShareProc;

        public GameProxy() : base("GameProxy")
        {
        }
    }
}
