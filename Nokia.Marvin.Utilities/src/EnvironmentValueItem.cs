/*
 * Holds one serializable type and value pair, with attributes that give property grids a category,
 * display name and description for each property.
 */
using System;
using System.ComponentModel;

namespace Nokia.Marvin.Utilities
{
    [Serializable]
    public class EnvironmentValueItem
    {
        private string type;

        [Description("Type of the environment Variable. E.g., 'Barometer'")]
        [DisplayName("Type")]
        [Category("Environment Value Item")]
        public string Type
        {
            get => type;
            set
            {
                // The two-argument constructor also goes through this check and throws on empty
                // input, while the parameterless one leaves the type null.
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentOutOfRangeException("The Environment Type can not be null or empty");
                type = value;
            }
        }

        [Category("Environment Value Item")]
        [DisplayName("Value")]
        [Description("The value of the Environment vairiable")]
        public string Value { get; set; }

        public EnvironmentValueItem()
        {
        }

        public EnvironmentValueItem(string type, string value) : this()
        {
            Type = type;
            Value = value;
        }

        /// <summary>
        /// Returns null for an item built with the parameterless constructor whose type was never
        /// set.
        /// </summary>
        public override string ToString() => Type;
    }
}
