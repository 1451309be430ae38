// Stand-in for Unity's physics, camera, sound and GUI components: written from the scripts' calls, not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None, FreezeRotationY }

    public class Rigidbody : Component
    {
        public Vector3 velocity, centerOfMass;
        public float mass = 1, drag;
        public RigidbodyConstraints constraints;
    }

    public struct WheelFrictionCurve
    {
        public float stiffness, extremumValue, asymptoteValue;
    }

    public class Collider : Component { }

    // Axis-aligned, centred on its transform.
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque, steerAngle, radius = 0.5f, suspensionDistance = 0.3f;
        public float rpm { get; internal set; }
        public WheelFrictionCurve forwardFriction, sidewaysFriction;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        // Plain: wheels push a body along its forward, brakes hold against its motion, drag slows it.
        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                List<WheelCollider> wheels = Wheels(body.transform).ToList();
                Vector3 forward = body.transform.forward;
                Vector3 v = body.velocity + forward * (wheels.Sum(w => w.motorTorque / w.radius) / body.mass * dt);
                float speed = v.magnitude, slowing = wheels.Sum(w => w.brakeTorque / w.radius) / body.mass * dt;
                v = speed <= slowing ? new Vector3() : v * ((speed - slowing) / speed * (1 - body.drag * dt));
                body.velocity = v;
                body.transform.position = body.transform.position + v * dt;
                foreach (WheelCollider w in wheels) w.rpm = Vector3.Dot(v, forward) / (2 * MathF.PI * w.radius) * 60;
            }
        }

        static IEnumerable<WheelCollider> Wheels(Transform t) =>
            t.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.components.OfType<WheelCollider>().Concat(Wheels(c)));

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);

        // Box colliders only; the nearest hit within maxDistance. A zero direction hits nothing.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            if (direction.magnitude == 0) return false;
            Vector3 d = direction * (1 / direction.magnitude);
            float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                Vector3 c = box.transform.position;
                float[] centre = { c.x, c.y, c.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float a = (centre[i] - half[i] - o[i]) / dir[i], b = (centre[i] + half[i] - o[i]) / dir[i];
                    if (float.IsNaN(a) || float.IsNaN(b)) { near = far + 1; break; }
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                if (near > far) continue;
                hit = new RaycastHit { point = origin + d * near, collider = box };
                maxDistance = near;
            }
            return hit.collider != null;
        }
    }

    // Orthographic: a screen pixel is 2 * orthographicSize / Screen.height world units, the screen's centre on the camera's axis.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = 2 * orthographicSize / Screen.height;
            return transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1, volume = 1;
        public bool isPlaying;
        /// <summary>
        /// Play only sets the flag here. In Unity isPlaying is read-only and follows actual
        /// playback.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public abstract class GUIElement : Behaviour
    {
        public abstract Rect GetScreenRect();
        public bool HitTest(Vector3 screenPosition) => GetScreenRect().Contains(screenPosition);
        protected Vector2 Anchor => new Vector2(transform.position.x * Screen.width, transform.position.y * Screen.height);
    }

    public class GUITexture : GUIElement
    {
        public Rect pixelInset;
        public override Rect GetScreenRect() => new Rect(Anchor.x + pixelInset.x, Anchor.y + pixelInset.y, pixelInset.width, pixelInset.height);
    }

    // A fixed glyph of 12 x 24 pixels.
    public class GUIText : GUIElement
    {
        public string text = "";
        public Color color = Color.white;
        public Vector2 pixelOffset;
        public override Rect GetScreenRect() => new Rect(Anchor.x + pixelOffset.x, Anchor.y + pixelOffset.y, text.Length * 12, 24);
    }
}
