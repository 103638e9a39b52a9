/*
 * Turns a test set from the older NokiaFinalTestApp types into the current TestSet, using one
 * Convert overload for each kind of value. The main overload maps the software state, builds the
 * new set from the product fields, then adds each old test and copies its result, timestamp and
 * errors. The result, mode and test overloads throw NotImplementedException for any value they do
 * not list. So one unmapped test, mode or result stops the whole conversion, and no partial set
 * comes back.
 */
using System;
using SeldeTec.DeviceTests.Tests;

namespace SeldeTec.DeviceReceipts.Model.OldFormat
{
    /// <summary>
    /// Stateless conversion helpers. Each overload maps one older enum or record to its current
    /// counterpart.
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// Builds a current TestSet from an older one. Warranty is marked Unknown and VID
        /// NotChecked, because the older record only holds their text. The warranty text is
        /// carried as the exception message and the VID text as the number.
        /// </summary>
        public static TestSet Convert(NokiaFinalTestApp.DeviceTests.Tests.TestSet testSet)
        {
            //Converting software state

            SeldeTec.DeviceConnection.Model.BaseDeviceInfo.SoftwareData.SoftwareState softState;
                
            // Both Latest and New become UpToDate, so the two older states can't be told apart
            // after conversion. Unknown becomes NotChecked and NotOrdered becomes NotVerified.
            switch (testSet.VersionState)
            {
                case NokiaFinalTestApp.DeviceTests.Tests.TestSet.SoftwareUpdateVersionState.Latest:
                    softState = SeldeTec.DeviceConnection.Model.BaseDeviceInfo.SoftwareData.SoftwareState.UpToDate;
                    break;
                case NokiaFinalTestApp.DeviceTests.Tests.TestSet.SoftwareUpdateVersionState.Old:
                    softState = SeldeTec.DeviceConnection.Model.BaseDeviceInfo.SoftwareData.SoftwareState.OutOfDate;
                    break;
                case NokiaFinalTestApp.DeviceTests.Tests.TestSet.SoftwareUpdateVersionState.New:
                    softState = SeldeTec.DeviceConnection.Model.BaseDeviceInfo.SoftwareData.SoftwareState.UpToDate;
                    break;
                case NokiaFinalTestApp.DeviceTests.Tests.TestSet.SoftwareUpdateVersionState.Unknown:
                    softState = SeldeTec.DeviceConnection.Model.BaseDeviceInfo.SoftwareData.SoftwareState.NotChecked;
                    break;
                case NokiaFinalTestApp.DeviceTests.Tests.TestSet.SoftwareUpdateVersionState.NotOrdered:
                    softState = SeldeTec.DeviceConnection.Model.BaseDeviceInfo.SoftwareData.SoftwareState.NotVerified;
                    break;
                // Any software state not listed here falls back to OutOfDate rather than throwing,
                // unlike the other mappings.
                default:
                    softState = SeldeTec.DeviceConnection.Model.BaseDeviceInfo.SoftwareData.SoftwareState.OutOfDate;
                    break;
            }

            // The old version info is carried over as the software data's version text, and the
            // third argument is an empty string.
            var software = new SeldeTec.DeviceConnection.Model.BaseDeviceInfo.SoftwareData(softState, testSet.SoftwareVersionInfo, string.Empty);

            // The product fields go to the constructor positionally, in the order type, code,
            // name, IMEI, software; the last constructor argument is null.
            var converted = new TestSet(testSet.ProductType,
                testSet.ProductCode, testSet.ProductName,
                testSet.Imei, software,
                null)
            {
                Warranty = new SeldeTec.DeviceConnection.Model.BaseDeviceInfo.WarrantyData(SeldeTec.DeviceConnection.Model.BaseDeviceInfo.WarrantyData.WarrantyState.Unknown, new Exception(testSet.Warranty)),
                Vid = new SeldeTec.DeviceConnection.Model.BaseDeviceInfo.VidData(testSet.Vid, SeldeTec.DeviceConnection.Model.BaseDeviceInfo.VidData.VidState.NotChecked, null),
                AdditionalInfo = testSet.AdditionalInfo,
                Created = testSet.Created
            };

            // Tests are converted in the order the old collection yields them. The old Order value
            // is passed through to AddTest unchanged.
            foreach (var test in testSet.ToCollection())
            {
                // The test type is converted first, because the same converted value is needed
                // both to add the test and to look it up again.
                var modified = Convert(test.Test);
                converted.AddTest(modified, Convert(test.Mode), test.Order, test.Argument);
                // Looks up the entry that AddTest just created, so the result fields can be set on
                // it. AddTest only gets the mode, order and argument.
                var result = converted.Test(modified);
                result.Result = Convert(test.Result);
                result.Updated = test.Updated;
                // Errors is assigned as a reference, not copied, so the converted report holds the
                // same object as the old one.
                result.Errors = test.Errors;
            }

            return converted;
        }

