using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nokia.NtaBlockLibrary
{
    [TypeConverter(typeof(UISupport.PropertySorter))]
    [Serializable]
    public sealed class CallRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private CallRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [NonSerialized]
        RFMode protocol;
        short band;
        string bcch;
        string tch;
        short modulation;
        short powerLevel;
        double downlinkLevel_dBm;
        string callDirection;

        /// <summary>
        /// CallControl Default Constructor
        /// </summary>
        public CallRequest()
        {
        }

        /// <summary>
        /// Protocol
        /// </summary>
        [Description("Protocol"), UISupport.PropertyOrder(1)]
        public RFMode Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        [UISupport.PropertyOrder(2), Description("Band")]
        public short Band
        {
            get { return band; }
            set { band = value; }
        }

        [Description("ETSI Channel\r\n\n" +
            "GSM 850:  128-251\r\n" +
            "GSM 900:  975-1023 | 0-124\r\n" +
            "GSM1800: 512-885\r\n" +
            "GSM1900: 512-810\r\n"), 
        UISupport.PropertyOrder(3)]
        public string Bcch
        {
            get { return bcch; }
            set { bcch = value; }
        }

        [UISupport.PropertyOrder(4),
        Description("ETSI Channel\r\n\n" +
            "GSM 850:  128-251\r\n" +
            "GSM 900:  975-1023 | 0-124\r\n" +
            "GSM1800: 512-885\r\n" +
            "GSM1900: 512-810\r\n")]
        public string Tch
        {
            get { return tch; }
            set { tch = value; }
        }

        /// <summary>
        /// Power Level
        /// To Gsm703v0Addon.Gsm.TxControl2.txPwrLevel.
        /// </summary>
        [Description("Power level\r\n\n"), UISupport.PropertyOrder(5)]
        public short PowerLevel
        {
            get { return powerLevel; }
            set { powerLevel = value; }
        }

        /// <summary>
        /// Modulation. To Gsm703v0Addon.Gsm.TxControl2.txModulation.
        /// </summary>
        [Description("Modulation\r\n\n"), UISupport.PropertyOrder(6)]
        public short Modulation
        {
            get { return modulation; }
            set { modulation = value; }
        }

        [UISupport.PropertyOrder(7), Description("Downlink level\r\n\n")]
        public double DownlinkLevel_dBm
        {
            get { return downlinkLevel_dBm; }
            set { downlinkLevel_dBm = value; }
        }

        [UISupport.PropertyOrder(8), Description("Call direction\r\n\n")]
        public string CallDirection
        {
            get { return callDirection; }
            set { callDirection = value; }
        }

        /// <summary>
        /// See base class DocInfo 
        /// </summary>
        [UISupport.PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.CallRequest; }
        }

        #region GETGEN Auto Generated Start - Do not edit

        /// <summary>
        /// CallControl Alternative Constructor
        /// </summary>
        /// <param name="protocol">
        /// Protocol
        /// </param>
        /// <param name="band"></param>
        /// <param name="bcch"></param>
        /// <param name="tch"></param>
        /// <param name="powerLevel">
        /// Power Level
        /// To Gsm703v0Addon.Gsm.TxControl2.txPwrLevel.
        /// </param>
        public CallRequest(RFMode protocol, short band, string bcch, string tch, short powerLevel)
        {
            this.protocol = protocol;
            this.bcch = bcch;
            this.tch = tch;
            this.band = band;
            this.powerLevel = powerLevel;
        }

        /// <summary>
        /// CallControl Alternative Constructor
        /// </summary>
        /// <param name="protocol">
        /// Protocol
        /// </param>
        /// <param name="band"></param>
        /// <param name="bcch"></param>
        /// <param name="tch"></param>
        /// <param name="powerLevel">
        /// Power Level
        /// To Gsm703v0Addon.Gsm.TxControl2.txPwrLevel.
        /// </param>
        /// <param name="modulation">
        /// Modulation. To Gsm703v0Addon.Gsm.TxControl2.txModulation.
        /// </param>
        public CallRequest(RFMode protocol, short band, string bcch,
            string tch, short powerLevel, short modulation)
        {
            this.protocol = protocol;
            this.bcch = bcch;
            this.tch = tch;
            this.band = band;
            this.powerLevel = powerLevel;
            this.modulation = modulation;
        }
        #endregion

    }
}
