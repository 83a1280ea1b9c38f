// Stand-in for Unity's built-in components and services as the scripts call them: Animator (keeps
// its parameters; no controller asset, so no state is ever current), AudioSource and AudioClip
// (no sound device: clips are taken and nothing plays), Sprite (a blank placeholder), Camera,
// CanvasRenderer, Time, Debug, Input, Screen and PlayerPrefs (kept in the host's file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
    public enum AvatarTarget { Root, Body, LeftFoot, RightFoot, LeftHand, RightHand }

    public struct MatchTargetWeightMask
    {
        public Vector3 positionXYZWeight;
        public float rotationWeight;
        public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight)
        {
            this.positionXYZWeight = positionXYZWeight;
            this.rotationWeight = rotationWeight;
        }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>No controller asset: no state is ever current.</summary>
        public bool IsName(string name) { return false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<AvatarIKGoal, Vector3> ikPosition = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, Quaternion> ikRotation = new Dictionary<AvatarIKGoal, Quaternion>();
        readonly Dictionary<AvatarIKGoal, float> ikPositionWeight = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKGoal, float> ikRotationWeight = new Dictionary<AvatarIKGoal, float>();
        float lookAtWeight;
        Vector3 lookAtPosition;

        T Get<T>(string name) { object v; return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        /// <summary>A trigger stays set until a state would consume it; none does here.</summary>
        public void SetTrigger(string name) { parameters[name] = true; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        /// <summary>
        /// Always false here, since no state ever plays; in Unity it is true while the layer is
        /// blending from one state into another.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }
        /// <summary>
        /// Does nothing here, so the body part is never moved; Unity moves it toward matchPosition
        /// and matchRotation between the two normalized times of the current state.
        /// </summary>
        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime) { }

        public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
        public void SetLookAtPosition(Vector3 position) { lookAtPosition = position; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { ikPosition[goal] = position; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { ikRotation[goal] = rotation; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeight[goal] = value; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeight[goal] = value; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { Vector3 v; ikPosition.TryGetValue(goal, out v); return v; }
        public float GetIKPositionWeight(AvatarIKGoal goal) { float v; ikPositionWeight.TryGetValue(goal, out v); return v; }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class Camera : Behaviour { }
    public class CanvasRenderer : Component { }

    public static class Time
    {
        /// <summary>Scaled seconds since the game started.</summary>
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message)
        {
            Engine.Errors.Add(Convert.ToString(message));
            Console.WriteLine(message);
        }
        /// <summary>
        /// Draws nothing here; in Unity the ray shows only in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Input
    {
        /// <summary>
        /// Always the origin here; Unity gives the pointer's current position in screen pixels.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity reports the size of the actual window or display.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    /// <summary>Kept in the file at path, which the host sets; written at every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string file;

        public static string path
        {
            get { return file; }
            set
            {
                file = value;
                values = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                    : new Dictionary<string, JsonElement>();
            }
        }

        static void Set(string key, object value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }
        public static void Save()
        {
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement v;
            return values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }
        public static void SetString(string key, string value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement v;
            return values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string activeScene;
        /// <summary>Loads at the end of the frame, or at the next frame when asked between frames.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }
    }

    public struct Scene
    {
        public string name;
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    /// <summary>The walkable area ("Walkable", area 0) is everywhere; no other area exists.</summary>
    public static class NavMesh
    {
        public static int GetAreaFromName(string areaName) { return areaName == "Walkable" ? 0 : -1; }
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            // maxDistance is ignored here and the hit is the source point itself, while Unity
            // looks for the nearest NavMesh point within maxDistance and returns false when there
            // is none.
            if ((areaMask & 1) == 0) return false;
            hit.position = sourcePosition;
            return true;
        }
    }

    public class NavMeshObstacle : Behaviour { }

    /// <summary>Moves straight toward its destination at speed while enabled and not stopped,
    /// and stands once within stoppingDistance.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;
        public bool isStopped;
        Vector3 m_Destination;
        bool m_HasPath;
        float m_Remaining;
        Vector3 m_Velocity;

        public bool hasPath { get { return m_HasPath; } }
        public float remainingDistance { get { return m_Remaining; } }
        public Vector3 velocity { get { return m_Velocity; } }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            m_Remaining = Vector3.Distance(transform.position, target);
            return true;
        }

        public void Stop() { isStopped = true; }

        internal override void OnEnabledChanged()
        {
            m_HasPath = false;
            m_Remaining = 0;
            m_Velocity = Vector3.zero;
        }

        internal void Move(float deltaTime)
        {
            m_Velocity = Vector3.zero;
            if (!m_HasPath) return;
            Vector3 toTarget = m_Destination - transform.position;
            float distance = toTarget.magnitude;
            if (!isStopped && distance > stoppingDistance && deltaTime > 0)
            {
                // The agent moves at full speed from its first frame, with no acceleration, and
                // faces its heading at once below; Unity's agent speeds up, slows near the
                // destination and turns at its angularSpeed.
                float step = Math.Min(speed * deltaTime, distance - stoppingDistance);
                Vector3 dir = toTarget / distance;
                transform.position = transform.position + dir * step;
                m_Velocity = dir * speed;
                Vector3 flat = new Vector3(dir.x, 0, dir.z);
                if (updateRotation && flat.sqrMagnitude > 1E-6f) transform.rotation = Quaternion.LookRotation(flat);
                distance -= step;
            }
            m_Remaining = distance;
        }
    }
}
