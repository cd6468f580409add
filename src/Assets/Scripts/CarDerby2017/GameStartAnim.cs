/*
 * Runs the countdown at the start of a level. In a demo scene, person spawning starts at once.
 * Otherwise, StartAnimation hides the map, the controls and the switchable HUD objects, waits half
 * a second and plays the sound. It then spins the "3 2 1" object for three seconds, starts
 * spawning, waits one second, shows the map again and sends the "GO" object away before destroying
 * it. Start321Animation also starts the camera through CameraController.
 */
using UnityEngine;
using System.Collections;
namespace CarDerby2017
{
    public class GameStartAnim : MonoBehaviour
    {
        public GameObject gameObject321;
        public GameObject gameObjectGO;
        private void Start()
        {
            if (ManagerOperations.instance.isDemoScene)
            {
                ManagerOperations.instance.personAccounts.StartSpawningPersons();
            }
        }
        public void Start321Animation()
        {
            // Started by name, so it can also be stopped by the name "StartAnimation".
            this.StartCoroutine("StartAnimation");
            this.GetComponent<CameraController>().CameraStart();
        }
        public IEnumerator StartAnimation()
        {
            if (ManagerOperations.instance.isDemoScene)
            {
                ManagerOperations.instance.personAccounts.StartSpawningPersons();
            }
            else
            {
                ManagerOperations.instance.Map.SetActive(false);
                ManagerOperations.instance.CNCControls.SetActive(false);
                ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleSwitchableObjects(false);
                yield return new WaitForSeconds(0.5f);
                this.GetComponent<AudioSource>().Play();

                float T = 0.0f;
                this.gameObject321.SetActive(true);
                while (T < 3.0f)
                {
                    // At 120 degrees per second over three seconds, the object turns one full
                    // circle.
                    this.gameObject321.transform.localEulerAngles = new Vector3(0.0f, -T * 120.0f, 0.0f);
                    yield return null;
                    T += Time.deltaTime;
                }
                Destroy(this.gameObject321);
                ManagerOperations.instance.personAccounts.StartSpawningPersons();
                yield return new WaitForSeconds(1.0f);

                T = 1.0f;
                this.gameObjectGO.SetActive(true);
                ManagerOperations.instance.Map.SetActive(true);
                while (T > 0.0f)
                {
                    // z equals 6 divided by T, so the object moves away faster and faster: 6 at
                    // T=1, 12 at T=0.5, 60 at T=0.1. The loop condition keeps T above zero at this
                    // division.
                    this.gameObjectGO.transform.localPosition = new Vector3(0.0f, 0.0f, 6.0f / T);
                    yield return null;
                    T -= Time.deltaTime;
                }

                Destroy(this.gameObjectGO);
            }
        }
    }
}
