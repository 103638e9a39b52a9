using System;
using System.Collections.Generic;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// TD-SCDMA Response for Tx alignment command. Data indicates RSSI values that will then be used in further calc.
    /// </summary>
    public sealed class TdscdmaTXAlignResponse : ResponseSubBlockData
    {
        /// <summary>
        /// This field is never set by any constructor here; the data passed in goes to the base
        /// class instead.
        /// </summary>
        List<UInt16> data = new List<UInt16>();

        public TdscdmaTXAlignResponse()
            : base()
        {
        }

        /// <summary>
        /// The data is passed to the base class, not to the local data field.
        /// </summary>
        public TdscdmaTXAlignResponse(List<UInt16> data)
            : base(data)
        {
        }

        public TdscdmaTXAlignResponse(int status, int info, List<UInt16> data)
            : base(status, info, data)
        {
        }

        public TdscdmaTXAlignResponse(int status, int info) : base(status, info)
        {        	
        }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.TdscdmaTXAlignResponse; }
        }

        /// <summary>
        /// Clone is not supported, so copying this response throws a NotImplementedException.
        /// </summary>
        public override object Clone()
        {
            throw new NotImplementedException();
        }
    }
}
