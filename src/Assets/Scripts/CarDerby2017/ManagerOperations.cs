/*
 * Scene-wide hub for a level. Awake caches the required car, person and progression components,
 * and other scripts reach them through the static instance. Car queries are forwarded to
 * CarAccounts. LevelComplete, LevelFail and LevelFailUpgradeVehicle act only while levelPlaying is
 * true outside a demo scene. Each hides the map, HUD and controls, sends GameManager a sound and a
 * game state, clears levelPlaying so the others become no-ops, and freezes the cars.
 * VideoAdWatchedRevivePlayer restores play, unfreezes the cars and respawns the player's car, then
 * revives the person one second later.
 */
using UnityEngine;

namespace CarDerby2017
{
    [RequireComponent(typeof(CarAccounts))]
    [RequireComponent(typeof(PersonAccounts))]
    [RequireComponent(typeof(ProgressionManager))]
    public class ManagerOperations : MonoBehaviour
    {
        public static ManagerOperations instance;
        public bool isDemoScene;
        /// <summary>
        /// Starts as true but is set to false in Awake.
        /// </summary>
        public bool gamePaused = true;
        public bool levelPlaying = true;
        public GameObject HUD;
        public GameObject CNCControls;
        public GameObject Map;
        public SceneType sceneType;
        [HideInInspector]
        public CarAccounts carAccounts;
        [HideInInspector]
        public PersonAccounts personAccounts;
        [HideInInspector]
        public ProgressionManager progressionManager;
        void Awake()
        {
            this.carAccounts = this.GetComponent<CarAccounts>();
            this.personAccounts = this.GetComponent<PersonAccounts>();
            this.progressionManager = this.GetComponent<ProgressionManager>();
            this.gamePaused = false;
        }
        public void UpdateEnemyCarsAI()
        {
            this.carAccounts.UpdateEnemyCarsAI();
        }
        public CarStatus RequestCarAccountsForClosestFreeCar(Vector3 fromWorldPoint)
        {
            return this.carAccounts.RequestClosestFreeCar(fromWorldPoint);
        }
        public CarStatus RequestCarAccountsForCarWithMaxHealth(Vector3 fromWorldPoint)
        {
            return this.carAccounts.RequestCarWithMaxHealth(fromWorldPoint);
        }
        private void OnEnable()
        {
            // Unlike CommonMethods, re-enabling the already registered instance is accepted
            // without an error.
            if (instance == null || instance == this)
            {
                instance = this;
            }
            else
            {
                Debug.LogError("Unexpected: reference to ManagerOperations already exists.");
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
                Debug.LogError("Unexpected: reference to ManagerOperations is not 'this'.");
            }
        }
        public void SwitchInputMethod(bool isHud)
        {
            this.HUD.GetComponent<HUDMenuEventListner>().ToggleSwitchableObjects(isHud);
            this.CNCControls.SetActive(!isHud);
        }
        public void LevelComplete()
        {
            if (this.levelPlaying && !ManagerOperations.instance.isDemoScene)
            {
                this.Map.SetActive(false);
                this.HUD.SetActive(false);
                this.CNCControls.SetActive(false);
                // Uses 0 when there is no player or the player has no car, which yields one star.
                float health = this.personAccounts.player && this.personAccounts.player.carStatus != null ? this.personAccounts.player.carStatus.carHealth.GetHealthRatio() : 0.0f;
                // The array index is currentLevel minus one, so levels count from 1. A health
                // ratio of 0.7 earns 3 stars, 0.5 earns 2 and 0.3 earns 1. Exactly 2/3 gives 2,
                // because the comparisons are strict.
                UserPrefs.starsAgainstLevel[UserPrefs.currentLevel - 1] = health > 2.0f / 3.0f ? 3 : health > 1.0f / 3.0f ? 2 : 1;
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELSUCCESSSOUND, GameManager.GameState.LEVELCOMPLETE);
                // Cleared before freezing, so any later end-of-level call does nothing until a
                // revive sets the flag back.
                this.levelPlaying = false;
                this.SeizeGame();
            }
        }
        public void LevelFail()
        {
            if (this.levelPlaying && !ManagerOperations.instance.isDemoScene)
            {
                this.Map.SetActive(false);
                this.HUD.SetActive(false);
                this.CNCControls.SetActive(false);
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELFAILSOUND, GameManager.GameState.CRASHED);
                this.levelPlaying = false;
                this.SeizeGame();
            }
        }
        public void LevelFailUpgradeVehicle()
        {
            if (this.levelPlaying && !ManagerOperations.instance.isDemoScene)
            {
                this.Map.SetActive(false);
                this.HUD.SetActive(false);
                this.CNCControls.SetActive(false);
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELFAILSOUND, GameManager.GameState.LEVELFAILUPGRADEVEHICLE);
                this.levelPlaying = false;
                this.SeizeGame();
            }
        }
        public void VideoAdWatchedRevivePlayer()
        {
            // Re-arms the level-end methods so the revived run can end again.
            this.levelPlaying = true;
            this.Map.SetActive(true);
            this.HUD.SetActive(true);

            SingeltonBase<SubMenusManager>.Instance.EnableHud();
            this.DeSeizeGame();

            this.carAccounts.RespawnPlayerCar();
            // The person revive and the game-over check run one second after the player's car
            // respawns.
            Invoke("DelayedRevivePerson", 1.0f);
        }
        void DelayedRevivePerson()
        {
            this.personAccounts.RevivePlayer();
            this.personAccounts.CheckIfGameOver();
            SingeltonBase<SubMenusManager>.Instance.EnableHud();
        }
        /// <summary>
        /// Making the rigidbodies kinematic stops physics from moving the cars; cars that are no
        /// longer alive are skipped.
        /// </summary>
        void SeizeGame()
        {
            for (int i = 0; i < this.carAccounts.cars.Length; i++)
            {
                if (this.carAccounts.cars[i].IsAlive())
                {
                    this.carAccounts.cars[i].carController.GetComponent<Rigidbody>().isKinematic = true;
                }
            }
        }
        /// <summary>
        /// Only cars alive at the time of this call get their physics back.
        /// </summary>
        void DeSeizeGame()
        {
            for (int i = 0; i < this.carAccounts.cars.Length; i++)
            {
                if (this.carAccounts.cars[i].IsAlive())
                {
                    this.carAccounts.cars[i].carController.GetComponent<Rigidbody>().isKinematic = false;
                }
            }
        }
    }
}
