/*
 * Sends award requests to the game server as text commands, e.g. RequestAward(3) sends "award 3".
 */
using PureMVC.Patterns;

namespace GameHall
{
    public class AlertProxy : Proxy
    {
        public AlertProxy() : base("AlertProxy")
        {
        }

        public void RequestShareGetAward()
        {
            GameServer.Link.Send("sharegetaward");
        }

        public void RequestAward(int id)
        {
            GameServer.Link.Send("award " + id);
        }
    }
}
