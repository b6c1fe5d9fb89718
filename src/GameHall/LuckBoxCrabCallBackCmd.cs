/*
 * Calls LuckBoxAwardCallBack on the proxy's current game. The notification body is not read, and
 * the command does nothing when the proxy holds no game.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

using Common;


using JGame.Comm;
using JGame.GameRoom;
using JGame.GameHall;
using GameHall;

namespace GameHall
{
    public class LuckBoxCrabCallBackCmd : SimpleCommand
    {
        public LuckBoxCrabCallBackCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            GameProxy gameproxy = Facade.RetrieveProxy( "GameProxy" ) as GameProxy;
            if (gameproxy.CurGame != null)
            {
                gameproxy.CurGame.LuckBoxAwardCallBack();
            }
        }
    }
}
