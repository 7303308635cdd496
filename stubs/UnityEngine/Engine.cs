// Stand-in for the Unity engine, so the library builds and runs here: the player it runs in,
// the screen and the current input event. It never reports an editor.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        LinuxPlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1024; }
        }

        public static int height
        {
            get { return 768; }
        }
    }

    public enum EventType
    {
        MouseDown,
        KeyDown,
        Repaint,
        Used
    }

    public enum KeyCode
    {
        None,
        UpArrow,
        DownArrow
    }

    /// <summary>
    /// The event being handled; the host sets Event.current before each OnGUI call.
    /// </summary>
    public class Event
    {
        public static Event current { get; set; }

        public Vector2 mousePosition;
        public EventType type;
        public KeyCode keyCode;

        public void Use()
        {
            type = EventType.Used;
        }
    }
}
