// Stand-in for Unity's UnityEngine.Camera (engine not available here): Camera.main and the mapping
// between screen pixels (Screen.width x Screen.height) and world space through the camera's transform,
// orthographic (orthographicSize = half the view height in world units) or perspective (fieldOfView).
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        // The first active, enabled camera tagged "MainCamera"; else the first active, enabled camera.
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.enabled)
                    {
                        continue;
                    }
                    if (c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                    any = any ?? c;
                }
                return any;
            }
        }

        public float aspect => (float)Screen.width / Screen.height;

        // Half the view height at distance `depth` in front of the camera.
        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = HalfHeight(position.z);
            float sx = (position.x - Screen.width / 2f) / (Screen.height / 2f) * half;
            float sy = (position.y - Screen.height / 2f) / (Screen.height / 2f) * half;
            return transform.position + transform.rotation * new Vector3(sx, sy, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeight(local.z);
            float px = half == 0f ? 0f : local.x / half * (Screen.height / 2f);
            float py = half == 0f ? 0f : local.y / half * (Screen.height / 2f);
            return new Vector3(px + Screen.width / 2f, py + Screen.height / 2f, local.z);
        }
    }
}
