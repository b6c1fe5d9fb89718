/*
 * When a game is active, sends "AlertMediatorexitalert", then passes the body, converted with
 * Convert.ToInt32, to the game's ReConnectCallBack. A null body converts to 0, and a non-numeric
 * string throws.
 */
using System;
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
    public class ReconnectBackCmd : SimpleCommand
    {
        public ReconnectBackCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            GameProxy gameproxy = Facade.RetrieveProxy( "GameProxy" ) as GameProxy;
            if (gameproxy.CurGame != null)
            {
                SendNotification("AlertMediatorexitalert");

                gameproxy.CurGame.ReConnectCallBack(System.Convert.ToInt32( notification.Body ) );
            }
        }
    }
}
