/*
 * Draws a scrollable single-choice list: each SelectBoxItem is drawn as a label inside a Unity GUI
 * scroll view, with the selected index marked by a highlight box. Draw renders and handles input
 * in one pass. It rebuilds the row hit rectangles while drawing, maps mouse presses into
 * scroll-view coordinates, moves the selection with the arrow keys, and raises ClickEvent with the
 * index and text whenever the selection differs from the one last reported. Styles left null are
 * filled from the parent canvas, own Skin or manager skin before each draw, and ResetStyles clears
 * them so they are looked up again.
 */
using System.Collections;
using UnityEngine;

namespace GUIX
{
    [EditableElement]
    public class SelectBox : ElementBase
    {
        // Private Members
        private string _elementName = "SelectBox";
        /// <summary>
        /// Selected index, or -1 for no selection.
        /// </summary>
        private int _value = -1;
        private GUIStyle _boxStyle = null;
        private GUIStyle _labelStyle = null;
        private GUIStyle _verticalScrollBarStyle = null;
        private GUIStyle _horizontalScrollBarStyle = null;
        private GUIStyle _selectionHighlightStyle = null;
        private bool _ignoreKeyboard = false;
        private bool _allowHorizontalScroll = false;


        //Other
        private ArrayList _items = new ArrayList();
        /// <summary>
        /// Row rectangles in scroll-view coordinates, rebuilt on every draw that has items; entry i
        /// matches _items[i], which the mouse hit test relies on.
        /// </summary>
        private ArrayList _selectionRectList = new ArrayList();
        private Vector2 _scrollPos = Vector2.zero;
        /// <summary>
        /// Last index passed to ClickEvent; comparing it with _value each draw makes the event fire
        /// once per change rather than on every frame.
        /// </summary>
        private int _reportedValue = -1;
        /// <summary>
        /// Set by an arrow-key move and cleared on the next mouse press; while set, each draw
        /// nudges the scroll offset toward the selected row.
        /// </summary>
        private bool _checkAutoScroll = false;
        /// <summary>
        /// Only grows while drawing with AllowHorizontalScroll on, and InvalidateSizeCache sets it
        /// back to zero.
        /// </summary>
        private float _largestItemWidth = 0f; // Precaches the width of the largest item in _items.



        // Constructors
        public SelectBox()
        {
            base.HandleClick = false; // PARENT
        }

        public SelectBox(Canvas parentCanvas)
        {
            base.HandleClick = false; // PARENT
            ParentCanvas = parentCanvas;
        }

        public SelectBox(SelectBox original) : base(original)
        {
            if (original.LabelStyle != null) LabelStyle = new GUIStyle(original.LabelStyle);
            if (original.SelectionHighlightStyle != null) SelectionHighlightStyle = new GUIStyle(original.SelectionHighlightStyle);
            if (original.VerticalScrollBarStyle != null) VerticalScrollBarStyle = new GUIStyle(original.VerticalScrollBarStyle);
            if (original.HorizontalScrollBarStyle != null) HorizontalScrollBarStyle = new GUIStyle(original.HorizontalScrollBarStyle);
            if (original.BoxStyle != null) BoxStyle = new GUIStyle(original.BoxStyle);

            // The item list is a shallow Clone, so the copy has its own list but shares the
            // SelectBoxItem objects; Value is assigned afterwards so its clamp checks against the
            // copied items.
            SetItemList((ArrayList)original.GetItemList().Clone());
            Value = original.Value;
            IgnoreKeyboard = original.IgnoreKeyboard;
            AllowHorizontalScroll = original.AllowHorizontalScroll;

            base.HandleClick = false; // PARENT
        }


        // Properties
        public override string ElementName
        {
            get { return _elementName; }
            set { _elementName = value; }
        }
        public override string ElementType
        {
            get { return "SelectBox"; }
        }

