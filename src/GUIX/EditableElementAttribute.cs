using System;

namespace GUIX
{
    /// <summary>
    /// Marks an element class that the element designer can create and edit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EditableElementAttribute : Attribute
    {
    }
}
