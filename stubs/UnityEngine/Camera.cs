// Stand-in for Unity's UnityEngine.Camera (engine not available here): Camera.main and the mapping
// between screen pixels (Screen.width x Screen.height) and world space through the camera's transform,
// with an orthographic projection (orthographicSize = half the view height in world units).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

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

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = orthographicSize;
            float sx = (position.x - Screen.width / 2f) / (Screen.height / 2f) * half;
            float sy = (position.y - Screen.height / 2f) / (Screen.height / 2f) * half;
            return transform.position + transform.rotation * new Vector3(sx, sy, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = orthographicSize;
            float px = half == 0f ? 0f : local.x / half * (Screen.height / 2f);
            float py = half == 0f ? 0f : local.y / half * (Screen.height / 2f);
            return new Vector3(px + Screen.width / 2f, py + Screen.height / 2f, local.z);
        }
    }
}
