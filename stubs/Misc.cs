// Stand-in for Unity's small engine classes (Time, Screen, Cursor, Application, Debug, Camera, Light,
// Animator, audio, attributes, Gizmos): not Unity. Sound is written to the console, not to a device.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => timeScale / 60f;
        public static float time;
        public static int frameCount;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        // Set by Quit; the example's run ends on it.
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        // The enabled camera tagged MainCamera.
        public static Camera main => Engine.components.OfType<Camera>()
            .FirstOrDefault(c => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera"));

        // Pixels from the bottom left; z is the depth along the view, negative behind.
        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            var p = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            float f = Screen.height / 2f / MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(Screen.width / 2f + p.x * f / p.z, Screen.height / 2f + p.y * f / p.z, p.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Animator : Behaviour
    {
        // The state that CrossFade made current.
        public string currentState;
        public void CrossFade(string stateName, float normalizedTransitionDuration) => currentState = stateName;
        public void StopPlayback() { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public void Play() => Console.WriteLine("[sound] " + clip?.name);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    // Editor drawing: never called by the stand-in, only compiled.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
