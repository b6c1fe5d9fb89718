/*
 * Calls RequestShareGetAward on the proxy registered as "AlertProxy". The notification body is
 * ignored.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using JGame.GameRoom;
using JGame.GameHall;
using JGame.Comm;

namespace GameHall
{
    public class ShareGetAwardCmd : SimpleCommand
    {
        public ShareGetAwardCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            AlertProxy proxy = Facade.RetrieveProxy( "AlertProxy" ) as AlertProxy;
            proxy.RequestShareGetAward();
        }
    }
}
