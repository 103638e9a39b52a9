/*
 * Describes an RF init request block holding an RF system and an RF path, tagged RfInitRequest.
 * The only public constructor takes no arguments, so both values are filled in afterwards through
 * the setters, which store them unchanged.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;

using Nokia.NtaBlockLibrary.UISupport;


namespace Nokia.NtaBlockLibrary
{
	[Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class RfInitRequest : SubBlock, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Binary deserialization: SubBlock restores the fields.
		/// </summary>
		private RfInitRequest(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#region Constructor
        public RfInitRequest()
        {}
		#endregion
		
		#region Property
		
		[NonSerialized]
        private RfPath path;
        [PropertyOrderAttribute(1)]
        [Description("RF System")]
        public RFMode System
		{
			get{ return system; }
			set{ system = value; }
		}

        private RFMode system;
        [PropertyOrderAttribute(2)]
        [Description("RF Path")]
        public RfPath Path
		{
			get{return path;}
			set{path = value;}
		}
        
		public override SubBlockType SubBlockType
		{
			get{ return SubBlockType.RfInitRequest; }
        }
		
        #endregion
	}
}
