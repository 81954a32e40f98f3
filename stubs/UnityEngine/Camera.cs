// Stand-in for Unity's UnityEngine.Camera (headless engine stand-in): an orthographic projection.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Maps screen points to the world and back as an orthographic camera does: the screen's
    /// height spans twice orthographicSize world units around the camera's position, along its
    /// right and up axes. Camera.main is the first enabled camera tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public bool orthographic { get; set; } = true;

        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        private float UnitsPerPixel { get { return 2f * m_OrthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float u = UnitsPerPixel;
            Vector3 offset = new Vector3((position.x - Screen.width / 2f) * u, (position.y - Screen.height / 2f) * u, position.z);
            return transform.position + transform.rotation * offset;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float u = UnitsPerPixel;
            return new Vector3(local.x / u + Screen.width / 2f, local.y / u + Screen.height / 2f, local.z);
        }
    }
}
