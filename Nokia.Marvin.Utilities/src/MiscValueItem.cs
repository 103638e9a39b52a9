using System;
using System.ComponentModel;

namespace Nokia.Marvin.Utilities
{
    /// <summary>
    /// Mis value item used as custom elements in metrics store
    /// </summary>
    [Serializable]
    public class MiscValueItem
    {
        /// <summary>
        /// Stays null until Key is assigned. Field-based serialization restores this field
        /// directly, bypassing the setter check.
        /// </summary>
        private string key;

        /// <summary>
        /// Gets or sets the key of the MiscValueItem.
        /// </summary>
        [Description("Key of the Misc data. GetValue and SetValue functions are applied here")]
        [Category("Misc Key Value Item")]
        [DisplayName("Key")]
        public string Key
        {
            get
            {
                return this.key;
            }

            set
            {
                // Null and empty keys are rejected. A key of only whitespace is accepted.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentOutOfRangeException("The Misc Key can not be null or empty");
                }                

                this.key = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the MiscValueItem.
        /// </summary>        
        [Category("Misc Key Value Item")]
        [DisplayName("Value")]
        [Description("Value of the Misc data key. GetValue and SetValue functions are applied here")]
        public string Value { get; set; }

        /// <summary>
        /// Initizlizes a new instance of the MiscValueItem class.
        /// </summary>
        public MiscValueItem()
        {
        }

        /// <summary>
        /// Initizlizes a new instance of the MiscValueItem class.
        /// </summary>
        /// <param name="key">The key of the misc value item.</param>
        /// <param name="value">The value of the misc value item.</param>
        public MiscValueItem(string key, string value) : this()
        {
            // Goes through the property, so a null or empty key makes the constructor throw.
            this.Key = key;
            this.Value = value;
        }

        /// <summary>
        /// Overrides the ToString method
        /// </summary>
        /// <returns>The key of the item.</returns>
        public override string ToString()
        {
            // Returns null for an item built with the parameterless constructor and never given a
            // key.
            return this.Key;
        }
    }
}
