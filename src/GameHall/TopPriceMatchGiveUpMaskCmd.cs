using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using JGame.GameHall;
using JGame.GameRoom;
using JGame.Comm;

namespace GameHall
{
    /// <summary>
    /// Shows or hides the loading view and mask under the "top price match giveup mask" key, using
    /// the body converted with Convert.ToBoolean: true locks and false unlocks. A null body returns
    /// early. A string body must read "True" or "False", in any case, or the conversion throws.
    /// </summary>
    public class TopPriceMatchGiveUpMaskCmd : SimpleCommand
    {
    	public TopPriceMatchGiveUpMaskCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            if (notification.Body == null)
            {
                return;
            }
            bool giveup = System.Convert.ToBoolean(notification.Body);
            if (giveup)
            {
                UILoading.Instance.Show("top price match giveup mask");
                UIMask.Instance.Lock("top price match giveup mask", 99);
            }
            else
            {
                UILoading.Instance.Hide("top price match giveup mask");
                UIMask.Instance.UnLock("top price match giveup mask");
            }
        }
    }
}
