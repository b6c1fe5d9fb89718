/*
 * Passes the body, as text, to the active game's NetWork method. Unlike the delay notice, this
 * path makes no connection check. Nothing happens without a current game.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

using Common;
using JGame.GameRoom;
using JGame.Comm;
using GameHall;

namespace GameHall
{
    public class NetWorkCmd : SimpleCommand
    {
        public NetWorkCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            GameProxy gameproxy = Facade.RetrieveProxy( "GameProxy" ) as GameProxy;
            if (gameproxy.CurGame != null)
            {
                gameproxy.CurGame.NetWork(notification.Body.ToString());
            }
        }
    }
}
