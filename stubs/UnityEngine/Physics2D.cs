// Stand-in for the Unity engine (UnityEngine): 2D bodies and circle triggers (moved and checked by
// the frame loop in Engine), and the Camera (no pixels are drawn).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        // Sets the z angle of the transform, in degrees.
        public void MoveRotation(float angle)
        {
            double half = angle * Math.PI / 360.0;
            transform.rotation = new Quaternion(0f, 0f, (float)Math.Sin(half), (float)Math.Cos(half));
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        internal virtual bool Overlaps(Collider2D p_other) => false;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal Vector3 Centre => transform.position;
        internal float WorldRadius => radius * Math.Max(Math.Abs(transform.LossyScale.x), Math.Abs(transform.LossyScale.y));

        internal override bool Overlaps(Collider2D p_other)
        {
            CircleCollider2D other = p_other as CircleCollider2D;
            if (other == null)
            {
                return false;
            }
            Vector3 a = Centre, b = other.Centre;
            float dx = a.x - b.x, dy = a.y - b.y, r = WorldRadius + other.WorldRadius;
            return dx * dx + dy * dy < r * r;
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public DepthTextureMode depthTextureMode { get; set; }
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera tagged "MainCamera".
        public static Camera main => allCameras.FirstOrDefault(c => c.tag == "MainCamera");
        public static Camera[] allCameras => Engine.s_cameras.Where(c => c.isActiveAndEnabled && c._gameObject.IsLive).ToArray();

        // Nothing is drawn.
        public void Render()
        {
        }
    }
}
