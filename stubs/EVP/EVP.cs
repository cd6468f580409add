// Stand-in for Edy's Vehicle Physics (EVP): a plain stand-in. The HUD's driving extras talk to it; it
// keeps what they set and gives a speed, rpm and gear from the throttle.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float throttleInput;
        public float brakeInput;
        public float steerInput;
        public float speed;
        public float maxSpeed = 30f;
        public bool sportsMode;

        public void SportsModeStatus(bool enabled) { sportsMode = enabled; }

        /// <summary>
        /// Moves the transform directly from throttle, brake and steer inputs, with no Rigidbody or
        /// wheel colliders, whereas Edy's Vehicle Physics drives a Rigidbody through its wheels.
        /// </summary>
        void FixedUpdate()
        {
            float top = sportsMode ? maxSpeed * 1.3f : maxSpeed;
            speed = Mathf.MoveTowards(speed, Mathf.Clamp(throttleInput, -1f, 1f) * top, 6f * Time.deltaTime);
            if (brakeInput > 0f) speed = Mathf.MoveTowards(speed, 0f, 12f * brakeInput * Time.deltaTime);
            transform.Rotate(0f, steerInput * 40f * Time.deltaTime * Mathf.Clamp(speed / 5f, -1f, 1f), 0f);
            transform.position += transform.forward * speed * Time.deltaTime;
        }
    }

    public class VehicleAudio : MonoBehaviour
    {
        public bool muted;

        public void MuteSound(bool mute) { muted = mute; }

        public int simulatedGear
        {
            get
            {
                float speed = GetComponent<VehicleController>().speed;
                return speed < -0.1f ? -1 : speed < 0.1f ? 0 : Mathf.Min(5, 1 + (int)(speed / 8f));
            }
        }
    }

    public class VehicleVisuals : MonoBehaviour
    {
        public bool wipers, hazards, headLights, leftIndicator, rightIndicator;
        public int headLightsMode;

        public float getRPM() { return 800f + Mathf.Abs(GetComponent<VehicleController>().speed) * 150f; }
        public void EnableWipers(bool on) { wipers = on; }
        public void SetHazardIndicators(bool on) { hazards = on; }
        public void SetLeftIndicator(bool on) { leftIndicator = on; }
        public void SetRightIndicator(bool on) { rightIndicator = on; }

        public void EnableHeadLights(bool on, int mode)
        {
            headLights = on;
            headLightsMode = mode;
        }
    }

    public class VehicleCameraController : MonoBehaviour
    {
        public int cameraMode;

        public void NextCameraMode() { cameraMode = (cameraMode + 1) % 3; }
    }

    public class VehicleManager : MonoBehaviour
    {
        public VehicleCameraController cameraController;
        public int selectedVehicle;

        public void SelectNextVehicle() { selectedVehicle++; }
    }
}
