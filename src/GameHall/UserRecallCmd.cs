/*
 * Calls RequestShowUserRecall on the proxy registered as "UserRecallProxy". The notification body
 * is ignored.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using GameHall;

namespace GameHall
{
    public class UserRecallCmd : SimpleCommand
    {
        public UserRecallCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            UserRecallProxy proxy = Facade.RetrieveProxy("UserRecallProxy") as UserRecallProxy;

            proxy.RequestShowUserRecall();
        }
    }
}
