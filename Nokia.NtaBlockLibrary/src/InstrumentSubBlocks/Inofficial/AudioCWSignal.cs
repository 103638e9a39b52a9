/*
 * Holds settings for an audio continuous-wave signal used as an instrument extension. It carries a
 * frequency and an amplitude that appear in a property grid, where PropertySorter orders them by
 * PropertyOrder. It also has a fixed extension type and a fixed display name.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks.Inofficial
{
    /// <summary>
    /// Enabled when InstrumentId is NptaisSim.
    /// </summary>
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public class AudioCWSignal : InstrumentExtension
    {

        /// <summary>
        /// Starts as NaN rather than 0, so every numeric comparison against it is false until a
        /// value is assigned.
        /// </summary>
        double frequency = double.NaN;
        double amplitude;

        public AudioCWSignal()
        {
        }

        [UISupport.PropertyOrder(1), Category("Basic"),
        Description("Frequency offset given in Hz.")]
        public double Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        [UISupport.PropertyOrder(2)]
        public double Amplitude
        {
            get { return amplitude; }
            set { amplitude = value; }
        }

        /// <summary>
        /// See base class DocInfo 
        /// </summary>
        [UISupport.PropertyOrder(0)]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType
        {
            // Constant for every instance, so an object's extension type cannot change after
            // construction.
            get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.AudioCWSignal; }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Property grids and lists show this fixed text instead of the full type name.
            return "AudioCWSignal";
        }
    }
}