        /// <summary>
        /// One-to-one mapping of the three listed result values. Any other value throws, which
        /// aborts the enclosing test set conversion.
        /// </summary>
        public static TestReport.ResultType Convert(NokiaFinalTestApp.DeviceTests.Tests.TestReport.ResultType type)
        {
            switch (type)
            {
                case NokiaFinalTestApp.DeviceTests.Tests.TestReport.ResultType.Fail:
                    return TestReport.ResultType.Fail;
                case NokiaFinalTestApp.DeviceTests.Tests.TestReport.ResultType.Pass:
                    return TestReport.ResultType.Pass;
                case NokiaFinalTestApp.DeviceTests.Tests.TestReport.ResultType.NotExecuted:
                    return TestReport.ResultType.NotExecuted;
                default:
                    throw new NotImplementedException(string.Format("Unknown value: {0}", type));
            }
        }

        /// <summary>
        /// Flashing becomes Flash and Normal stays Normal; any other mode throws.
        /// </summary>
        public static SeldeTec.DeviceConnection.ModeSwitcherLogic.Mode Convert(NokiaFinalTestApp.DeviceConnection.ModeSwitcherLogic.Mode mode)
        {
            switch (mode)
            {
                case NokiaFinalTestApp.DeviceConnection.ModeSwitcherLogic.Mode.Flashing:
                    return SeldeTec.DeviceConnection.ModeSwitcherLogic.Mode.Flash;
                case NokiaFinalTestApp.DeviceConnection.ModeSwitcherLogic.Mode.Normal:
                    return SeldeTec.DeviceConnection.ModeSwitcherLogic.Mode.Normal;
                default:
                    throw new NotImplementedException(string.Format("Unknown value: {0}", mode));
            }
        }

        /// <summary>
        /// Maps each of the 24 listed older test values to the current value with the same name. A
        /// test type outside this list throws, so adding a test to the older enum needs a matching
        /// case here.
        /// </summary>
        public static TestType.Test Convert(NokiaFinalTestApp.DeviceTests.Tests.TestType.Test test)
        {
            switch (test)
            {
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.ReadPhoneInfo:
                    return TestType.Test.ReadPhoneInfo;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.WlanMac:
                    return TestType.Test.WlanMac;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.BtMac:
                    return TestType.Test.BtMac;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.UsbHubColumn:
                    return TestType.Test.UsbHubColumn;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.Accelerometer:
                    return TestType.Test.Accelerometer;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.ProximitySensor:
                    return TestType.Test.ProximitySensor;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.FrontLightSensor:
                    return TestType.Test.FrontLightSensor;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.MemoryCard:
                    return TestType.Test.MemoryCard;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.MicroSD:
                    return TestType.Test.MicroSD;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.MagnetometerCompass:
                    return TestType.Test.MagnetometerCompass;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.BackLightSensor:
                    return TestType.Test.BackLightSensor;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.Gyroscope:
                    return TestType.Test.Gyroscope;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.WwanRx:
                    return TestType.Test.WwanRx;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.NFC:
                    return TestType.Test.NFC;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.AvCableConnectivity:
                    return TestType.Test.AvCableConnectivity;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.HdmiCableConnectivity:
                    return TestType.Test.HdmiCableConnectivity;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.FmRadio:
                    return TestType.Test.FmRadio;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.KeypadBacklightLed:
                    return TestType.Test.KeypadBacklightLed;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.Vibra:
                    return TestType.Test.Vibra;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.ExternalSpeaker:
                    return TestType.Test.ExternalSpeaker;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.Display:
                    return TestType.Test.Display;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.Microphone:
                    return TestType.Test.Microphone;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.Earpiece:
                    return TestType.Test.Earpiece;
                case NokiaFinalTestApp.DeviceTests.Tests.TestType.Test.Camera:
                    return TestType.Test.Camera;
                default:
                    throw new NotImplementedException(string.Format("Unknown value : {0}", test));
            }
        }
    }
}
