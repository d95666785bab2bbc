// Stand-in for Unity Standard Assets' CrossPlatformInputManager
// (UnityStandardAssets.CrossPlatformInput): its axes and buttons read straight from UnityEngine.Input,
// which the host feeds, headless.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return Input.GetAxis(name); }
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
    }
}
