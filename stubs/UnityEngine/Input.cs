// Stand-in for Unity's Input and Time: the touches the host part set for this frame, with the mouse
// following the first touch as on a phone, and the host's time steps.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static List<Touch> touches = new List<Touch>();
        static Vector3 mouse;
        internal static void SetFrame(List<Touch> frame)
        {
            touches = frame;
            if (frame.Count > 0) mouse = frame[0].position;
        }
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition => mouse;
        static TouchPhase? First => touches.Count > 0 ? touches[0].phase : (TouchPhase?)null;
        public static bool GetMouseButtonDown(int button) => button == 0 && First == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && (First == TouchPhase.Ended || First == TouchPhase.Canceled);
        public static bool GetMouseButton(int button) => button == 0 && (First == TouchPhase.Began || First == TouchPhase.Moved || First == TouchPhase.Stationary);
    }

    public static class Time
    {
        internal static double timeAsDouble;
        public static float deltaTime { get; internal set; }
        public static float time => (float)timeAsDouble;
    }
}
