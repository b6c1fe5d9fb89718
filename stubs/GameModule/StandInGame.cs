// Stand-in for a game module (mahjong, zjh, ddz ... are whole games, not in this code): it
// implements the hall's game interface, prints and keeps each call with its arguments, and
// makes itself the current game when it is loaded, as a game scene's script would.
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class StandInGame : MonoBehaviour, IGame
{
    public readonly List<string> calls = new List<string>();

    private void Awake()
    {
        (GameHall.GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy).CurGame = this;
        JGame.GameHall.TableMessageEvent.InitSceneComplete = true;
    }

    private void Record(string call)
    {
        System.Console.WriteLine("[game] " + call);
        calls.Add(call);
    }

    public void NetWork(string msg) { Record("NetWork(" + msg + ")"); }
    public void LuckBoxCallBack() { Record("LuckBoxCallBack()"); }
    public void LuckBoxAwardCallBack() { Record("LuckBoxAwardCallBack()"); }
    public void ExitGameTable() { Record("ExitGameTable()"); }
    public void InterestingPlay(string msg) { Record("InterestingPlay(" + msg + ")"); }
    public void InterestingTranslate(string msg) { Record("InterestingTranslate(" + msg + ")"); }
    public void TakeInCallBack(int tableId, int errorCode, string errorInfo) { Record("TakeInCallBack(" + tableId + ", " + errorCode + ", " + errorInfo + ")"); }
    public void CleatTable() { Record("CleatTable()"); }
    public void NetWorkDelayNotify(string msg) { Record("NetWorkDelayNotify(" + msg + ")"); }
    public void ReConnectCallBack(int code) { Record("ReConnectCallBack(" + code + ")"); }
    public void ReInitPlayerInfo() { Record("ReInitPlayerInfo()"); }
    public void RecoveryGame() { Record("RecoveryGame()"); }
    public void RecoveryGameAtEnd(ArrayList data) { Record("RecoveryGameAtEnd(" + string.Join(" ", data.ToArray()) + ")"); }
    public void BackLoginUnLoad() { Record("BackLoginUnLoad()"); }
}
