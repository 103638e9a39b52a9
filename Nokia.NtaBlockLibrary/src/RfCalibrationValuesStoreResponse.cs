using System;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This Sub Block indicates the RF AFC and DCOC values that were stored in current job have been saved to EFS
    /// </summary>
    public sealed class RfCalibrationValuesStoreResponse : ResponseSubBlock
    {
        /// <summary>
        /// This response carries nothing beyond the status and info codes handled by the base
        /// class.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.RfCalibrationValuesStoreResponse; }
        }

        public RfCalibrationValuesStoreResponse()
        {
        }

        public RfCalibrationValuesStoreResponse( int status, int info ) : base( status, info )
        {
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
