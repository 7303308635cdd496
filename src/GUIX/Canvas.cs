using System.Collections.Generic;

using UnityEngine;

namespace GUIX
{
    /// <summary>
    /// A set of elements drawn together. A new canvas registers itself with the Manager; it is
    /// drawn while open there.
    /// </summary>
    public class Canvas
    {
        private int _canvasID;
        private GUISkin _skin;

        /// <summary>
        /// The elements parented to this canvas, in the order they joined. ElementBase.ParentCanvas
        /// keeps it up to date.
        /// </summary>
        private List<ElementBase> _elementList = new List<ElementBase>();

        public Canvas()
        {
            _canvasID = Manager.RegisterCanvas(this);
        }

        public int CanvasID
        {
            get { return _canvasID; }
        }

        /// <summary>
        /// The skin this canvas's elements take their styles from; the Manager's skin until one is
        /// set.
        /// </summary>
        public GUISkin Skin
        {
            get
            {
                if (_skin == null)
                    return Manager.Skin;

                return _skin;
            }

            set { _skin = value; }
        }

        internal List<ElementBase> ElementList
        {
            get { return _elementList; }
        }

        /// <summary>
        /// Draws the elements parented to this canvas.
        /// This method must be called from OnGUI().
        /// </summary>
        public virtual void Draw()
        {
            // A copy is drawn, as in Manager.DrawCanvases, so an element can be re-parented while
            // it draws.
            ElementBase[] _elementArray = _elementList.ToArray();

            foreach (ElementBase _element in _elementArray)
                _element.Draw();
        }
    }
}
