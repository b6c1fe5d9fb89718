using System;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using JGame.GameRoom;
using JGame.GameHall;
using JGame.Comm;

namespace GameHall
{
    /// <summary>
    /// Converts the body with Convert.ToInt32 and passes it to AlertProxy.RequestAward. A null body
    /// returns early, and a non-numeric string body throws in the conversion.
    /// </summary>
    public class ShareRequestGetAwardCmd : SimpleCommand
    {
        public ShareRequestGetAwardCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            if (notification.Body == null)
            {
                return;
            }

            AlertProxy proxy = Facade.RetrieveProxy( "AlertProxy" ) as AlertProxy;
            proxy.RequestAward(System.Convert.ToInt32( notification.Body));
        }
    }
}
