/*
 * Requires a Camera; in a non-demo scene, Start checks whether the current level brings a new car.
 */
using UnityEngine;

namespace CarDerby2017
{
    [RequireComponent(typeof(Camera))]
    public class GameStartCameraController : MonoBehaviour
    {
        public GameObject gameObject321;
        private Camera cameraObject;
        void Start()
        {
            if (!ManagerOperations.instance.isDemoScene)
            {
                if (!this.IsThereANewCarEntering())
                {
                }
            }
        }

        void Update()
        {

        }
        bool IsThereANewCarEntering()
        {
            // True for levels that are multiples of three, e.g. 3, 6 or 9, and also for level 0.
            if (UserPrefs.currentLevel % 3 == 0)
            {
                return true;
            }
            return false;
        }
    }
}
