/*
 * Tears down the loaded game, if there is one: it sets ClientMessageEvent.InitComplete, calls the
 * game's BackLoginUnLoad, calls InputMng.Start under the "quick start" key, drops the proxy's
 * reference and unloads the current audio. Button events are cleared and "closepregameresult" is
 * sent whether or not a game was loaded.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using JGame.Comm;
using JGame.GameRoom;
using JGame.GameHall;
using GameHall;

public class DestoryGameResourceCmd : SimpleCommand
{
    public DestoryGameResourceCmd()
    {
    }

    public override void Execute(INotification notification)
    {
        GameProxy gameproxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
        if (gameproxy.CurGame != null)
        {
            ClientMessageEvent.InitComplete = true;

            gameproxy.CurGame.BackLoginUnLoad();
            InputMng.instance.Start("quick start");
            
            gameproxy.CurGame = null;

            AudioClipManager.Instance.UnloadCur(true);
        }

        ButtonEvent.Clear();

        SendNotification("closepregameresult");
    }
}
