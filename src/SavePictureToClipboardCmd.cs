/*
 * A command whose Execute returns without acting on the notification. It holds a
 * SavePictureDelegate field set to null that Execute does not read.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using JGame.GameRoom;
using JGame.Comm;
using GameHall;

public class SavePictureToClipboardCmd : SimpleCommand
{
    private PictureInfo.SavePictureDelegate callBack = null;

    public SavePictureToClipboardCmd()
    {
    }

    public override void Execute(INotification notification)
    {
    }
}
