/*
 * Turns the game server's text messages into client state and hall notifications. UpdateMessage
 * drains the server link into the fields of JGame.Comm.GameClient and into the user name kept in
 * m_GameClient. ClientMessageEvent turns a closed connection or a server message box into facade
 * notifications. startLoginGameRoom sets room and connection state as it sends its request, and
 * CheckRecoveryGame hands the stored round-end words to the "recovery game" command.
 */
using System.Collections;
using UnityEngine;
using GameHall;

namespace JGame.GameHall
{
    /// <summary>
    /// Reads what the game server sent (through the server link) once a frame. The messages are
    /// "login NAME", "table ID", "partend [DATA...]", "release", "banktable" and "close".
    /// </summary>
    public class XDataMessage
    {
        public static TableMessageEvent tblMessageEvent;
        public static ClientMessageEvent clientMsgEvent = new ClientMessageEvent();
        /// <summary>
        /// Not JGame.Comm.GameClient: this instance, of the class below, only keeps the user name
        /// from "login".
        /// </summary>
        public static GameClient m_GameClient = new GameClient();

        public static ClientMessageEvent GetClientMessageEvent()
        {
            return clientMsgEvent;
        }

        public static void UpdateMessage()
        {
            string message;
            // Drains every queued message in one call, in arrival order; a message whose first
            // word is not listed is dropped.
            while (GameServer.Link.TryReceive(out message))
            {
                string[] words = message.Split(' ');
                switch (words[0])
                {
                    case "login":
                        // A "login" with no second word throws IndexOutOfRangeException, which
                        // ends the loop and leaves the rest of the queue for the next call.
                        m_GameClient.userName = words[1];
                        break;
                    case "table":
                        // int.Parse throws FormatException when the second word is not a number,
                        // e.g. "table x".
                        JGame.Comm.GameClient.curTable = new JGame.GameRoom.GameTable(int.Parse(words[1]));
                        break;
                    case "partend":
                        JGame.Comm.GameClient.partEnd = true;
                        // "partend 3 5" leaves roundEnd as ["3", "5"], and a bare "partend" leaves
                        // an empty list; the list is replaced, not changed, so one already handed
                        // out stays as it was.
                        JGame.Comm.GameClient.roundEnd = new ArrayList(words);
                        JGame.Comm.GameClient.roundEnd.RemoveAt(0);
                        break;
                    case "release":
                        JGame.Comm.GameClient.canInitToBankTable = true;
                        break;
                    case "banktable":
                        JGame.Comm.GameClient.bankTable = true;
                        break;
                    case "close":
                        JGame.Comm.GameClient.connected = false;
                        break;
                }
            }
        }

        public static void ExitApp()
        {
            Application.Quit();
        }
    }

    public class ClientMessageEvent
    {
        /// <summary>
        /// False while the hall or a game is still loading.
        /// </summary>
        public static bool InitComplete;

        public static void InitMessage()
        {
            XDataMessage.clientMsgEvent = new ClientMessageEvent();
        }

        public void On_ConnectClose(int code)
        {
            JGame.Comm.GameClient.connected = false;
            // Sent after connected is cleared, so handlers already see IsConnectionOk() return
            // false.
            global::GameHall.GameFacade.Instance.SendNotification("gameingbacklogin");
        }

        /// <summary>
        /// Kind 1 is a forced update (exit or update), kind 2 a suggested one that can be put off,
        /// which goes on with start-up. Update opens the url.
        /// </summary>
        public void On_MessageBox(int kind, int flag, string title, string text, string buttons, string url)
        {
            // Any kind other than 2, kind 1 included, gets the exit action and label for the first
            // button.
            System.Action later = XDataMessage.ExitApp;
            string laterText = "退出游戏";
            if (kind == 2)
            {
                // For a put-off update, the first button goes on with start-up by loading audio
                // instead of quitting.
                later = AssetsManager.Instance.StartLoadingAudioClip;
                laterText = "以后再说";
            }
            // The second button opens url whatever the kind; the lambda keeps url until it is
            // pressed.
            global::GameHall.GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo(title, text,
                laterText, "更新", later, () => Application.OpenURL(url), BtnColor.red, BtnColor.green, false));
        }
    }

    public class TableMessageEvent
    {
        public static bool InitSceneComplete;
        public static JGame.GameRoom.GameTable m_gameTable;

        public static GameClient g_client
        {
            get { return XDataMessage.m_GameClient; }
        }

        public static void InitMessage()
        {
            XDataMessage.tblMessageEvent = new TableMessageEvent();
            m_gameTable = null;
        }

        public void CheckRecoveryGame()
        {
            // Passes the current roundEnd list as the body; it is empty before any "partend" and
            // after ReturnToGameStart.
            global::GameHall.GameFacade.Instance.SendNotification("recovery game", JGame.Comm.GameClient.roundEnd);
        }
    }

    public class GameClient
    {
        internal string userName;

        public string GetMyUserName()
        {
            return userName;
        }

        /// <summary>
        /// Logs into a game's room: the client is then connected there, with fresh table events.
        /// </summary>
        public void startLoginGameRoom(int gameid, int roomid)
        {
            // Room and connection state are set right after the request is sent, without waiting
            // for an answer; a later "close" or On_ConnectClose clears connected again.
            GameServer.Link.Send("loginroom " + gameid + " " + roomid);
            JGame.Comm.GlobalVar.GAME_ID = gameid;
            JGame.Comm.GameClient.curRoom = new JGame.Comm.GameRoom();
            JGame.Comm.GameClient.curRoom.gameid = gameid;
            JGame.Comm.GameClient.curRoom.roomid = roomid;
            JGame.Comm.GameClient.connected = true;
            TableMessageEvent.InitMessage();
        }

        public static void sendPlayAction(string action)
        {
            GameServer.Link.Send("playaction " + action);
        }
    }
}
