/*
 * Carries the reply to an RF init request: status and info codes passed to ResponseSubBlock and
 * the fixed RfInitResponse tag. Unlike the other response types shown here, it is marked
 * Serializable.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
	[Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class RfInitResponse : ResponseSubBlock
    {        
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private RfInitResponse(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public RfInitResponse() {}
        public RfInitResponse(int status, int info) : base(status, info) {}

		public override SubBlockType SubBlockType
		{
            get { return SubBlockType.RfInitResponse; }
		}        
    }
}
