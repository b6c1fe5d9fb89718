/*
 * Declares what the hall can ask of the game loaded now: passing network messages and delay
 * notices, lucky box results, table take-in and clearing, reconnect codes, player info reset, game
 * recovery and BackLoginUnLoad.
 */
using System.Collections;

namespace Common
{
    /// <summary>
    /// What the hall asks of a loaded game (GameProxy.CurGame).
    /// </summary>
    public interface IGame
    {
        void NetWork(string msg);
        void LuckBoxCallBack();
        void LuckBoxAwardCallBack();
        void ExitGameTable();
        void InterestingPlay(string msg);
        void InterestingTranslate(string msg);
        void TakeInCallBack(int tableId, int errorCode, string errorInfo);
        void CleatTable();
        void NetWorkDelayNotify(string msg);
        void ReConnectCallBack(int code);
        void ReInitPlayerInfo();
        void RecoveryGame();
        void RecoveryGameAtEnd(ArrayList data);
        void BackLoginUnLoad();
    }
}
