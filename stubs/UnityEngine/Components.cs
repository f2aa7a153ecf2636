// Stand-ins for Unity's physics, audio and particle components and its PlayerPrefs: plain state,
// with no sound or drawing; Host moves the bodies and reports overlaps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Acceleration
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;

        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force * Time.step;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>Whether the world-space bounds of the two boxes overlap.</summary>
        internal bool Overlaps(BoxCollider other)
        {
            Vector3 distance = transform.position + transform.rotation * center - other.transform.position - other.transform.rotation * other.center;
            Vector3 reach = Extents() + other.Extents();
            // Tests the world axis-aligned bounds of both boxes, so turned boxes count as touching
            // wherever their bounds meet, unlike Unity's exact shape test.
            return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
        }

        Vector3 Extents()
        {
            Quaternion r = transform.rotation;
            return Abs(r * new Vector3(size.x / 2, 0, 0)) + Abs(r * new Vector3(0, size.y / 2, 0)) + Abs(r * new Vector3(0, 0, size.z / 2));
        }

        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class Collision
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true after Play, while in Unity it turns false when a non-looping clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;

        /// <summary>Plays the clip from a temporary source at the point, removed a second later.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject player = new GameObject("One shot audio");
            player.transform.position = position;
            AudioSource source = player.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(player, 1f);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission;
    }

    /// <summary>Keys kept in a plain text file, one "key=value" a line.</summary>
    public static class PlayerPrefs
    {
        /// <summary>The file's place; tests point it at a file of their own.</summary>
        public static string path = "PlayerPrefs.txt";

        static string loaded;
        static Dictionary<string, string> keys;

        static Dictionary<string, string> Keys()
        {
            if (loaded != path)
            {
                loaded = path;
                keys = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
            }
            return keys;
        }

        static void Set(string key, string value)
        {
            Keys()[key] = value;
            File.WriteAllLines(path, keys.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key) => Keys().ContainsKey(key);

        public static int GetInt(string key) => HasKey(key) ? int.Parse(keys[key], CultureInfo.InvariantCulture) : 0;

        public static float GetFloat(string key) => HasKey(key) ? float.Parse(keys[key], CultureInfo.InvariantCulture) : 0f;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
    }
}
