/*
 * Wraps Unity's GUI.SelectionGrid as an element: Contents supplies one GUIContent per button,
 * XCount sets the number of columns, and Value holds the selected index that the grid returns on
 * each draw. ClickEvent is raised whenever that index changes during a draw. The editor preview
 * draws only the element's Style with its Content rather than the grid.
 */
using UnityEngine;

namespace GUIX
{
    [EditableElement]
    public class SelectionGrid : ElementBase
    {
        // Private Members
        private string _elementName = "SelectionGrid";
        /// <summary>
        /// Selected button index; it starts at 0 and is not range-checked here, so any value is
        /// passed to GUI.SelectionGrid as is.
        /// </summary>
        private int _value = 0;
        /// <summary>
        /// Buttons per row; with 5 contents and XCount 2 the grid has 3 rows.
        /// </summary>
        private int _xCount = 1;
        private GUIContent[] _contents;


        //Other
        private int _previousValue;


        // Constructors
        public SelectionGrid()
        {
            base.HandleClick = false; // PARENT
            _contents = new GUIContent[0];
        }

        public SelectionGrid(Canvas parentCanvas)
        {
            base.HandleClick = false; // PARENT
            ParentCanvas = parentCanvas;

            _contents = new GUIContent[0];
        }

        public SelectionGrid(SelectionGrid original) : base(original)
        {
            Value = original.Value;
            XCount = original.XCount;
            // A new array receives the original's GUIContent references, so the two arrays are
            // separate but each GUIContent is shared.
            Contents = new GUIContent[original.Contents.Length];
            original._contents.CopyTo(Contents, 0);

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
            get { return "SelectionGrid"; }
        }

        [EditableProperty]
        public int Value
        {
            get { return _value; }
            set { _value = value; }
        }
        [EditableProperty]
        public int XCount
        {
            get { return _xCount; }
            set { _xCount = value; }
        }
        public GUIContent[] Contents
        {
            get { return _contents; }
            set { _contents = value; }
        }
        public override bool HandleClick { get { return base.HandleClick; } set {} } 


        // Methods
        public override void Draw()
        {
            // When LK.V() is false outside the macOS or Windows editor, only
            // Manager.DrawTrialNotification runs.
            if (LK.V() || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                VerifyStylesAreAssigned();


                if (!IsVisible) 
                {
                    // A hidden grid calls DrawPreproccess with both flags false, as EditorDraw
                    // does, instead of the default call used for a visible draw.
                    DrawPreproccess(false, false);
                    DrawFinalize();
                    return; 
                }

                DrawPreproccess();

                // ClickEvent fires only when the index returned by GUI.SelectionGrid differs from
                // the one held before this draw; its EventData is built with no arguments.
                _previousValue = _value;
                _value = GUI.SelectionGrid(ScreenRect, _value, _contents, _xCount, Style);
                if (_previousValue != _value)
                {
                    if (ClickEvent != null)ClickEvent(this, new EventData());
                }


                DrawFinalize();
            }
            else
            {
                Manager.DrawTrialNotification();
            }
        }

        public override void EditorDraw()
        {
            base.HandleClick = false; // PARENT
            VerifyStylesAreAssigned();

            DrawPreproccess(false, false);
            
            // Draws only during Repaint and only the Style with the element's Content, so no
            // buttons or selection input appear in the editor preview.
            if (Event.current.type == EventType.Repaint)
            {
                Style.Draw(ScreenRect, Content, false, false, false, false); 
            }
            
            DrawFinalize();
        }

        /// <summary>
        /// Fills Style only when it is null, from the button style of the parent canvas skin, the
        /// element's Skin or Manager.Skin, in that order.
        /// </summary>
        private void VerifyStylesAreAssigned()
        {
            if (Style == null)
            {
                if (ParentCanvas == null)
                {
                    if (Skin != null)
                    {
                        Style = Skin.button;
                    }
                    else
                    {
                        Style = Manager.Skin.button; 
                    }
                }
                else
                {
                    Style = ParentCanvas.Skin.button;
                }
            }
        }



        // ICopyable
        public override ElementBase GetNewInstance()
        {
            return new SelectionGrid();
        }

        public override ElementBase Copy()
        {
            return new SelectionGrid(this);
        }
    }
}
