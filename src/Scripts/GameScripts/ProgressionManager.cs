/*
 * Looks up per-level tuning values from a serialized LevelProgression array, using the current
 * level in UserPrefs as the index: car health, car and enemy counts, respawn count and two AI
 * probabilities. Each getter reads the same element.
 */
using UnityEngine;

namespace CarDerby2017 {
    // stores the things related to progression of the game like health of cars
    public class ProgressionManager : MonoBehaviour {

        //Level progression struct serialized!
        public LevelProgression[] levelProgression;

        /// <summary>
        /// Level 3 reads levelProgression[2]; a currentLevel of 0, or one above the array length,
        /// throws IndexOutOfRangeException.
        /// </summary>
        public float GetPlayerCarHealth () {
            // Current level - 1 because level count starts at 1, however array index starts at 0
            return levelProgression [UserPrefs.currentLevel - 1].playerCarHealth;
        }

        public float GetEnemyCarHealth () {
            return levelProgression [UserPrefs.currentLevel - 1].enemyCarHealth;
        }

        public int GetTotalNumOfCars () {
            return levelProgression [UserPrefs.currentLevel - 1].totalNumOfCars;
        }

        public int GetNumOfEnemies () {
            return levelProgression [UserPrefs.currentLevel - 1].noOfEnemies;
        }

        public float GetAttackModeProbability () {
            return levelProgression [UserPrefs.currentLevel - 1].attackModeProbability;
        }

        public float GetAttackPlayerProbability () {
            return levelProgression [UserPrefs.currentLevel - 1].attactPlayerProbability;
        }

        public int GetNoOfPlayerRespawns () {
            return levelProgression [UserPrefs.currentLevel - 1].noOfPlayerRespawns;
        }
        

    }

    [System.Serializable]
    public class LevelProgression {
        public float playerCarHealth;
        public float enemyCarHealth;
        public int totalNumOfCars;
        public int noOfEnemies;
        public int noOfPlayerRespawns;

        public float attackModeProbability;
        public float attactPlayerProbability;
    }
}
