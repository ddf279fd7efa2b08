// Stand-in for UnityEngine.Input and KeyCode: keys come from the host's commands; a key pressed
// with Input.PressKey is pressed and released between two frames, so GetKeyUp reports it during
// the next frame only, as Unity reports a tap shorter than a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, BackQuote = 96,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        static Input()
        {
            EngineLoop.Tick += (dt, unscaled) => released.Clear();
            EngineLoop.Reset += released.Clear;
        }

        /// <summary>Stand-in-only: the host presses and releases a key before the next frame.</summary>
        public static void PressKey(KeyCode key) => released.Add(key);

        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
    }
}
