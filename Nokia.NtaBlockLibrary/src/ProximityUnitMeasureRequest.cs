using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// PropertySorter lays out the grid by PropertyOrder, which puts SubBlockType first and Time
    /// after it.
    /// </summary>
    [TypeConverter(typeof(UISupport.PropertySorter))]
    [Serializable]
    public sealed class ProximityUnitMeasureRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private ProximityUnitMeasureRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Time is in milliseconds, and as a ushort it is limited to 0 to 65535 ms.
        /// </summary>
        ushort time;

        /// <summary>
        /// ProximityUnitMeasureRequest Default constructor
        /// </summary>
        public ProximityUnitMeasureRequest()
        {
        }

        /// <summary>
        /// ProximityUnitMeasureRequest Alternative constructor
        /// </summary>
        /// <param name="time">
        /// Time(ms)
        /// </param>
        public ProximityUnitMeasureRequest(ushort time)
        {
            // This goes through the property setter, so any logic later added to the setter also
            // applies here.
            Time = time;
        }

        /// <summary>
        /// See base class DocInfo 
        /// </summary>
        [UISupport.PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.ProximityUnitMeasureRequest; }
        }

        /// <summary>
        /// Time(ms)
        /// </summary>
        [Description("Time(ms)"), UISupport.PropertyOrder(1)]
        public ushort Time
        {
            get { return time; }
            set { time = value; }
        }
    }
}
