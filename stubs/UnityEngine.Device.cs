// Stand-in for Unity's device, service, rendering, audio and 2D physics types (UnityEngine and
// UnityEngine.Analytics, UnityEngine.SceneManagement). Nothing is rendered, played or simulated.
// Application.OpenURL, Handheld.Vibrate, Debug, AudioSource.PlayOneShot and
// AnalyticsTracker.TriggerEvent record what they were asked and print one line; Input,
// QualitySettings and Camera print none.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor,
        IPhonePlayer,
        Android,
        WSAPlayerX86,
        WSAPlayerX64,
        WSAPlayerARM
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static string productName;
        public static string version;
        public static NetworkReachability internetReachability;
        public static int targetFrameRate;
        public static string persistentDataPath;
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("[Application.OpenURL] " + url);
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.Android;
            productName = "Game";
            version = "1.0";
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
            persistentDataPath = null;
            openedURLs.Clear();
        }

        static Application() => Reset();
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class Handheld
    {
        public static int vibrations;

        public static void Vibrate()
        {
            vibrations++;
            Console.WriteLine("[Handheld.Vibrate]");
        }
    }

    /// <summary>Set by the host, as a player's touches would.</summary>
    public static class Input
    {
        public static int touchCount;
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled;
    }

    public static class Debug
    {
        public static readonly List<string> logs = new List<string>();
        public static readonly List<string> errors = new List<string>();

        public static void Log(object message)
        {
            logs.Add(message.ToString());
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            errors.Add(message.ToString());
            Console.WriteLine("[Error] " + message);
        }
    }

    /// <summary>An orthographic camera over a screen of pixelWidth by pixelHeight.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                    if (g.activeInHierarchy && g.CompareTag("MainCamera") && g.GetComponent<Camera>() is Camera camera) return camera;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            float aspect = (float)pixelWidth / pixelHeight;
            return new Vector3(
                centre.x + (position.x / pixelWidth * 2 - 1) * orthographicSize * aspect,
                centre.y + (position.y / pixelHeight * 2 - 1) * orthographicSize,
                centre.z + position.z);
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public static readonly List<string> playedClips = new List<string>();

        public void PlayOneShot(AudioClip clip)
        {
            playedClips.Add(clip.name);
            Console.WriteLine("[AudioSource.PlayOneShot] " + clip.name);
        }
    }

    public enum CollisionDetectionMode2D
    {
        Continuous
    }

    public enum ForceMode2D
    {
        Impulse
    }

    /// <summary>No simulation: keeps position (through its transform), velocity and settings.</summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public CollisionDetectionMode2D collisionDetectionMode;

        public Vector2 position
        {
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force / mass;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public sealed class CircleCollider2D : Collider2D
    {
    }

    /// <summary>The host hands one to OnCollisionEnter2D; gameObject is the other object.</summary>
    public sealed class Collision2D
    {
        public Collision2D(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
    }
}

namespace UnityEngine.Analytics
{
    public sealed class AnalyticsTracker : MonoBehaviour
    {
        public static readonly List<string> sentEvents = new List<string>();
        public string eventName;

        public void TriggerEvent()
        {
            sentEvents.Add(eventName);
            Console.WriteLine("[AnalyticsTracker.TriggerEvent] " + eventName);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Imported by the scripts; nothing of it is called.</summary>
    public static class SceneManager
    {
    }
}
