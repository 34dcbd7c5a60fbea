// Stand-in for the Unity engine: cameras, lights, sound, colliders, the screen, input and the
// application. No renderer and no sound; the game service's sign-in is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    // An orthographic camera on a Screen.width by Screen.height screen, looking down its local z.
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public Color backgroundColor;
        float pixels => Screen.height / 2f / orthographicSize;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = transform.rotation.inverse * (position - transform.position);
            return new Vector3(Screen.width / 2f + v.x * pixels, Screen.height / 2f + v.y * pixels, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation *
            new Vector3((position.x - Screen.width / 2f) / pixels, (position.y - Screen.height / 2f) / pixels, position.z);
    }

    public class Light : Component
    {
        public Color color;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public float volume = 1;
        public void PlayOneShot(AudioClip clip) { }
    }

    // A box centred on its transform's position, as large as its scale.
    public class Collider : Component
    {
        public bool isTrigger;

        internal bool Overlaps(Collider other, bool inHeight = true)
        {
            Vector3 a = transform.position - other.transform.position, s = (transform.lossyScale + other.transform.lossyScale) * 0.5f;
            return Math.Abs(a.x) < s.x && Math.Abs(a.z) < s.z && (!inHeight || Math.Abs(a.y) < s.y);
        }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded;
        readonly List<Collider> inside = new List<Collider>();

        // Moves across, then down or up; a fall stops on the top of any solid box that its centre
        // is above and its bottom reaches.
        public void Move(Vector3 motion)
        {
            Collider[] all = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c != this).ToArray();
            Vector3 p = transform.position + new Vector3(motion.x, 0, motion.z);
            float half = transform.lossyScale.y / 2, y = p.y + motion.y;
            transform.position = p;
            isGrounded = false;
            foreach (Collider c in all.Where(c => !c.isTrigger && motion.y < 0 && Overlaps(c, false)))
            {
                float top = c.transform.position.y + c.transform.lossyScale.y / 2;
                if (p.y >= top && y - half <= top)
                {
                    y = top + half;
                    isGrounded = true;
                }
            }
            transform.position = new Vector3(p.x, y, p.z);
            foreach (Collider c in all.Where(c => c.isTrigger))
            {
                if (!Overlaps(c)) inside.Remove(c);
                else if (!inside.Contains(c))
                {
                    inside.Add(c);
                    Engine.Send(gameObject, "OnTriggerEnter", c);
                }
            }
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        // Where saved data goes: the folder "save" under the working folder unless set otherwise.
        public static string persistentDataPath = Path.Combine(Environment.CurrentDirectory, "save");
        public static void LoadLevel(int index) => Engine.Load(index);
    }

    public class AddComponentMenuAttribute : Attribute
    {
        public AddComponentMenuAttribute(string menuName) { }
    }

    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();
        public static void ShowLeaderboardUI() => Debug.Log("Social: the leaderboard would show here");
    }
}

namespace UnityEngine.SocialPlatforms
{
    // The platform's game service is not rebuilt: sign-in is refused.
    public class LocalUser
    {
        public void Authenticate(Action<bool> callback) => callback(false);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color;
    }
}
