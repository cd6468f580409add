// Stand-in for Unity Standard Assets' ThirdPersonCharacter: a small working replacement. Move walks
// the person on the ground (no animation or physics) and turns it to face where it goes.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float moveSpeed = 3f;
        Rigidbody body;

        public void Start()
        {
            body = GetComponent<Rigidbody>();
        }

        public void Move(Vector3 move, bool crouch, bool jump)
        {
            if (move.magnitude > 1f) move.Normalize();
            move.y = 0f;
            transform.position += move * moveSpeed * Time.deltaTime;
            if (body != null) body.velocity = move * moveSpeed;
            if (move.sqrMagnitude > 1e-4f) transform.rotation = Quaternion.LookRotation(move);
        }
    }
}