        [EditableProperty]
        public int Value
        {
            get { return _value;}
            // Clamps rather than rejects: with 3 items, -5 becomes -1 and 7 becomes 2; with no
            // items, any non-negative value becomes -1 because Count-1 is -1.
            set
            {
                if (value < -1 || _items == null) _value = -1;
                else if (value >= _items.Count)
                    _value = _items.Count-1;
                else
                    _value = value;
            }
        }
        public string ValueText
        {
            get
            {
                // Returns the literal "Empty" when nothing is selected or the index is outside the
                // list.
                if (_items != null && _value > -1 && _value < _items.Count)
                {
                   return ((SelectBoxItem)_items[_value]).Text;
                }
                return "Empty";
            }
        }


        public GUIStyle BoxStyle
        {
            get { return _boxStyle; }
            set { _boxStyle = value; }
        }
        public GUIStyle LabelStyle
        {
            get { return _labelStyle; }
            set { _labelStyle = value; }
        }
        public GUIStyle VerticalScrollBarStyle
        {
            get { return _verticalScrollBarStyle; }
            set { _verticalScrollBarStyle = value; }
        }
        public GUIStyle HorizontalScrollBarStyle
        {
            get { return _horizontalScrollBarStyle; }
            set { _horizontalScrollBarStyle = value; }
        }
        public GUIStyle SelectionHighlightStyle
        {
            get { return _selectionHighlightStyle; }
            set { _selectionHighlightStyle = value; }
        }
        /// <summary>
        /// Writes are ignored; the constructors and EditorDraw set base.HandleClick to false
        /// directly.
        /// </summary>
        public override bool HandleClick { get { return base.HandleClick; } set {} }

        [EditableProperty]
        public bool IgnoreKeyboard
        {
            get { return _ignoreKeyboard; }
            set { _ignoreKeyboard = value; }
        }

        [EditableProperty]
        public bool AllowHorizontalScroll
        {
            get { return _allowHorizontalScroll; }
            set { _allowHorizontalScroll = value; }
        }


