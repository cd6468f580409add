/*
 * Switches a walking person between a single animated body and a ragdoll. Awake makes every child
 * rigidbody kinematic and disables every child collider, then restores the root's own body and
 * collider. A car hitting the person faster than 15 while it walks freely or toward a car releases
 * any car it was heading for and asks PersonAccounts for a respawn. It then calls DestroyPerson,
 * which reverses the physics setup, turns off animation, navigation and control, and destroys the
 * object 10 seconds later through CommonMethods.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
namespace CarDerby2017
{
    public class DeathHelper : MonoBehaviour
    {
        private PersonController personController;
        void Awake()
        {
            this.personController = GetComponent<PersonController>();

            this.SetRigidbodyKinematicInChildren(true);
            this.SetColliderStatesInChildren(false);

            // GetComponentsInChildren also returns the root's own components, so the root must be
            // switched back after the loops.
            this.GetComponent<Rigidbody>().isKinematic = false;
            this.GetComponent<Collider>().enabled = true;
        }
        void OnCollisionEnter(Collision collision)
        {
            // The root's tag is checked, so contact with any collider under a car counts.
            if (collision.gameObject.transform.root.gameObject.CompareTag("Car"))
            {
                if (this.personController.personMode == PersonMode.FreeWalk || this.personController.personMode == PersonMode.WalkTowardsCar)
                {
                    float impactVelocity = collision.relativeVelocity.magnitude;
                    // Relative speed at contact; 15 or less leaves the person unharmed.
                    if (impactVelocity > 15.0f)
                    {
                        if (this.personController.personMode == PersonMode.WalkTowardsCar)
                        {
                            // A person walking toward a car is removed from that car's status
                            // before being respawned.
                            this.personController.carStatus.Evacuate(this.personController);
                        }
                        ManagerOperations.instance.personAccounts.RespawnPerson(this.personController);
                        this.DestroyPerson();
                    }
                }
            }
        }
        public void DestroyPerson()
        {
            this.SetRigidbodyKinematicInChildren(false);
            this.SetColliderStatesInChildren(true);

            // Done after the loops for the same reason as in Awake, because the loops also reach
            // the root.
            this.GetComponent<Rigidbody>().isKinematic = true;
            this.GetComponent<Collider>().enabled = false;

            this.GetComponent<Animator>().enabled = false;
            this.GetComponent<ThirdPersonCharacter>().enabled = false;
            this.GetComponent<NavMeshAgent>().enabled = false;
            this.GetComponent<NavMeshController>().enabled = false;
            this.GetComponent<PersonController>().enabled = false;

            // Depends on CommonMethods.instance being registered; the ragdoll stays in the scene
            // for 10 seconds.
            CommonMethods.instance.DestroyGameObjecUsingCoroutine(gameObject, 10.0f);
        }
        void SetRigidbodyKinematicInChildren(bool isKinematicState)
        {
            Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();
            for (int i = 0; i < rigidbodies.Length; i++)
            {
                rigidbodies[i].isKinematic = isKinematicState;
            }
        }
        void SetColliderStatesInChildren(bool isEnabled)
        {
            Collider[] colliders = GetComponentsInChildren<Collider>();
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = isEnabled;
            }
        }
    }
}
