/*
 * Holds the reply to an FM radio receive RSSI request: either a signed 16-bit RSSI reading, or the
 * status and info codes passed to ResponseSubBlock.
 */
namespace Nokia.NtaBlockLibrary
{
    public sealed class FMRadioRXRssiResponse : ResponseSubBlock
    {
        #region constructor
        public FMRadioRXRssiResponse() { }
        /// <summary>
        /// Sets only RSSI; status and info stay as the base's parameterless constructor leaves
        /// them.
        /// </summary>
        public FMRadioRXRssiResponse(short rssi)
        {
            this.RSSI = rssi;
        }
        public FMRadioRXRssiResponse(int status, int info)
            : base(status, info)
        {
        }
        #endregion

        #region Property
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXRssiResponse; }
        }
        #endregion


        #region Properties
        private short rssi;
        public short RSSI
        {
            get { return rssi; }
            set { rssi = value; }
        }
        #endregion
    }
}
