namespace GUIX
{
    /// <summary>
    /// What an element's ClickEvent carries: the chosen index and its text, where the element has
    /// them (SelectBox); empty otherwise.
    /// </summary>
    public struct EventData
    {
        private int _index;
        private string _text;

        public EventData(int index, string text)
        {
            _index = index;
            _text = text;
        }

        public int Index
        {
            get { return _index; }
        }

        public string Text
        {
            get { return _text; }
        }
    }
}
