/*
 * Lays out a scrollable region: each draw opens a Unity GUI scroll view over ScreenRect with
 * ViewRect as its content area, draws every child element inside it in the order added, and raises
 * ClickEvent when the scroll position moved during that draw. Children are held in an ArrayList
 * filled through AddElement. Scrollbar styles left null are filled before each draw from the
 * parent canvas skin, the element's own Skin or the manager skin, in that order.
 */
using System.Collections;
using UnityEngine;

namespace GUIX
{
    public class ScrollGroup : ElementBase
    {
        // Private Members
        private string _elementName = "ScrollGroup";
        /// <summary>
        /// Current scroll offset; it is passed to GUI.BeginScrollView and replaced by its result on
        /// every visible draw, so a write through ScrollPosition takes effect on the next draw.
        /// </summary>
        private Vector2 _scrollPosition = Vector2.zero;
        private Rect _viewRect = new Rect();
        private GUIStyle _horizontalStyle = null;
        private GUIStyle _verticalStyle = null;

        // Control Flags
        private bool _skipChildInputHandling = false;

        //Other
        private Vector2 _previousScrollPosition = Vector2.zero;
        /// <summary>
        /// Children in draw order; both constructors create it, so AddElement, RemoveElement and
        /// ClearElementList use it without a null check.
        /// </summary>
        private ArrayList _elementList = null;

        // Constructors
        public ScrollGroup()
        {
            base.HandleClick = false; // PARENT

            _elementList = new ArrayList();
            // The content area starts at the element's screen position and width, with a fixed
            // height of 800 until ViewRect is replaced.
            _viewRect = new Rect(ScreenRect.x, ScreenRect.y, ScreenRect.width, 800);
        }

        public ScrollGroup(Canvas parentCanvas)
        {
            base.HandleClick = false; // PARENT
            ParentCanvas = parentCanvas;

            _elementList = new ArrayList();
            _viewRect = new Rect(ScreenRect.x, ScreenRect.y, ScreenRect.width, 800);
        }


        // Properties
        public override string ElementName
        {
            get { return _elementName; }
            set { _elementName = value; }
        }
        public override string ElementType
        {
            get { return "ScrollGroup"; }
        }

        public Vector2 ScrollPosition
        {
            get { return _scrollPosition; }
            set { _scrollPosition = value; }
        }
        public Rect ViewRect
        {
            get { return _viewRect; }
            set { _viewRect = value; }
        }
        public GUIStyle HorizontalStyle
        {
            get { return _horizontalStyle; }
            set { _horizontalStyle = value; }
        }
        public GUIStyle VerticalStyle
        {
            get { return _verticalStyle; }
            set { _verticalStyle = value; }
        }
        /// <summary>
        /// The empty setter makes HandleClick read-only, so any caller's writes are ignored; the
        /// constructors write base.HandleClick directly.
        /// </summary>
        public override bool HandleClick { get { return base.HandleClick; } set {} }



        // Methods
        public override void Draw()
        {
            // When LK.V() is false and the app is not running in the macOS or Windows editor,
            // nothing of the group is drawn and Manager.DrawTrialNotification is called instead.
            if (LK.V() || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                VerifyStylesAreAssigned();


                // A hidden group still calls DrawPreproccess and DrawFinalize as a pair, but no
                // scroll view or child is drawn.
                if (!IsVisible)
                {
                    DrawPreproccess();
                    DrawFinalize();
                    return;
                }


                DrawPreproccess();

                _skipChildInputHandling = false;
                // When the mouse lies outside the group's visible rectangle, each child gets
                // SkipMouseHandlingForOneCycle before it draws.
                if (!ScreenRect.Contains(Event.current.mousePosition))
                {
                    _skipChildInputHandling = true;
                }

                // Saved before BeginScrollView replaces the offset, so the comparison after
                // EndScrollView can tell whether scrolling happened in this draw.
                _previousScrollPosition = _scrollPosition;
                _scrollPosition = GUI.BeginScrollView(ScreenRect, _scrollPosition, _viewRect, _horizontalStyle, _verticalStyle);

                if (_elementList != null)
                {
                    foreach (ElementBase element in _elementList)
                    {
                        if (_skipChildInputHandling)
                        {
                            element.SkipMouseHandlingForOneCycle();
                        }

                        element.ParentRect = _viewRect;
                        element.Draw();
                    }
                }

                GUI.EndScrollView();

                // ClickEvent here signals a scroll: it fires once per draw in which the offset
                // changed, with an EventData built from no arguments.
                if (_previousScrollPosition != _scrollPosition)
                {
                    if (ClickEvent != null) ClickEvent(this, new EventData());
                }


                DrawFinalize();
            }
            else
            {
                Manager.DrawTrialNotification();
            }
        }

        /// <summary>
        /// Fills only styles that are still null, so styles assigned by a caller are kept; the
        /// parent canvas skin wins over the element's Skin, and Manager.Skin is used only when both
        /// are absent.
        /// </summary>
        private void VerifyStylesAreAssigned()
        {
            if (_verticalStyle == null)
            {
                if (ParentCanvas == null)
                {
                    if (Skin != null)
                    {
                        _verticalStyle = Skin.verticalScrollbar;
                    }
                    else
                    {
                        _verticalStyle = Manager.Skin.verticalScrollbar;
                    }
                }
                else
                {
                    _verticalStyle = ParentCanvas.Skin.verticalScrollbar;
                }
            }

            if (_horizontalStyle == null)
            {
                if (ParentCanvas == null)
                {
                    if (Skin != null)
                    {
                        _horizontalStyle = Skin.horizontalScrollbar;
                    }
                    else
                    {
                        _horizontalStyle = Manager.Skin.horizontalScrollbar;
                    }
                }
                else
                {
                    _horizontalStyle = ParentCanvas.Skin.horizontalScrollbar;
                }
            }
        }

        public void AddElement(ElementBase element)
        {
            if (element != null)
            {
                // The child's ParentCanvas is cleared when it joins the group; null elements are
                // ignored.
                element.ParentCanvas = null;
                _elementList.Add(element);
            }
        }
        public void RemoveElement(ElementBase element)
        {
            if (_elementList.Contains(element)) _elementList.Remove(element);
        }
        public ArrayList GetElementList()
        {
            return _elementList;
        }
        public void ClearElementList()
        {
            _elementList.Clear();
        }

        public override ElementBase GetNewInstance()
        {
            return new ScrollGroup();
        }

        public override ElementBase Copy()
        {
            return null;
        }
    }
}
