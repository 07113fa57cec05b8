/*
 * Dims the Light on this GameObject evenly from its starting intensity to zero over life seconds,
 * then destroys the GameObject if killAfterLife is set. Start caches the Light and its first
 * intensity, and Update uses both each frame.
 */
using UnityEngine;

namespace PolygonArsenal
{
    public class PolygonLightFade : MonoBehaviour
    {
        [Header("Seconds to dim the light")]
        public float life = 0.2f;
        public bool killAfterLife = true;

        private Light li;

        float initIntensity;

        // Use this for initialization
        void Start()
        {
            if (this.gameObject.GetComponent<Light>())
            {
                li = this.gameObject.GetComponent<Light>();
                initIntensity = li.intensity;
            }
            else
            {
                print("No light object found on " + gameObject.name);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (this.gameObject.GetComponent<Light>())
            {
                // Each frame removes the share of the starting intensity equal to this frame's
                // share of life; for example, intensity 2, life 0.2 and a 0.05 second frame take
                // off 0.5, so the light reaches zero after four such frames.
                li.intensity -= initIntensity * (Time.deltaTime / life);

                if (killAfterLife && li.intensity <= 0)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
