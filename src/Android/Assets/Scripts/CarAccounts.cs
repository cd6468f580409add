/*
 * Spawns every car in a round at Awake and then answers queries and commands about those cars by
 * scanning one shared array. Awake reads progression settings from the sibling ManagerOperations
 * component, and SpawnAllCars then fills cars with one CarStatus per index, with index 0 holding
 * the player's car. The other methods walk that same array in index order to reposition or respawn
 * the player, hand out AI roles and targets, record deaths for personAccounts, destroy vehicles
 * and pick free cars. The array index also selects the spawn transform, so carSpawningTransforms
 * needs at least as many entries as GetTotalNumOfCars returns.
 */
using UnityEngine;

namespace CarDerby2017
{
    public class CarAccounts : MonoBehaviour {

        [HideInInspector]
        public ManagerOperations managerOperations;

        public GameObject[] carPrefabs;
        public GameObject[] carPrefabsReskinned;
        public GameObject fireComplex;

        public Transform[] carSpawningTransforms;
        public CarStatus[] cars;

        /// <summary>
        /// Holds one minus the attack-player probability and is passed to CommonMethods.RandomBool
        /// in GetRandomTarget, where a true result sends the caller after another enemy car instead
        /// of the player.
        /// </summary>
        private float probabilityToAssignEnemy;

        void Awake() {
            // ManagerOperations must sit on the same GameObject, since the next line and
            // SpawnAllCars dereference it immediately.
            managerOperations = GetComponent<ManagerOperations>();
            probabilityToAssignEnemy = 1 - managerOperations.progressionManager.GetAttackPlayerProbability();

            SpawnAllCars();
        }

        /// <summary>
        /// Moves only the first live, player-occupied car back to the spawn transform with the same
        /// index, and does nothing if there is none.
        /// </summary>
        public void RepositionPlayerCar() {
            for (int i = 0; i < cars.Length; i++) {
                if (cars[i].IsAlive() && cars[i].occupied && cars[i].occupyingPersonStatus.isPlayer) {
                    cars[i].carController.transform.position = carSpawningTransforms[i].transform.position;
                    cars[i].carController.transform.rotation = carSpawningTransforms[i].transform.rotation;

                    return;
                }
            }
        }

        public void RespawnPlayerCar() {
            for (int i = 0; i < cars.Length; i++) {
                if (!cars[i].IsAlive()) {
                    // Fills only the first dead slot, always placing the new car at spawn
                    // transform 0 whatever the slot index; currentVehicle is treated as one-based,
                    // hence the minus one.
                    cars[i] = new CarStatus(i, SpawnNewCar(carSpawningTransforms[0], UserPrefs.currentVehicle - 1, true));
                    return;
                }
            }
        }

        public void EnableFireComplex(Vector3 newPosition) {
            if (fireComplex) {
                fireComplex.transform.position = newPosition;
                fireComplex.SetActive(true);
                // Invoke by method name calls DisableFireComplex one second later; a second call
                // within that second moves the effect and queues another disable.
                Invoke("DisableFireComplex", 1f);
            }
        }

        void DisableFireComplex() {
            fireComplex.SetActive(false);
        }

        #region private subroutines
        private void SpawnAllCars() {
            cars = new CarStatus[ManagerOperations.instance.progressionManager.GetTotalNumOfCars()];

            int maxTypeOfCarsForEnemies = MaxTypeOfCarsForEnemies();
            // Enemy types cycle from the last allowed type: with a maximum of 3 the sequence is 2,
            // 0, 1, 2, and so on.
            int enemyIndex = maxTypeOfCarsForEnemies - 1;

            for (int i = 0; i < cars.Length; i++) {
                if (i == 0) {
                    cars[i] = new CarStatus(i, SpawnNewCar(carSpawningTransforms[i], UserPrefs.currentVehicle - 1, true));
                    cars[i].carHealth.CheckForAnyVehicleUpgrades();
                }
                else if (i > managerOperations.progressionManager.GetNumOfEnemies()) {
                    cars[i] = new CarStatus(i, SpawnNewCar(carSpawningTransforms[i], UserPrefs.currentVehicle - 1, false));
                }
                else {
                    cars[i] = new CarStatus(i, SpawnNewCar(carSpawningTransforms[i], enemyIndex, false));
                    enemyIndex = (enemyIndex + 1) % maxTypeOfCarsForEnemies;
                }


            }

            // Armor is checked only outside the demo scene, and only on the player's car in slot
            // 0.
            if (!managerOperations.isDemoScene) {
                cars[0].carHealth.CheckForAnyArmor();
            }
        }

