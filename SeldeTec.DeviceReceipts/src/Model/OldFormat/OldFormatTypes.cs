using System;
using System.Collections.ObjectModel;

// The types of receipts saved by the older application with BinaryFormatter, as far as Converter
// reads them. Their names and members are those of the saved files and must not change.
namespace NokiaFinalTestApp.DeviceConnection
{
    public static class ModeSwitcherLogic
    {
        public enum Mode
        {
            Normal,
            Flashing
        }
    }
}

namespace NokiaFinalTestApp.DeviceTests.Tests
{
    public static class TestType
    {
        public enum Test
        {
            ReadPhoneInfo,
            WlanMac,
            BtMac,
            UsbHubColumn,
            Accelerometer,
            ProximitySensor,
            FrontLightSensor,
            MemoryCard,
            MicroSD,
            MagnetometerCompass,
            BackLightSensor,
            Gyroscope,
            WwanRx,
            NFC,
            AvCableConnectivity,
            HdmiCableConnectivity,
            FmRadio,
            KeypadBacklightLed,
            Vibra,
            ExternalSpeaker,
            Display,
            Microphone,
            Earpiece,
            Camera
        }
    }

    [Serializable]
    public class TestReport
    {
        public enum ResultType
        {
            Fail,
            Pass,
            NotExecuted
        }

        public TestType.Test Test { get; set; }
        public NokiaFinalTestApp.DeviceConnection.ModeSwitcherLogic.Mode Mode { get; set; }
        public int Order { get; set; }
        public string Argument { get; set; }
        public ResultType Result { get; set; }
        public DateTime Updated { get; set; }
        public Collection<Exception> Errors { get; set; }
    }

    [Serializable]
    public class TestSet
    {
        private readonly Collection<TestReport> tests = new Collection<TestReport>();

        public enum SoftwareUpdateVersionState
        {
            Unknown,
            Latest,
            Old,
            New,
            NotOrdered
        }

        public string ProductType { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string Imei { get; set; }
        public SoftwareUpdateVersionState VersionState { get; set; }
        public string SoftwareVersionInfo { get; set; }
        public string Warranty { get; set; }
        public string Vid { get; set; }
        public string AdditionalInfo { get; set; }
        public DateTime Created { get; set; }

        public Collection<TestReport> ToCollection()
        {
            return tests;
        }
    }
}
