/*
 * Passes the notification body, as text, to the active game's InterestingTranslate. The body must
 * be non-null because ToString is called on it. Nothing happens when no game is current.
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
    public class InterestingTranslateCmd : SimpleCommand
    {
        public InterestingTranslateCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            GameProxy gameproxy = Facade.RetrieveProxy( "GameProxy" ) as GameProxy;
            if (gameproxy.CurGame != null)
            {
                gameproxy.CurGame.InterestingTranslate(notification.Body.ToString());
            }
        }
    }
}
