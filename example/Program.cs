using System;
using System.Globalization;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.View.UI;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host: builds the scene, runs the player loop for the seconds given on the command line
    /// (default 5) or until the game quits, then quits as the app does (the scene is destroyed and
    /// the profile saved). It prints the loading progress, the end of the loading, the listeners
    /// prepared and every window shown or hidden. The exit code is 1 when a script threw.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Parsed with the invariant culture, so "2.5" means two and a half seconds in any
            // locale. A malformed argument throws before the scene is built.
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;

            Scene.Build();
            // Progress runs from 0 to 1 and is truncated to a whole percent: 0.999 prints 99.
            LoadingManager.OnProgressChanged += progress => Console.WriteLine("[host] loading " + (int)(progress * 100f) + "%");
            LoadingManager.OnFinished += () => Console.WriteLine("[host] configs loaded");
            GlobalController.Instance.OnInitDone += () => Console.WriteLine("[host] listeners initialised and prepared");
            Window.OnWindowShownGlobal += window => Console.WriteLine("[host] shown: " + window.GetType().Name);
            Window.OnWindowHiddenGlobal += window => Console.WriteLine("[host] hidden: " + window.GetType().Name);

            PlayerLoop.RunFor(seconds);
            Console.WriteLine(PlayerLoop.IsQuitRequested ? "[host] the game quit" : "[host] " + seconds + " s run, quitting");
            // Ends the run as the app's quit does. The exit code is read after it, so exceptions
            // thrown during the quit count too.
            PlayerLoop.Reset();
            // Any exception a script threw during the run makes the exit code 1.
            return PlayerLoop.Exceptions.Count > 0 ? 1 : 0;
        }
    }
}
