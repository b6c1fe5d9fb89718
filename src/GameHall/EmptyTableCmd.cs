/*
 * When a game is active, resets the table message state, asks the game to clear its table, then
 * sends "update championship state". With no current game the command does nothing.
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
    public class EmptyTableCmd : SimpleCommand
    {
        public EmptyTableCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            GameProxy gameproxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
            if (gameproxy.CurGame != null)
            {
                JGame.GameHall.TableMessageEvent.InitMessage();
                gameproxy.CurGame.CleatTable();
                SendNotification("update championship state");
            }
        }
    }
}
