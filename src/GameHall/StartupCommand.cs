/*
 * A MacroCommand that adds no subcommands. Instead it clears ClientMessageEvent.InitComplete,
 * loads the camera, loading view, mask and font singletons, and then starts asset loading.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;

using Common;
using JGame.GameHall;
using GameHall;

namespace GameHall
{
    public class StartupCommand : MacroCommand
    {    
        public StartupCommand()
        {
        }

        protected override void InitializeMacroCommand()
        {
            ClientMessageEvent.InitComplete = false;

            GameCamera.Instance.Load();
            UILoading.Instance.Load();
            UIMask.Instance.Load();
            GameFont.Instance.Load();

            AssetsManager.Instance.Loading();
        }
    }
}
