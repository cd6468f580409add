/*
 * Each frame, turns the engine sound object on only while a level is playing, the game is not
 * paused and the scene is not the demo scene.
 */
using UnityEngine;

namespace CarDerby2017
{
    public class CarSoundAsst : MonoBehaviour
    {
        private VehicleControl vehicleControl;
        void Start()
        {
            this.vehicleControl = this.GetComponent<VehicleControl>();
        }
        void Update()
        {
            bool engineSoundOn = !(ManagerOperations.instance.isDemoScene || ManagerOperations.instance.gamePaused);

            engineSoundOn = engineSoundOn && ManagerOperations.instance.levelPlaying;

            // The whole parent of IdleEngine is switched, not only the idle clip.
            this.vehicleControl.carSounds.IdleEngine.gameObject.transform.parent.gameObject.SetActive(engineSoundOn);
        }
    }
}
