using PureMVC.Patterns;

namespace GameHall
{
    public class AddressProxy : Proxy
    {
        public AddressProxy() : base("AddressProxy")
        {
        }

        /// <summary>
        /// Keeps the position the device reported ("longitude,latitude,...").
        /// </summary>
        public void GetGpsLocation(string locationinfo)
        {
            JGame.Comm.MyTableInfo.user_position = locationinfo.Split(',');
        }
    }
}
