/*
 * Per-standard timing and offset values, held as mutable public static fields rather than
 * constants, so any assignment changes what every reader sees.
 */
namespace Nokia.NtaBlockLibrary.SignalAdaption
{
    public static class Constant
    {
        public static double gsmRxOffsetFrequency_Hz = 67710.0;
        /// <summary>
        /// Eight slots of 0.000576923 s give this 0.0046154 s; one slot spans 156.25 symbol times.
        /// </summary>
        public static double gsmFrameTimeSec = 0.004615384615384616;
        public static double gsmSlotTimeSec = 0.000576923076923077;
        public static double gsmSymbolTimeSec = 3.6923076923076925E-06;
        /// <summary>
        /// No initializer, so it holds 0.0 until assigned.
        /// </summary>
        public static double cdmaRxOffsetFrequency_Hz;
        public static double cdmaFrameTimeSec_ms = 20.0;
        public static double cdmaChipTimeSec = 8.138020833333334E-07;
        public static double wcdmaRxOffsetFrequency_Hz;
        /// <summary>
        /// 2560 chips at wcdmaChipTimeSec is 0.000667 s, one slot; 15 slots make the 0.01 s frame.
        /// </summary>
        public static uint wcdmaTimeSlotInChips = 0xA00;
        public static double wcdmaFrameTimeSec = 0.01;
        public static double wcdmaSlotTimeSec = 0.0006666666666666666;
        public static double wcdmaChipTimeSec = 2.604166666666667E-07;
        public static double tdscdmaRxOffsetFrequency_Hz;
        public static double tdscdmaSubFrameTimeSec = 0.005;
        public static double tdscdmaFrameTimeSec = 0.01;
        public static double tdscdmaSlotTimeSec = 0.000675;
        /// <summary>
        /// One slot spans 864 chips, since 0.000675 / 7.8125e-7 = 864.
        /// </summary>
        public static double tdscdmaChipTimeSec = 7.8125E-07;
        /// <summary>
        /// Time left in a subframe after seven regular slots: 0.005 - 7 * 0.000675 = 0.000275 s.
        /// </summary>
        public static double tdscdma3SpecialSlotsTimeSec = tdscdmaSubFrameTimeSec - (tdscdmaSlotTimeSec * 7.0);
        public static double lteSampleRate_ms = 5.208333333333334E-05;
    }
}
