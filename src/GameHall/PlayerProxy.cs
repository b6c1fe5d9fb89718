/*
 * Holds the local player's info under "PlayerProxy"; UserID starts empty rather than null.
 */
using PureMVC.Patterns;

namespace GameHall
{
    public class PlayerInfo
    {
        public string UserID = string.Empty;
    }

    public class PlayerProxy : Proxy
    {
        public PlayerInfo MyInfo = new PlayerInfo();

        public PlayerProxy() : base("PlayerProxy")
        {
        }
    }
}
