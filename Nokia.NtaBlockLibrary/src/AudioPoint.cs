using System;
using System.ComponentModel;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// One measured audio point: a frequency and the level at it.
    /// </summary>
    [Serializable]
    public class AudioPoint
    {
        public AudioPoint()
        {
        }

        [Description("Frequency [Hz]")]
        public Int16 Frequency { get; set; }

        [Description("Audio level")]
        public Int16 AudioLevel { get; set; }
    }
}
