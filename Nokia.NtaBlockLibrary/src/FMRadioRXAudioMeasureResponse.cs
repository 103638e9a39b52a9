/*
 * Holds the reply to an FM radio receive audio-measure request in one of two forms: status and
 * info codes for ResponseSubBlock, or a list of measured AudioPoint entries plus a list of ushort
 * additional data. DataLength and NumberOfAudioPoints are not stored; they are taken from the two
 * lists' counts, so both lists must be set before those counts are read.
 */
using System.Collections.Generic;

namespace Nokia.NtaBlockLibrary
{
    public sealed class FMRadioRXAudioMeasureResponse : ResponseSubBlock
    {
        #region constructor
        public FMRadioRXAudioMeasureResponse() { }
        public FMRadioRXAudioMeasureResponse(int status, int info)
            : base(status, info)
        {
        }
        public FMRadioRXAudioMeasureResponse(List<AudioPoint> audioPoints, List<ushort> additionalData)
        {
            AudioPoints = audioPoints;
            AdditionalData = additionalData;
        }
        #endregion

        #region Property
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXAudioMeasureResponse; }
        }
        #endregion


        /// <summary>
        /// Reads additionalData.Count, narrowed to ushort; after the parameterless or status
        /// constructor the list is still null and this getter throws.
        /// </summary>
        public ushort DataLength
        {
            get { return (ushort)additionalData.Count; }
        }

        
        private List<ushort> additionalData;
        public List<ushort> AdditionalData
        {
            get { return additionalData; }
            set { additionalData = value; }
        }



        public ushort NumberOfAudioPoints
        {
            get { return (ushort)audioPoints.Count; }
        }

        private List<AudioPoint> audioPoints;
        public List<AudioPoint> AudioPoints
        {
            get { return audioPoints; }
            set { audioPoints = value; }
        }


    }
}
