/*
 * Holds one traced event as a data contract, so that each property marked DataMember, including
 * the severity, is carried when the item is serialized; the class has no logic and does no checks
 * on its values.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Nokia.Marvin.Utilities.EventTracer
{
    /// <summary>
    /// A single traced event.
    /// </summary>
    [DataContract]
    public class TraceItem           
    {
        /// <summary>
        /// EventSeverity of the trace
        /// <see cref="System.Diagnostics.TraceEventType"/>
        /// </summary>       
        [DataMember]
        public TraceEventType Serverity { get; set; }

        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// ThreadId is stored as a string, unlike the integer ProcessId that follows.
        /// </summary>
        [DataMember]
        public string ThreadId { get; set; }
        [DataMember]
        public int ProcessId { get; set; }
        [DataMember]
        public string Callstack { get; set; }

        [DataMember]
        public string Source { get; set; }
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public long TimeStamp { get; set; }
    }
}
