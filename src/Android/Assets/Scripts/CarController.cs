/*
 * Drives one car. It forwards steer, throttle, brake and handbrake to VehicleControl, animates the
 * left door, and runs AI coroutines that steer toward a target or a roaming point every 0.2
 * seconds. StartAIMovement starts the steering loop and a 5-second loop that rerolls between
 * AttackMode and FreePlayMode using the progression manager's attack probability. StopAIMovement
 * stops both loops. Every input passes through SetVehicleControllerControls, which also tracks
 * whether the car is stuck. Outside demo scenes, a half-second check declares the car dead below
 * CommonMethods.minHeight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CarDerby2017
{
    public class CarController : MonoBehaviour {

        #region declare public variables
        public enum MoveTypes { ClockwiseLoop, AntiClockwiseLoop, Attack }
        public MoveTypes defaultRoamingType;

        public ManagerOperations managerOperations;

        public Transform leftDoor;
        public GameObject carMeshStatic;
        public GameObject CarMeshDynamic;
        public Transform driversPos;
        public Transform beforeDoorOpeningPos;
        public Transform afterDoorOpeningPos;
        public float timeToOpenDoor = 1f;
        public float timeToCloseDoor = 1f;

        private EVP.VehicleController vehicleController;

        public GameObject mainWheelColliders;
        public GameObject dummyWheelColliders;
        [HideInInspector]
        public CarHealth carHealth;
        public VehicleControl VC;

        #region AI variables
        public Transform targetTransform;
        public CarAIMode carAIMode;
        #endregion

        /// <summary>
        /// Moves toward the requested throttle while the car barely moves, and drops to 0 as soon
        /// as it moves.
        /// </summary>
        private float angerMeasure;
        private Rigidbody objectRigidbody;

        /// <summary>
        /// Guards StartAIMovement and StopAIMovement, so each coroutine runs at most once at a
        /// time.
        /// </summary>
        private bool aiMovement;
        /// <summary>
        /// Created once in Awake and reused. Restarting after a stop continues this same enumerator
        /// instead of creating a new one.
        /// </summary>
        IEnumerator AIMovementCoRoutine;

        private CommonMethods commonMethods;
        /// <summary>
        /// Squared sight distance, so range checks can compare squared distances without a square
        /// root.
        /// </summary>
        private float sightSquareDistance;

        public Transform frontLeftCorner;
        public Transform backLeftCorner;

        /// <summary>
        /// Chance, tested every 5 seconds in CheckForNewTargetAssign, of switching to AttackMode.
        /// </summary>
        private float probabilityToAttack;
        /// <summary>
        /// While true in AttackMode with the target in sight, the car reverses instead of chasing.
        /// It is cleared 2 seconds after TakeABreak.
        /// </summary>
        private bool takeABreak;
        #endregion

        #region base methods
        private void Awake() {
            VC = GetComponent<VehicleControl>();
            carHealth = GetComponent<CarHealth>();
            objectRigidbody = GetComponent<Rigidbody>();
            // Needs VC and objectRigidbody assigned above. With throttle 0, angerMeasure stays 0,
            // so the HUD branch, which needs managerOperations from Start, is not reached.
            ResetVehicleControllerControls();

            AIMovementCoRoutine = AIMovement();
        }

        private void Start() {
            managerOperations = ManagerOperations.instance;
            commonMethods = CommonMethods.instance;
            probabilityToAttack = managerOperations.progressionManager.GetAttackModeProbability();
            activateStaticCarMesh();
            sightSquareDistance = CommonMethods.instance.sightDistance * CommonMethods.instance.sightDistance;

            if (!managerOperations.isDemoScene) {
                StartCoroutine("CheckIfThisCarFalls");
            }
        }
        #endregion

        #region public functions
        public void AssignTarget(Transform target) {
            targetTransform = target;
        }

        public void ChangeMode(CarAIMode carMode) {
            carAIMode = carMode;
        }

        public void ResetVehicleControllerControls() {
            // Zero steer and throttle with full brake and handbrake.
            SetVehicleControllerControls(0, 0, 1, 1);
        }

        /// <summary>
        /// The parameters come in steer-first order, but VC.setInputs takes throttle first, so they
        /// are reordered in the call.
        /// </summary>
        public void SetVehicleControllerControls(float steerInput, float throttleInput, float brakeInput, float handbrakeInput) {
            CheckIfStuck(throttleInput);
            VC.setInputs(throttleInput, steerInput, brakeInput, handbrakeInput);
        }
        #endregion

        #region private functions
        private void CheckIfStuck(float throttleValue) {
            // A squared speed under 1 means the car is moving slower than 1 unit per second.
            if (objectRigidbody.velocity.sqrMagnitude < 1) {
                // At 0.01 per call, holding throttle at 1 or -1 reaches 0.99 after 99 consecutive
                // slow calls. At the AI's 0.2-second rate that is about 20 seconds.
                angerMeasure = Mathf.MoveTowards(angerMeasure, throttleValue, 0.01f);
                if (Mathf.Abs(angerMeasure) >= 0.99f && this.GetComponentInChildren<PersonController>().isPlayer) {
                    managerOperations.HUD.GetComponent<HUDMenuEventListner>().ShowRespawnButton();
                }
            }
            else {
                angerMeasure = 0f;
            }
        }

        public void OpenDoor() {
            // At speed 2 the door swings from 0 to 60 degrees about its local y axis in roughly
            // half a second.
            StartCoroutine(DoorServant(2f, Vector3.zero, new Vector3(0, 60, 0)));
        }

        public void CloseDoor() {
            StartCoroutine(DoorServant(2f, new Vector3(0f, 60f, 0f), Vector3.zero));
        }

        private IEnumerator DoorServant(float speed, Vector3 startLocalRotation, Vector3 endLocalRotation) {

            leftDoor.localEulerAngles = startLocalRotation;
            float t = 0f;

            // t grows by deltaTime times speed, so the last lerp inside the loop runs at some t
            // below 1. The assignment after the loop snaps the door exactly to the end angle.
            while (t < 1) {
                leftDoor.localEulerAngles = Vector3.Lerp(startLocalRotation, endLocalRotation, t);
                yield return null;
                t += Time.deltaTime * speed;
            }
            leftDoor.localEulerAngles = endLocalRotation;
        }

        public void StartAIMovement() {
            if (!aiMovement) {
                StartCoroutine(AIMovementCoRoutine);
                // Started by name so that StopAIMovement can stop it by the same name.
                StartCoroutine("CheckForNewTargetAssign");
                aiMovement = true;
            }
        }

        public void StopAIMovement() {
            if (aiMovement) {
                StopCoroutine(AIMovementCoRoutine);
                StopCoroutine("CheckForNewTargetAssign");
                aiMovement = false;
            }
        }

        IEnumerator AIMovement() {
            while (true) {
                switch (carAIMode) {
                    case CarAIMode.AttackMode:
                        // The car chases the target only while it is within sight distance and the
                        // car itself is inside the boundaries. Otherwise it heads for
                        // NextLocation(false, ...).
                        if (IsTargetInSight() && commonMethods.IsWithInTheBoundries(this.transform.position)) {
                            if (takeABreak) {
                                SetVehicleControllerControls(0f, -1f, 0f, 0f);
                            }
                            else {
                                TryMoveTowards(targetTransform.position);
                            }
                        }
                        else {
                            TryMoveTowards(commonMethods.NextLocation(false, this.transform));
                        }
                        break;
                    case CarAIMode.FreePlayMode:
                        TryMoveTowards(commonMethods.NextLocation(true, this.transform));
                        break;
                }
                // Decisions refresh every 0.2 seconds, and the last inputs hold in between.
                yield return new WaitForSeconds(0.2f);
            }
        }

        void TryMoveTowards(Vector3 targetPos) {
            Vector3 targetTemp = targetPos - this.transform.position;
            targetTemp.Normalize();
            float steer = 0f;
            float throttle = 0f;
            float brake = 0f;
            float handbrake = 0f;

            // The dot with right is the sine of the angle to the target, and asin times 2/π maps
            // it to -1..1. For a target 30° to the right, the dot is 0.5, which gives 1/3, and
            // doubling gives 0.67. Any angle of 45° or more reaches full lock.
            steer = Vector3.Dot(this.transform.right.normalized, targetTemp);
            steer = Mathf.Asin(steer) * 2 / Mathf.PI;

            // When the target is behind, or the car stands exactly on targetPos (the normalized
            // vector is zero), the car reverses. Steer is flipped because steering acts the other
            // way when reversing.
            if (Vector3.Dot(this.transform.forward.normalized, targetTemp) > 0) {
                throttle = 1.0f;
            }
            else {
                throttle = -1.0f;
                steer = -steer;
            }

            steer = Mathf.Clamp(steer * 2, -1f, 1f);

            SetVehicleControllerControls(steer, throttle, brake, handbrake);
        }

        private bool IsTargetInSight() {
            // No target counts as out of sight. Otherwise squared distances are compared against
            // sightSquareDistance.
            if (targetTransform == null) {
                return false;
            }
            else if (commonMethods.GetSquareDistance(this.transform.position, targetTransform.position) < sightSquareDistance) {
                return true;
            }
            else {
                return false;
            }
        }

        public IEnumerator CheckForNewTargetAssign() {
            while (true) {
                yield return new WaitForSeconds(5f);
                // If the roll picks attack but GetRandomTarget returns null, the car falls back to
                // FreePlayMode with a null target.
                if (CommonMethods.RandomBool(probabilityToAttack)) {
                    carAIMode = CarAIMode.AttackMode;
                    targetTransform = managerOperations.carAccounts.GetRandomTarget(this);
                    if (targetTransform == null) {
                        carAIMode = CarAIMode.FreePlayMode;
                    }
                }
                else {
                    carAIMode = CarAIMode.FreePlayMode;
                }
            }
        }

        public void TakeABreak() {
            takeABreak = true;
            // Each call schedules its own reset 2 seconds later, so an earlier pending reset can
            // clear the flag before a later call's 2 seconds are up.
            Invoke("TakeABreakSetFalse", 2f);
        }

        void TakeABreakSetFalse() {
            takeABreak = false;
        }
        #endregion

        #region helper public functions
        public void activateStaticCarMesh() {
        }

        public void deactiveStaticCarMesh() {
        }

        IEnumerator CheckIfThisCarFalls() {
            // minHeight is read once when the loop starts.
            float minHeight = CommonMethods.instance.minHeight;
            while (true) {
                yield return new WaitForSeconds(0.5f);
                // Nothing in this loop ends it, so DeclareDead is called every half second while
                // the car stays below minHeight, until the object is disabled or destroyed.
                if (this.transform.position.y < minHeight) {
                    managerOperations.carAccounts.DeclareDead(this);
                }
            }
        } 
        #endregion
    }
}
