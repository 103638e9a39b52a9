/*
 * Holds the shared description of a device record: identity strings, creation time, a cancellation
 * flag and nested software, warranty and VID results, while subclasses supply the last-updated
 * time. The nested VidData and WarrantyData can be built from WarrantyCheckLogic results, mapping
 * their state enums by name and throwing for any value that has no mapping. AdditionalInfo
 * normalises text when it is assigned.
 */
using System;
using SeldeTec.DeviceConnection;

namespace SeldeTec.DeviceConnection.Model
{
    public abstract class BaseDeviceInfo
    {
        private string additionalInfo;

        /// <summary>
        /// Subclasses decide where this comes from; SwUpdate returns a time stored when the update
        /// finishes.
        /// </summary>
        public abstract DateTime Updated { get; }
        public DateTime Created { get; set; }

        /// <summary>
        /// Identity and software have protected setters, so only subclasses can set them, while
        /// Created, Cancelled, Warranty and Vid are open to any caller.
        /// </summary>
        public string Imei { get; protected set; }
        public string ProductType { get; protected set; }
        public string ProductCode { get; protected set; }
        public string ProductName { get; protected set; }

        public bool Cancelled { get; set; }

        public SoftwareData Software { get; protected set; }
        public WarrantyData Warranty { get; set; }
        public VidData Vid { get; set; }

        /// <summary>
        /// Returns null until the setter has run once, because the backing field has no
        /// initialiser.
        /// </summary>
        public string AdditionalInfo
        {
            get
            {
                return additionalInfo;
            }
            set
            {
                // Null or empty input is stored as "-" so that a blank value always reads the
                // same.
                if (string.IsNullOrEmpty(value))
                {
                    additionalInfo = "-";
                }
                else
                {
                    // One Replace pass does not collapse long runs, so it repeats: five CRLFs
                    // become four (first triple to two, plus two left), then three, then two,
                    // leaving at most one blank line.
                    while (value.Contains("\r\n\r\n\r\n"))
                    {
                        value = value.Replace("\r\n\r\n\r\n", "\r\n\r\n");
                    }
                    // Trim also strips leading and trailing line breaks; input made only of
                    // whitespace ends up as an empty string, not "-".
                    additionalInfo = value.Trim();
                }
            }
        }

        protected BaseDeviceInfo()
        {
        }

        /// <summary>
        /// All properties have private setters, so a VidData is fixed once it has been constructed.
        /// </summary>
        public class VidData
        {
            public VidData()
            {
                Number = string.Empty;
                ActivationDate = string.Empty;
                State = VidState.NotChecked;
                Exception = null;
            }

            public VidData(string number, VidState state, Exception exception)
            {
                Number = number;
                ActivationDate = string.Empty;
                State = state;
                Exception = exception;
            }

            public VidData(string number, string activationDate, VidState state, Exception exception)
            {
                Number = number;
                ActivationDate = activationDate;
                State = state;
                Exception = exception;
            }

            /// <summary>
            /// Copies the fields and converts the state; a state value outside the three mapped
            /// ones throws NotImplementedException.
            /// </summary>
            public VidData(WarrantyCheckLogic.VidData vid)
            {
                Number = vid.Number;
                ActivationDate = vid.ActivationDate;
                State = Convert(vid.State);
                Exception = vid.Exception;
            }

            public string Number { get; private set; }
            public string ActivationDate { get; private set; }
            public Exception Exception { get; private set; }

            public VidState State { get; private set; }

            /// <summary>
            /// Maps by member name, not by numeric value, so the two enums do not need the same
            /// order.
            /// </summary>
            private static VidState Convert(WarrantyCheckLogic.VidData.VidState state)
            {
                switch (state)
                {
                    case WarrantyCheckLogic.VidData.VidState.NotChecked:
                        return VidState.NotChecked;
                    case WarrantyCheckLogic.VidData.VidState.NotValid:
                        return VidState.NotValid;
                    case WarrantyCheckLogic.VidData.VidState.Valid:
                        return VidState.Valid;
                    default:
                        throw new NotImplementedException(string.Format("Unknown state: {0}", state));
                }
            }

            public enum VidState
            {
                NotChecked,
                NotValid,
                Valid
            }
        }

        public class SoftwareData
        {
            public SoftwareData()
            {
                State = SoftwareState.NotChecked;
                Version = string.Empty;
                AkVersion = string.Empty;
            }

            public SoftwareData(SoftwareState state)
            {
                State = state;
                Version = string.Empty;
                AkVersion = string.Empty;
            }

            /// <summary>
            /// The third argument, versionAk, goes to AkVersion.
            /// </summary>
            public SoftwareData(SoftwareState state, string version, string versionAk)
            {
                Version = version;
                AkVersion = versionAk;
                State = state;
            }

            public string Version { get; private set; }
            public string AkVersion { get; private set; }

            public SoftwareState State { get; private set; }

            public enum SoftwareState
            {
                NotChecked,
                NotVerified,
                ErrorCheckingLatestSoftware,
                OutOfDate,
                UpToDate
            }
        }

        public class WarrantyData
        {
            public WarrantyData()
            {
                State = WarrantyState.NotChecked;
                Exception = null;
            }

            public WarrantyData(WarrantyState state, Exception exception)
            {
                State = state;
                Exception = exception;
            }

            /// <summary>
            /// Converts the state by name; an unmapped value throws NotImplementedException.
            /// </summary>
            public WarrantyData(WarrantyCheckLogic.WarrantyData warranty)
            {
                State = Convert(warranty.State);
                Exception = warranty.Exception;
            }

            public Exception Exception { get; private set; }
            public WarrantyState State { get; private set; }

            private static WarrantyState Convert(WarrantyCheckLogic.WarrantyData.WarrantyState state)
            {
                switch (state)
                {
                    case WarrantyCheckLogic.WarrantyData.WarrantyState.NotChecked:
                        return WarrantyState.NotChecked;
                    case WarrantyCheckLogic.WarrantyData.WarrantyState.NotValid:
                        return WarrantyState.NotValid;
                    case WarrantyCheckLogic.WarrantyData.WarrantyState.OutOfWarranty:
                        return WarrantyState.OutOfWarranty;
                    case WarrantyCheckLogic.WarrantyData.WarrantyState.ValidInThisCountry:
                        return WarrantyState.ValidInThisCountry;
                    default:
                        throw new NotImplementedException(string.Format("Unknown state: {0}", state));
                }
            }

            /// <summary>
            /// Unknown is the enum's default value but has no source in Convert, so a converted
            /// warranty is never Unknown.
            /// </summary>
            public enum WarrantyState
            {
                Unknown,
                NotChecked,
                NotValid,
                OutOfWarranty,
                ValidInThisCountry
            }
        }
    }
}
