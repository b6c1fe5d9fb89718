/*
 * Restores the active game, branching on whether GameClient reports the current part as ended.
 * While a part is running, it resets table messages, sends play action "C0", rebinds
 * TableMessageEvent to the current table, re-initialises players in match rooms and calls
 * RecoveryGame. After the end, if CanInitToBankTable is true, it handles the table by room type
 * and then resets client and table state and returns the client to game start. If neither
 * condition holds, nothing happens.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

using Common;
using JGame.Comm;
using JGame.GameRoom;
using JGame.GameHall;
using System.Collections;
using GameHall;

namespace GameHall
{
    public class RecoveryGameCmd : SimpleCommand
    {
        public RecoveryGameCmd()
        {

        }

        public override void Execute(INotification notification)
        {
            GameProxy gameproxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
            if (gameproxy.CurGame != null)
            {
                // 游戏不是结束
                ArrayList data = notification.Body as ArrayList;
                if (!JGame.Comm.GameClient.IsPartEnd())
                {                
                    //复位TableEvenet状态
                    JGame.GameHall.TableMessageEvent.InitMessage();
                    JGame.GameHall.GameClient.sendPlayAction("C0");

                    TableMessageEvent.m_gameTable = JGame.Comm.GameClient.GetCurGameTable();

                    GameRoom room = JGame.Comm.GameClient.GetCurGameRoom();
                    // Match rooms re-initialise player info and send "ChampionshipMediatorhide"
                    // before recovery.
                    if (room != null && room.IsMatchRoom())
                    {
                        gameproxy.CurGame.ReInitPlayerInfo();
                        SendNotification("ChampionshipMediatorhide");
                    }

                    gameproxy.CurGame.RecoveryGame();
                }
                else if (JGame.Comm.GameClient.CanInitToBankTable())
                {
                    //直接释放棋桌，然后站在当前位置，由前台改为显示比赛结果的排行榜面板//
                    GameRoom room = JGame.Comm.GameClient.GetCurGameRoom();
                    if (room != null)
                    {
                        // The ArrayList body is passed on only in this non-match case.
                        if (room.room_Type != (short)GameRoom.ROOM_TYPE.ROOM_TYPE_MATCH)
                        {
                            gameproxy.CurGame.RecoveryGameAtEnd(data);                       
                        }
                        else
                        {
                            //杀掉棋桌，站在当前棋桌的大厅状态下//
                            gameproxy.CurGame.CleatTable();
                            GameId_Type type = GlobalVar.GetGameIdType(GlobalVar.GAME_ID);
                            // For mahjong, the championship refresh is held back while the mahjong
                            // proxy reports SettlementPlaying. Other game types refresh at once.
                            if (type == GameId_Type.MAHJONG)
                            {
                                MahjongGameProxy mjGameProxy = Facade.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
                                if (!mjGameProxy.SettlementPlaying)
                                {
                                    SendNotification("update championship state");
                                }
                            }
                            else
                            {
                                SendNotification("update championship state");
                            }
                        }
                    }

                    //清除状态//
                    ClientMessageEvent.InitMessage();
                    TableMessageEvent.InitMessage();
                    JGame.Comm.GameClient.ReturnToGameStart();
                    
                }
            }
        }    
    }
}
