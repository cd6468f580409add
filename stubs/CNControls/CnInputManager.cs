// Stand-in for CN Controls (the on-screen joystick): a small working replacement. The host sets the
// joystick's axes; with the joystick let go, the keyboard's axes count, as with the asset.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) && value != 0f ? value : Input.GetAxis(axisName);
        }

        // The player's thumb on the joystick.
        public static void SetAxis(string axisName, float value) { axes[axisName] = Mathf.Clamp(value, -1f, 1f); }

        internal static void Reset() { axes.Clear(); }
    }
}
