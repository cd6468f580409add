/*
 * Holds one car's bookkeeping: its ID, controller, health, occupant and alive flag. Occupy and
 * Evacuate hand the car between drivers. They switch VehicleControl on or off, move the player
 * flag onto CarHealth, and set wheel collider mass to 1000 while driven and 10 while empty.
 * DeclareDead breaks the car into loose physics pieces, then asks carAccounts to start a fire and
 * destroy the vehicle. Distances are measured from the controller's transform.
 */
using System;
using UnityEngine;

namespace CarDerby2017
{
    /// <summary>
    /// A plain class, so Serializable is what lets Unity serialize and show instances in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class CarStatus {

        public int carID;
        public CarController carController;
        /// <summary>
        /// Taken in the constructor from the controller's own GameObject.
        /// </summary>
        public CarHealth carHealth { get; private set; }
        public bool isAttackingPlayer;
        private WheelCollider[] wheels;

        // status
        private bool isAlive = true;

        public bool occupied;
        /// <summary>
        /// The current driver while occupied, and null after Evacuate.
        /// </summary>
        public PersonController occupyingPersonStatus;

        public CarStatus(int carIDinAllCars, CarController carControllerScript) {
            carID = carIDinAllCars;
            carController = carControllerScript;
            carHealth = carController.gameObject.GetComponent<CarHealth>();
            isAlive = true;
            occupied = false;
            // The wheel colliders are collected once. An empty car starts with light wheels of
            // mass 10.
            wheels = carController.transform.GetComponentsInChildren<WheelCollider>();
            foreach (WheelCollider w in wheels) {
                w.mass = 10f;
            }
        }

        public bool IsAlive() {
            // Also false when the controller or health component has been destroyed. Once false,
            // isAlive latches, so the car never reports alive again.
            if (carController && carHealth && isAlive && carHealth.IsAlive()) {
                return true;
            }
            else {
                isAlive = false;
                return false;
            }
        }

        public void DeclareDead() {
            isAlive = false;

            MeshRenderer[] meshList = this.carController.gameObject.GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < meshList.Length; i++) {
                // Each renderer is detached and given its own collider and rigidbody, so the wreck
                // falls apart. Body is heavier, darkened and kept 10 seconds, while other pieces
                // last 5.
                meshList[i].transform.SetParent(null);
                meshList[i].gameObject.AddComponent<BoxCollider>();
                meshList[i].gameObject.AddComponent<Rigidbody>();
                if (meshList[i].gameObject.name.Equals("Body")) {
                    meshList[i].gameObject.GetComponent<Rigidbody>().mass = 600;
                    // Reading materials gives this renderer its own material copies, so the
                    // darkening affects only this wreck.
                    meshList[i].materials[0].color = new Color(0.2f, 0.2f, 0.2f, 1f);
                    meshList[i].materials[0].SetFloat("_FresnelScale", 0.3f);
                    CommonMethods.instance.DestroyGameObjecUsingCoroutine(meshList[i].gameObject, 10f);
                }
                else {
                    CommonMethods.instance.DestroyGameObjecUsingCoroutine(meshList[i].gameObject, 5f);
                }
            }

            // The fire position is read from the controller before DestroyVehicle is asked to
            // remove it.
            ManagerOperations.instance.carAccounts.EnableFireComplex(carController.transform.position);

            ManagerOperations.instance.carAccounts.DestroyVehicle(this.carController);
        }

        public bool Occupy(PersonController driver) {
            // Refuses a second driver or a null driver and returns false without changing
            // anything.
            if (occupied == true) {
                return false;
            }
            else if (driver == null) {
                return false;
            }
            else {
                carHealth.isPlayer = driver.isPlayer;
                if (carHealth.isPlayer) {
                    carHealth.SetHealthAndArmorOnHUD();
                }
                carHealth.TakeDamage(0);
                occupied = true;
                occupyingPersonStatus = driver;
                carController.gameObject.GetComponent<VehicleControl>().enabled = true;

                foreach (WheelCollider w in wheels) {
                    // Heavier wheels while driven.
                    w.mass = 1000f;
                }

                return true;
            }
        }

        public bool Evacuate(PersonController driver) {
            // Only the recorded occupant can leave. Any other driver gets false and the state
            // stays as it is.
            if (occupied && driver == occupyingPersonStatus) {
                occupied = false;
                if (carHealth.isPlayer) {
                    // The HUD is reset only if the leaving driver was the player, and this is
                    // checked before the flag is cleared below.
                    ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ResetHealthAndArmor();
                }
                carHealth.isPlayer = false;
                carHealth.TakeDamage(0);
                occupyingPersonStatus = null;
                carController.gameObject.GetComponent<VehicleControl>().enabled = false;

                foreach (WheelCollider w in wheels) {
                    w.mass = 10f;
                }

                return true;
            }
            else {
                return false;
            }
        }

        public bool IsThisCar(CarController carControllerScript) {
            // Compares references, so only the very same controller matches.
            if (carController == carControllerScript) {
                return true;
            }
            else {
                return false;
            }
        }

        public bool IsThisCar(Transform carTransform) {
            if (carTransform == carController.transform) {
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Squared distance, for comparing against squared thresholds without a square root.
        /// </summary>
        public float GetSquareDistance(Transform fromWorldTransform) {
            return GetSquareDistance(fromWorldTransform.position);
        }

        public float GetSquareDistance(Vector3 fromWorldPoint) {
            return Vector3.SqrMagnitude(fromWorldPoint - carController.transform.position);
        }

        public float GetDistance(Transform fromWorldTransform) {
            return GetDistance(fromWorldTransform.position);
        }

        public float GetDistance(Vector3 fromWorldPoint) {
            return Vector3.Distance(fromWorldPoint, carController.transform.position);
        }

    }
}
