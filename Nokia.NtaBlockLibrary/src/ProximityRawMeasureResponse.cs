using System;
using System.Collections.Generic;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This advanced measurement (for production use) returns the raw values of each sample that is measured. 
    /// If the measured proximity unit has photo sensors, the raw value is the absolute light or intensity in pA (picoamperes). 
    /// The size of the array indicates how many optical intensity samples there are. 
    /// The actual time of measurement is determined by the sample repetition frequency, the prescaler value, 
    /// and the number of samples that are to be measured.
    ///  </summary>
    public sealed class ProximityRawMeasureResponse : ResponseSubBlock
    {
        ushort sizeOfRawSample;
        /// <summary>
        /// The bytes are kept as received; SizeOfRawSample is stored alongside them and is not
        /// checked against the list length.
        /// </summary>
        List<byte> rawData;

        /// <summary>
        /// The parameterless constructor leaves SizeOfRawSample at 0 and RawData null until they
        /// are set.
        /// </summary>
        public ProximityRawMeasureResponse()
        {

        }

        public ProximityRawMeasureResponse(int status, int info)
            : base(status, info)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="status"></param>
        /// <param name="info"></param>
        /// <param name="sizeOfRawSample"></param>
        /// <param name="rawData"></param>
        public ProximityRawMeasureResponse(int status, int info, ushort sizeOfRawSample, List<byte> rawData)
            : base(status, info)
        {
            // The list is stored as passed rather than copied, so later changes by the caller show
            // through RawData.
            this.sizeOfRawSample = sizeOfRawSample;
            this.rawData = rawData;
        }

        /// <summary>
        /// See base class DocInfo 
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.ProximityRawMeasureResponse; }
        }

        /// <summary>
        /// SizeOfRawSample
        /// </summary>
        public ushort SizeOfRawSample
        {
            get { return sizeOfRawSample; }
            set { sizeOfRawSample = value; }
        }

        /// <summary>
        /// RawData
        /// </summary>
        public List<byte> RawData
        {
            get { return rawData; }
            set { rawData = value; }
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Clone is not supported, so any caller that copies this response gets a
            // NotImplementedException.
            throw new NotImplementedException();
        }
    }
}
