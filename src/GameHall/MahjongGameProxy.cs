using PureMVC.Patterns;

namespace GameHall
{
    public class MahjongGameProxy : Proxy
    {
        /// <summary>
        /// True while the settlement view plays.
        /// </summary>
        public bool SettlementPlaying;

        public MahjongGameProxy() : base("MahjongGameProxy")
        {
        }
    }
}
