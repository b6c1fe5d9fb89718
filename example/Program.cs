// The host's part, which Unity plays for the hall: the scene objects the code finds, frames at a
// steady rate, what the native side and the player send (lines on standard input), and what the
// screen shows (printed when it changes). It starts the stand-in servers first.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// Main builds the scene and then loops until EngineHost.quitRequested is set. Each pass handles
/// every queued input line, runs one EngineHost frame, prints the screen text if it changed, then
/// sleeps 33 ms, which is about 30 passes a second.
/// </summary>
public static class Program
{
    /// <summary>
    /// Prints the notifications that reach parts of the hall that are not in this code.
    /// </summary>
    private class Outside : Mediator
    {
        public Outside() : base("Outside", null)
        {
        }

        public override IList<string> ListNotificationInterests()
        {
            // The facade delivers only these names to this mediator; a name not in the list never
            // reaches HandleNotification.
            return new List<string> { "login", "gameingbacklogin", "exit application", "QAMediatorUPLOADTEXRURE", "set opensdk loding",
                "deal auto tween alert", "RoomMediatorInvitation_Paste", "use tecent qq to login", "open wechat share result", "wechatlogin",
                "getandroidbattery", "update role info", "StoreMediatorbacktonetpage", "ChampionshipMediatorhide",
                "update championship state", "closepregameresult", "SettlementMediatorcontinue cur effect" };
        }

        public override void HandleNotification(INotification notification)
        {
            Console.WriteLine("[hall] notification \"" + notification.Name + "\" " + notification.Body);
        }
    }

    public static void Main()
    {
        // Started before any scene object is created and stopped only after the frame loop ends.
        StandInServer.ResourceServer server = new StandInServer.ResourceServer("http://127.0.0.1:10180",
            Path.Combine(AppContext.BaseDirectory, "data"), Path.GetFullPath("logs"));
        server.Start();

        // Set before any component is added, so everything created below sees the Android platform
        // from its first call.
        EngineHost.platform = RuntimePlatform.Android;
        new GameObject("GameWorld").AddComponent<AudioSource>();
        GameObject mainObject = new GameObject("Main");
        // Main's scene field holds the transform of a separate "Scene" object, not Main's own.
        mainObject.AddComponent<Main>().scene = new GameObject("Scene").transform;
        GameHall.GameFacade.Instance.RegisterMediator(new Outside());

        // ReadLine blocks, so input is read on a background thread and queued here. The frame loop
        // drains the queue without waiting. When input ends, "quit" is queued so the loop still
        // stops. IsBackground keeps this thread from holding the process open after Main returns.
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        string shown = "";
        while (!EngineHost.quitRequested)
        {
            string line;
            // Every line queued since the last pass is handled before the frame, so commands typed
            // between frames all take effect in the same frame.
            while (lines.TryTake(out line))
            {
                Handle(line.Trim(), mainObject);
            }
            EngineHost.Frame();
            string screen = Screen();
            // shown starts as "", so a screen that is still empty prints nothing until some text
            // appears.
            if (screen != shown)
            {
                Console.WriteLine("--- screen ---\n" + screen);
                shown = screen;
            }
            Thread.Sleep(33);
        }
        server.Stop();
    }

    private static void Handle(string line, GameObject mainObject)
    {
        // The line splits at the first space only. For example, "server hello world" gives
        // words[0] "server" and rest "hello world"; a single word leaves rest null.
        string[] words = line.Split(new char[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            // A blank line (empty after Trim) does nothing.
            case "":
                break;
            case "quit":
                EngineHost.Quit();
                break;
            case "pause":
            case "resume":
                EngineHost.Pause(words[0] == "pause");
                break;
            case "touch":
                Touch touch = new Touch();
                // The single touch sits at the screen centre; the integer division rounds odd
                // sizes down.
                touch.position = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
                EngineHost.touches = new Touch[] { touch };
                break;
            case "key":
                // Down and up are sent together, so each "key" command is one full press.
                EngineHost.Key(EventType.KeyDown);
                EngineHost.Key(EventType.KeyUp);
                break;
            case "click":
                // A missing argument searches for "". The click is refused while Main's uiCamera
                // is disabled, and the reason is printed instead.
                GameObject target = GameObject.Find(rest ?? "");
                if (target == null || !global::Main.instance.uiCamera.enabled)
                {
                    Console.WriteLine(target == null ? "no active object " + rest : "input is stopped");
                    break;
                }
                target.SendMessage("OnClick");
                break;
            case "load":
                new GameObject("Game").AddComponent<StandInGame>();
                break;
            case "server":
                GameServer.Link.Deliver(rest ?? "");
                break;
            default:
                // Any other first word is sent to Main as a message name, with rest (possibly
                // null) as its argument.
                mainObject.SendMessage(words[0], rest);
                break;
        }
    }

    /// <summary>
    /// The renderer's stand-in: the loading bar and the text of every active label.
    /// </summary>
    private static string Screen()
    {
        // Loading bars are listed first, then labels, each in the order FindObjectsOfType returns
        // them.
        List<string> screen = new List<string>();
        foreach (GameHall.LoadingView loading in UnityEngine.Object.FindObjectsOfType<GameHall.LoadingView>())
        {
            // Two decimals, e.g. a value of 0.5 shows as "loading bar: 0.50".
            screen.Add("loading bar: " + loading.value.ToString("0.00"));
        }
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            // Labels with empty text are left out, so a hidden or cleared label does not change
            // the screen text.
            if (label.text != "")
            {
                screen.Add(label.name + ": " + label.text);
            }
        }
        return string.Join("\n", screen);
    }
}
