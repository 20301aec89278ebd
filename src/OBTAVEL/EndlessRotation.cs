/*
 * Spins the object each frame by a fixed Euler step. Setting speed rebuilds the step quaternion.
 * The step is per frame, so the spin rate follows the frame rate: 1 degree about z at 60 fps is 60
 * degrees per second.
 */
using UnityEngine;

namespace OBTAVEL
{
    public class EndlessRotation : MonoBehaviour
    {
        Quaternion rotate_per_frame;
        [SerializeField]
        Vector3 current_speed = Vector3.forward;

        void Awake()
        {
            // Runs the setter so rotate_per_frame is built from the serialized value.
            speed = current_speed;
        }

        void Update()
        {
            transform.localRotation *= rotate_per_frame;
        }

        public Vector3 speed
        {
            get { return current_speed; }
            set
            {
                current_speed = value;
                rotate_per_frame = Quaternion.Euler(current_speed);
            }
        }
    }
}
