// Stand-in for Unity's UnityEngine maths, time, input, camera, saved prefs, physics parts and sound,
// only as far as the game's scripts and the start use them. It is not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", x, y);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    /// <summary>A rotation about z, in degrees: all a 2D game turns by.</summary>
    public struct Quaternion
    {
        public float angle;
        public static Quaternion identity => default;
        public Vector3 eulerAngles => new Vector3(0, 0, (angle % 360 + 360) % 360);
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z };
        public static Quaternion FromToRotation(Vector3 from, Vector3 to) =>
            Euler(0, 0, (float)((Math.Atan2(to.y, to.x) - Math.Atan2(from.y, from.x)) * 180 / Math.PI));
        public static Quaternion operator *(Quaternion a, Quaternion b) => Euler(0, 0, a.angle + b.angle);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = q.angle * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
        }
    }

    public static class Mathf
    {
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>Both ends can come up.</summary>
        public static float Range(float min, float max) => min + (max - min) * random.Next(0x1000000) / 0xFFFFFF;
        /// <summary>The top end is left out.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>One fixed step a frame, times timeScale.</summary>
    public static class Time
    {
        public static float timeScale = 1, fixedDeltaTime = 0.02f;
        /// <summary>
        /// A fixed 0.02 s times timeScale each frame, unlike Unity, where deltaTime is the measured
        /// frame time.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
        public static float time { get; internal set; }
    }

    /// <summary>Set by the host; button down and up last one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static float horizontal, vertical;
        public static bool fireDown, fireUp;
        public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && fireDown;
        public static bool GetButtonUp(string buttonName) => buttonName == "Fire1" && fireUp;
        /// <summary>
        /// Returns the host's value with no smoothing, unlike Unity's keyboard axes, which ease
        /// towards their target.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0;
    }

    /// <summary>Orthographic, centred on its object.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 10;
        /// <summary>
        /// A fixed 800 by 600 screen, where Unity uses the real window size.
        /// </summary>
        public int pixelWidth = 800, pixelHeight = 600;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2 / pixelHeight;
            return transform.position + new Vector3((position.x - pixelWidth / 2f) * unit, (position.y - pixelHeight / 2f) * unit, position.z);
        }
    }

    /// <summary>Kept in a plain file, "key value" a line, so values outlive a run.</summary>
    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, float> values;

        public static string path { get => file; set { file = value; values = null; } }

        static Dictionary<string, float> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split(' ')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + " " + p.Value.ToString(CultureInfo.InvariantCulture)));
    }

    public static class LayerMask
    {
        /// <summary>
        /// A fixed value: only "pp" maps to 8. Unity looks the name up in the project's layers.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "pp" ? 8 : -1;
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host ends the run.</summary>
        public static bool quit;
        /// <summary>
        /// Prints the link instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
        public static void Quit() => quit = true;
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Prints the clip's name instead of playing any sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
    }

    public class Rigidbody2D : Component { }

    /// <summary>A box of this size round its object's position, for overlaps.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class PolygonCollider2D : Collider2D { }
    public class SpriteRenderer : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Stores any name and returns true, unlike Unity, which returns false for a parameter that
        /// is not exposed.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
