// Stand-in for the EasyEditor inspector plug-in: the field attributes the game uses. They only tell the
// Unity editor's inspector how to show a field (a comment above it, shown only while another field has a
// value), so at run time they do nothing.
using System;

namespace EasyEditor
{
    /// <summary>
    /// A comment shown above the field in the inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class CommentAttribute : Attribute
    {
        public CommentAttribute(string comment)
        {
            this.Comment = comment;
        }

        public string Comment { get; private set; }
    }

    /// <summary>
    /// The field is shown in the inspector only while the named field has the given value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public class VisibilityAttribute : Attribute
    {
        public VisibilityAttribute(string fieldName, object value)
        {
            this.FieldName = fieldName;
            this.Value = value;
        }

        public string FieldName { get; private set; }

        public object Value { get; private set; }
    }
}
