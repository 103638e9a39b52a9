namespace SeldeTec.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using Nokia.NtaBlockLibrary;
    using Nokia.NtaBlockLibrary.InstrumentSubBlocks;
    using Nokia.NtaBlockLibrary.UISupport;

    using Xunit;

    using BandWidth = Nokia.NtaBlockLibrary.InstrumentSubBlocks.InstrumentSetupTxPowerFilter.EnumBandWidth;
    using FilterType = Nokia.NtaBlockLibrary.InstrumentSubBlocks.InstrumentSetupTxPowerFilter.EnumFilterType;

    public class NtaBlockTests
    {
        private static readonly Type[] Types = typeof(SubBlock).Assembly.GetTypes();

        private static IEnumerable<Type> Concrete<T>()
        {
            return Types.Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract);
        }

        /// <summary>The public read/write property values, for comparing two blocks.</summary>
        private static string Values(object block)
        {
            return string.Join("|", block.GetType().GetProperties()
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Select(p =>
                {
                    object value = p.GetValue(block);
                    var list = value as System.Collections.IEnumerable;
                    return p.Name + "=" + (list != null && !(value is string) ? string.Join(",", list.Cast<object>()) : Convert.ToString(value));
                }));
        }

        private static T BinaryRoundTrip<T>(T block)
        {
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, block);
            stream.Position = 0;
            return (T)new BinaryFormatter().Deserialize(stream);
        }

        private static LtefddRXBlerRequest FddRequest()
        {
            return new LtefddRXBlerRequest(LteBand.Band3, "1575", RFSignalPath.DiversityPath, -15360, 20000, 11, 1000, 7);
        }

        [Serializable]
        private sealed class TdScdmaTestBlock : TdScdmaSubBlock
        {
            public TdScdmaTestBlock(string band, string channel)
                : base(band, channel)
            {
            }

            private TdScdmaTestBlock(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }

            public override SubBlockType SubBlockType
            {
                get { return SubBlockType.TdScdmaRXBerResponse; }
            }
        }

        [Fact]
        public void RequestBlocksReportTheirTypeAndRefuseBadValues()
        {
            foreach (Type type in Concrete<SubBlock>())
            {
                var block = (SubBlock)Activator.CreateInstance(type, true);
                Assert.Equal(type.Name, block.SubBlockType.ToString());
            }

            Assert.Equal(5000, new FTCAdjustRequest(RFMode.WCDMA, 5000).FTC);
            Assert.Throws<NtaBlockException>(() => new FTCAdjustRequest(RFMode.GSM, 5000));
            Assert.Throws<NtaBlockException>(() => new FTCAdjustRequest(RFMode.LTE, 1921));
            var call = new CallRequest(RFMode.GSM, 900, "10", "20", 5, 1);
            Assert.Equal(new object[] { RFMode.GSM, (short)900, "10", "20", (short)5, (short)1 }, new object[] { call.Protocol, call.Band, call.Bcch, call.Tch, call.PowerLevel, call.Modulation });

            var fdd = FddRequest();
            Assert.Throws<NotSupportedException>(() => fdd.AmountOfBits = 9999);
            Assert.Throws<NotSupportedException>(() => fdd.Sequence = 10);
            Assert.Throws<NotSupportedException>(() => fdd.RFBand = LteBand.Band33);
            Assert.Equal(20000, fdd.AmountOfBits);
            Assert.Equal(LteBand.Band3, fdd.RFBand);
            Assert.Throws<NotSupportedException>(() => new LtetddRXBlerRequest(LteBand.Band3, "1", RFSignalPath.MainPath, 0, 10000, 9, 1, 0));
            Assert.Throws<NotSupportedException>(() => new Cdma2kRXFerRequest(Cdma2kBand.CDMA2K_1, "25", RFSignalPath.MainPath, 0, 10000, 12, 1, 0));
            Assert.Throws<NtaBlockException>(() => new TdScdmaTestBlock("Band VII", "10087"));

            var loop = new FMRadioRXAudioLoopRequest(FMRadioRFSource.Headset, 98100, 10, 3, 5, FMRadioMode.STEREO);
            Assert.Equal(AudioOutputChannel.Earpiece | AudioOutputChannel.IhfRight, loop.OutputChannel);
            var mics = new AudioMultipleMicMeasureRequest(3, new List<ushort> { 100, 1000 }, 50);
            Assert.Equal(AudioInputChannel.RefMic | AudioInputChannel.HeadsetMic, mics.InputChannel);
            Assert.Equal(2, mics.NumberOfFrequencies);
        }

        [Fact]
        public void ResponseBlocksCloneIntoIndependentCopies()
        {
            var sync = new GsmRXSyncResponse(3, 4) { Data = new List<ushort> { 1, 2 } };
            var copy = (GsmRXSyncResponse)sync.Clone();
            Assert.Equal(Values(sync), Values(copy));
            copy.Data.Add(3);
            copy.Status = 9;
            Assert.Equal(new ushort[] { 1, 2 }, sync.Data);
            Assert.Equal(3, sync.Status);

            var fer = new Cdma2kRXFerResponse(Cdma2kBand.CDMA2K_5, "160", 12) { Info = 7 };
            var ferCopy = (Cdma2kRXFerResponse)fer.Clone();
            Assert.NotSame(fer, ferCopy);
            Assert.Equal(Values(fer), Values(ferCopy));
            Assert.Equal(new object[] { 0, 7, Cdma2kBand.CDMA2K_5, "160", (short)12 }, new object[] { ferCopy.Status, ferCopy.Info, ferCopy.RFBand, ferCopy.Channel, ferCopy.Ber });
            Assert.Equal(Values(fer), Values(BinaryRoundTrip(fer)));
        }

        [Fact]
        public void InstrumentExtensionsKeepTheirValuesAndChecks()
        {
            foreach (Type type in Concrete<InstrumentExtension>())
            {
                Assert.Equal(type.Name, ((InstrumentExtension)Activator.CreateInstance(type)).InstrumentExtentionType.ToString());
            }

            var power = new TXPowerMeasure(-10.5, "0-3", 60, 40, TXPowerMeasure.EnumSlotDurationUnit.Percentage);
            Assert.Equal(new object[] { -10.5, "0-3", (ushort?)60, (ushort?)40 }, new object[] { power.ExpectedLevel, power.BlockSlot, power.SlotMeasureTime, power.SlotOffsetTime });
            Assert.Throws<NotSupportedException>(() => power.SlotMeasureTime = 61);
            Assert.Equal((ushort?)60, power.SlotMeasureTime);

            Assert.Equal("RX1", new Route("RX1").Name);
            var filter = new InstrumentSetupTxPowerFilter { FilterType = FilterType.Gauss, BandWidth = BandWidth._1MHz };
            Assert.Throws<NotSupportedException>(() => filter.BandWidth = BandWidth._384MHz);
            Assert.Equal(BandWidth._1MHz, filter.BandWidth);
            Assert.Throws<NotSupportedException>(() => new Cdma2kRXFerMeasure().NumberOfFrames = 199);
            Assert.Throws<ArgumentOutOfRangeException>(() => new Cdma2kRXFerMeasure().ConfidenceFerLimit = 51);
        }

        [Fact]
        public void BlocksAndEveryExtensionRoundTripThroughXml()
        {
            var request = FddRequest();
            var serializer = new XmlSerializer(typeof(LtefddRXBlerRequest));
            var writer = new StringWriter();
            serializer.Serialize(writer, request);
            Assert.Equal(Values(request), Values(serializer.Deserialize(new StringReader(writer.ToString()))));

            var extensions = new XmlSerializer(typeof(InstrumentExtension));
            foreach (Type type in Concrete<InstrumentExtension>())
            {
                var extension = (InstrumentExtension)Activator.CreateInstance(type);
                writer = new StringWriter();
                extensions.Serialize(writer, extension);
                object back = extensions.Deserialize(new StringReader(writer.ToString()));
                Assert.IsType(type, back);
                Assert.Equal(Values(extension), Values(back));
            }
        }

        [Fact]
        public void BlocksRoundTripThroughBinaryFormatter()
        {
            var fdd = FddRequest();
            Assert.Equal(Values(fdd), Values(BinaryRoundTrip(fdd)));
            var tdd = new LtetddRXBlerRequest(LteBand.Band38, "37900", RFSignalPath.MainPath, -256, 30000, 16, 20, 1);
            var tddBack = BinaryRoundTrip(tdd);
            Assert.Equal(Values(tdd), Values(tddBack));
            Assert.Equal(LteBand.Band38, tddBack.RFBand);
            var td = BinaryRoundTrip(new TdScdmaTestBlock("BandII", "10087"));
            Assert.Equal(new object[] { TdScdmaBand.BandII, "10087" }, new object[] { td.RFBand, td.Channel });
            var stop = BinaryRoundTrip(new RfStopResponse(1, 2));
            Assert.Equal(new[] { 1, 2 }, new[] { stop.Status, stop.Info });
            var call = new CallRequest(RFMode.WCDMA, 1, "10562", "10700", 3, 2);
            Assert.Equal(Values(call), Values(BinaryRoundTrip(call)));
            var dac = new FMRadioTXDacRequest(88000, 10, new List<AudioPoint> { new AudioPoint { Frequency = 1000, AudioLevel = -20 } }, new List<ushort> { 3 });
            var dacBack = BinaryRoundTrip(dac);
            Assert.Equal(Values(dac), Values(dacBack));
            Assert.Equal(-20, dacBack.AudioPoints.Single().AudioLevel);
            var audio = new AudioMeasList(12, new List<AudioPoint> { new AudioPoint { Frequency = 1000, AudioLevel = -20 }, new AudioPoint { Frequency = 3000, AudioLevel = 7 } });
            var audioBack = BinaryRoundTrip(audio);
            Assert.Equal(audio.Mic, audioBack.Mic);
            Assert.Equal(audio.AudioPoints.Select(Values), audioBack.AudioPoints.Select(Values));
        }

        [Fact]
        public void PropertyGridSupportOrdersAndConverts()
        {
            var fdd = FddRequest();
            var names = new PropertySorter().GetProperties(null, fdd, null).Cast<PropertyDescriptor>().Select(p => p.Name).ToList();
            Assert.Equal(new[] { "SubBlockType", "RFBand", "Channel" }, names.Take(3));
            Assert.True(names.IndexOf("ExpectedLevel") < names.IndexOf("AmountOfBits"));

            var q8 = new Q8dBmTypeConverter();
            Assert.Equal("-60.00", q8.ConvertToInvariantString((short)-15360));
            Assert.Equal((short)-15488, q8.ConvertFromInvariantString("-60.5"));
            var bandwidth = new EnumDisplayNameEditor(typeof(BandWidth));
            Assert.Equal("1.2288 MHz", bandwidth.ConvertToInvariantString(BandWidth._12288MHz));
            Assert.Equal(BandWidth._40MHz, bandwidth.ConvertFromInvariantString("40 MHz"));
            Assert.Equal(BandWidth._5MHz, bandwidth.ConvertFromInvariantString("_5MHz"));

            using (var form = new Form())
            using (var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = fdd })
            {
                form.Controls.Add(grid);
                form.Show();
                Application.DoEvents();
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null)
                {
                    root = root.Parent;
                }

                var shown = root.GridItems.Cast<GridItem>().SelectMany(g => g.GridItems.Cast<GridItem>().Concat(new[] { g })).Select(g => g.Label).ToList();
                Assert.Contains("ExpectedLevel", shown);
                Assert.Contains("RFBand", shown);
            }
        }

        [Fact]
        public void HelpersConvertLevelsTimesAndBandTexts()
        {
            Assert.Equal(-60.0, FddRequest().GetExpectedLevelInDbm());
            Assert.Equal(1.0, FddRequest().GetTimeInMilliseconds(), 3);
            var tdd = new LtetddRXBlerRequest(LteBand.Band40, "1", RFSignalPath.MainPath, 512, 10000, 9, 2000, 0);
            Assert.Equal(2.0, tdd.GetExpectedLevelInDbm());
            Assert.Equal(2000.0, tdd.GetTimeInMilliseconds(), 3);
            Assert.Equal(0.000275, Nokia.NtaBlockLibrary.SignalAdaption.Constant.tdscdma3SpecialSlotsTimeSec, 9);
            Assert.Equal(TdScdmaBand.BandIII, new TdScdmaTestBlock("band iii", "1").RFBand);
            Assert.Equal(TdScdmaBand.BandVI, new TdScdmaTestBlock("5", "1").RFBand);
            Assert.Throws<NtaBlockException>(() => new TdScdmaTestBlock("6", "1"));
        }
    }
}
