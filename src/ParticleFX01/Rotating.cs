using UnityEngine;

namespace ParticleFX01{
    //Rotating around script
    public class Rotating : MonoBehaviour {
        /// <summary>
        /// Degrees per second on each axis, in the space given by relativeTo.
        /// </summary>
        public Vector3 rotationSpeed = Vector3.zero;
        public Space relativeTo = Space.Self;

        // Update is called once per frame
        void Update () {
            transform.Rotate(rotationSpeed * Time.deltaTime, relativeTo);
        }

        /// <summary>
        /// Turns the object by rotationSpeed times the given number of seconds in one step, for
        /// example to jump ahead without waiting for frames.
        /// </summary>
        public void ForcedRotation(float time){
            transform.Rotate(rotationSpeed*time, relativeTo);
        }
    }
}
