using System;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
	/// <summary>
	/// Response to RfInitRequest that carries only status and info.
	/// </summary>
	[Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class RfInitResponse : ResponseSubBlock
    {        
        public RfInitResponse() {}
        public RfInitResponse(int status, int info) : base(status, info) {}

		public override SubBlockType SubBlockType
		{
            get { return SubBlockType.RfInitResponse; }
		}        
    }
}
