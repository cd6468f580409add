/*
 * Scene-wide helper that holds the arena center and a ring between an inner and an outer radius,
 * and measures positions against them on the horizontal XZ plane. Awake caches the center
 * position. Start then squares both radii and derives the mid-ring radius, so boundary checks and
 * NextLocation give correct results only after both have run. NextLocation uses AngleFromCenter
 * and DegreeToRadian to pick a point farther along the ring. Other scripts reach these helpers
 * through the static instance, which OnEnable registers and OnDisable clears. The class also
 * offers delayed destruction of objects and a weighted random boolean.
 */
using UnityEngine;
using System.Collections;

namespace CarDerby2017
{
    public class CommonMethods : MonoBehaviour
    {
        /// <summary>
        /// Holds the first enabled component; a second one logs an error and leaves this reference
        /// unchanged.
        /// </summary>
        public static CommonMethods instance;
        public Transform centerTransform;
        /// <summary>
        /// Read once in Awake, so moving centerTransform later does not change any measurement.
        /// </summary>
        private Vector3 centerPosition;
        public float minHeight;
        public float outerBoundaryDistanceFromCenter;
        public float innerBoundaryDistanceFromCenter;
        /// <summary>
        /// Squared so boundary checks can compare against GetSquareDistanceFromCenter without
        /// taking a square root.
        /// </summary>
        private float outerBoundarySquareDistanceFromCenter;
        private float innerBoundarySquareDistanceFromCenter;
        [HideInInspector]
        public float circleDistanceFromCenter;
        public float sightDistance;
        void Start()
        {
            this.outerBoundarySquareDistanceFromCenter = this.outerBoundaryDistanceFromCenter * this.outerBoundaryDistanceFromCenter;
            this.innerBoundarySquareDistanceFromCenter = this.innerBoundaryDistanceFromCenter * this.innerBoundaryDistanceFromCenter;
            // Mid-ring radius that NextLocation steers around, e.g. outer 50 and inner 30 give 40.
            this.circleDistanceFromCenter = (this.outerBoundaryDistanceFromCenter + this.innerBoundaryDistanceFromCenter) * 0.5f;
        }
        /// <summary>
        /// The coroutine runs on this component, so the pending destroy stops if this object is
        /// deactivated or destroyed first.
        /// </summary>
        public void DestroyGameObjecUsingCoroutine(GameObject objectToBeDestroyed, float initialDelay)
        {
            this.StartCoroutine(DestroyGameObject(objectToBeDestroyed, initialDelay));
        }
        public IEnumerator DestroyGameObject(GameObject objectToBeDestroyed, float initialDelay)
        {
            yield return new WaitForSeconds(initialDelay);

            Destroy(objectToBeDestroyed);
        }
        /// <summary>
        /// Returns a point 20 degrees from the car's current angle around the center, slightly
        /// outside the mid-ring when isClockwise is true and slightly inside otherwise. For
        /// example, with a mid-ring radius of 40 and the car at 90 degrees, clockwise gives 70
        /// degrees at radius 44, about (15.05, 0, 41.35) before the center is added. The result's
        /// height is the center's y.
        /// </summary>
        public Vector3 NextLocation(bool isClockwise, Transform carTransform)
        {
            Vector3 nextLocation;
            float angleFromCenter = this.AngleFromCenter(carTransform);
            if (isClockwise)
            {
                angleFromCenter -= 20.0f;

                angleFromCenter = this.DegreeToRadian(angleFromCenter);

                nextLocation = 1.1f * this.circleDistanceFromCenter * (new Vector3(Mathf.Cos(angleFromCenter), 0.0f, Mathf.Sin(angleFromCenter)));
            }
            else
            {
                angleFromCenter += 20.0f;

                angleFromCenter = this.DegreeToRadian(angleFromCenter);

                nextLocation = 0.9f * this.circleDistanceFromCenter * (new Vector3(Mathf.Cos(angleFromCenter), 0.0f, Mathf.Sin(angleFromCenter)));
            }

            nextLocation += centerPosition;

            return nextLocation;
        }
        public float DegreeToRadian(float degreeAngle)
        {
            return degreeAngle * Mathf.PI / 180;
        }
        /// <summary>
        /// Vector2.Angle is unsigned (0 to 180), so points with negative z are mirrored to give a
        /// full 0 to 360 range measured from +X toward +Z. For example, a direction of (0, -1)
        /// gives 90, which becomes 270.
        /// </summary>
        public float AngleFromCenter(Transform carTransform)
        {
            Vector3 centralDir = carTransform.position - this.centerPosition;

            float angle = Vector2.Angle(new Vector2(1.0f, 0.0f), new Vector2(centralDir.x, centralDir.z));

            if (centralDir.z < 0)
            {
                return 360 - angle;
            }
            else
            {
                return angle;
            }
        }
        /// <summary>
        /// Random.Range with floats includes both ends, so a trueProbability of 0 or less never
        /// returns true.
        /// </summary>
        public static bool RandomBool(float trueProbability)
        {
            if (Random.Range(0.0f, 1.0f) < trueProbability)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// In a CarDerby scene, a position counts as inside only when it lies strictly between the
        /// inner and outer radii. In other scenes, anything strictly inside the outer radius
        /// counts. A point exactly on a boundary counts as outside, and height is ignored.
        /// </summary>
        public bool IsWithInTheBoundries(Vector3 ObjectPos)
        {
            float squareDistanceFromCenter = this.GetSquareDistanceFromCenter(ObjectPos);
            if (squareDistanceFromCenter < this.outerBoundarySquareDistanceFromCenter)
            {
                if (ManagerOperations.instance.sceneType == SceneType.CarDerby)
                {
                    if (squareDistanceFromCenter > this.innerBoundarySquareDistanceFromCenter)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
            return false;
        }
        public float GetDistanceFromCenter(Vector3 positionToMeasure)
        {
            // Only the measured point's height is flattened; the center's own y still enters this
            // distance, unlike the squared version, which ignores y altogether.
            positionToMeasure.y = 0.0f;
            return Vector3.Distance(positionToMeasure, this.centerPosition);
        }
        public float GetSquareDistanceFromCenter(Vector3 positionToMeasure)
        {
            return (this.centerPosition.x - positionToMeasure.x) * (this.centerPosition.x - positionToMeasure.x) + (this.centerPosition.z - positionToMeasure.z) * (this.centerPosition.z - positionToMeasure.z);
        }
        public float GetSquareDistance(Vector3 position1, Vector3 position2)
        {
            return (position1.x - position2.x) * (position1.x - position2.x) + (position1.z - position2.z) * (position1.z - position2.z);
        }
        private void Awake()
        {
            // Runs before Start, so the squared radii and the mid-ring are set against a center
            // that is already cached.
            this.centerPosition = this.centerTransform.position;
        }
        private void OnEnable()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Debug.LogError("Unexpected: reference to CommonMethods already exists.");
            }
        }
        private void OnDisable()
        {
            if (instance == this)
            {
                instance = null;
            }
            else
            {
                Debug.LogError("Unexpected: reference to CommonMethods is not 'this'.");
            }
        }
    }
}
