/*
 * Shows a tutorial hint on levels 1 to 3 of episode 1, and otherwise starts play at once. Start
 * calls StartTutorial. On those levels it activates the first child panel, hides the HUD, sets the
 * camera to Idle and writes the hint into the child UILabel, and play then waits for
 * OnClickSkipTutorial. On any other level, and on skip, it shows the HUD, sets the camera to
 * GivingRoundView, calls GameStartAnim.Start321Animation and destroys this object.
 */
using UnityEngine;

namespace CarDerby2017{
	public class Tutorial : MonoBehaviour {

		// Use this for initialization
		void Start () {
            StartTutorial();
		}

		public void StartTutorial()
		{
            // Only episode 1 is checked, so level 2 of episode 2 falls through to the else branch.
            if (UserPrefs.currentLevel == 1 && UserPrefs.currentEpisode == 1)
            {
                transform.GetChild(0).gameObject.SetActive(true);
                ManagerOperations.instance.HUD.SetActive(false);
                Camera.main.GetComponent<CameraController>().cameraType = CameraType.Idle;
                GetComponentInChildren<UILabel>().text = "Destroy enemy car to complete the level!";
            }
            else if (UserPrefs.currentLevel == 2 && UserPrefs.currentEpisode == 1)
            {
                transform.GetChild(0).gameObject.SetActive(true);
                ManagerOperations.instance.HUD.SetActive(false);
                Camera.main.GetComponent<CameraController>().cameraType = CameraType.Idle;
                GetComponentInChildren<UILabel>().text = "Find closest car and press enter button!";
            }
            else if (UserPrefs.currentLevel == 3 && UserPrefs.currentEpisode == 1)
            {
                transform.GetChild(0).gameObject.SetActive(true);
                ManagerOperations.instance.HUD.SetActive(false);
                Camera.main.GetComponent<CameraController>().cameraType = CameraType.Idle;
                GetComponentInChildren<UILabel>().text = "Switch your car when health is low!";
            }
            else
            {
                transform.GetChild(0).gameObject.SetActive(false);
                ManagerOperations.instance.HUD.SetActive(true);
                Camera.main.GetComponent<CameraController>().cameraType = CameraType.GivingRoundView;
                Camera.main.GetComponent<GameStartAnim>().Start321Animation();
                Destroy(this.gameObject);
            }
        }

        public void OnClickSkipTutorial()
        {
            // Repeats the else branch of StartTutorial step for step, so a change to how play
            // begins must be made in both places.
            transform.GetChild(0).gameObject.SetActive(false);
            ManagerOperations.instance.HUD.SetActive(true);
            Camera.main.GetComponent<CameraController>().cameraType = CameraType.GivingRoundView;
            Camera.main.GetComponent<GameStartAnim>().Start321Animation();
            Destroy(this.gameObject);
        }
	}
}
