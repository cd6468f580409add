/*
 * Tracks a car's health and optional armor, deals collision damage to other cars, and shows the
 * result as a floating bar or HUD readout, smoke, sparks and parts that break off. Awake caches
 * the controller and smoke emission, fills health from maxHealth and draws the bar once. When this
 * car hits another car, the other car's TakeDamage is called with impact speed times this car's
 * doDamageFactor, so each car in a crash damages the other. Armor set up by CheckForAnyArmor takes
 * all damage until it runs out, and health only falls after that.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
namespace CarDerby2017
{
    [RequireComponent(typeof(CarController))]
    public class CarHealth : MonoBehaviour
    {
        private CarController carController;
        public float maxHealth;
        public float currHealth;
        public float doDamageFactor;
        /// <summary>
        /// Cached 1/maxHealth used to turn currHealth into a 0..1 ratio; ResetHealth and
        /// SetMaxHealth keep it in step with maxHealth.
        /// </summary>
        private float invMaxHealth;
        public Canvas healthCanvas;
        public Image healthFillImage;
        public Color fullColor;
        public Color emptyColor;
        public ParticleSystem smoke;
        private ParticleSystem.EmissionModule emissionModule;
        private AudioSource collisionSound;
        private HUDMenuEventListner eventListenerHUD;
        public MeshRenderer[] destructableObjects;
        public ParticleSystem sparks;
        public GameObject[] guards;
        private bool isArmorEnabled;
        private float remainingArmor;
        private float totalArmor;
        public bool isPlayer;
        private void Awake()
        {
            this.carController = this.GetComponent<CarController>();
            this.emissionModule = this.smoke.emission;
            this.ResetHealth();
            this.SetBarColorSizeAndSmoke();
            this.healthCanvas.enabled = false;
            GetCollisionSoundSource();
            if(ManagerOperations.instance.HUD)
            {
                this.eventListenerHUD = ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>();
            }
        }
        /// <summary>
        /// Caches the first child AudioSource on an object named "Crash"; it stays null if there is
        /// none.
        /// </summary>
        void GetCollisionSoundSource()
        {
            AudioSource[] audioSources = this.GetComponentsInChildren<AudioSource>();

            for (int i = 0; i < audioSources.Length; i++)
            {
                if (audioSources[i].gameObject.name == "Crash")
                {
                    this.collisionSound = audioSources[i];
                    break;
                }
            }
        }
        public void SetMaxHealth(float newMaxHealth)
        {
            if (!this.isPlayer)
            {
                this.healthCanvas.enabled = true;
            }
            // Uses the old invMaxHealth before it is replaced, so the health ratio is kept: 50 of
            // 100 with a new max of 200 becomes 50 * 200 * 0.01 = 100.
            this.currHealth = this.currHealth * newMaxHealth * this.invMaxHealth;
            this.maxHealth = newMaxHealth;
            this.invMaxHealth = 1.0f / this.maxHealth;
        }
        void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.transform.root.gameObject.CompareTag("Car"))
            {
                float impactVelocity = collision.relativeVelocity.magnitude;

                this.MakeDamage(collision.gameObject.transform.root.gameObject.GetComponent<CarHealth>(), impactVelocity * this.doDamageFactor);

                // Only hits faster than 5 units per second spark and can knock parts loose.
                if (impactVelocity > 5.0f)
                {
                    this.CheckForAnyObjectToBreak(collision.contacts[0].point);
                }

                // Hitting the car this controller is targeting makes the controller call
                // TakeABreak.
                if (this.carController.targetTransform != null && collision.gameObject.transform.root.transform == (this.carController.targetTransform.root))
                {
                    this.carController.TakeABreak();
                }
            }
        }
        void MakeDamage(CarHealth derbyHealth, float damage)
        {
            if (derbyHealth)
            {
                derbyHealth.TakeDamage(damage);
            }
        }
        public void TakeDamage(float damage)
        {
            // The crash sound plays only for the player and only when damage is above 5; if no
            // source was cached, the lookup is retried and no sound plays on this hit.
            if (this.collisionSound)
            {
                if (this.isPlayer && damage > 5.0f)
                {
                    this.collisionSound.Play();
                }
            }
            else
            {
                this.GetCollisionSoundSource();
            }

            if (this.healthCanvas)
            {
                if (this.isPlayer)
                {
                    this.healthCanvas.gameObject.SetActive(false);
                }
                else
                {
                    this.healthCanvas.gameObject.SetActive(true);
                }
            }

            // In the demo scene, hits show the bar but never change armor or health.
            if (ManagerOperations.instance.isDemoScene)
            {
                return;
            }

            if (this.isArmorEnabled)
            {
                // Damage beyond the remaining armor is not passed on to health on this hit.
                this.remainingArmor -= damage;
                this.remainingArmor = Mathf.Max(this.remainingArmor, 0.0f);
                // Armor at or below 0.1 counts as gone: the guards fall off and CarDamage, which
                // CheckForAnyArmor turned off, is turned back on.
                if (this.remainingArmor <= 0.1f)
                {
                    this.isArmorEnabled = false;
                    this.RemoveAnyArmorAttached();
                    this.GetComponent<CarDamage>().enabled = true;
                }
                if (this.isPlayer)
                {
                    this.SetHealthAndArmorOnHUD();
                }
            }
            else
            {
                this.healthCanvas.enabled = true;
                this.currHealth -= damage;
                this.currHealth = Mathf.Max(this.currHealth, 0.0f);
                this.SetBarColorSizeAndSmoke();
                // Health at or below 0.1 is set to exactly 0 so that IsAlive reports false, and
                // then the car is reported dead.
                if (this.currHealth <= 0.1f)
                {
                    this.currHealth = 0.0f;
                    ManagerOperations.instance.carAccounts.DeclareDead(this.carController);
                }
                PersonController personController = this.GetComponentInChildren<PersonController>();
                if (personController)
                {
                    personController.OnDamageReceived(this.currHealth);
                }
            }
        }
        /// <summary>
        /// The player's state goes to the HUD, while other cars use their own fill image. The
        /// colour blends by ratio, so 0.25 gives 25% fullColor and 75% emptyColor. Smoke rate is (1
        /// - ratio) * 50: 0 at full health, 37.5 at 0.25, and 50 when dead.
        /// </summary>
        void SetBarColorSizeAndSmoke()
        {
            float ratio = this.GetHealthRatio();

            if (this.isPlayer)
            {
                this.SetHealthAndArmorOnHUD();
            }
            else
            {
                this.healthFillImage.fillAmount = ratio;
                this.healthFillImage.color = ratio * this.fullColor + (1.0f - ratio) * this.emptyColor;
            }

            this.emissionModule.rate = new ParticleSystem.MinMaxCurve((1.0f - ratio) * 50.0f);
        }
        void LateUpdate()
        {
            if (!this.isPlayer)
            {
                // Turns the world-space bar toward the main camera every frame so it stays
                // readable.
                this.healthCanvas.transform.LookAt(Camera.main.transform);
            }
        }
        void ResetHealth()
        {
            this.currHealth = this.maxHealth;
            this.invMaxHealth = 1.0f / this.maxHealth;
        }
        public void SetHealthAndArmorOnHUD()
        {
            this.eventListenerHUD.SetCurrentArmor(this.GetArmorRatio());
            this.eventListenerHUD.SetCurrentHealth(this.GetHealthRatio());
        }
        /// <summary>
        /// Also stores this component in carController.carHealth on every call.
        /// </summary>
        public float GetHealthRatio()
        {
            this.carController.carHealth = this;

            return Mathf.Clamp01(this.currHealth * this.invMaxHealth);
        }
        public float GetArmorRatio()
        {
            // A zero total falls back to 100 to avoid dividing by zero; with no armor the ratio is
            // 0.
            if (this.totalArmor == 0)
            {
                this.totalArmor = 100.0f;
            }
            return Mathf.Clamp01(this.remainingArmor / this.totalArmor);
        }
        public bool IsAlive()
        {
            if (this.GetHealthRatio() > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sparks are cleared and replayed at the contact point on each strong hit.
        /// </summary>
        void CheckForAnyObjectToBreak(Vector3 collisionPointInWorld)
        {
            this.sparks.Clear();
            this.sparks.Stop();
            this.sparks.transform.position = collisionPointInWorld;
            this.sparks.Play();

            if (this.isArmorEnabled)
            {
                return;
            }

            // Breaks at most one part per hit: the first renderer within a squared distance of 5
            // (about 2.24 units) of the contact. Parts that already have a BoxCollider were broken
            // off earlier and are skipped, so each part breaks only once.
            for (int i = 0; i < this.destructableObjects.Length; i++)
            {
                if (this.destructableObjects[i] && !(this.destructableObjects[i].GetComponent<BoxCollider>()) && Vector3.SqrMagnitude(this.destructableObjects[i].transform.position - collisionPointInWorld) < 5.0f)
                {
                    // The part is unparented and given a collider and a rigidbody so it falls
                    // freely, and it is destroyed 2 seconds later.
                    this.destructableObjects[i].transform.SetParent(null);
                    this.destructableObjects[i].gameObject.AddComponent<BoxCollider>();
                    this.destructableObjects[i].gameObject.AddComponent<Rigidbody>();
                    this.StartCoroutine(DestroyGameObject(this.destructableObjects[i].gameObject, 2.0f));
                    break;
                }
            }
        }
        IEnumerator DestroyGameObject(GameObject objectToBeDestroyed, float initialDelay)
        {
            yield return new WaitForSeconds(initialDelay);

            Destroy(objectToBeDestroyed);
        }
        /// <summary>
        /// Fits the guards bought for the current vehicle and uses up the purchase.
        /// UserPrefs.currentVehicle counts from 1, and guard i reads flag UPGRADES_PER_CAR *
        /// carIndex + i.
        /// </summary>
        public void CheckForAnyArmor()
        {
            this.healthCanvas.gameObject.SetActive(false);

            this.guards[0].transform.parent.gameObject.SetActive(true);

            int carIndex = UserPrefs.currentVehicle - 1;

            float remainingArmor = 0.0f;

            for (int i = 0; i < this.guards.Length; i++)
            {

                if (UserPrefs.unlockedCarUpgrades[UserPrefs.UPGRADES_PER_CAR * carIndex + i])
                {
                    this.guards[i].SetActive(true);
                    // Guard i adds 20 * (i + 1) armor, so guards 0 and 2 give 20 + 60 = 80, which
                    // against a total of 200 is a ratio of 0.4.
                    remainingArmor += 20.0f * (i + 1);
                    // The flag is cleared, so each bought guard protects for one use;
                    // UserPrefs.Save below stores this.
                    UserPrefs.unlockedCarUpgrades[UserPrefs.UPGRADES_PER_CAR * carIndex + i] = false;
                }
                else
                {
                    this.guards[i].SetActive(false);
                }
            }
            if (remainingArmor > 0.0f)
            {
                this.GetComponent<CarDamage>().enabled = false;

                this.isArmorEnabled = true;
                this.remainingArmor = remainingArmor;

                this.totalArmor = 200.0f;

                // If the armor sum is over 200, the total grows to match so the armor ratio starts
                // at 1 rather than above it.
                if (remainingArmor > this.totalArmor)
                {
                    this.totalArmor = remainingArmor;
                }
            }
            UserPrefs.Save();
        }
        void RemoveAnyArmorAttached()
        {
            // Active guards are unparented and given a rigidbody so they drop off, then destroyed
            // after 0.1 seconds.
            for (int i = 0; i < this.guards.Length; i++)
            {
                if (this.guards[i].activeInHierarchy)
                {
                    this.guards[i].transform.SetParent(null);
                    this.guards[i].gameObject.AddComponent<Rigidbody>();
                    this.StartCoroutine(DestroyGameObject(this.guards[i].gameObject, 0.1f));
                }
            }
        }
        /// <summary>
        /// Upgrade level minus 1 picks a bonus tier from 1 to 3; any other value gives no bonus.
        /// Bonuses are added to current values, so each call adds them again.
        /// </summary>
        public void CheckForAnyVehicleUpgrades()
        {
            VehicleControl vehicleControl = this.GetComponent<VehicleControl>();

            if (VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel - 1 == 1)
            {
                vehicleControl.carSetting.carPower += 25.0f;
            }
            else if (VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel - 1 == 2)
            {
                vehicleControl.carSetting.carPower += 50.0f;
            }
            else if (VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel - 1 == 3)
            {
                vehicleControl.carSetting.carPower += 100.0f;
            }

            if (VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel - 1 == 1)
            {
                // The brake upgrade scales this car's doDamageFactor by 1.2, 1.5 or 2.0.
                this.doDamageFactor = 1.2f * this.doDamageFactor;
            }
            else if (VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel - 1 == 2)
            {
                this.doDamageFactor = 1.5f * this.doDamageFactor;
            }
            else if (VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel - 1 == 3)
            {
                this.doDamageFactor = 2.0f * this.doDamageFactor;
            }

            if (VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel - 1 == 1)
            {
                // The handling upgrade adds 3000, 5000 or 7000 to brakePower.
                vehicleControl.carSetting.brakePower += 3000.0f;
            }
            else if (VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel - 1 == 2)
            {
                vehicleControl.carSetting.brakePower += 5000.0f;
            }
            else if (VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel - 1 == 3)
            {
                vehicleControl.carSetting.brakePower += 7000.0f;
            }
        }
    }
}
