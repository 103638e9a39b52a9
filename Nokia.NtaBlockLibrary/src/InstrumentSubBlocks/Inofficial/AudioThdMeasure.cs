/*
 * Carries the input settings for an audio total harmonic distortion measurement, plus properties
 * that hold its results. The inputs appear in the property grid under the Input category, ordered
 * by PropertyOrder through PropertySorter. The five result values are marked Browsable(false), so
 * the grid hides them while code can still set and read them. The extension type and display name
 * are fixed for the class.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks.Inofficial
{
    /// <summary>
    /// Enabled when InstrumentId is NptaisSim.
    /// </summary>
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public class AudioThdMeasure : InstrumentExtension
    {
        public enum MeasureType
        {
            /// <summary>
            /// XmlEnum makes XmlSerializer write and read the text "0" and "1" instead of the
            /// member names, so stored data depends on these strings staying the same.
            /// </summary>
            [XmlEnum("0")]SingleEnded = 0,
            [XmlEnum("1")]Differential = 1
        };

        public enum FreqFilterType
        {
            /// <summary>
            /// Same scheme as MeasureType: each member is stored as its number in text form, "0" to
            /// "3".
            /// </summary>
            [XmlEnum("0")]None = 0, 
            [XmlEnum("1")]LowOnly = 1, 
            [XmlEnum("2")]HighOnly = 2, 
            [XmlEnum("3")]LowAndHigh =3
        }

        /// <summary>
        /// NaN, not 0, so comparisons with a frequency that has never been set are false.
        /// </summary>
        double frequency = double.NaN;
        int averageCount = 0;    // default: no averaging

        public AudioThdMeasure()
        {
        }

        [Description("Frequency given in Hz."), UISupport.PropertyOrder(1), Category("Input")]
        public double Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        /// <summary>
        /// Stored exactly as given; the setter checks no range, so negative counts pass through
        /// unchanged.
        /// </summary>
        [Description("No averaging is done when the value is 0 or 1."),
        Category("Input"), UISupport.PropertyOrder(2)]
        public int AverageCount
        {
            get { return averageCount; }
            set { averageCount = value; }
        }


        [Description("The highest expected amplitude in the signal."), UISupport.PropertyOrder(3), 
        Category("Input")]
        public double ExpectedAmplitude { get; set; }

        /// <summary>
        /// An auto-property that starts at 0; no check here holds it to the 2 to 64 range.
        /// </summary>
        [Description("This option sets the number (n) of the highest harmonic included in the distortion calculation, "+
            "where 'n' is between 2 and 64 (2 is default). For example, the harmonic with a frequency twice that of the " +
            "fundamental is the second harmonic (n=2)."), UISupport.PropertyOrder(4), Category("Input")]
		public int NumberOfHighestHarmonic { get; set; }


        [Description("Select the type of measurement : SingleEnded / Differential"), Category("Input"), 
        UISupport.PropertyOrder(5)]
        public MeasureType MeasurementType { get; set; }

        [Description("Select the type of Frequency Filter : None / Low Only / High only/	LowAndHigh"),
        UISupport.PropertyOrder(6), Category("Input")]
        public FreqFilterType FrequencyFilterType { get; set; }

        /// <summary>
        /// The low and high edges are independent ints; nothing here keeps the low edge below the
        /// high edge or ties them to FrequencyFilterType.
        /// </summary>
        [Description("Filter_LowFreq[Hz] , low frequency of the bandpass filter"), Category("Input"), UISupport.PropertyOrder(7)]
        public int BandpassFilter_LowFreq { get; set; }

        [Description("Filter_HighFreq[Hz] , High frequency of the bandpass filter"), Category("Input"), UISupport.PropertyOrder(8)]
        public int BandpassFilter_HighFreq { get; set; }

        /// <summary>
        /// Each hidden result starts at 0 and keeps that value until it is set.
        /// </summary>
        [Browsable(false)]
        public double Thd_dB { get; set; }
        [Browsable(false)]
        public double Thd_Distortion { get; set; }
        [Browsable(false)]
		public double V_Rms { get; set; }
        [Browsable(false)]
		public double Frequency_Peak { get; set; }
        [Browsable(false)]
		public double Power_Peak { get; set; }
        
        /// <summary>
        /// See base class DocInfo 
        /// </summary>
        [UISupport.PropertyOrder(0)]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType
        {
            get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.AudioThdMeasure; }
        }

        public override string ToString()
        {
            return "AudioThdMeasure";
        }
    }
}
