/*
 * Draws flat markers that follow the player object and each enemy object, copying their horizontal
 * position and yaw every frame while each marker keeps its own height. Awake publishes the
 * instance and Start hides every marker. Init and InitPlayer fill the enemies and player
 * references from ManagerOperations.personAccounts, and only then does Update start showing
 * markers. Enemy slots line up by index with enemyIndicator.
 */
using UnityEngine;

namespace CarDerby2017
{
    public class CameraObject : MonoBehaviour {
        /// <summary>
        /// Set in Awake, so the last CameraObject to awake is the one reached through this field.
        /// </summary>
        public static CameraObject instance;

        public Transform playerindicator;
        public Transform[] enemyIndicator;

        public MeshRenderer mesh;

        public ManagerOperations managerOperations;

        public GameObject player;
        public GameObject[] enemies;

        private void Awake() {
            instance = this;
        }

        // Use this for initialization
        void Start() {
            managerOperations = ManagerOperations.instance;
            MyStart();
        }

        void MyStart() {
            playerindicator.gameObject.SetActive(false);
            foreach (Transform t in enemyIndicator) {
                t.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Rebuilds enemies to the same length as personAccounts.enemies. A slot whose account is
        /// null or has no personController stays null, and Update hides the matching indicator.
        /// </summary>
        public void Init() {
            enemies = new GameObject[managerOperations.personAccounts.enemies.Length];
            for (int i = 0; i < enemies.Length; i++) {
                if (managerOperations.personAccounts.enemies[i] != null && managerOperations.personAccounts.enemies[i].personController) {
                    enemies[i] = managerOperations.personAccounts.enemies[i].personController.gameObject;
                }
            }
        }

        public void InitPlayer() {
            // Fetched again here as well as in Start, so this works even when called before this
            // object's Start has run.
            managerOperations = ManagerOperations.instance;
            player = managerOperations.personAccounts.player.gameObject;
        }

        // Update is called once per frame
        void Update() {
            #region myUpdate
            if (player) {
                playerindicator.gameObject.SetActive(true);
                // Keeps the indicator's own y, so it stays at a fixed height while tracking the
                // target's x and z.
                playerindicator.transform.position = new Vector3(player.transform.position.x, playerindicator.transform.position.y, player.transform.position.z);
                // Only yaw is copied, so the marker stays level whatever the target's pitch or
                // roll.
                playerindicator.transform.eulerAngles = new Vector3(0, player.transform.eulerAngles.y, 0);
            }
            else {
                playerindicator.gameObject.SetActive(false);
            }

            // enemyIndicator is read with the same index, so it needs at least as many entries as
            // enemies.
            for (int i = 0; i < enemies.Length; i++) {
                if (enemies[i]) {
                    enemyIndicator[i].gameObject.SetActive(true);
                    enemyIndicator[i].transform.position = new Vector3(enemies[i].transform.position.x, enemyIndicator[i].transform.position.y, enemies[i].transform.position.z);
                    enemyIndicator[i].transform.eulerAngles = new Vector3(0, enemies[i].transform.eulerAngles.y, 0);
                }
                else {
                    enemyIndicator[i].gameObject.SetActive(false);
                }
            }

            // Only the array length is tested, so the mesh stays enabled whenever enemies has any
            // slot, even if every slot is null.
            if (player || enemies.Length > 0) {
                mesh.enabled = true;
            }
            else {
                mesh.enabled = false;
            }
            #endregion
        }
    }
}