        // Methods
        public override void Draw()
        {
            // Same gate as in the other elements: when LK.V() is false outside the macOS or
            // Windows editor, only Manager.DrawTrialNotification runs.
            if (LK.V() || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                VerifyStylesAreAssigned();


                if (!IsVisible) 
                { 
                    DrawPreproccess(); 
                    DrawFinalize(); 
                    return; 
                }


                DrawPreproccess();
                
                string text = "";

                if (_items!=null && _items.Count > 0)
                {
                    if (_value > -1 && _value < _items.Count)
                    {
                        text = ((SelectBoxItem)_items[_value]).Text;
                    }
                }


                Rect outerBox = new Rect(), innerBox = new Rect();
                int itemCount = _items.Count;
                // Row height is the label style's height for a sample string plus 4; the highlight
                // and labels use 4 less, leaving a 4-unit gap. For example, a 16-high label gives
                // rows spaced 20 apart, each drawn 16 high.
                float itemHeight = _labelStyle.CalcSize(new GUIContent("TEST")).y + 4f; 


                // Setup
                outerBox = ScreenRect;


                // Borders
                GUI.Box(outerBox, "", _boxStyle);


                // Reset autoscroll flag
                if (Event.current.type == EventType.MouseDown)
                {
                    // Any mouse press stops the keyboard autoscroll, so the list no longer follows
                    // the selection after a mouse button is pressed.
                    _checkAutoScroll = false;
                }


                // Items
                if (_items.Count > 0)
                {
                    // Rectangles from the previous draw are discarded here; the loop below refills
                    // them in item order.
                    _selectionRectList.Clear();


                    if (_allowHorizontalScroll)
                    {
                        // The width works out to _largestItemWidth + 4, the widest label measured
                        // so far in earlier draws plus padding; for example, 310 gives a 314-wide
                        // content area, wider than the box, so a horizontal scrollbar can appear.
                        innerBox = new Rect(outerBox.x, outerBox.y, outerBox.width + (_largestItemWidth - outerBox.width) + 4f, itemHeight * itemCount);
                    }
                    else
                    {
                        // Without horizontal scroll the content is 20 narrower than the box;
                        // height is rows times row height, so 12 rows of 20 give 240.
                        innerBox = new Rect(outerBox.x, outerBox.y, outerBox.width-20f, itemHeight * itemCount);
                    }


                    _scrollPos = GUI.BeginScrollView(outerBox, _scrollPos, innerBox, _horizontalScrollBarStyle, _verticalScrollBarStyle);
                    for (int i = 0, c = _items.Count; i < c; i++)
                    {
                        if (i == _value)
                        {
                            Rect selectionBox = new Rect(innerBox.x, innerBox.y + i * itemHeight, innerBox.width, itemHeight - 4f);
                            GUI.Box(selectionBox, "", _selectionHighlightStyle);

                            // Moves at most one highlight height per draw: if the highlight's
                            // bottom, less the offset, lies below the box's bottom it scrolls
                            // down, and if its top lies above the box's top it scrolls up, so
                            // repeated draws walk the row into view.
                            if (_checkAutoScroll)
                            {
                                if (selectionBox.y + selectionBox.height - _scrollPos.y > outerBox.y + outerBox.height)
                                {
                                    _scrollPos = new Vector2(_scrollPos.x, _scrollPos.y + selectionBox.height);
                                }
                                else if (selectionBox.y - _scrollPos.y < outerBox.y)
                                {
                                    _scrollPos = new Vector2(_scrollPos.x, _scrollPos.y - selectionBox.height);
                                }
                            }
                        }

                        Rect itemLabel = new Rect(innerBox.x + 4f, innerBox.y + i * itemHeight, innerBox.width-4f, itemHeight - 4f);
                        // The label is drawn in autoScrollLabel, which takes the text's own width
                        // when horizontal scroll is on, while itemLabel at full content width is
                        // kept as the hit area.
                        Rect autoScrollLabel = itemLabel; // Separate rect for autoscroll label.

                        // A per-item style overrides the shared label style for both measuring and
                        // drawing that row.
                        if (((SelectBoxItem)_items[i]).Style != null)
                        {
                            if (_allowHorizontalScroll)
                            {
                                float labelWidth = ((SelectBoxItem)_items[i]).Style.CalcSize(new GUIContent(((SelectBoxItem)_items[i]).Text)).x;
                                if (labelWidth > _largestItemWidth) { _largestItemWidth = labelWidth; }
                                autoScrollLabel = new Rect(itemLabel.x, itemLabel.y, labelWidth, itemLabel.height);
                            }

                            GUI.Label(autoScrollLabel, ((SelectBoxItem)_items[i]).Text, ((SelectBoxItem)_items[i]).Style);
                        }
                        else
                        {
                            if (_allowHorizontalScroll)
                            {
                                float labelWidth = _labelStyle.CalcSize(new GUIContent(((SelectBoxItem)_items[i]).Text)).x;
                                if (labelWidth > _largestItemWidth) { _largestItemWidth = labelWidth; }
                                autoScrollLabel = new Rect(itemLabel.x, itemLabel.y, _labelStyle.CalcSize(new GUIContent(((SelectBoxItem)_items[i]).Text)).x, itemLabel.height);
                            }

                            GUI.Label(autoScrollLabel, ((SelectBoxItem)_items[i]).Text, _labelStyle);
                        }

                        _selectionRectList.Add(itemLabel);
                    }
                    GUI.EndScrollView();

                    
                    // Input Handling
                    Vector2 transformMouse = Vector2.zero;
                    // Mouse handling runs only when the utility reports success, giving the
                    // pointer in content coordinates so it can be tested against the stored row
                    // rectangles.
                    if (Utility.TransformMousePointToScrollViewPoint(outerBox, innerBox, _scrollPos, out transformMouse))
                    {
                        // Mouse
                        if (IsEnabled && Event.current.type == EventType.MouseDown)
                        {
                            // A press on the already-selected row is consumed without change;
                            // otherwise the first row containing the point becomes selected, and
                            // the event is consumed so later controls do not also react to it.
                            if (_value > -1 && _value < _selectionRectList.Count && ((Rect)_selectionRectList[_value]).Contains(transformMouse))
                            {
                                Event.current.Use();
                            }
                            else
                            {
                                for (int i = 0, c = _selectionRectList.Count; i < c; i++)
                                {
                                    if (((Rect)_selectionRectList[i]).Contains(transformMouse))
                                    {
                                        _value = i;
                                        Event.current.Use();
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Keyboard
                    if (!_ignoreKeyboard && IsEnabled && Event.current.type == EventType.KeyDown)
                    {
                        // Arrow keys wrap: Down from the last item goes to 0 and Up from 0 goes to
                        // the last; from -1, Down selects 0, and Up selects the last item because
                        // -2 fails the check.
                        if (IsEnabled && Event.current.keyCode == KeyCode.DownArrow) // Move Value Down List
                        {
                            _value = (_value + 1 < _items.Count) ? _value + 1 : 0;
                            Event.current.Use();
                            _checkAutoScroll = true;
                        }
                        else if (IsEnabled && Event.current.keyCode == KeyCode.UpArrow) // Move Value Up List
                        {
                            _value = (_value - 1 >= 0) ? _value - 1 : _items.Count - 1;
                            Event.current.Use();
                            _checkAutoScroll = true;
                        }
                    }

                    

                    // Output
                    if (_reportedValue != _value && _value > -1)
                    {
                        // Fires only for a real selection, not -1, that differs from the last
                        // reported one, passing the index and the item text; a mouse or keyboard
                        // change in this draw is reported in the same draw.
                        if (ClickEvent != null) { ClickEvent(this, new EventData(_value, ((SelectBoxItem)_items[_value]).Text)); }
                        _reportedValue = _value;
                    }
                }


                DrawFinalize();
            }
            else
            {
                Manager.DrawTrialNotification();
            }
        }

        /// <summary>
        /// Each null style is taken from the parent canvas skin when there is a parent canvas, else
        /// from the element's Skin, else from Manager.Skin; the selection highlight uses the box
        /// style of that skin.
        /// </summary>
        private void VerifyStylesAreAssigned()
        {
            if (_boxStyle == null)
            {
                if (ParentCanvas == null)
                {
                    if (Skin != null)
                    {
                        _boxStyle = Skin.box;
                    }
                    else
                    {
                        _boxStyle = Manager.Skin.box;
                    }
                }
                else
                {
                    _boxStyle = ParentCanvas.Skin.box;
                }
            }


            if (_labelStyle == null)
            {
                if (ParentCanvas == null)
                {
                    if (Skin != null)
                    {
                        _labelStyle = Skin.label;
                    }
                    else
                    {
                        _labelStyle = Manager.Skin.label;
                    }
                }
                else
                {
                    _labelStyle = ParentCanvas.Skin.label;
                }
            }


            if (_selectionHighlightStyle == null)
            {
                if (ParentCanvas == null)
                {
                    if (Skin != null)
                    {
                        _selectionHighlightStyle = Skin.box;
                    }
                    else
                    {
                        _selectionHighlightStyle = Manager.Skin.box;
                    }
                }
                else
                {
                    _selectionHighlightStyle = ParentCanvas.Skin.box;
                }
            }


            if (_verticalScrollBarStyle == null)
            {
                if (ParentCanvas == null)
                {
                    if (Skin != null)
                    {
                        _verticalScrollBarStyle = Skin.verticalScrollbar;
                    }
                    else
                    {
                        _verticalScrollBarStyle = Manager.Skin.verticalScrollbar;
                    }
                }
                else
                {
                    _verticalScrollBarStyle = ParentCanvas.Skin.verticalScrollbar;
                }
            }


            if (_horizontalScrollBarStyle == null)
            {
                if (ParentCanvas == null)
                {
                    if (Skin != null)
                    {
                        _horizontalScrollBarStyle = Skin.horizontalScrollbar;
                    }
                    else
                    {
                        _horizontalScrollBarStyle = Manager.Skin.horizontalScrollbar;
                    }
                }
                else
                {
                    _horizontalScrollBarStyle = ParentCanvas.Skin.horizontalScrollbar;
                }
            }
        }

        public override void EditorDraw()
        {
            base.HandleClick = false; // PARENT
            // Forces the first row to be selected so a highlight shows in the editor preview; Draw
            // then renders normally.
            _value = 0;

            Draw();
        }

        public override void ResetStyles()
        {
            base.ResetStyles();
            // The width cache is cleared along with the styles because widths were measured with
            // them; the nulled styles are filled again on the next Draw.
            InvalidateSizeCache();

            _labelStyle = null;
            _selectionHighlightStyle = null;
            _verticalScrollBarStyle = null;
            _horizontalScrollBarStyle = null;
            _boxStyle = null;
        }

        /// <summary>
        /// Null items, and null or empty strings in the overloads below, are ignored; each change
        /// resets the width cache so labels are measured again during horizontal-scroll draws.
        /// </summary>
        public void AddItem(SelectBoxItem item)
        {
            if (item != null)
            {
                InvalidateSizeCache();
                _items.Add(item);
            }
        }
        public void AddItem(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                InvalidateSizeCache();
                _items.Add(new SelectBoxItem(text));
            }
        }
        public void AddItem(string text, GUIStyle style)
        {
            if (!string.IsNullOrEmpty(text))
            {
                InvalidateSizeCache();
                _items.Add(new SelectBoxItem(text, style));
            }
        }
        public void RemoveItem(SelectBoxItem item)
        {
            InvalidateSizeCache();
            _items.Remove(item);
        }
        public void RemoveItem(int index)
        {
            if (index > -1 && index < _items.Count)
            {
                InvalidateSizeCache();
                _items.RemoveAt(index);
            }
        }
        public void ClearItemList()
        {
            InvalidateSizeCache();
            _items.Clear();
        }
        public void SetItemList(ArrayList itemList)
        {
            if (itemList != null)
            {
                InvalidateSizeCache();
                // Keeps the caller's list itself rather than a copy, so later changes to that list
                // show in the box; a null list leaves the current items in place.
                _items = itemList;
            }
        }
        public ArrayList GetItemList()
        {
            // Returns the live list, so the width cache is reset because items may change through
            // the returned reference.
            InvalidateSizeCache();
            return _items;
        }
        /// <summary>
        /// Drops the selection to -1 without raising ClickEvent.
        /// </summary>
        public void ClearSelection()
        {
            _value = -1;
            // Resetting _reportedValue as well means picking the same index again still raises
            // ClickEvent.
            _reportedValue = -1;
        }



        //Optimiztion
        public void InvalidateSizeCache()
        {
            // At zero, the next horizontal-scroll draws measure labels from scratch; until a label
            // is measured, the content width comes out as 4.
            _largestItemWidth = 0f;
        }



        // ICopyable
        public override ElementBase GetNewInstance()
        {
            return new SelectBox();
        }

        public override ElementBase Copy()
        {
            return new SelectBox(this);
        }
    }


    // Object that is the container for the items in the SelectList.
    // Holds a value to display and can optionally have a style to render itself with. If no style, default is used.
    public class SelectBoxItem
    {
        // Private
        private string _text = "";
        private GUIStyle _style;


        // Constructors
        public SelectBoxItem() { }

        public SelectBoxItem(string text)
        {
            _text = text;
        }
        public SelectBoxItem(string text, GUIStyle style)
        {
            _text = text;
            _style = style;
        }


        // Accessors
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        public GUIStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }
    }
}
