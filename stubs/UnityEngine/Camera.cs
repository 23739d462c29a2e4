// Stand-in for UnityEngine.Camera (Unity engine, not rebuilt): nothing is rendered. Camera.main is the first active,
// enabled camera tagged "MainCamera"; the point conversions are the camera's projection (orthographic or
// perspective) onto a Screen.width x Screen.height screen.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Camera, nothing here sets a field of view or near plane: perspective is fixed
    /// at 60 degrees vertical, rays start 0.3 units out, and the viewport always fills the screen.
    /// Orthographic and orthographicSize can only be written.
    /// </summary>
    public class Camera : Behaviour
    {
        private bool _orthographic;
        private float _orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.CompareTag("MainCamera"))
                        return camera;
                }

                return null;
            }
        }

        public bool orthographic
        {
            set => _orthographic = value;
        }

        public float orthographicSize
        {
            set => _orthographicSize = value;
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => Screen.height > 0 ? Screen.width / (float)Screen.height : 1f;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeight(local.z);
            return new Vector3(0.5f + local.x / (2f * halfHeight * aspect), 0.5f + local.y / (2f * halfHeight), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeight(position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * halfHeight * aspect, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, 0.3f));
            Vector3 direction = _orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

        private float HalfHeight(float distance)
        {
            if (_orthographic)
                return _orthographicSize;
            if (Math.Abs(distance) < 1e-5f)
                distance = 1e-5f;
            return distance * (float)Math.Tan(60f * 0.5f * Mathf.Deg2Rad);
        }
    }
}
