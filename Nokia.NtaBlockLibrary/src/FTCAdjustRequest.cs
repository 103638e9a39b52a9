/*
 * Describes one frame adjust request block for a chosen RF system: the system, and a frame adjust
 * counter (FTC) whose allowed maximum depends on that system. checkFTCValue checks every FTC
 * assignment against the system stored at that moment, so System must be set before FTC; the
 * constructor does them in that order. A value out of range raises NtaBlockException, as does any
 * system other than GSM, WCDMA, TDSCDMA, LTE and CDMA2K.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [TypeConverter(typeof(PropertySorter))]
    public sealed class FTCAdjustRequest : SubBlock
    {
        # region Constructor
		
		public FTCAdjustRequest()
		{
		}
        public FTCAdjustRequest(RFMode system, ushort ftc)
        {			
			this.System = system;
			FTC = ftc;
        }

		#endregion

        #region Property

		[NonSerialized]
		private RFMode system;
        [Description("RF System : GSM, WCDMA, TDSCDMA, LTE, CDMA2K")]
        [PropertyOrderAttribute(1)]
        public RFMode System
		{
			get{ return system; }
			// Changing the system later does not recheck an FTC that is already stored.
			set{ system = value; }
		}

		private ushort ftc;
        [Description("Frame adjust counter " +
        "\nGSM: values can be between 0 - 4999 " +
        "\nWCDMA: values can be between 0 - 38399 " +
        "\nTDSCDMA: values can be between 0 - 6399 " +
        "\nLTE: values can be between 0 - 1920 " + 
        "\n CDMA2K : values can be between 0 - 24576")]
        [PropertyOrderAttribute(2)]		
        public ushort FTC
		{
			get
			{
				return ftc;
			}
			set
			{
				// Stores the value only if checkFTCValue returns it for the current system. For
				// example, with GSM, 4999 is kept, but 5000 throws and leaves ftc unchanged.
				ftc = checkFTCValue(system, value);
			}
		}

        #endregion

        #region Read Only Property
        
		[PropertyOrderAttribute(0)]
		public override SubBlockType SubBlockType
		{
			get{ return SubBlockType.FTCAdjustRequest; }
		}
		
		#endregion

		#region Other Methods

		/// <summary>
		/// Returns ftc unchanged when it is within the system's inclusive upper bound: GSM 4999,
		/// WCDMA 38399, TDSCDMA 6399, LTE 1920, CDMA2K 24576. Otherwise it throws with a message
		/// naming the value and the system.
		/// </summary>
		private ushort checkFTCValue(RFMode system, ushort ftc)
		{
			switch(system)
			{
				case RFMode.GSM:
					if(0<=ftc && ftc<=4999)
					{
						return ftc;
					}
					else
					{	
						throw new NtaBlockException(string.Format("invalid channel={0} in system={1}",ftc, system.ToString()));
					}
				case RFMode.WCDMA:
					if(0<=ftc && ftc<=38399)
					{
						return ftc;
					}
					else
					{
						throw new NtaBlockException(string.Format("invalid channel={0} in system={1}",ftc, system.ToString()));
					}
				case RFMode.TDSCDMA:
					if(0<=ftc && ftc<=6399)
					{
						return ftc;
					}
					else
					{
						throw new NtaBlockException(string.Format("invalid channel={0} in system={1}",ftc, system.ToString()));
					}
				case RFMode.LTE:
					if(0<=ftc && ftc<=1920)
					{
						return ftc;
					}
					else
					{
						throw new NtaBlockException(string.Format("invalid channel={0} in system={1}",ftc, system.ToString()));
					}
				case RFMode.CDMA2K:
					if(0<=ftc && ftc<=24576)
					{
						return ftc;
					}
					else
					{
						throw new NtaBlockException(string.Format("invalid channel={0} in system={1}",ftc, system.ToString()));
					}
				default:
					throw new NtaBlockException(string.Format("invalid system={0}",system.ToString()));
			}
		}

		#endregion
    }
}
