/*
 * Holds touch-control state as static flags set by on-screen button press and release handlers.
 * Each flag stays true from a press until its matching release.
 */
using UnityEngine;

namespace CarDerby2017
{
    public class HUDMenuListener : MonoBehaviour
    {

        /// <summary>
        /// Static, so the state can be read without a reference to this component, and all
        /// instances share it.
        /// </summary>
        public static bool isReverse;
        public static bool isAccel;
        public static bool isLeft;
        public static bool isRight;
        public GameObject leftSteerBtn;
        public GameObject rightSteerBtn;
        public GameObject accelerateBtn;
        public GameObject brakeBtn;
        public void onPressAccelerateForward()
        {
            HUDMenuListener.isAccel = true;
        }
        public void onReleaseAccelerateForward()
        {
            HUDMenuListener.isAccel = false;
        }
        public void onPressBrake()
        {
            HUDMenuListener.isReverse = true;
        }
        public void onReleaseBrake()
        {
            HUDMenuListener.isReverse = false;
        }
        public void onPressTurnLeft()
        {
            HUDMenuListener.isLeft = true;
        }
        public void onReleaseTurnLeft()
        {
            HUDMenuListener.isLeft = false;
        }
        public void onPressTurnRight()
        {
            HUDMenuListener.isRight = true;
        }
        public void onReleaseTurnRight()
        {
            HUDMenuListener.isRight = false;
        }
    }
}
