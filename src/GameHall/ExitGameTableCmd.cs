/*
 * Calls ExitGameTable on the proxy's current game. The notification body is ignored, and nothing
 * happens when the proxy holds no game.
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
    public class ExitGameTableCmd : SimpleCommand
    {
        public ExitGameTableCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            GameProxy gameproxy = Facade.RetrieveProxy( "GameProxy" ) as GameProxy;
            if (gameproxy.CurGame != null)
            {           
                gameproxy.CurGame.ExitGameTable();
            }
        }
    }
}
