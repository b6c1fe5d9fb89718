/*
 * Builds and takes down the hall's PureMVC wiring on one lazily created facade. Startup maps every
 * notification name in the static Commands table to its command type. It creates nine proxies,
 * keeps them in _proxies and registers them, then adds the loading and alert mediators. It sends
 * "startup" last, so the startup command runs with all of them in place. End reverses those steps
 * from the same sources: the Commands keys, the kept proxies' names and two fixed mediator names.
 * It then empties _proxies.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using Common;

namespace GameHall
{
    /// <summary>
    /// The hall's facade: Startup registers the commands, proxies and mediators, then sends
    /// "startup" (StartupCommand).
    /// </summary>
    public class GameFacade : Facade
    {
        private static GameFacade _instance;

        /// <summary>
        /// Static and shared by Startup and End, so any name added here is both registered and
        /// removed; the keys are the exact notification strings senders must use, spelling
        /// included.
        /// </summary>
        private static readonly Dictionary<string, Type> Commands = new Dictionary<string, Type>
        {
            { "startup", typeof(StartupCommand) },
            { "in app phurchase", typeof(InAppPhurchaseCmd) },
            { "in app alipay", typeof(InAppAlipayCmd) },
            { "recovery game", typeof(RecoveryGameCmd) },
            { "network", typeof(NetWorkCmd) },
            { "luck box call back", typeof(LuckBoxCallBackCmd) },
            { "luck box crab call back", typeof(LuckBoxCrabCallBackCmd) },
            { "exit game table", typeof(ExitGameTableCmd) },
            { "interesting", typeof(InterestingCmd) },
            { "interesting translate", typeof(InterestingTranslateCmd) },
            { "game take in", typeof(GameTakeInCmd) },
            { "empty table", typeof(EmptyTableCmd) },
            { "net delay notify", typeof(NetDelayNotifyCmd) },
            { "reconnect back", typeof(ReconnectBackCmd) },
            { "destory game resource", typeof(DestoryGameResourceCmd) },
            { "user recall", typeof(UserRecallCmd) },
            { "share get award", typeof(ShareGetAwardCmd) },
            { "share request get award", typeof(ShareRequestGetAwardCmd) },
            { "top price match", typeof(TopPriceMatchCmd) },
            { "top price match giveup mask", typeof(TopPriceMatchGiveUpMaskCmd) },
            { "resource load complete", typeof(ResourceLoadCompleteCmd) },
            { "open scaner", typeof(OpenScanerCmd) },
            { "open alipay", typeof(OpenAlipayCmd) },
            { "open upmp pay", typeof(OpenUpmpPayCmd) },
            { "open photo", typeof(OpenPhotoCmd) },
            { "open wechat auth", typeof(OpenWechatAuthCmd) },
            { "call phone", typeof(CallPhoneCmd) },
            { "open send sms to friends", typeof(OpenSendSmsToFriends) },
            { "open share code to circle", typeof(OpenShareCodeToCircle) },
            { "open share code to friend", typeof(OpenShareCodeToFriendCmd) },
            { "open save image to gallery", typeof(OpenSaveImageToGalleryCmd) },
            { "save picture to clipboard", typeof(SavePictureToClipboardCmd) },
            { "save picture to desktop", typeof(SavePictureToDesktopCmd) },
        };

        /// <summary>
        /// The proxy objects from the last Startup, kept so End can remove each by its own
        /// ProxyName.
        /// </summary>
        private readonly List<Proxy> _proxies = new List<Proxy>();

        public static GameFacade Instance
        {
            get { return _instance ?? (_instance = new GameFacade()); }
        }

        public void Startup()
        {
            foreach (KeyValuePair<string, Type> command in Commands)
            {
                RegisterCommand(command.Key, command.Value);
            }
            // Calling Startup a second time without End in between appends a second set of nine
            // proxies to this list.
            _proxies.AddRange(new Proxy[] { new GameProxy(), new StoreProxy(), new AlertProxy(), new UserRecallProxy(), new MallProxy(),
                new AddressProxy(), new PlayerProxy(), new RoomProxy(), new MahjongGameProxy() });
            foreach (Proxy proxy in _proxies)
            {
                RegisterProxy(proxy);
            }
            RegisterMediator(new LoadingMediator());
            RegisterMediator(new AlertMediator());

            // Sent only after every registration, since a name whose command is not yet registered
            // reaches no command.
            SendNotification("startup");
        }

        public void End()
        {
            foreach (string command in Commands.Keys)
            {
                RemoveCommand(command);
            }
            foreach (Proxy proxy in _proxies)
            {
                RemoveProxy(proxy.ProxyName);
            }
            _proxies.Clear();
            // Removed by literal names, so each mediator only comes off if it registered under
            // exactly this name.
            RemoveMediator("LoadingMediator");
            RemoveMediator("AlertMediator");
        }
    }
}
