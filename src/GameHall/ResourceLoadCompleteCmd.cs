/*
 * Finishes loading: it sets the mask alpha to 200 and, when the loading mediator's view exists,
 * fills its progress to 1.0 and sends "LoadingMediatordestroy". It then sets
 * ClientMessageEvent.InitComplete.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using JGame.GameRoom;
using JGame.GameHall;
using JGame.Comm;
using GameHall;

namespace GameHall
{
    public class ResourceLoadCompleteCmd : SimpleCommand
    {
        public ResourceLoadCompleteCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            UIMask.Instance.SetMaskAlpha(200);

            LoadingMediator loadingMediator = Facade.RetrieveMediator("LoadingMediator") as LoadingMediator;
            // The progress update and destroy notice are skipped when the view component is
            // already null.
            if (loadingMediator.ViewComponent != null)
            {
                loadingMediator.ViewComponent.SetProgressValue( 1.0f );
                SendNotification("LoadingMediatordestroy");
            }

            JGame.GameHall.ClientMessageEvent.InitComplete = true;
        }
    }
}
