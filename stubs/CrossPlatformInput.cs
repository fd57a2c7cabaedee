// Stand-in for the Standard Assets cross-platform input package: only the virtual buttons that the
// scripts read. The host presses a button; it reads as down in the next frame alone.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        public static void PressButton(string name) => pressed.Add(name);

        public static bool GetButtonDown(string name) => down.Contains(name);

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }
}
