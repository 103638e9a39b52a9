namespace SeldeTec.DeviceTests.Tests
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
}
