// A stand-in for the Unity engine (the host), which no registry serves: its value types, time, input
// and the components the game's scripts use, doing no physics, sound or drawing.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        /// <summary>
        /// Unity prints fixed decimals; trailing zeros are dropped here, giving (0, 5, -10).
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Degrees, turned about z, then x, then y.
        public static Quaternion Euler(Vector3 e) => Axis(e.y, 0, 1, 0) * Axis(e.x, 1, 0, 0) * Axis(e.z, 0, 0, 1);

        static Quaternion Axis(float degrees, float x, float y, float z)
        {
            float s = MathF.Sin(degrees * MathF.PI / 360);
            return new Quaternion(x * s, y * s, z * s, MathF.Cos(degrees * MathF.PI / 360));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color grey => new Color(0.5f, 0.5f, 0.5f);
        /// <summary>
        /// Unlike Unity's RGBA text, a hex code without alpha: grey gives #808080.
        /// </summary>
        public override string ToString() => $"#{(int)MathF.Round(r * 255):X2}{(int)MathF.Round(g * 255):X2}{(int)MathF.Round(b * 255):X2}";
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = (float)random.NextDouble() * 2 - 1, angle = (float)random.NextDouble() * 2 * MathF.PI, r = MathF.Sqrt(1 - z * z);
                return new Vector3(r * MathF.Cos(angle), r * MathF.Sin(angle), z);
            }
        }
    }

    // A frame is a fixed 1/60 s.
    public static class Time
    {
        public static float deltaTime => 1 / 60f;
        public static float time => Engine.frame / 60f;
        public static float timeSinceLevelLoad => (Engine.frame - Engine.levelFrame) / 60f;
    }

    public enum KeyCode { Return, Escape }

    // Set by the host; key is down and up in the next frame only.
    public static class Input
    {
        public static KeyCode? key;
        public static float horizontal;
        public static bool mouseButton;
        public static Vector3 mousePosition, acceleration;

        public static bool GetKeyDown(KeyCode k) => key == k;
        public static bool GetKeyUp(KeyCode k) => key == k;
        /// <summary>
        /// Any other axis name gives 0, where Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? horizontal : 0;
        public static bool GetMouseButton(int button) => button == 0 && mouseButton;
    }

    public static class Screen
    {
        public static int width = 1080;
    }

    public static class Application
    {
        static string dataPath;
        public static bool quit;

        // A folder the host sets, made when missing.
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            set => dataPath = value;
        }

        public static void Quit() => quit = true;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound: isPlaying stays true until Stop, while Unity's turns false when a clip ends or
        /// when there is no clip to play.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    // Moves its transform; no physics.
    public class CharacterController : Collider
    {
        public void Move(Vector3 motion) => transform.position = transform.position + motion;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Only a flag; no gravity is ever applied.
        /// </summary>
        public bool useGravity = true;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
    }
}
