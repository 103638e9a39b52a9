using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Base of every request and response sub block.
    /// </summary>
    [Serializable]
    public abstract class SubBlock : ISerializable
    {
        /// <summary>
        /// Standard constructor, required by the serializers.
        /// </summary>
        protected SubBlock()
        {
        }

        /// <summary>
        /// Restores the properties that GetObjectData wrote, in the order they are declared.
        /// </summary>
        protected SubBlock(SerializationInfo info, StreamingContext context)
        {
            foreach (PropertyInfo property in SavedProperties())
            {
                property.SetValue(this, info.GetValue(property.Name, property.PropertyType));
            }
        }

        /// <summary>
        /// The kind of this sub block.
        /// </summary>
        public abstract SubBlockType SubBlockType { get; }

        /// <summary>
        /// Writes every public read/write property of the block, those of its subclasses included,
        /// under the property's name; a subclass can add keys of its own.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (PropertyInfo property in SavedProperties())
            {
                info.AddValue(property.Name, property.GetValue(this), property.PropertyType);
            }
        }

        private PropertyInfo[] SavedProperties()
        {
            return GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null)
                .ToArray();
        }
    }
}
