/*
 * Drives one person, either the player or an enemy, through a state machine held in personMode:
 * FreeWalk, WalkTowardsCar, Busy and Drive. For the player, FixedUpdate turns keyboard, HUD and
 * joystick input into walking or car controls; an enemy in FreeWalk looks for a car every Update.
 * CheckForNearestCarAndEnterit reserves a car through CarStatus.Occupy and then either climbs in
 * at once or hands the door and corner transforms to NavMeshController to walk there. GetInCar and
 * GetOutCar animate the transfer while the mode is Busy and end in Drive or FreeWalk. A polling
 * coroutine reports the person dead to PersonAccounts when it drops below a minimum height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;


namespace CarDerby2017 {
    [RequireComponent (typeof (ThirdPersonCharacter))]
    [RequireComponent (typeof (NavMeshController))]
    public class PersonController : MonoBehaviour {
        /// <summary>
        /// PersonAccounts sets this right after Instantiate, and that is before Start runs, so
        /// Start and the first updates see the right value.
        /// </summary>
        public bool isPlayer;
        // Walking
        private ThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
        private Transform m_Cam; // A reference to the main camera in the scenes transform
        private Vector3 m_CamForward;// The current forward direction of the camera
        private Vector3 m_Move; // the world-relative desired move direction, calculated from the camForward and user input.
        private bool m_Jump;

        //Store the camera controller state only once
        CameraController cameraController;
        // Driving and auto driving
        NavMeshController navMeshController;

        /// <summary>
        /// While Busy, neither FixedUpdate nor Update acts, so an enter or exit animation is not
        /// interrupted by input or AI.
        /// </summary>
        public PersonMode personMode;
        public CarController carControl;
        public CarStatus carStatus;

        public SkinnedMeshRenderer personMesh;

        void FixedUpdate () {
          

            if (isPlayer) {
                switch (personMode) {
                    case PersonMode.WalkTowardsCar:

                        // A squared distance under 2 means within about 1.41 units of the door
                        // point, which starts entering the car.
                        if (Vector3.SqrMagnitude (transform.position - carControl.beforeDoorOpeningPos.position) < 2f) {
                            navMeshController.StopAIMovement ();
                            StartCoroutine (GetInCar ());
                            personMode = PersonMode.Busy;
                            ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
                        }

                        break;
                    // W or the accelerate button gives +1 and wins over S or brake (-1). No input
                    // gives 0.
                    case PersonMode.Drive:

                        // Handles steer and accelerate data for KeyBoardInput

                        float xAxis = 0f;
                        float yAxis = 0f;

						if(Input.GetKey(KeyCode.W)||HUDMenuEventListner.isAccel)
                        {
                            yAxis = 1f;
                        }else if(Input.GetKey(KeyCode.S)||HUDMenuEventListner.isBrakePressed)
                        {
                            yAxis = -1f;
                        }else
                            yAxis = 0f;
                            
						// When this factor is 2, steering is digital, from keys or HUD buttons.
						// Otherwise the analogue value from HUDMenuEventListner.steerPressedTime
						// is used.
						if(UserPrefs.accelerometerFactor == 2)
						{
							if(Input.GetKey(KeyCode.D)||HUDMenuEventListner.isRight)
                            {
                                xAxis = 1f;
                            }else if(Input.GetKey(KeyCode.A)||HUDMenuEventListner.isLeft)
                            {
                                xAxis = -1f;
                            }else
                                xAxis = 0f;
						}
						else
						{
							xAxis = HUDMenuEventListner.steerPressedTime;
						}

                        carControl.SetVehicleControllerControls (xAxis, yAxis, 0, 0);

                        break;
                    case PersonMode.FreeWalk:

						//Let player walk around

						float horizontal =  0, vertical = 0;

						if (Input.GetKey (KeyCode.W) || HUDMenuEventListner.isAccel) {
							vertical = 1;
						} else if (Input.GetKey (KeyCode.S) || HUDMenuEventListner.isBrakePressed) {
							vertical = -1;
						} else {
							vertical = 0;
						}

						if (Input.GetKey (KeyCode.D) || HUDMenuEventListner.isRight) {
							horizontal = 1;
						} else if (Input.GetKey (KeyCode.A) || HUDMenuEventListner.isLeft) {
							horizontal = -1;
						} else {
							horizontal = 0;
						}

						// The CnInputManager joystick axes are the values m_Move is built from
						// below.
						horizontal = CnControls.CnInputManager.GetAxis("Horizontal");
						vertical = CnControls.CnInputManager.GetAxis("Vertical");

						bool crouch = Input.GetKey (KeyCode.C);

                        // calculate move direction 
                        if (m_Cam != null) {
                            // calculate camera relative direction to move:
                            m_CamForward = Vector3.Scale (m_Cam.forward, new Vector3 (1, 0, 1)).normalized;
                            // Flattening the camera forward onto the ground plane and normalizing
                            // keeps a downward-looking camera from slowing the walk. For example,
                            // forward (0, -0.8, 0.6) becomes (0, 0, 0.6) and then (0, 0, 1).
                            m_Move = vertical * m_CamForward + horizontal * m_Cam.right;
                        } else {
                            // we use world-relative directions in the case of no main camera
                            m_Move = vertical * Vector3.forward + horizontal * Vector3.right;
                        }

                        // pass all parameters to the character control script
                        m_Character.Move (m_Move, crouch, m_Jump);
                        m_Jump = false;

                        break;
                }

            } else {

                switch (personMode) {
                    // If the target car has been destroyed, the enemy releases its reservation and
                    // returns to FreeWalk, and Update then picks another car.
                    case PersonMode.WalkTowardsCar:
                        if (carControl) {
                            if (Vector3.SqrMagnitude (transform.position - carControl.beforeDoorOpeningPos.position) < 2f) {
                                navMeshController.StopAIMovement ();
                                StartCoroutine (GetInCar ());
                                personMode = PersonMode.Busy;
                            }
                        } else {
                            navMeshController.StopAIMovement ();
                            carStatus.Evacuate (this);
                            personMode = PersonMode.FreeWalk;
                            break;
                        }
                        break;

                    case PersonMode.Drive:
                        break;

                    case PersonMode.FreeWalk:
                        break;
                }
            }
        }

        /// <summary>
        /// On levels other than level 2 of episode 1, the non-demo player heads for the nearest car
        /// at once. On that level the player starts on foot, with the sit button animated and the
        /// joystick controls shown.
        /// </summary>
        private void Start () {
            // Get the transform of the main camera
            if (Camera.main != null) {
                m_Cam = Camera.main.transform;
                cameraController = m_Cam.GetComponent<CameraController> ();
            } else {
                Debug.LogWarning (
                    "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
                // we use self-relative controls in this case, which probably isn't what the user wants, but hey, we warned them!
            }
            // get the third person character ( this should never be null due to require component )
            m_Character = GetComponent<ThirdPersonCharacter> ();
            navMeshController = GetComponent<NavMeshController> ();
           
               
            StartCoroutine ("CheckIfThisPersonFalls");
            if (isPlayer) {
            if(!ManagerOperations.instance.isDemoScene)
            {
                if (UserPrefs.currentLevel == 2 && UserPrefs.currentEpisode == 1)
                {
                    ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
                    ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().sitButton.GetComponent<Animator>().enabled = true; ;
                    ManagerOperations.instance.CNCControls.SetActive(true);
                }
                else
                {
                    CheckForNearestCarAndEnterit();
                    ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
                }
                
            }
            }
            
        }

        /// <summary>
        /// There is no case for Busy, so presses are ignored while getting in or out.
        /// </summary>
        public void SitButtonPressed () {
            switch (personMode) {
                case PersonMode.FreeWalk:
                    CheckForNearestCarAndEnterit ();
                    break;
                case PersonMode.Drive:
                    carControl.ResetVehicleControllerControls ();
                    StartCoroutine (GetOutCar ());
                    personMode = PersonMode.Busy;
                    ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);

                    break;
                case PersonMode.WalkTowardsCar:
                    navMeshController.StopAIMovement ();
                    carControl.ResetVehicleControllerControls ();
                    carStatus.Evacuate (this);
                    personMode = PersonMode.FreeWalk;
                    ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
                    break;
            }
        }

        /// <summary>
        /// NavMeshController calls this when its target transform is gone.
        /// </summary>
        public void StopWalkingTowardsCar () {
            navMeshController.StopAIMovement ();
            carControl.ResetVehicleControllerControls ();
            carStatus.Evacuate (this);
            personMode = PersonMode.FreeWalk;
        }

        /// <summary>
        /// An enemy in FreeWalk searches for a car every frame until the search changes its mode to
        /// WalkTowardsCar or Busy.
        /// </summary>
        private void Update () {
            if (!isPlayer) {
                switch (personMode) {
                    case PersonMode.Drive:
                        break;
                    case PersonMode.FreeWalk:
                        CheckForNearestCarAndEnterit ();
                        break;
                    case PersonMode.WalkTowardsCar:
                        break;
                }
            }
        }

        /// <summary>
        /// An enemy bails out only when driving, below 10 health, and when another free car exists
        /// to run to.
        /// </summary>
        public void OnDamageReceived (float newHealth) {
            
            if (!isPlayer && personMode == PersonMode.Drive && newHealth < 10f) {
                if (ManagerOperations.instance.RequestCarAccountsForClosestFreeCar (transform.position) != null) {
                    carControl.StopAIMovement();
                    carControl.ResetVehicleControllerControls();
                    StartCoroutine(GetOutCar());
                    personMode = PersonMode.Busy;
                }
            }
        }


        /// <summary>
        /// The player takes the closest free car, and an enemy takes the car returned by the
        /// max-health request. The car is reserved through Occupy before moving. Closer than 1 unit
        /// to the door point means the person climbs in directly; otherwise it walks there. A
        /// player who finds no car stays in the current mode, while an enemy who finds none is
        /// declared dead. Car max health is then set from the progression settings for player or
        /// enemy.
        /// </summary>
        private void CheckForNearestCarAndEnterit () {
            
            if (isPlayer) {
                carStatus = ManagerOperations.instance.RequestCarAccountsForClosestFreeCar (transform.position);
                if (carStatus == null) {
                    Debug.LogError ("Cant find closest free car");
                    return;
                }
                carStatus.Occupy (this);
                carControl = carStatus.carController;

                if (Vector3.Distance (transform.position, carControl.beforeDoorOpeningPos.position) < 1f) {
                    // Too close to run to the car, get in.
                    navMeshController.StopAIMovement ();

                    carControl.deactiveStaticCarMesh ();
                    StartCoroutine (GetInCar ());
                    personMode = PersonMode.Busy;
                    
                } else {
                    // The door point is the destination. The front-left and back-left corners let
                    // NavMeshController route round the car when the person is not on the door
                    // side.
                    navMeshController.AssignTarget (carControl.beforeDoorOpeningPos, carControl.frontLeftCorner, carControl.backLeftCorner);
                    
                    carControl.deactiveStaticCarMesh ();
                    personMode = PersonMode.WalkTowardsCar;
                }
                ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
                carControl.GetComponent<CarHealth> ().SetMaxHealth (ManagerOperations.instance.progressionManager.GetPlayerCarHealth ());

            } else {
                carStatus = ManagerOperations.instance.RequestCarAccountsForCarWithMaxHealth (transform.position);
                if (carStatus == null) {
                    Debug.LogError ("Cant find closest free car");
                    ManagerOperations.instance.personAccounts.DeclareDead (this);
                    return;
                }
                carStatus.Occupy (this);
                carControl = carStatus.carController;
                carControl.deactiveStaticCarMesh ();
                if (Vector3.Distance (transform.position, carControl.beforeDoorOpeningPos.position) < 1f) {
                    // Too close for enemies to run to the car, get in.
                    navMeshController.StopAIMovement ();
                    StartCoroutine (GetInCar ());
                    personMode = PersonMode.Busy;
                } else {
                    navMeshController.AssignTarget (carControl.beforeDoorOpeningPos, carControl.frontLeftCorner, carControl.backLeftCorner);
                    personMode = PersonMode.WalkTowardsCar;
                }
                carControl.GetComponent<CarHealth>().SetMaxHealth(ManagerOperations.instance.progressionManager.GetEnemyCarHealth());

            }
            ManagerOperations.instance.UpdateEnemyCarsAI();

        }

        /// <summary>
        /// Physics is switched off and the person is parented to the car so it rides along. After
        /// 0.4 seconds, two lerps move it from the door to the after-door point and then to the
        /// seat. With a speed factor of 2, t reaches 1 in about 0.5 seconds, for example around 30
        /// steps of 0.033 at 60 fps; the factor of 3 takes about 0.33 seconds. Lerp clamps t, so an
        /// overshoot past 1 still lands exactly on the target pose.
        /// </summary>
        IEnumerator GetInCar () {
            DisableColliderAndGravity ();
            if (isPlayer) {
                cameraController.ChangeCameraType (CameraType.FollowCar, carControl.transform);
                ManagerOperations.instance.SwitchInputMethod(true);
            }
            GetComponent<Animator> ().SetBool ("InCar", true);
            carControl.OpenDoor ();
            transform.SetParent (carControl.transform);
            transform.localPosition = carControl.beforeDoorOpeningPos.localPosition;
            Vector3 currentPos = transform.localPosition;
            Quaternion currentRot = transform.localRotation;
            Vector3 nextPos = carControl.afterDoorOpeningPos.localPosition;
            Quaternion nextRot = carControl.afterDoorOpeningPos.localRotation;

            yield return new WaitForSeconds (.4f);
            //smoothly

            float t = 0;
            while (t < 1f) {
                t += Time.deltaTime * 2;
                transform.localPosition = Vector3.Lerp (currentPos, nextPos, t);
                transform.localRotation = Quaternion.Lerp (currentRot, nextRot, t);

                yield return null;
            }

            currentPos = carControl.afterDoorOpeningPos.localPosition;
            currentRot = carControl.afterDoorOpeningPos.localRotation;
            nextPos = carControl.driversPos.localPosition;
            nextRot = carControl.driversPos.localRotation;

            t = 0;
            while (t < 1f) {
                t += Time.deltaTime * 3;
                transform.localPosition = Vector3.Lerp (currentPos, nextPos, t);
                transform.localRotation = Quaternion.Lerp (currentRot, nextRot, t);

                yield return null;
            }
            carControl.CloseDoor ();

            yield return new WaitForSeconds (.3f);
            // Drive is set only at the end, so driving input or enemy AI starts after the person
            // is seated.
            personMode = PersonMode.Drive;
            if(isPlayer)
            {
                ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
            }else
            {
                carControl.StartAIMovement();
            }

            // The person is hidden and its animator stopped while driving.
            personMesh.enabled = false ;
            GetComponent<Animator> ().enabled = false;
        }


        /// <summary>
        /// Reverses GetInCar: the mesh and animator come back, two lerps of about 0.5 seconds each
        /// move from the seat to outside the door, and then the car is released with Evacuate.
        /// </summary>
        IEnumerator GetOutCar () {
            personMesh.enabled = true;
            GetComponent<Animator> ().enabled = true;
            GetComponent<Animator> ().SetBool ("InCar", false);
            carControl.OpenDoor ();
            Vector3 currentPos = carControl.driversPos.localPosition;
            Quaternion currentRot = carControl.driversPos.localRotation;
            Vector3 nextPos = carControl.afterDoorOpeningPos.localPosition;
            Quaternion nextRot = carControl.afterDoorOpeningPos.localRotation;

			carControl.activateStaticCarMesh ();

            //smoothly
            float t = 0;
            while (t < 1f) {
                t += Time.deltaTime * 2;
                transform.localPosition = Vector3.Lerp (currentPos, nextPos, t);
                transform.localRotation = Quaternion.Lerp (currentRot, nextRot, t);

                yield return null;
            }
            currentPos = carControl.afterDoorOpeningPos.localPosition;
            currentRot = carControl.afterDoorOpeningPos.localRotation;
            nextPos = carControl.beforeDoorOpeningPos.localPosition;
            nextRot = carControl.beforeDoorOpeningPos.localRotation;
            t = 0;
            while (t < 1f) {
                t += Time.deltaTime * 2;
                transform.localPosition = Vector3.Lerp (currentPos, nextPos, t);
                transform.localRotation = Quaternion.Lerp (currentRot, nextRot, t);

                yield return null;
            }
            yield return null;
            carControl.CloseDoor ();
            // Unparenting keeps the world pose. Pitch and roll are then zeroed while yaw is kept,
            // so the person stands upright.
            transform.SetParent (null);
            // face forward after you get off
            Vector3 tempEulerAngles = transform.eulerAngles;
            tempEulerAngles.x = 0;
            tempEulerAngles.z = 0;
            transform.eulerAngles = tempEulerAngles;

            EnableColliderAndGravity ();
            personMode = PersonMode.FreeWalk;
            carStatus.Evacuate (this);

            if (isPlayer) {
                cameraController.ChangeCameraType (CameraType.FollowPerson, transform);
                ManagerOperations.instance.SwitchInputMethod(false);
                ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
            }
        }

        /// <summary>
        /// A kinematic rigidbody is not moved by physics, so the person follows its parent car
        /// without falling or colliding.
        /// </summary>
        private void DisableColliderAndGravity () {
            GetComponent<CapsuleCollider> ().enabled = false;
            GetComponent<Rigidbody> ().useGravity = false;
            GetComponent<Rigidbody> ().isKinematic = true;
        }

        private void EnableColliderAndGravity () {
            GetComponent<CapsuleCollider> ().enabled = true;
            GetComponent<Rigidbody> ().useGravity = true;
            GetComponent<Rigidbody> ().isKinematic = false;
        }

        /// <summary>
        /// Checks every 0.5 seconds and keeps polling until the object is destroyed.
        /// </summary>
        IEnumerator CheckIfThisPersonFalls () {
            float minHeight = CommonMethods.instance.minHeight;
            while (true) {
                yield return new WaitForSeconds (.5f);
                // If this person reach below deadzone
                if (transform.position.y < minHeight) {
                    ManagerOperations.instance.personAccounts.DeclareDead (this);
                }
            }
        }

    }
}
