/*
 * Registers a debug window type with the window system and adds nothing beyond the base Window.
 */
using System;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SwiftGoogleSheetParser;
using Localization;

namespace GalaxyMerge.View.UI
{
    public class DebugWindow : Window
    {
        protected override Type GetWindowType() => typeof(DebugWindow);
    }
}
