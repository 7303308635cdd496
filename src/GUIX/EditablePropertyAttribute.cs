using System;

namespace GUIX
{
    /// <summary>
    /// Marks an element property that the element designer shows for editing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class EditablePropertyAttribute : Attribute
    {
    }
}
