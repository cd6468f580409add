using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using System.Collections;

namespace CarDerby2017 {
    [RequireComponent (typeof (NavMeshAgent))]
    [RequireComponent (typeof (ThirdPersonCharacter))]
    public class NavMeshController:MonoBehaviour {
        public Transform target;
        public NavMeshAgent agent { get; private set; }             // the navmesh agent required for the path finding
        public ThirdPersonCharacter character { get; private set; } // the character we are controlling
                                                                    // Ref target handles when walking, refer which target is closer

        // Respecting wich handles are gonna be used
        private Transform frontTarget;
        private Transform backTarget;
        IEnumerator coroutine;

        void Start () {

            // get the components on the object we need ( should not be null due to require component so no need to check )
            agent = GetComponent<NavMeshAgent> ();
            character = GetComponent<ThirdPersonCharacter> ();
            character.Start ();
            agent.updateRotation = false;
            agent.updatePosition = true;

            // Create this coroutine once for easy stopping it later
            coroutine = MoveTowardsTarget ();
        }

        public void AssignTarget (Transform targetTransform,Transform frontTargetTransform,Transform backTargetTransform) {
            StopAIMovement ();
            Start ();
            target = targetTransform;
            frontTarget = frontTargetTransform;
            backTarget = backTargetTransform;
            agent.enabled = true;
            StartCoroutine (coroutine);
        }

        public void StopAIMovement () {
            try {
                StopCoroutine (coroutine);
                agent.enabled = false;
            } catch {
            }
        }

        IEnumerator MoveTowardsTarget () {
            agent.enabled = true;
            AgentSetDestination (target.position);

            PersonController agentPersonController = GetComponent<PersonController> ();

            

            yield return null;

            while (true) {
                if(agentPersonController.personMode!= PersonMode.WalkTowardsCar){
                    StopAIMovement ();
                    StopAllCoroutines ();
                }
                character.Move (agent.desiredVelocity, false, false);
                
                yield return null;

                

                if (target) {
                    //If it is nearby to door side then 
                    if (IsOnTheDoorSide ()) {
                        AgentSetDestination (target.position);
                    } else {
                        //Go by foot using closest corner
                        if (Vector3.SqrMagnitude (transform.position - frontTarget.position) < Vector3.SqrMagnitude (transform.position - backTarget.position)) {
                            AgentSetDestination (frontTarget.position);
                        } else {
                            AgentSetDestination (backTarget.position);
                        }
                    }

                } else {
                    // Beyond all this don't bother
                    GetComponent<PersonController> ().StopWalkingTowardsCar ();
                }

            }

        }

        void AgentSetDestination(Vector3 posToGiveToAgent){
            try{
                agent.SetDestination (posToGiveToAgent);
            }catch (System.Exception e)
            {
                SingeltonBase<GAManager>.Instance.LogErrorEvent(e.ToString());
                if(GetComponent<PersonController>().personMode == PersonMode.WalkTowardsCar)
                    GetComponent<PersonController>().personMode = PersonMode.FreeWalk;
                StopAIMovement();
            }
        }
        // If dot product is less, we are probably at the diagonal sides

        bool IsOnTheDoorSide () {
         if (Vector3.Dot (frontTarget.right, transform.position - target.position) < 0.1f) {
                return true;
            } else {
                return false;
            }
        }

    }
}
