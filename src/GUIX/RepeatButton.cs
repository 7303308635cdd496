/*
 * Wraps Unity's immediate-mode repeat button as an editable element. At runtime Draw resolves a
 * style, renders GUI.RepeatButton and raises ClickEvent, while EditorDraw paints the same style
 * with no input handling. HandleClick is held false on the base, and the property's setter ignores
 * writes.
 */
using UnityEngine;

namespace GUIX
{
    [EditableElement]
    public class RepeatButton : ElementBase
    {
        #region BASE CLASS OVERRIDES

        public override string ElementName
        {
            get { return _elementName; }
            set { _elementName = value; }
        }
        public override string ElementType { get { return "RepeatButton"; } }

        /// <summary>
        /// Writes through this property are discarded, so only code that assigns base.HandleClick
        /// (the constructors and EditorDraw) can change the stored flag.
        /// </summary>
        public override bool HandleClick
        {
            get
            {
                return base.HandleClick;
            }
            set
            {
                return;
            }
        }

        /// <summary>
        /// Backing store for ElementName, so the name can be renamed while ElementType stays fixed.
        /// </summary>
        private string _elementName = "RepeatButton";

        #endregion

        //==========================================================
        //////////////////////       METHODS        ////////////////
        //==========================================================

        #region CONSTRUCTORS

        /// <summary>
        /// Creates a repeat button element with no parameters
        /// </summary>
        public RepeatButton()
        {
            base.HandleClick = false;
        }

        /// <summary>
        /// Use this overload to create parented element and assigns its style from that canvas
        /// </summary>
        /// <param name="parentCanvas"></param>
        public RepeatButton(Canvas parentCanvas)
        {
            ParentCanvas = parentCanvas;
            base.HandleClick = false;
        }

        /// <summary>
        /// Copy Construcutor
        /// </summary>
        /// <param name="original"></param>
        public RepeatButton(RepeatButton original) : base(original)
        {
            base.HandleClick = false;
        }

        #endregion CONSTRUCTORS

        //==========================================================
        //////////////////////       DRAW / EDIT        //////////////
        //==========================================================

        #region DRAWING and EDITING

        /// <summary>
        /// This overload is used for rendering an element when unity executes runtime code.
        /// </summary>
        public override void Draw()
        {
            // When LK.V() is false and the platform is neither the OSX nor the Windows editor,
            // nothing is rendered and Manager.DrawTrialNotification runs instead.
            if (LK.V() || UnityEngine.Application.platform == RuntimePlatform.OSXEditor || UnityEngine.Application.platform == RuntimePlatform.WindowsEditor)
            {
                VerifyStylesAreAssigned();
                // A hidden button still runs the preprocess/finalize pair, but it renders nothing
                // and cannot raise ClickEvent.
                if (!IsVisible)
                {
                    DrawPreproccess();
                    DrawFinalize();
                    return;
                }
                DrawPreproccess(true, true);
                // GUI.RepeatButton returns true on each frame the button is held, so ClickEvent
                // can fire many times for one press.
                if (GUI.RepeatButton(ScreenRect, Content, Style))
                {
                    if (ClickEvent != null) ClickEvent(this, default(EventData));
                }

                DrawFinalize();
            }
            else
            {
                Manager.DrawTrialNotification();
            }
        }

        /// <summary>
        /// Fills Style only when it is null, in this order: ParentCanvas.Skin.button, then the
        /// element's own Skin.button, then Manager.Skin.button; a style already set is kept.
        /// </summary>
        private void VerifyStylesAreAssigned()
        {
            if (Style != null) return;
            if (ParentCanvas == null)
            {
                if (Skin != null)
                {
                    Style = Skin.button;
                    return;
                }
                Style = Manager.Skin.button;
                return;
            }
            Style = ParentCanvas.Skin.button;
        }
        /// <summary>
        /// This overload is used for rendering an element while inside the unity editor.
        /// </summary>
        public override void EditorDraw()
        {
            base.HandleClick = false;
            VerifyStylesAreAssigned();
            DrawPreproccess(true, true);
            // Painting only on Repaint events, with every state flag false, shows the button
            // unpressed and never reacts to input in the editor.
            if (Event.current.type == EventType.Repaint)
            {
                Style.Draw(ScreenRect, Content, false, false, false, false);
            }

            DrawFinalize();
        }
        #endregion DRAWING and EDITING

        /// <summary>
        /// Returns a fresh default button, while Copy uses the copy constructor to duplicate this
        /// one.
        /// </summary>
        public override ElementBase GetNewInstance()
        {
            return new RepeatButton();
        }

        public override ElementBase Copy()
        {
            return new RepeatButton(this);
        }

    }
}
