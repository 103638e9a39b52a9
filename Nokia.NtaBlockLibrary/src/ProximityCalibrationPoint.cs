/*
 * Represents one proximity calibration point: its type, its measuring time, a sample size and the
 * raw reference bytes. These properties feed a property grid, which edits RefRawValue with a
 * collection editor and Size with a data length editor. Binary serialization goes through
 * ISerializable: GetObjectData writes the four fields under string keys, and the protected
 * constructor reads them back by the same keys, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public class ProximityCalibrationPoint : ISerializable
    {
        [NonSerialized]
        ProxCalibPointType pointType;
        ushort time;
        ushort size;
        /// <summary>
        /// Starts as an empty list, so the Count check in the getter works on an instance built
        /// with the default constructor.
        /// </summary>
        List<byte> refRawValue = new List<byte>();

        public ProximityCalibrationPoint()
        {
        }

        /// <summary>
        /// Assigns through the properties, and the list is stored by reference, not copied, so
        /// later changes the caller makes to it show up here.
        /// </summary>
        public ProximityCalibrationPoint(ProxCalibPointType pointType, ushort time, ushort size, List<byte> refRawValue)
        {
            this.PointType = pointType;
            this.Time = time;
            this.Size = size;
            this.RefRawValue = refRawValue;
        }

        [UISupport.PropertyOrder(10), Description("Calibration Point Type\r\n\n" +
            "TEST_NTA_SENSOR_PROXIMITY_REFLECTOR_ON = 0x0001,\r\n" +
            "TEST_NTA_SENSOR_PROXIMITY_REFLECTOR_OFF = 0x0002")]
        public ProxCalibPointType PointType
        {
            get { return pointType; }
            set { pointType = value; }
        }

        /// <summary>
        /// Any ushort is stored; the range given in the description is not enforced here.
        /// </summary>
        [UISupport.PropertyOrder(20), Description("Size of Raw Data Sample \r\n\nSize = N, Range < 1000"),
        Editor(typeof(UISupport.DataLengthEditor), typeof(UITypeEditor))]
        public ushort Size
        {
            get { return size; }
            set { size = value; }
        }

        [Description("Time \r\n\nTime(ms) to measure the calibration point"), UISupport.PropertyOrder(30)]
        public ushort Time
        {
            get { return time; }
            set { time = value; }
        }

        [Editor(typeof(CollectionEditor), typeof(UITypeEditor)), UISupport.PropertyOrder(40)]
        [Description("Raw Sample from reference unit")]
        public List<byte> RefRawValue
        {
            get
            {
                // Each read of a non-empty list writes its count into the shared static
                // DataLengthEditor.dataArrayCount; for example, a list of 12 bytes sets it to 12.
                // An empty list leaves the last value in place.
                if (refRawValue.Count != 0)
                {
                    Nokia.NtaBlockLibrary.UISupport.DataLengthEditor.dataArrayCount =
                        (ushort)refRawValue.Count;
                }
                return refRawValue;
            }
            set { refRawValue = value; }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("pointType", pointType);
            info.AddValue("time", time);
            info.AddValue("size", size);
            info.AddValue("refRawValue", refRawValue);
        }

        protected ProximityCalibrationPoint(SerializationInfo info, StreamingContext context)
        {
            #region ISerializable Members
            // Keys must match those written in GetObjectData exactly, because SerializationInfo
            // throws SerializationException for a missing key.
            this.pointType = (ProxCalibPointType)info.GetValue("pointType", typeof(ProxCalibPointType));
            this.time = info.GetUInt16("time");
            this.size = info.GetUInt16("size");
            this.refRawValue = (List<byte>)info.GetValue("refRawValue", typeof(List<byte>));
            #endregion
        }
    }
}
