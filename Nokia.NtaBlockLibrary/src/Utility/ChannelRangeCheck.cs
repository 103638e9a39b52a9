/*
 * Checks whether a band and channel form a valid pair by trying the frequency conversion and
 * discarding its result. Any exception from that conversion is rethrown as a new Exception that
 * names the band and channel. The GSM and WCDMA checks convert in the downlink direction.
 */
using System;

namespace Nokia.NtaBlockLibrary.Utility
{
    // This class was added, so that verfication of a Band-Channel combination can be done at the point of initialising the Block Library 
    internal static class ChannelRangeCheck
    {
        public static void ChannelCheck(WlanBand band, ushort channel)
        {
            try
            {
                // Only whether the lookup throws matters; the frequency it returns is not used.
                ConvertChannelToFrequency.GetFrequency(band, channel);
            }
            catch (Exception exc)
            {
                // The conversion's exception is passed as InnerException, so its own reason stays
                // available to callers.
                throw new Exception(string.Format("Band={0}, Channel={1} not valid combination, out of range.", band.ToString(), channel), exc);
            }
        }

        public static void ChannelCheck(GsmBand band, ushort channel)
        {
            try
            {
                // Only the downlink mapping is tried, so a channel passes if it converts for
                // downlink.
                ConvertChannelToFrequency.GetFrequency(band, channel, Direction.Downlink);
            }
            catch (Exception exc)
            {
                throw new Exception(string.Format("Band={0}, Channel={1} not valid combination, out of range.", band.ToString(), channel), exc);
            }
        }

        public static void ChannelCheck(TdScdmaBand band, ushort channel)
        {

        }

        public static void ChannelCheck(WcdmaBand band, ushort channel)
        {
            try
            {
                ConvertChannelToFrequency.GetFrequency(band, channel, Direction.Downlink);
            }
            catch (Exception exc)
            {
                throw new Exception(string.Format("Band={0}, Channel={1} not valid combination, out of range.", band.ToString(), channel), exc);
            }
        }
    }
}
