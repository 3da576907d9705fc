// Stand-in for Unity's GUI, GUI events, textures, Screen, Time, Input, Application and Debug. The
// GUI records what it draws in Engine.Drawn; Button is true when this frame's click is inside its
// rect. Input reads the keys, buttons, axes and click the host feeds through Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }

        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
    }

    public class GUISkin
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName) =>
            styles.TryGetValue(styleName, out GUIStyle s) ? s : styles[styleName] = new GUIStyle();
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;

        public static GUISkin skin { get; } = new GUISkin();

        static void Draw(string what, Rect where, string text) => Engine.Drawn.Add(new DrawnItem(what, where, text, color.a));

        public static void DrawTexture(Rect position, Texture image) => Draw("texture", position, image?.name);

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) =>
            Draw("texture", position, image?.name);

        public static void Label(Rect position, string text, GUIStyle style) => Draw("label", position, text);

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Draw("button", position, text);
            return Engine.click is (float x, float y) && position.Contains(x, y);
        }
    }

    public enum EventType { Repaint }

    /// <summary>The event OnGUI handles; the stand-in calls OnGUI once a frame, as its repaint.</summary>
    public class Event
    {
        public static Event current { get; } = new Event();

        public EventType type => EventType.Repaint;
    }

    public static class Screen
    {
        public static int width => 1024;

        public static int height => 768;

        public static bool lockCursor { get; set; }

        public static bool showCursor { get; set; } = true;
    }

    public static class Time
    {
        /// <summary>Frame time times timeScale; the fixed step inside FixedUpdate.</summary>
        public static float deltaTime => Engine.inFixed ? Engine.FixedStep : Engine.frameDelta;

        public static float time => (float)Engine.now;

        public static float timeScale { get; set; } = 1f;
    }

    public static class Input
    {
        public static bool GetKey(string name) => Engine.held.Contains(name);

        public static bool GetKeyDown(string name) => Engine.down.Contains(name);

        public static bool GetButton(string buttonName) => Engine.held.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => Engine.up.Contains(buttonName);

        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.click.HasValue;

        public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public static class Application
    {
        /// <summary>The host loads the level after the frame.</summary>
        public static void LoadLevel(string name) => Engine.LevelRequested = name;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        /// <summary>Pauses the editor in Unity; here it is only logged.</summary>
        public static void Break() => Console.WriteLine("Debug.Break");
    }
}
