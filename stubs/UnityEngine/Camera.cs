// Stand-in for Unity's Camera (UnityEngine): a full-screen perspective or orthographic view, no rendering.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5;
        public bool orthographic;
        /// <summary>
        /// Aspect is always screen width over height and cannot be set, unlike Unity's settable
        /// aspect.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        // Half the view's width and height: at depth 1 for perspective, absolute for orthographic.
        Vector2 Half()
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        // Screen pixels (origin bottom-left), z = depth along the camera's forward.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector2 h = Half();
            float s = orthographic ? 1 : p.z;
            Vector3 local = new Vector3((2 * p.x / Screen.width - 1) * h.x * s, (2 * p.y / Screen.height - 1) * h.y * s, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 h = Half();
            float s = orthographic ? 1 : l.z;
            return new Vector3((l.x / (h.x * s) + 1) * 0.5f * Screen.width, (l.y / (h.y * s) + 1) * 0.5f * Screen.height, l.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(o, orthographic ? transform.forward : o - transform.position);
        }
    }
}
