/*
 * Keeps the recharge tables and reports payment steps to the game server. _netTypes and _cards
 * stay null until InitLib fills them from ConfigManager. Every other method sends one line: a
 * fixed verb, a space, then its argument unchanged.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

namespace GameHall
{
    /// <summary>
    /// The recharge tables and the payment requests to the game server.
    /// </summary>
    public class StoreProxy : Proxy
    {
        public bool isNeedUpdateData;

        private List<string> _netTypes;
        private List<string> _cards;

        public StoreProxy() : base("StoreProxy")
        {
        }

        public void InitLib()
        {
            _netTypes = ConfigManager.instance.Parse(ConfigManager.ConfigLib.cz_net_type);
            _cards = ConfigManager.instance.Parse(ConfigManager.ConfigLib.cz_card);
        }

        public void SendCzFailOrCancleToServer(string code)
        {
            // The code is appended as is, so one containing spaces reaches the server as several
            // space-separated words.
            GameServer.Link.Send("czfailorcancle " + code);
        }

        public void SuportToAddForUpmpPay(string result)
        {
            GameServer.Link.Send("upmppayadd " + result);
        }

        public void Cz_Alipay_RequestAdd(string order)
        {
            GameServer.Link.Send("alipayadd " + order);
        }

        public void GetWxPayResult(string msg)
        {
            GameServer.Link.Send("wxpayresult " + msg);
        }

        public void GetXqtPayResult(string msg)
        {
            GameServer.Link.Send("xqtpayresult " + msg);
        }
    }
}
