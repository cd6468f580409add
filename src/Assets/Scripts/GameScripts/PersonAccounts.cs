/*
 * Spawns the player and the enemy persons at the spawn transforms, keeps a PersonStatus record for
 * each enemy, and reacts to persons dying or needing a respawn. SpawnAllPersons has to run first,
 * through StartSpawningPersons, because it sets the respawn budget and creates the enemies array
 * that RespawnPerson, DeclareDead and CheckAnyEnemyAlive index into. The player, the enemies array
 * and remainingRespawns are shared by all these methods. Level results are reported as delayed
 * Invoke calls on ManagerOperations by method name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CarDerby2017 {
    public class PersonAccounts : MonoBehaviour {

        public GameObject playerPrefab;
        public GameObject enemyPrefab;
        public PersonController player;
        /// <summary>
        /// Slot i holds the enemy spawned as person i+1, and a respawned enemy replaces its record
        /// in the same slot. Slots stay null until SpawnAllPersons has filled them.
        /// </summary>
        public PersonStatus[] enemies;
        public Transform[] personSpawningTransforms;

        // Cache
        int remainingRespawns;

        public void StartSpawningPersons () {
            // The coroutine is started by its method name as a string, so renaming SpawnAllPersons
            // without changing this string stops spawning from working.
            StartCoroutine ("SpawnAllPersons");
        }

		/// <summary>
		/// Spawns at the first spawn transform and marks the person as the player even in the demo
		/// scene. It does not use up or check remainingRespawns.
		/// </summary>
		public void RevivePlayer(){
            if (player)
            {
                Destroy(player.gameObject);
            }
			player = SpawnNewPerson (personSpawningTransforms [0], true);
			player.isPlayer = true;
            if (CameraObject.instance)
            {
                CameraObject.instance.InitPlayer();
            }
            Camera.main.GetComponent<CameraController> ().ChangeCameraType (CameraType.FollowPerson, player.transform);
		}

        /// <summary>
        /// Loops numberOfEnemies + 1 times: i = 0 is the player and each i &gt;= 1 is an enemy
        /// stored in slot i - 1. The spawn index wraps, so with 3 spawn transforms and 4 enemies, i
        /// = 3 and i = 4 reuse transforms 0 and 1. Each spawn is followed by a 2-second wait, so
        /// slots are filled over time. Until then they are null, which CheckAnyEnemyAlive treats as
        /// an enemy still in play.
        /// </summary>
        public IEnumerator SpawnAllPersons () {

            remainingRespawns = ManagerOperations.instance.progressionManager.GetNoOfPlayerRespawns();
            int playerSpawnPoint = 0;
            int numberOfEnemies = ManagerOperations.instance.progressionManager.GetNumOfEnemies ();
            enemies = new PersonStatus[numberOfEnemies];

            for (int i = 0; i <= numberOfEnemies; i++) {
                PersonController tempPerson;
                if (i == 0) {
                    tempPerson = SpawnNewPerson (personSpawningTransforms[(playerSpawnPoint + i ) % personSpawningTransforms.Length],true);
                    if (ManagerOperations.instance.isDemoScene) {
                        tempPerson.isPlayer = false;
                    } else {
                        tempPerson.isPlayer = true;
                        Camera.main.GetComponent<CameraController> ().ChangeCameraType (CameraType.FollowPerson, tempPerson.transform);
                    }
                    player = tempPerson;
                    yield return null;
                    // Init Camera after person gameobject is inited and not null
                    if (CameraObject.instance) {
                        CameraObject.instance.InitPlayer ();
                    }
                } else {
                    tempPerson = SpawnNewPerson (personSpawningTransforms[(playerSpawnPoint + i ) % personSpawningTransforms.Length],false);
                    tempPerson.isPlayer = false;
                    enemies [i - 1] = new PersonStatus (i - 1, tempPerson);
                }

                yield return new WaitForSeconds (2f);
            }

            // Runs only after every person has been spawned and the last 2-second wait has ended.
            if (CameraObject.instance) {
                CameraObject.instance.Init ();
            }
        }

        /// <summary>
        /// For the player, the camera switches to the round view and the player either respawns
        /// after a delay or the level fails 1 second later. For an enemy, the matching slot gets a
        /// fresh person at a random spawn transform and keeps its slot index as the id.
        /// </summary>
        public void RespawnPerson (PersonController personControllerScript) {
			GetComponent<AudioSource>().Play();
            if (personControllerScript.isPlayer) {
                Camera.main.GetComponent<CameraController> ().ChangeCameraType (CameraType.GivingRoundView, personControllerScript.transform);
                if (CanRespawnPlayer ()) {
                    StartCoroutine (RespawnPlayer ());
                } else {
                    ManagerOperations.instance.Invoke ("LevelFail", 1f);
                }
            } else {
                // Respawn another person with a new id
                for (int i = 0; i < enemies.Length; i++) {
                    if (enemies [i] != null && enemies [i].IsThisPerson (personControllerScript)) {
                        // The integer overload of Random.Range excludes the max, so the index
                        // stays in 0..Length-1.
                        int tempIndex = Random.Range (0, personSpawningTransforms.Length);
                        PersonController newPersonSpawned = SpawnNewPerson (personSpawningTransforms [tempIndex],false);
                        newPersonSpawned.isPlayer = false;
                        enemies [i] = new PersonStatus (i , newPersonSpawned);
                    }
                }
            }
            //when respawing person ,set new master car to it as well.
            CameraObject.instance.Init();
        }

        /// <summary>
        /// Uses up one respawn per call. Starting from 2, the first two calls return true (2 to 1
        /// to 0) and the third returns false.
        /// </summary>
        bool CanRespawnPlayer () {
            if (remainingRespawns > 0) {
                remainingRespawns--;
                return true;
            }
            return false;
        }

        IEnumerator RespawnPlayer () {
            
            // Leaves the round-view camera up for 3 seconds before the new player appears.
            yield return new WaitForSeconds (3f);
            int playerSpawnPoint = Random.Range (0, personSpawningTransforms.Length);
            PersonController playerPerson = SpawnNewPerson (personSpawningTransforms [playerSpawnPoint],true);
            if (ManagerOperations.instance.isDemoScene) {
                playerPerson.isPlayer = false;
            } else {
                playerPerson.isPlayer = true;
                Camera.main.GetComponent<CameraController> ().ChangeCameraType (CameraType.FollowPerson, playerPerson.transform);
            }
            player = playerPerson;
            if (CameraObject.instance) {
                CameraObject.instance.InitPlayer ();
            }
            if (!ManagerOperations.instance.isDemoScene) {
                Camera.main.GetComponent<CameraController> ().ChangeCameraType (CameraType.FollowPerson, player.transform);
            }
        }

        /// <summary>
        /// A null argument is ignored. Exceptions from one enemy slot are swallowed so that the
        /// remaining slots are still checked. A matching enemy is marked dead and its object is
        /// destroyed, and then level completion is tested. A matching player fails the level after
        /// 1 second.
        /// </summary>
        public void DeclareDead (PersonController personControllerScript) {
            if (personControllerScript == null) {
                return;
            }

            // Check enemies
            for (int i = 0; i < enemies.Length; i++) {
                try {
                    if (enemies [i] != null && enemies [i].IsThisPerson (personControllerScript)) {
                        enemies [i].DeclareDead ();
                        CheckAnyEnemyAlive ();
                    }
                } catch (System.Exception) {
                }

            }

            // Check Player
            if (player == personControllerScript) {
                Destroy (player.gameObject);
                ManagerOperations.instance.Invoke ("LevelFail", 1f);

            }

        }

        /// <summary>
        /// Returns as soon as any slot is null or holds a living enemy that is not in FreeWalk. The
        /// level completes only when every enemy is dead or walking free. For example, with 2
        /// enemies, one dead and one in FreeWalk, LevelComplete is invoked after 1 second.
        /// </summary>
        void CheckAnyEnemyAlive () {
            for (int i = 0; i < enemies.Length; i++) {
                if (enemies [i] == null || (enemies [i].IsAlive () && enemies [i].personController.personMode != PersonMode.FreeWalk)) {
                    return;
                }
            }
            // All destroyed
            ManagerOperations.instance.Invoke ("LevelComplete", 1f);
        }

        public void CheckIfGameOver () {
            CheckAnyEnemyAlive ();
            // A destroyed player object compares as false here through Unity's object null check.
            if (!player) {
                ManagerOperations.instance.Invoke ("LevelFail", 1f);
            }
        }

        /// <summary>
        /// Copies only position and rotation from the spawn transform. It returns the new object's
        /// PersonController, which the callers then mark as player or enemy.
        /// </summary>
        PersonController SpawnNewPerson (Transform spawnTransform, bool isPlayer) {
            GameObject personPrefab;
            if (isPlayer) {
                personPrefab = Instantiate (playerPrefab);
            } else {
                personPrefab = Instantiate (enemyPrefab);
            }
            personPrefab.transform.position = spawnTransform.position;
            personPrefab.transform.rotation = spawnTransform.rotation;

            return personPrefab.GetComponent<PersonController> ();
        }

    }
    /// <summary>
    /// Per-enemy record that PersonAccounts keeps in its enemies array.
    /// </summary>
    [System.Serializable]
    public class PersonStatus {
        public int personID;
        public bool isPlayer;
        public PersonController personController { get; private set; }
        bool isAlive = true;

        public PersonStatus(int personIDinAllPersons,PersonController personControllerScript){
            personID = personIDinAllPersons;
            personController = personControllerScript;
            isAlive = true;
        }

        /// <summary>
        /// Unity reports a destroyed PersonController as null, so this latches isAlive to false
        /// once the object is gone, and it never becomes true again.
        /// </summary>
        public bool IsAlive () {
            if (personController != null && isAlive) {
                return true;
            } else {
                isAlive = false;
                return false;
            }
        }

        public void DeclareDead () {
            isAlive = false;
            // A delay of 0 asks for the object to be removed straight away.
            CommonMethods.instance.DestroyGameObjecUsingCoroutine (personController.gameObject, 0f);
        }

        public bool IsThisPerson (PersonController personControllerScript) {
            if (personController == personControllerScript) {
                return true;
            } else {
                return false;
            }
        }
        public bool IsThisPerson (Transform personTransform) {
            if (personTransform == personController.transform) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Squared distance skips the square root, which is enough for comparing which person is
        /// nearer.
        /// </summary>
        public float GetSquareDistance (Transform fromWorldTransform) {
            return GetSquareDistance (fromWorldTransform.position);
        }

        public float GetSquareDistance (Vector3 fromWorldPoint) {
            return Vector3.SqrMagnitude (fromWorldPoint - personController.transform.position);
        }

        public float GetDistance (Transform fromWorldTransform) {
            return GetDistance (fromWorldTransform.position);
        }

        public float GetDistance (Vector3 fromWorldPoint) {
            return Vector3.Distance (fromWorldPoint, personController.transform.position);
        }

    }
}
