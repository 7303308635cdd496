using UnityEngine;

namespace GUIX
{
    /// <summary>
    /// Base of every GUIX element. Draw() must bracket its work with DrawPreproccess and
    /// DrawFinalize.
    /// </summary>
    public abstract class ElementBase
    {
        // Private Members
        private Canvas _parentCanvas = null;
        private Rect _parentRect = new Rect();
        private Rect _screenRect = new Rect();
        private GUIContent _content = new GUIContent();
        private GUIStyle _style = null;
        private GUISkin _skin = null;
        private bool _isVisible = true;
        private bool _isEnabled = true;
        private bool _handleClick = false;

        // Control Flags
        private bool _skipMouseHandling = false;
        /// <summary>
        /// Set when DrawPreproccess turned GUI.enabled off, so DrawFinalize turns back on only
        /// that.
        /// </summary>
        private bool _disabledGUI = false;

        /// <summary>
        /// Raised by the element with the data of what happened.
        /// </summary>
        public System.Action<ElementBase, EventData> ClickEvent;


        // Constructors
        public ElementBase()
        {
        }

        public ElementBase(ElementBase original)
        {
            ElementName = original.ElementName;
            _parentRect = original.ParentRect;
            _screenRect = original.ScreenRect;
            _content = new GUIContent(original.Content);
            if (original.Style != null) _style = new GUIStyle(original.Style);
            _skin = original.Skin;
            _isVisible = original.IsVisible;
            _isEnabled = original.IsEnabled;
            _handleClick = original._handleClick;
            ParentCanvas = original.ParentCanvas;
        }


        // Properties
        public abstract string ElementName { get; set; }
        public abstract string ElementType { get; }

        public virtual bool HandleClick
        {
            get { return _handleClick; }
            set { _handleClick = value; }
        }

        /// <summary>
        /// The canvas that draws this element. Setting it moves the element from the old canvas's
        /// element list into the new one's.
        /// </summary>
        public Canvas ParentCanvas
        {
            get { return _parentCanvas; }
            set
            {
                if (_parentCanvas != null) _parentCanvas.ElementList.Remove(this);
                _parentCanvas = value;
                if (_parentCanvas != null) _parentCanvas.ElementList.Add(this);
            }
        }
        public Rect ParentRect
        {
            get { return _parentRect; }
            set { _parentRect = value; }
        }
        public Rect ScreenRect
        {
            get { return _screenRect; }
            set { _screenRect = value; }
        }
        public GUIContent Content
        {
            get { return _content; }
            set { _content = value; }
        }
        public GUIStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }
        public GUISkin Skin
        {
            get { return _skin; }
            set { _skin = value; }
        }
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }


        // Methods
        public abstract void Draw();

        /// <summary>
        /// Draws the element for the designer's preview; as Draw() unless overridden.
        /// </summary>
        public virtual void EditorDraw()
        {
            Draw();
        }

        /// <summary>
        /// Clears the style, so the next draw resolves it again from the current skins.
        /// </summary>
        public virtual void ResetStyles()
        {
            _style = null;
        }

        /// <summary>
        /// The next draw runs with mouse handling off (GUI.enabled off); the draw after it runs
        /// normally again.
        /// </summary>
        public void SkipMouseHandlingForOneCycle()
        {
            _skipMouseHandling = true;
        }

        /// <summary>
        /// Starts a draw: turns GUI.enabled off, when it is on, for a disabled element
        /// (checkEnabled) or one skipping mouse handling this cycle (checkMouseSkip), and raises
        /// ClickEvent for a click inside ScreenRect when HandleClick is on.
        /// </summary>
        protected void DrawPreproccess(bool checkEnabled = true, bool checkMouseSkip = true)
        {
            _disabledGUI = GUI.enabled && ((checkEnabled && !_isEnabled) || (checkMouseSkip && _skipMouseHandling));
            if (_disabledGUI) GUI.enabled = false;

            if (HandleClick && _isEnabled && Event.current.type == EventType.MouseDown && _screenRect.Contains(Event.current.mousePosition))
            {
                if (ClickEvent != null) ClickEvent(this, new EventData());
            }
        }

        /// <summary>
        /// Ends a draw started by DrawPreproccess.
        /// </summary>
        protected void DrawFinalize()
        {
            if (_disabledGUI) GUI.enabled = true;
            _disabledGUI = false;
            _skipMouseHandling = false;
        }

        // ICopyable
        public abstract ElementBase GetNewInstance();
        public abstract ElementBase Copy();
    }
}
