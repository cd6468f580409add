/*
 * Shows on the menu car the guards bought for the current vehicle. It uses the same flag index as
 * CarHealth.CheckForAnyArmor but only reads the flags and never clears them.
 */
using UnityEngine;

namespace CarDerby2017
{
    public class MenuCarsArmorListener : MonoBehaviour
    {
        public GameObject[] guards;
        void Start()
        {
            this.UpdateArmorOnDisplay();
        }
        public void UpdateArmorOnDisplay()
        {
            // The first guard's parent is taken as the container for all guards and is switched on
            // before each guard is set.
            this.guards[0].transform.parent.gameObject.SetActive(true);

            int carIndex = UserPrefs.currentVehicle - 1;

            for (int i = 0; i < this.guards.Length; i++)
            {

                if (UserPrefs.unlockedCarUpgrades[UserPrefs.UPGRADES_PER_CAR * carIndex + i])
                {
                    this.guards[i].SetActive(true);
                }
                else
                {
                    this.guards[i].SetActive(false);
                }
            }
        }
    }
}
