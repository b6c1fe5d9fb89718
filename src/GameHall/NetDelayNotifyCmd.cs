/*
 * Forwards the body, as text, to the active game's NetWorkDelayNotify. It does so only while
 * GameClient.IsConnectionOk is true. If there is no current game or the connection check fails,
 * the command returns without effect.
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
    public class NetDelayNotifyCmd : SimpleCommand
    {
        public NetDelayNotifyCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            GameProxy gameproxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
            if (gameproxy.CurGame != null)
            {
                if (!GameClient.IsConnectionOk())
                {
                    return;
                }
                gameproxy.CurGame.NetWorkDelayNotify(notification.Body.ToString());
            }
        }
    }
}
