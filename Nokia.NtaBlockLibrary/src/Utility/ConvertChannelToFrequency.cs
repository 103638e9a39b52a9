using System;

namespace Nokia.NtaBlockLibrary.Utility
{
    public enum Direction
    {
        Uplink,
        Downlink
    }

    public enum WlanBand
    {
        Band2400MHz,
        Band5GHz
    }

    public enum GsmBand
    {
        Gsm850,
        Gsm900,
        Dcs1800,
        Pcs1900
    }

    public enum WcdmaBand
    {
        BandI,
        BandII,
        BandV,
        BandVIII
    }

    /// <summary>
    /// Carrier frequency [MHz] of a channel number; ArgumentOutOfRangeException for a channel outside its band.
    /// </summary>
    internal static class ConvertChannelToFrequency
    {
        public static double GetFrequency(WlanBand band, uint channel)
        {
            if (band == WlanBand.Band2400MHz && channel >= 1 && channel <= 14)
            {
                return channel == 14 ? 2484 : 2407 + (5 * channel);
            }

            if (band == WlanBand.Band5GHz && channel >= 36 && channel <= 165)
            {
                return 5000 + (5 * channel);
            }

            throw OutOfRange(band, channel);
        }

        /// <summary>
        /// 3GPP TS 45.005 ARFCN; the downlink is the uplink plus the band's duplex distance.
        /// </summary>
        public static double GetFrequency(GsmBand band, uint channel, Direction direction)
        {
            double uplink;
            double duplex;
            if (band == GsmBand.Gsm850 && channel >= 128 && channel <= 251)
            {
                uplink = 824.2 + (0.2 * (channel - 128));
                duplex = 45;
            }
            else if (band == GsmBand.Gsm900 && (channel <= 124 || (channel >= 975 && channel <= 1023)))
            {
                uplink = 890 + (0.2 * (channel <= 124 ? channel : channel - 1024.0));
                duplex = 45;
            }
            else if (band == GsmBand.Dcs1800 && channel >= 512 && channel <= 885)
            {
                uplink = 1710.2 + (0.2 * (channel - 512));
                duplex = 95;
            }
            else if (band == GsmBand.Pcs1900 && channel >= 512 && channel <= 810)
            {
                uplink = 1850.2 + (0.2 * (channel - 512));
                duplex = 80;
            }
            else
            {
                throw OutOfRange(band, channel);
            }

            return direction == Direction.Uplink ? uplink : uplink + duplex;
        }

        /// <summary>
        /// 3GPP TS 25.101 UARFCN: frequency = offset + channel / 5.
        /// </summary>
        public static double GetFrequency(WcdmaBand band, uint channel, Direction direction)
        {
            // First and last channel of the band, uplink then downlink, and the band's offset.
            uint[] range;
            double offset = 0;
            switch (band)
            {
                case WcdmaBand.BandI: range = new uint[] { 9612, 9888, 10562, 10838 }; break;
                case WcdmaBand.BandII: range = new uint[] { 9262, 9538, 9662, 9938 }; break;
                case WcdmaBand.BandV: range = new uint[] { 4132, 4233, 4357, 4458 }; break;
                default: range = new uint[] { 2712, 2863, 2937, 3088 }; offset = 340; break;
            }

            int first = direction == Direction.Uplink ? 0 : 2;
            if (channel < range[first] || channel > range[first + 1])
            {
                throw OutOfRange(band, channel);
            }

            return offset + (channel / 5.0);
        }

        private static ArgumentOutOfRangeException OutOfRange(object band, uint channel)
        {
            return new ArgumentOutOfRangeException("channel", channel, string.Format("Channel {0} is outside {1}.", channel, band));
        }
    }
}
