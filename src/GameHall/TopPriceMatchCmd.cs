/*
 * Starts the login to the room held by RoomProxy, converting its roomid to int, then shows loading
 * and locks the mask under "toppricematch". This command does not release that key.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using JGame.GameHall;
using JGame.GameRoom;
using JGame.Comm;

namespace GameHall
{
    public class TopPriceMatchCmd : SimpleCommand
    {
        public TopPriceMatchCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            RoomProxy roomProxy = Facade.RetrieveProxy("RoomProxy") as RoomProxy;
            int roomid = System.Convert.ToInt32(roomProxy.roomid);

            //send login game room
            XDataMessage.m_GameClient.startLoginGameRoom(roomProxy.gameid, roomid);

            UILoading.Instance.Show("toppricematch");
            UIMask.Instance.Lock("toppricematch", 99);
        }
    }
}