        /// <summary>
        /// The player's car comes from carPrefabs and every other car from carPrefabsReskinned at
        /// the same index, so both arrays must line up entry for entry. The prefab root must carry
        /// a CarController.
        /// </summary>
        private CarController SpawnNewCar(Transform spawnTransform, int carIndexInPrefabs, bool isPlayersCar) {
            GameObject carPrefab;
            if (isPlayersCar) {
                carPrefab = Instantiate(carPrefabs[carIndexInPrefabs]);
            }
            else {
                carPrefab = Instantiate(carPrefabsReskinned[carIndexInPrefabs]);
            }
            carPrefab.transform.position = spawnTransform.position;
            carPrefab.transform.rotation = spawnTransform.rotation;

            return carPrefab.GetComponent<CarController>();
        }

        /// <summary>
        /// Levels 0 to 2 allow one enemy type, 3 to 5 two, 6 to 8 three, and level 9 or the demo
        /// scene allow all of them. The result is also used as an index bound into
        /// carPrefabsReskinned.
        /// </summary>
        private int MaxTypeOfCarsForEnemies() {
            if (managerOperations.isDemoScene) {
                return carPrefabs.Length;
            }
            if (UserPrefs.currentLevel < 3) {
                return 1;
            }
            if (UserPrefs.currentLevel < 6) {
                return 2;
            }
            if (UserPrefs.currentLevel < 9) {
                return 3;
            }
            return carPrefabs.Length;
        }

        /// <summary>
        /// Gives roles in turn to live, occupied non-player cars in array order. With enemies in
        /// slots 1 to 4, slot 1 attacks the player, slot 2 roams and becomes the follow target,
        /// slot 3 chases slot 2, and slot 4 attacks the player.
        /// </summary>
        public void UpdateEnemyCarsAI() {
            int carDecisionIndex = 0;
            Transform enemyCarToFollow = this.transform;
            for (int i = 0; i < cars.Length; i++) {
                if (cars[i].IsAlive() && cars[i].occupied && !cars[i].occupyingPersonStatus.isPlayer) {

                    carDecisionIndex = carDecisionIndex % 3;

                    switch (carDecisionIndex) {
                        case 0:
                            if (managerOperations.personAccounts.player) {
                                cars[i].carController.AssignTarget(managerOperations.personAccounts.player.transform);
                                // With no player object, this car is left in its current mode and
                                // target.
                                cars[i].carController.ChangeMode(CarAIMode.AttackMode);
                            }
                            break;
                        case 1:
                            enemyCarToFollow = cars[i].carController.transform;
                            cars[i].carController.ChangeMode(CarAIMode.FreePlayMode);
                            break;
                        default:
                            cars[i].carController.AssignTarget(enemyCarToFollow);
                            cars[i].carController.ChangeMode(CarAIMode.AttackMode);
                            break;
                    }

                    carDecisionIndex++;
                }
            }
        }

        /// <summary>
        /// Every slot that matches is marked dead, and its occupant, if any, is reported to
        /// personAccounts.
        /// </summary>
        public void DeclareDead(CarController carControllerScript) {
            for (int i = 0; i < cars.Length; i++) {
                if (cars[i].IsThisCar(carControllerScript)) {
                    cars[i].DeclareDead();
                    if (cars[i].occupied) {
                        managerOperations.personAccounts.DeclareDead(cars[i].occupyingPersonStatus);
                    }
                }
            }
        }

