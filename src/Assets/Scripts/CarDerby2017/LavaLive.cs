/*
 * Scrolls the renderer's "_Splat1" texture offset along its second axis by 0.5 per second, in a
 * coroutine that Start launches and that never ends while the object stays active.
 */
using UnityEngine;
using System.Collections;
namespace CarDerby2017
{
    public class LavaLive : MonoBehaviour
    {
        [HideInInspector]
        public Renderer lava;
        void Start()
        {
            this.lava = this.GetComponent<Renderer>();
            this.StartCoroutine(this.lavaMoving());
        }
        IEnumerator lavaMoving()
        {
            float T = 0.0f;
            while (true)
            {
                T += Time.deltaTime * 0.5f;
                this.lava.material.SetTextureOffset("_Splat1", new Vector2(0.0f, T));
                yield return null;
            }
        }
    }
}
