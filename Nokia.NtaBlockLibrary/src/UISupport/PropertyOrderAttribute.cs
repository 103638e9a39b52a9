using System;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// The place of a property in the property grid; PropertySorter lists lower numbers first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }
}
