using System.Collections;
using System.Collections.Generic;

namespace JGame.Comm
{
    /// <summary>
    /// The client's side of the game server connection: the room and table it is in, and the
    /// flags that the server's messages set (see JGame.GameHall.XDataMessage.UpdateMessage).
    /// </summary>
    public static class GameClient
    {
        internal static GameRoom curRoom;
        internal static JGame.GameRoom.GameTable curTable;
        internal static bool connected;
        internal static bool bankTable;
        internal static bool partEnd;
        internal static bool canInitToBankTable;
        /// <summary>
        /// What the server sent with the end of the last round; RecoveryGameCmd rebuilds the end
        /// view from it.
        /// </summary>
        internal static ArrayList roundEnd = new ArrayList();

        public static GameRoom GetCurGameRoom()
        {
            return curRoom;
        }

        public static JGame.GameRoom.GameTable GetCurGameTable()
        {
            return curTable;
        }

        /// <summary>
        /// Tells the table that the player left for (true) or came back from (false) the
        /// background.
        /// </summary>
        public static void SetToBackGround(bool val)
        {
            GameServer.Link.Send("background " + (val ? 1 : 0));
        }

        public static bool IsConnectionOk()
        {
            return connected;
        }

        public static bool IsBankTableState()
        {
            return bankTable;
        }

        public static bool IsPartEnd()
        {
            return partEnd;
        }

        public static bool CanInitToBankTable()
        {
            return canInitToBankTable;
        }

        /// <summary>
        /// Leaves the table and its round state; the client stays in the room.
        /// </summary>
        public static void ReturnToGameStart()
        {
            curTable = null;
            bankTable = false;
            partEnd = false;
            canInitToBankTable = false;
            roundEnd = new ArrayList();
        }
    }

    public class GameRoom
    {
        public enum ROOM_TYPE : short
        {
            ROOM_TYPE_NORMAL = 0,
            ROOM_TYPE_MATCH = 1,
        }

        public int gameid;
        public int roomid;
        public short room_Type;

        public bool IsMatchRoom()
        {
            return room_Type == (short)ROOM_TYPE.ROOM_TYPE_MATCH;
        }
    }

    public static class MyTableInfo
    {
        /// <summary>
        /// The last position the device reported, as its fields.
        /// </summary>
        public static string[] user_position = new string[0];

        public static int allMoney;

        public static void setAllMoney(int money)
        {
            allMoney = money;
        }
    }

    /// <summary>
    /// One game id for each game type; MAHJONG is the mahjong that the hall also calls
    /// ChangShaMahjong.
    /// </summary>
    public enum GameId_Type
    {
        ChangShaMahjong = 1,
        MAHJONG = ChangShaMahjong,
        twoHZZ = 2,
        threeZP = 3,
        siChuan_xzMahjong = 4,
        threeDDZ = 5,
        fourEqual = 6,
    }

    public static class GlobalVar
    {
        public static int GAME_ID;

        public static GameId_Type GetGameIdType(int id)
        {
            return (GameId_Type)id;
        }
    }

    public static class GameRoomList
    {
        public static string gameServerIp;

        public static void InitGameServerIp(string url)
        {
            gameServerIp = url;
        }
    }

    public static class SupportClient
    {
        public static readonly Dictionary<string, string> kValues = new Dictionary<string, string>();

        /// <summary>
        /// Reads the spsvr_kval table: a header line, then "key,value" rows.
        /// </summary>
        public static void SetKValue(string text)
        {
            kValues.Clear();
            string[] rows = text.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < rows.Length; i++)
            {
                string[] values = rows[i].Trim().Split(',');
                kValues[values[0]] = values[1];
            }
        }
    }
}

namespace JGame.GameRoom
{
    public class GameTable
    {
        public int tableId;

        public GameTable(int tableId)
        {
            this.tableId = tableId;
        }
    }
}
