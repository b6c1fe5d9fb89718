using PureMVC.Patterns;

namespace GameHall
{
    /// <summary>
    /// The room the player chose.
    /// </summary>
    public class RoomProxy : Proxy
    {
        public string roomid;
        public int gameid;

        public RoomProxy() : base("RoomProxy")
        {
        }
    }
}
