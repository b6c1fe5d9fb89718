/*
 * Proxy whose one request sends the bare line "showuserrecall" to the game server.
 */
using PureMVC.Patterns;

namespace GameHall
{
    public class UserRecallProxy : Proxy
    {
        public UserRecallProxy() : base("UserRecallProxy")
        {
        }

        public void RequestShowUserRecall()
        {
            GameServer.Link.Send("showuserrecall");
        }
    }
}
