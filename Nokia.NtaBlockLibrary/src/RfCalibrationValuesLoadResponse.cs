using System;
using System.Linq;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This Sub Block indicates that the RF AFC and DCOC values have been restored from EFS to job.
    /// </summary>
    public sealed class RfCalibrationValuesLoadResponse : ResponseSubBlock
    {
        /// <summary>
        /// This response carries no data beyond the status and info codes held in the base class.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.RfCalibrationValuesLoadResponse; }
        }

        public RfCalibrationValuesLoadResponse()
        {
        }

        public RfCalibrationValuesLoadResponse(int status, int info)
            : base(status, info)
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
