using System;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// ProximityUnitMeasure advanced measurement (for production use) returns the status of each sensor. 
    /// All measured samples are averaged and compared to the reference values. 
    /// The limits used to verify the output are set via the PROXIMITY_SEARCH_LIMITS_REQ message. 
    /// Results are most accurate when this measurement is used to measure a stationary reflector.
    /// The actual time of measurement is determined by the sample repetition frequency, 
    /// the prescaler value, and the number of samples that are to be measured.
    /// </summary>
    public sealed class ProximityUnitMeasureResponse : ResponseSubBlock
    {
        /// <summary>
        /// The value is stored as received, and nothing here interprets it as per-sensor flags.
        /// </summary>
        ushort sensorStatus;

        /// <summary>
        /// The parameterless constructor leaves SensorStatus at 0 until it is set.
        /// </summary>
        public ProximityUnitMeasureResponse()
        {
        }

        public ProximityUnitMeasureResponse(int status, int info)
            : base(status, info)
        {
        }

        public ProximityUnitMeasureResponse(int status, int info, ushort sensorStatus)
            : base(status, info)
        {
            // Only the sensor status is carried; the status and info codes are held by the base
            // class.
            this.sensorStatus = sensorStatus;
        }

        /// <summary>
        /// See base class DocInfo 
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.ProximityUnitMeasureResponse; }
        }

        /// <summary>
        /// SensorStatus
        /// </summary>
        public ushort SensorStatus
        {
            get { return sensorStatus; }
            set { sensorStatus = value; }
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Clone is not supported, so copying this response throws a NotImplementedException.
            throw new NotImplementedException();
        }
    }
}
