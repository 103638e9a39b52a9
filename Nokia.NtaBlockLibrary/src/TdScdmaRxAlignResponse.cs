using System;
using System.Collections.Generic;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// TD-SCDMA Response for Rx alignment command. Data indicates raw RSSI values that will then be used in further calc.
    /// </summary>
    public sealed class TdScdmaRXAlignResponse : ResponseSubBlockData
    {
        /// <summary>
        /// All of the data handling lives in ResponseSubBlockData; this class only supplies the
        /// sub-block type.
        /// </summary>
        public TdScdmaRXAlignResponse() : base( )
        {
        }

        public TdScdmaRXAlignResponse(List<ushort> data)
            : base(data)
        {
        }

        /// <summary>
        /// The data list is passed to the base class unchanged, with status and info alongside it.
        /// </summary>
        public TdScdmaRXAlignResponse(int status, int info, List<ushort> data)
            : base(status, info, data)
        {
        }

        public TdScdmaRXAlignResponse(int status, int info) : base (status, info)
        {
        }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.TdScdmaRXAlignResponse; }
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
