// Stand-in for UnityEngine.Camera (Unity engine, not rebuilt): nothing is rendered. Camera.main is the first active,
// enabled camera tagged "MainCamera"; the point conversions are the camera's projection (orthographic or
// perspective) onto a Screen.width x Screen.height screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private bool _orthographic;
        private float _orthographicSize = 5f;
        private float _fieldOfView = 60f;
        private float _nearClipPlane = 0.3f;
        private float _farClipPlane = 1000f;
        private float _depth;
        private int _cullingMask = -1;
        private Color _backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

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
            get => _orthographic;
            set => _orthographic = value;
        }

        public float orthographicSize
        {
            get => _orthographicSize;
            set => _orthographicSize = value;
        }

        public float fieldOfView
        {
            get => _fieldOfView;
            set => _fieldOfView = value;
        }

        public float nearClipPlane
        {
            get => _nearClipPlane;
            set => _nearClipPlane = value;
        }

        public float farClipPlane
        {
            get => _farClipPlane;
            set => _farClipPlane = value;
        }

        public float depth
        {
            get => _depth;
            set => _depth = value;
        }

        public int cullingMask
        {
            get => _cullingMask;
            set => _cullingMask = value;
        }

        public Color backgroundColor
        {
            get => _backgroundColor;
            set => _backgroundColor = value;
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

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, _nearClipPlane));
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
            return distance * (float)Math.Tan(_fieldOfView * 0.5f * Mathf.Deg2Rad);
        }
    }
}
