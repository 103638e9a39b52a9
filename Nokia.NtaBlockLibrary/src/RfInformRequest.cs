/*
 * Describes an RF inform request block carrying one ushort of data to write, tagged
 * RfInformRequest. It sits alongside its reply type, which holds only status and info codes and
 * the RfInformResponse tag.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class RfInformRequest : SubBlock
	{
		/// <summary>
		/// Binary deserialization: SubBlock restores the fields.
		/// </summary>
		private RfInformRequest(SerializationInfo info, StreamingContext context)
		    : base(info, context)
		{
		}

		#region Constructor
		public RfInformRequest()
		{}

        /// <summary>
        /// Stores the value through Information; the parameterless constructor leaves it at 0.
        /// </summary>
        public RfInformRequest(ushort information)
        {            
            Information = information;
		}

		#endregion
				
		#region Property
		
		[PropertyOrderAttribute(0)]
		public override SubBlockType SubBlockType
		{
			get{ return SubBlockType.RfInformRequest; }
        }

        /// <summary>
        /// Marked NonSerialized, but SubBlock's GetObjectData writes the Information property, so
        /// binary serialization keeps this value.
        /// </summary>
        [NonSerialized]
        private ushort information;
        [PropertyOrderAttribute(1)]
        [Description("Data to write")]
        public ushort Information
        {
            get { return information; }
            set { information = value; }
        }
		#endregion
	}
}
namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// The reply to RfInformRequest, built either empty or from status and info codes passed on to
    /// ResponseSubBlock.
    /// </summary>
    public sealed class RfInformResponse : ResponseSubBlock
	{
				
		#region constructor
        public RfInformResponse()
        { }

        public RfInformResponse(int status, int info) : base(status, info) { }

		#endregion

		#region Property
			
		public override SubBlockType SubBlockType
		{
			get { return SubBlockType.RfInformResponse; }
		}
		#endregion
	}
}
