/*
 * Processes purchase results. The first comma field of the body picks a branch, and "1" starts
 * CheckPayment, a coroutine on Main that posts the receipt, user id and product id to a configured
 * URL. The first character of the reply decides between success, retry and failure. FailedRetry
 * reschedules CheckPayment with a higher attempt count, and Close hides the store loading view and
 * unlocks the mask 0.1 s later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using GameHall;
using JGame.Comm;

namespace GameHall
{
    public class InAppPhurchaseCmd : SimpleCommand
    {    
        public InAppPhurchaseCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            //After finished transaction observer
            string body = notification.Body as string;

            if (body != "-")
            {
                string[] msg = body.Split(',');

                // For "1", fields 1 to 3 are the receipt, transaction time and product id. A field
                // 0 matching no case leaves the loading view and mask in place.
                switch (msg[0])
                {
                    case "0":

                        // Codes "2" and "4" in field 1 close quietly; other codes show an alert
                        // with field 2 as its detail text.
                        if (msg[1] != "2" && msg[1] != "4")//Not android error.
                        {
                            SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("110074"), TextManager.Instance.GetByID("110075", msg[2]), TextManager.Instance.GetByID("110076"), () => Close()));
                        }
                        else
                        {
                            //not payment
                            Close();
                        }                        

                        break;

                    case "1":
                        Main.instance.StartCoroutine(CheckPayment(msg[1], msg[2], msg[3], 1, 0.0f));
                        break;
                    case "2":
                        Close();
                        break;
                }
            }
            else
            {
                //error
                Close();            
            }
        }

        System.Collections.IEnumerator CheckPayment(string receipt, string time, string productID, int count, float sec)
        {
            yield return new WaitForSeconds(sec);
            PlayerProxy pProxy = GameFacade.Instance.RetrieveProxy( "PlayerProxy") as PlayerProxy;
            WWWForm form = new WWWForm();
            form.AddField("receipt", receipt);
            form.AddField("userid", pProxy.MyInfo.UserID);
            form.AddField("productid", productID);      
            
            String url = AssetsManager.Instance.SvrConfig[100100012].url;

            WWW www = new WWW(url, form);

            yield return www;

            if (www.error == null)
            {
                string kld = "0";

                // The reply starts with a status digit: "1" means success with comma fields after
                // it, "2" means retry, and anything else is failure with the rest as message text.
                string result = www.text.Substring(0, 1);
                if (result.Equals("1"))// Success
                {
                    Common.UTICom.TransactionFinish(time);                

                    string msg = www.text.Substring(1);
                    // For the reply "1,40,900", the remainder ",40,900" splits into "", "40" and
                    // "900", so 40 is shown in the alert and 900 becomes the money total.
                    string[] type = msg.Split(',');
                    kld = type[1];
                    int curTotal = int.Parse(type[2]);
                    
                    // The success alert appears only while the "StoreProxyInAppPhurchase" loading
                    // entry is still shown; FailedRetry has already closed it by attempt 3.
                    if (UILoading.Instance.Have("StoreProxyInAppPhurchase"))
                    {
                        SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("110028", kld), TextManager.Instance.GetByID("260007"), () => Close()));
                    }

                    MyTableInfo.setAllMoney(curTotal);
                    SendNotification("update role info");
                }
                else if (result.Equals("2"))
                {
                    string msg = www.text.Substring(1);

                    FailedRetry(receipt, time, productID, count);
                }
                else//Failed
                {
                    // Success and failure both call TransactionFinish with the time value; the
                    // retry paths do not.
                    Common.UTICom.TransactionFinish(time);

                    string error = www.text.Substring(1);
                    SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("110074"), TextManager.Instance.GetByID("110075", error), TextManager.Instance.GetByID("110076"), () => Close()));
                }
            }
            else
            {
                FailedRetry(receipt, time, productID, count);
            }
        }

        /// <summary>
        /// Counts 1 to 7 schedule another attempt, so CheckPayment runs at most 8 times. Traced:
        /// count 1 retries at once; count 2 closes the loading view and retries at once; counts 3
        /// to 7 retry after 300 s; count 8 stops.
        /// </summary>
        private void FailedRetry(string receipt, string time, string productID, int count)
        {
            if (count <= 7)//0-7
            {
                float sec = 0.0f;
                if (count == 2)
                {
                    Close();
                }

                if (count > 2)
                {
                    //300s
                    sec = 300.0f;
                }

                Main.instance.StartCoroutine(CheckPayment(receipt, time, productID, count + 1, sec));
            }
        }

        private void Close()
        {
            Main.instance.StartCoroutine(DelayClose());
        }

        System.Collections.IEnumerator DelayClose()
        {
            yield return new WaitForSeconds(0.1f);

            UILoading.Instance.Hide("StoreProxyInAppPhurchase");
            UIMask.Instance.UnLock("StoreProxyInAppPhurchase");
        }
    }
}