        public void DestroyVehicle(CarController carControllerScript) {
            for (int i = 0; i < cars.Length; i++) {
                if (cars[i].IsThisCar(carControllerScript)) {
                    // Only the GameObject is destroyed, so the CarStatus stays in the array.
                    Destroy(cars[i].carController.gameObject);
                }
            }
        }

        public Transform GetRandomTarget(CarController carControllerScript) {
            // When this is true, the first suitable enemy in array order is returned, so the
            // choice is not random among enemies.
            bool attackPlayer = CommonMethods.RandomBool(probabilityToAssignEnemy);

            if (attackPlayer) {
                for (int i = 0; i < cars.Length; i++) {
                    if (cars[i].IsAlive() && cars[i].occupied && !cars[i].occupyingPersonStatus.isPlayer && !cars[i].IsThisCar(carControllerScript)) {
                        return cars[i].carController.transform;
                    }
                }
            }

            // This fallback runs when RandomBool is false or no other occupied enemy is alive, and
            // it yields null if the player is gone.
            if (managerOperations.personAccounts.player) {
                return managerOperations.personAccounts.player.transform;
            }

            return null;
        }


        /// <summary>
        /// Picks the nearest live, unoccupied car, comparing squared distances, which rank the same
        /// as real distances. Ties keep the lower index, and the method returns null when every car
        /// is dead or occupied.
        /// </summary>
        public CarStatus RequestClosestFreeCar(Vector3 fromWorldPoint) {
            bool carFound = false;
            bool candidateNotSet = true;
            int candidateCarIndex = 0;
            float minDist = 0;
            float tempDist = 0;

            for (int i = 0; i < cars.Length; i++) {
                if (cars[i].IsAlive() && !cars[i].occupied) {
                    if (candidateNotSet) {
                        candidateNotSet = false;
                        candidateCarIndex = i;
                        minDist = cars[i].GetSquareDistance(fromWorldPoint);
                        carFound = true;
                    }
                    else {
                        tempDist = cars[i].GetSquareDistance(fromWorldPoint);
                        if (minDist > tempDist) {
                            candidateCarIndex = i;
                            minDist = tempDist;
                        }
                    }
                }
            }

            if (carFound) {
                return cars[candidateCarIndex];
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Picks the free live car with the highest currHealth and breaks equal health by the
        /// smaller squared distance. With healths 80, 100 and 100 at squared distances 9, 25 and 4,
        /// the third car wins.
        /// </summary>
        public CarStatus RequestCarWithMaxHealth(Vector3 fromWorldPoint) {
            bool carFound = false;
            bool candidateNotSet = true;
            int candidateCarIndex = 0;
            float minDist = 0;
            float tempDist = 0;

            float maxHealth = 0;
            float tempHealth = 0;

            for (int i = 0; i < cars.Length; i++) {
                if (cars[i].IsAlive() && !cars[i].occupied) {
                    if (candidateNotSet) {
                        candidateNotSet = false;
                        candidateCarIndex = i;
                        maxHealth = cars[i].carHealth.currHealth;
                        minDist = cars[i].GetSquareDistance(fromWorldPoint);
                        carFound = true;
                    }
                    else {
                        tempHealth = cars[i].carHealth.currHealth;
                        tempDist = cars[i].GetSquareDistance(fromWorldPoint);
                        if (tempHealth > maxHealth) {
                            candidateCarIndex = i;
                            maxHealth = tempHealth;
                            minDist = tempDist;
                        }
                        else if (tempHealth == maxHealth) {
                            if (minDist > tempDist) {
                                candidateCarIndex = i;
                                maxHealth = tempHealth;
                                minDist = tempDist;
                            }
                        }
                    }
                }
            }

            if (carFound) {
                return cars[candidateCarIndex];
            }
            else {
                return null;
            }
        }
        #endregion
    }
}
