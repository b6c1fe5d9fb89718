using PureMVC.Patterns;

namespace GameHall
{
    public class MallProxy : Proxy
    {
        public MallProxy() : base("MallProxy")
        {
        }

        /// <summary>
        /// Asks the server for what the scanned code offers.
        /// </summary>
        public void FlickInitData(string code)
        {
            GameServer.Link.Send("flick " + code);
        }
    }
}
