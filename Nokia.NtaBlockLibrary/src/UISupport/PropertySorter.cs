using System;
using System.ComponentModel;
using System.Linq;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// Lists a type's properties in PropertyOrder order; properties without the attribute come
    /// last, by name.
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
            string[] order = properties.Cast<PropertyDescriptor>()
                .OrderBy(p =>
                {
                    var attribute = (PropertyOrderAttribute)p.Attributes[typeof(PropertyOrderAttribute)];
                    return attribute == null ? int.MaxValue : attribute.Order;
                })
                .ThenBy(p => p.Name, StringComparer.Ordinal)
                .Select(p => p.Name)
                .ToArray();
            return properties.Sort(order);
        }
    }
}
