/*
 * Passes the notification body, as text, to the active game's InterestingPlay. The body must be
 * non-null because ToString is called on it. Nothing happens without a current game.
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
    public class InterestingCmd : SimpleCommand
    {
        public InterestingCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            GameProxy gameproxy = Facade.RetrieveProxy( "GameProxy" ) as GameProxy;
            if (gameproxy.CurGame != null)
            {
                gameproxy.CurGame.InterestingPlay(notification.Body.ToString());
            }
        }
    }
}
