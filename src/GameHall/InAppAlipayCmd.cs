/*
 * Handles the result string from an Alipay payment. A body of "-" reports a failure or cancel to
 * the store proxy. A body starting with "1" shows a success alert, updates the stored money total
 * and flags store data for refresh. Any other body shows an alert with its text after the first
 * character.
 */
using System;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using GameHall;
using JGame.Comm;

namespace GameHall
{
    public class InAppAlipayCmd : SimpleCommand
    {
        public InAppAlipayCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            string body = notification.Body as string;

            if (body != "-")
            {
                string result = body.Substring(0, 1);
                if (result.Equals("1"))
                {
                    // Success bodies are comma separated: field 1 is shown in the alert and field
                    // 2 is parsed as the new money total. For example, "1,30,500" shows 30 and
                    // sets 500.
                    string[] msg = body.Split(',');
                    string s_kld = msg[1];
                    int curTotal = int.Parse(msg[2]);

                    SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID( "260008" ), TextManager.Instance.GetByID("110028", s_kld), TextManager.Instance.GetByID("260007"), () => Confirm()));

                    MyTableInfo.setAllMoney(curTotal);
                    SendNotification("update role info");

                    //update charge data;
                    StoreProxy myProxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
                    myProxy.isNeedUpdateData = true;
                }
                else
                {
                    // The detail text is everything after the status character, so "0timeout"
                    // shows "timeout".
                    string s_result = body.Substring(1);
                    SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("110074"), TextManager.Instance.GetByID("110075", s_result), TextManager.Instance.GetByID("110076"), () => Close()));
                }
            }
            else
            {
                // SendCzFailOrCancleToServer is called with "0" before the empty Close runs.
                StoreProxy storeProxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
                storeProxy.SendCzFailOrCancleToServer("0");
                Close();
            }
        }

        private void Close() { }

        private void Confirm() 
        {
            SendNotification("StoreMediatorbacktonetpage");    
        }

    }
}
