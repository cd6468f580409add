/*
 * Places the main camera each LateUpdate, after the frame's movement, according to one of four
 * modes set through ChangeCameraType; Idle leaves the camera where it is.
 */
using UnityEngine;

namespace CarDerby2017
{
    public enum CameraType { FollowPerson, FollowCar, GivingRoundView, Idle }

    // The main camera: behind and above the person, behind the car, circling a target, or still.
    public class CameraController : MonoBehaviour
    {
        public CameraType cameraType = CameraType.Idle;
        public Transform target;
        public float personDistance = 5.0f;
        public float personHeight = 3.0f;
        public float carDistance = 8.0f;
        public float carHeight = 4.0f;
        public float roundRadius = 25.0f;
        public float roundHeight = 12.0f;
        public float roundSpeed = 20.0f;
        /// <summary>
        /// Accumulates degrees without wrapping while the round view runs, and keeps its value
        /// across mode changes.
        /// </summary>
        private float roundAngle;
        /// <summary>
        /// Fixed when a target is set, so following a person keeps this flat direction rather than
        /// the person's current facing.
        /// </summary>
        private Vector3 personViewDirection = Vector3.forward;

        public void ChangeCameraType(CameraType newCameraType, Transform newTarget)
        {
            this.cameraType = newCameraType;
            this.target = newTarget;
            // With a null target the previous view direction is kept.
            if (newTarget)
            {
                // Behind the person as it stands now; the view then keeps its direction while the person turns.
                this.personViewDirection = Vector3.Scale(newTarget.forward, new Vector3(1.0f, 0.0f, 1.0f)).normalized;
            }
        }

        // The level's opening view: round the arena.
        public void CameraStart()
        {
            this.ChangeCameraType(CameraType.GivingRoundView, CommonMethods.instance.centerTransform);
        }

        void LateUpdate()
        {
            switch (this.cameraType)
            {
                case CameraType.FollowPerson:
                    this.Follow(this.personViewDirection, this.personDistance, this.personHeight);
                    break;
                case CameraType.FollowCar:
                    // The car view reads the target's forward every frame, including any tilt, so
                    // the camera swings with the car.
                    this.Follow(this.target ? this.target.forward : Vector3.forward, this.carDistance, this.carHeight);
                    break;
                case CameraType.GivingRoundView:
                    // At 20 degrees per second, one full circle takes 18 seconds.
                    this.roundAngle += this.roundSpeed * Time.deltaTime;
                    Vector3 center = this.target ? this.target.position : Vector3.zero;
                    // At angle 0 the camera sits at the centre plus (0, 12, -25), behind the
                    // centre and above it, looking at it.
                    this.transform.position = center + Quaternion.Euler(0.0f, this.roundAngle, 0.0f) * new Vector3(0.0f, this.roundHeight, -this.roundRadius);
                    this.transform.LookAt(center);
                    break;
            }
        }

        /// <summary>
        /// Does nothing when there is no target, so the camera stays where it last was.
        /// </summary>
        void Follow(Vector3 viewDirection, float distance, float height)
        {
            if (this.target)
            {
                // Worked: a person at the origin with a forward view direction puts the camera at
                // (0, 3, -5).
                this.transform.position = this.target.position - viewDirection * distance + Vector3.up * height;
                this.transform.LookAt(this.target.position);
            }
        }
    }
}
