using System;
using System.Collections.Generic;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This Block Supports the following XML tags
    /// </summary>
    /// <code>
    ///   //------------------------------
    ///   //-- Suggested XML Modification
    ///   //------------------------------
    ///   &lt;AudioMultipleMicMeasureResponse&gt;
    ///       &lt;AudioMeasList type="Array"&gt;
    ///           &lt;Item type="Class"&gt;
    ///           &lt;AudioMeasList&gt;
    ///               Mic type="HWEnum"&gt; Mic &lt;/Mic&gt;
    ///               &lt;AmountOfSignals type="SInt16"&gt;0&lt;/AmountOfSignals&gt;
    ///               &lt;AudioPoints type="Class"&gt;
    ///                   &lt;AudioPoints&gt;
    ///                       &lt;Frequency type="SInt16"&gt;0&lt;/Frequency&gt;
    ///                       &lt;AudioLevel type="SInt16"&gt;0&lt;/AudioLevel&gt;
    ///                   &lt;/AudioPoints&gt;
    ///               &lt;/AudioPoints&gt;
    ///           &lt;/ AudioMeasList &gt;
    ///           &lt;/Item&gt;
    ///       &lt;/ AudioMeasList &gt;
    ///   &lt;/AudioMultipleMicMeasureResponse&gt;
    /// </code>
    public sealed class AudioMultipleMicMeasureResponse : ResponseSubBlock
    {
        /// <summary>
        /// Left null by the parameterless and (status, info) constructors; NumberOfMics guards
        /// against that case.
        /// </summary>
        private List<AudioMeasList> audioMeasList;

    /// <summary>
    /// Private parameterless constructor, so outside code must pass a status and info.
    /// </summary>
    private AudioMultipleMicMeasureResponse(){}

    public AudioMultipleMicMeasureResponse( int status, int info)
        :base(status, info)
    {}

    public AudioMultipleMicMeasureResponse(int status, int info, List<AudioMeasList> audioMeasList)
        : base(status, info)
    {
        this.AudioMeasList = audioMeasList;
    }

    public override SubBlockType SubBlockType
    {
        get { return SubBlockType.AudioMultipleMicMeasureResponse; }
    }

    public override object Clone()
    {
        // Always throws, so any code that clones blocks generically fails on this type.
        throw new NtaBlockException("Not yet implemented");
    }

    /// <summary>
    /// Number Of Mics
    /// </summary>
    public UInt16 NumberOfMics
    {
        get
        {
            // A null list counts as zero mics instead of throwing.
            if (this.audioMeasList == null)
            {
                return 0;
            }
            // The cast to UInt16 wraps if the list ever holds more than 65535 entries.
            return (UInt16)this.audioMeasList.Count;
        }
    }

    /// <summary>
    /// Mic Audio measureresult
    /// </summary>
    public List<AudioMeasList> AudioMeasList
    {
        get { return this.audioMeasList; }
        set { this.audioMeasList = value; }
    }
  }
}
