// Stand-in for the engine's camera and renderers. Nothing is drawn: the orthographic camera only
// converts between screen, viewport and world, and renderers keep their colour, sprite and bounds.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;

        // The first enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.objects)
                {
                    if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(0, 0, Screen.width, Screen.height); }
        }

        float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            return new Vector3(camera.x + (position.x * 2 - 1) * HalfWidth, camera.y + (position.y * 2 - 1) * orthographicSize, camera.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            float vx = ((position.x - camera.x) / HalfWidth + 1) / 2;
            float vy = ((position.y - camera.y) / orthographicSize + 1) / 2;
            return new Vector3(vx * Screen.width, vy * Screen.height, position.z - camera.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        // A sprite covers one world unit square, scaled and turned by the transform; the bounds
        // hold the turned square along the world axes.
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 x = Transform.Rotate(new Vector3(scale.x, 0, 0), transform.eulerAngles.z);
                Vector3 y = Transform.Rotate(new Vector3(0, scale.y, 0), transform.eulerAngles.z);
                Vector3 size = HasArea ? new Vector3(System.Math.Abs(x.x) + System.Math.Abs(y.x), System.Math.Abs(x.y) + System.Math.Abs(y.y), 0) : Vector3.zero;
                return new Bounds(transform.position, size);
            }
        }

        internal virtual bool HasArea
        {
            get { return true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;

        internal override bool HasArea
        {
            get { return sprite != null; }
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        float _alpha = 1f;

        // Kept within 0 and 1.
        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp(value, 0f, 1f); }
        }
    }
}
