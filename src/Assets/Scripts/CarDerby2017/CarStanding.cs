/*
 * When this trigger touches anything whose root is tagged "Terrain", waits one frame. If the car's
 * root was then tipped more than 20 degrees in pitch or roll, it is set upright, keeping its
 * heading.
 */
using UnityEngine;
using System.Collections;

namespace CarDerby2017
{
    public class CarStanding : MonoBehaviour
    {
        /// <summary>
        /// Stops a second straightening coroutine from starting while one is still waiting.
        /// </summary>
        bool localCoroutineRunning;
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.transform.root.gameObject.CompareTag("Terrain") && !this.localCoroutineRunning)
            {
                StartCoroutine(RotatingStraight(this.transform.root));
            }
        }

        IEnumerator RotatingStraight(Transform objectToRotate)
        {
            this.localCoroutineRunning = true;
            // The angles are read before the one-frame wait, so the check uses the tilt at the
            // moment of contact.
            Vector3 oldLocalEulerAngles = objectToRotate.transform.localEulerAngles;

            yield return null;
            if (Mathf.Abs(Mathf.DeltaAngle(0.0f, oldLocalEulerAngles.x)) > 20.0f || Mathf.Abs(Mathf.DeltaAngle(0.0f, oldLocalEulerAngles.z)) > 20.0f)
            {
                Vector3 newLocalEulerAngles = new Vector3(0.0f, oldLocalEulerAngles.y, 0.0f);

                objectToRotate.transform.localEulerAngles = newLocalEulerAngles;
            }
            this.localCoroutineRunning = false;
        }
    }
}
