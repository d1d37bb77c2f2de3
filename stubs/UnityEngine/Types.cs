// Stand-in for the Unity engine's plain types, written from the calls that the project's scripts make. The
// empty classes are only named by fields that the scripts mark obsolete.
using System;

namespace UnityEngine
{
    public struct Vector2 { public float x, y; public static Vector2 zero { get { return new Vector2(); } } }

    public struct Vector3 { public float x, y, z; public static Vector3 zero { get { return new Vector3(); } } }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Font : Object { }

    public class GUIText : Component { }

    public class GUITexture : Component { }

    public class Texture2D : Object { }
}
