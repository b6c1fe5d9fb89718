/*
 * A command whose Execute returns without acting on the notification. It holds a null
 * SavePictureDelegate and the lock key "SavePictureToDesktopCmd-show", and Execute reads neither.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using JGame.GameRoom;
using JGame.Comm;
using GameHall;

public class SavePictureToDesktopCmd : SimpleCommand
{
    private PictureInfo.SavePictureDelegate callBack = null;

    private string lockKey = "SavePictureToDesktopCmd-show";

    public SavePictureToDesktopCmd()
    {
    }

    public override void Execute(INotification notification)
    {
    }
}
