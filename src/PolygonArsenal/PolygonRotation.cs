/*
 * Spins its GameObject each frame by rotateVector degrees per second about each axis, in local or
 * world space as rotateSpace chooses.
 */
using UnityEngine;

namespace PolygonArsenal
{
    public class PolygonRotation : MonoBehaviour
    {
        public enum spaceEnum { Local, World };

        public spaceEnum rotateSpace;
        [Header("Rotate axises by degrees per second")]
        public Vector3 rotateVector = Vector3.zero;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (rotateSpace == spaceEnum.Local)
            {
                // Scaling by Time.deltaTime keeps the speed the same at any frame rate; for
                // example, (0, 90, 0) turns a quarter turn about Y each second.
                this.transform.Rotate(rotateVector * Time.deltaTime);
            }

            if (rotateSpace == spaceEnum.World)
            {
                this.transform.Rotate(rotateVector * Time.deltaTime, Space.World);
            }
        }
    }
}
