/*
 * Hands a take-in result to the active game. The body must be a TakeInCallBackInfo, whose table
 * id, error code and error text go to TakeInCallBack. Nothing happens without a current game.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Common;
using JGame.GameHall;
using JGame.GameRoom;

namespace GameHall
{
    public class GameTakeInCmd : SimpleCommand
    {
        public GameTakeInCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            GameProxy gameproxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
            if (gameproxy.CurGame != null)
            {
                TakeInCallBackInfo tInfo = notification.Body as TakeInCallBackInfo;
                gameproxy.CurGame.TakeInCallBack(tInfo.tableId, tInfo.errorCode, tInfo.errorInfo);
            }
        }
    }
}
