using UnityEngine;

namespace GUIX
{
    /// <summary>
    /// A canvas drawn inside an engine window. A new window registers itself with the Manager as
    /// a window (and, through Canvas, as a canvas).
    /// </summary>
    public class Window : Canvas
    {
        private int _windowID;
        private Rect _screenRect = new Rect();

        public Window()
        {
            _windowID = Manager.RegisterWindow(this);
        }

        public int WindowID
        {
            get { return _windowID; }
        }

        public Rect ScreenRect
        {
            get { return _screenRect; }
            set { _screenRect = value; }
        }

        /// <summary>
        /// Draws the window and, inside it, its elements.
        /// This method must be called from OnGUI().
        /// </summary>
        public override void Draw()
        {
            // GUI.Window gives back the rect moved by the user, so it is kept.
            _screenRect = GUI.Window(_windowID, _screenRect, DrawElements, "", Skin.window);
        }

        private void DrawElements(int windowID)
        {
            base.Draw();
        }
    }
}
