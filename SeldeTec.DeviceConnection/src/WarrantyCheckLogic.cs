/*
 * Runs warranty and VID checks for the device currently selected in the shared connectivity
 * object, and exposes their results. SetCredentials stores the login. CheckCredentialsAsync then
 * verifies it, sets ConnectionEstablished and raises ConnectionStatusChanged, and CheckVidAsync
 * queries the server only when that flag is true. CheckWarrantyAsync reads the device IMEI, asks
 * an HTTP warranty service about the region in WarrantyLocation, and stores the outcome in the
 * device's warranty info. The checks run as thread-pool tasks and write failures into that info,
 * while CheckCredentials returns an Error instead. WarrantyData and VidData translate the stored
 * info into public states.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Authentication;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using SeldeTec.Application;
using SeldeTec.Application.Model;
using SeldeTec.Connectivity;
using SeldeTec.Connectivity.DataTypes;
using SeldeTec.Logics.Common;
using SeldeTec.Logics.Common.Errors;
using SeldeTec.Logics.Common.Exceptions;
using SeldeTec.Tracer;

namespace SeldeTec.DeviceConnection
{
    /// <summary>
    /// ServerUrl overrides a member of the ProxyHelper base, and the proxy address and proxy
    /// credentials used in the requests are not declared in this class.
    /// </summary>
    public class WarrantyCheckLogic : ProxyHelper, ILogic
    {
        /// <summary>
        /// Every check reads SelectedDevice afresh, so switching devices between calls changes
        /// which device gets updated.
        /// </summary>
        private readonly Connectivity.Connectivity connectivity;

        public WarrantyCheckLogic(Connectivity.Connectivity connectivity)
        {
            this.connectivity = connectivity;
        }

        /// <summary>
        /// Raised after a successful credential check, on the task's pool thread, and after
        /// ResetCredentials, on the caller's thread.
        /// </summary>
        public event EventHandler ConnectionStatusChanged;


        protected override string ServerUrl
        {
            get { return SupplyChainLogic.SupplyChainAddress; }
        }

        /// <summary>
        /// CheckWarranty replaces hyphens with underscores for the locale query value, so en-US is
        /// sent as en_US. It also compares this value with the location saved on the device to
        /// decide whether a new request is needed.
        /// </summary>
        public string WarrantyLocation { get; set; }


        /// <summary>
        /// Null when no device is selected; otherwise a new wrapper around the selected device's
        /// warranty info.
        /// </summary>
        public WarrantyData Warranty
        {
            get
            {
                if(connectivity.SelectedDevice != null)
                {
                    return new WarrantyData(connectivity.SelectedDevice.GetWarranty());
                }
                return null;
            }
        }

        public VidData Vid
        {
            get
            {
                return new VidData(connectivity.SelectedDevice.GetWarranty());
            }
        }

        public string UserName { get; private set; }

        public string Password { get; private set; }

        /// <summary>
        /// Must be set before CheckVid runs with an established connection, because its number and
        /// country code are passed to the device.
        /// </summary>
        public Asv Asv
        {
            get;
            set;
        }

        public bool ConnectionEstablished { get; private set; }

        public bool RememberPassword { get; private set; }

        /// <summary>
        /// Only stores the values; ConnectionEstablished stays as it was until
        /// CheckCredentialsAsync runs.
        /// </summary>
        public void SetCredentials(string userName, string password, bool rememberPassword)
        {
            UserName = userName;
            Password = password;
            RememberPassword = rememberPassword;
        }

        /// <summary>
        /// Clears the stored login and the device's warranty data, then notifies listeners;
        /// RememberPassword is left unchanged.
        /// </summary>
        public void ResetCredentials()
        {
            UserName = null;
            Password = null;
            ConnectionEstablished = false;
            ResetDeviceInfo();
            RaiseConnectionStatusChanged();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {

        }

        public void Initialize()
        {
        }

        public void ResetDeviceInfo()
        {
            if (connectivity.SelectedDevice != null)
            {
                connectivity.SelectedDevice.ResetWarranty();
            }
        }

        /// <summary>
        /// The task's result is null when the credentials were accepted.
        /// </summary>
        public Task<Error> CheckCredentialsAsync()
        {
            return Task<Error>.Factory.StartNew(CheckCredentials);
        }

        public Task CheckWarrantyAsync()
        {
            return Task.Factory.StartNew(CheckWarranty);
        }

        public Task CheckVidAsync()
        {
            return Task.Factory.StartNew(CheckVid);
        }

        private void RaiseConnectionStatusChanged()
        {
            var handler = ConnectionStatusChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Turns the outcome of the connection check into an Error: null on success, otherwise the
        /// most specific error the caught exception allows.
        /// </summary>
        private Error CheckCredentials()
        {
            try
            {
                connectivity.CheckTiaConnection(ServerUrl, UserName, Password, ProxyUrl, ProxyUserName, ProxyPassword);
                ConnectionEstablished = true;
                RaiseConnectionStatusChanged();
            }
            catch (Exception exception)
            {
                Tracer<WarrantyCheckLogic>.WriteError(exception, "Checking credentials");
                ConnectionEstablished = false;
                // Network availability is tested first, so with no network the result is
                // InternetConnectionNotAvailable whatever the exception said.
                if(!NetworkInterface.GetIsNetworkAvailable())
                {
                    return new Error(Error.ErrorCode.InternetConnectionNotAvailable);
                }

                // Only the inner exception is inspected for an HTTP status; an exception without
                // one falls through to the last return and reports its own message.
                if(exception.InnerException != null)
                {
                    var webException = exception.InnerException as WebException;
                    if(webException != null && webException.Status == WebExceptionStatus.ProtocolError)
                    {
                        var response = webException.Response as HttpWebResponse;
                        if(response != null)
                        {
                            switch(response.StatusCode)
                            {
                                case HttpStatusCode.Unauthorized:
                                case HttpStatusCode.Forbidden:
                                    return new WrongCredentialsSingInError();

                                // 402 breaks out of the switch, as do unlisted status codes, and
                                // so reaches the generic could-not-connect error built from the
                                // inner messages below.
                                case HttpStatusCode.PaymentRequired:
                                    break;

                                case HttpStatusCode.BadRequest:
                                case HttpStatusCode.NotFound:
                                case HttpStatusCode.InternalServerError:
                                case HttpStatusCode.ServiceUnavailable:
                                    return new Error(Error.ErrorCode.ServerErrorSingIn);
                            }
                        }
                    }
                    // Adds one more level of messages on a new line: an inner message A whose own
                    // inner message is B gives A, a newline, then B. Anything deeper is dropped.
                    if(exception.InnerException.InnerException != null)
                    {
                        return new CouldNotConnectToServerCommonError(exception.InnerException.Message + Environment.NewLine + exception.InnerException.InnerException.Message);
                    }
                    return new CouldNotConnectToServerCommonError(exception.InnerException.Message);
                }
                return new CouldNotConnectToServerCommonError(exception.Message);
            }
            return null;
        }

        /// <summary>
        /// Updates the selected device's warranty info from the web service; nothing is returned,
        /// and callers read the result back through Warranty.
        /// </summary>
        private void CheckWarranty()
        {
            Tracer<WarrantyCheckLogic>.WriteInformation("Checking warranty");
            var device = connectivity.SelectedDevice;
            if (device == null)
            {
                return;
            }

            string imei;
            try
            {
                // If the IMEI cannot be read, the state becomes NotChecked with an empty location,
                // so a later call tries again.
                imei = device.ReadImei();
            }
            catch (Exception exception)
            {
                Tracer<WarrantyCheckLogic>.WriteError(exception);
                var info = device.GetWarranty();
                info.SetWarranty(WarrantyInfo.WarrantyStateType.NotChecked, exception, string.Empty);
                return;
            }

            var savedWarrantyInfo = device.GetWarranty();
            // Skips the request when the saved info already holds a result for this region. Only a
            // Y or N answer saves the location, so failures are always retried.
            if (savedWarrantyInfo.WarrantyLocation == WarrantyLocation)
            {
                return;
            }

            // The base address comes from the WarrantyServiceAddress app setting when present; {0}
            // takes the locale and {1} the IMEI.
            string urlFormat = (System.Configuration.ConfigurationManager.AppSettings["WarrantyServiceAddress"] ?? "https://warranty-service.example") + "/api/wal/care/warranty/?locale={0}&deviceId={1}";

            try
            {
                // If WarrantyLocation is null, this call throws inside the try and the catch below
                // records a failure.
                string locale = WarrantyLocation.Replace("-", "_");
                string url = String.Format(urlFormat, locale, imei);

                HttpWebRequest request = WebRequest.CreateHttp(url);

                request.Method = "GET";

                // A proxy is attached only when a proxy URL is configured; otherwise the request
                // keeps its default proxy settings.
                if(!String.IsNullOrEmpty(ProxyUrl))
                {
                    request.Proxy = new WebProxy()
                    {
                        Address = new Uri(ProxyUrl),
                        Credentials = new NetworkCredential()
                        {
                            UserName = ProxyUserName,
                            Password = ProxyPassword
                        }
                    };
                }

                string result;

                using(var response = request.GetResponse())
                {
                    using(var responseStream = response.GetResponseStream())
                    {
                        StringBuilder sb = new StringBuilder();
                        using(var reader = new System.IO.StreamReader(responseStream, Encoding.UTF8))
                        {
                            // The cap counts characters, not bytes. A 9000-character body reads
                            // 4096, then 8192 in total (still allowed), then 9000, which throws
                            // and is stored as NotValid.
                            char[] buffer = new char[4096];
                            int totalReadLength = 0;
                            int read;
                            while((read = reader.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                totalReadLength += read;
                                if(totalReadLength > 8192)
                                {
                                    throw new InvalidOperationException("Response too large.");
                                }
                                sb.Append(buffer, 0, read);
                            }
                        }
                        result = sb.ToString();
                    }
                }

                // Takes the first warrantyStatus field whose value is exactly Y or N. If none
                // matches, the group value is empty and the default case throws.
                string warrantyStatus = Regex.Match(result, "\"warrantyStatus\"\\s*:\\s*\"(?<WarrantyStatus>Y|N)\"", RegexOptions.CultureInvariant).Groups["WarrantyStatus"].Value;

                switch(warrantyStatus)
                {
                    case "Y":
                    {
                        var info = device.GetWarranty();
                        info.SetWarranty(WarrantyInfo.WarrantyStateType.Valid, null, WarrantyLocation);
                        break;
                    }
                    case "N":
                    {
                        var info = device.GetWarranty();
                        info.SetWarranty(WarrantyInfo.WarrantyStateType.OutOfWarranty, null, WarrantyLocation);
                        break;
                    }
                    default:
                        // This message matches none of the device-read phrases checked below, so
                        // an unrecognised reply is stored as NotValid.
                        throw new InvalidOperationException("Unable to verify warranty for this device.");
                }
            }
            catch(Exception exception)
            {
                var info = device.GetWarranty();
                // No network means the check never really ran, so the state stays NotChecked
                // rather than NotValid. A failure is stored with an empty location, as for an IMEI
                // read failure, so the next request for the same region asks again.
                if(!NetworkInterface.GetIsNetworkAvailable())
                {
                    info.SetWarranty(WarrantyInfo.WarrantyStateType.NotChecked, new NoInternetConnectionException(), string.Empty);
                }
                else if(exception.Message.ToLower().Contains("invalid response from device") || exception.Message.ToLower().Contains("value cannot be null") || exception.Message.ToLower().Contains("could not get response"))
                {
                    // A message mentioning a device-read problem, compared in lower case, is
                    // treated as not checked and replaced by ReadingDeviceInfoException.
                    info.SetWarranty(WarrantyInfo.WarrantyStateType.NotChecked, new ReadingDeviceInfoException(), string.Empty);
                    Tracer<WarrantyCheckLogic>.WriteError(exception);
                }
                else
                {
                    // Any other failure, including HTTP errors and an oversized reply, is stored
                    // as NotValid with the original exception kept.
                    info.SetWarranty(WarrantyInfo.WarrantyStateType.NotValid, exception, string.Empty);
                    Tracer<WarrantyCheckLogic>.WriteError(exception);
                }
            }
        }

        /// <summary>
        /// Has the device fetch its VID from the server, using the credentials and Asv values; the
        /// request is made only after CheckCredentials has set ConnectionEstablished.
        /// </summary>
        private void CheckVid()
        {
            Tracer<WarrantyCheckLogic>.WriteInformation("Checking VID");
            var device = connectivity.SelectedDevice;
            if(device == null)
            {
                return;
            }

            if (ConnectionEstablished)
            {
                try
                {
                    // A null Asv throws here inside the try, so it is recorded through the catch
                    // below rather than escaping the task.
                    device.CheckWarranty(ServerUrl, UserName, Password, Asv.AsvNumber, Asv.CountryCode, ProxyUrl, ProxyUserName, ProxyPassword);
                    Tracer<WarrantyCheckLogic>.WriteInformation("Vid acquired");
                }
                catch(Exception exception)
                {
                    Tracer<WarrantyCheckLogic>.WriteError(exception, "Checking VID");
                    var info = device.GetWarranty();
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        info.SetVid(WarrantyInfo.VidStateType.NotChecked, new NoInternetConnectionException());
                    }
                    else if (exception.Message.ToLower().Contains("invalid response from device") || exception.Message.ToLower().Contains("value cannot be null"))
                    {
                        // Unlike CheckWarranty, the original exception is kept here, and the
                        // phrase list has no "could not get response".
                        info.SetVid(WarrantyInfo.VidStateType.NotChecked, exception);
                    }
                    else
                    {
                        info.SetVid(WarrantyInfo.VidStateType.NotValid, exception);
                    }
                }
            }
            else
            {
                Tracer<WarrantyCheckLogic>.WriteInformation("VID login invalid credentials");
                var info = device.GetWarranty();
                // With no established connection no request is made, and the VID stays NotChecked
                // with an InvalidCredentialException.
                info.SetVid(WarrantyInfo.VidStateType.NotChecked, new InvalidCredentialException());
            }
        }

        /// <summary>
        /// State and Exception read the wrapped info each time they are accessed, not when the
        /// wrapper is created.
        /// </summary>
        public class WarrantyData
        {
            private readonly WarrantyInfo warrantyInfo;

            internal WarrantyData(WarrantyInfo warrantyInfo)
            {
                this.warrantyInfo = warrantyInfo;
            }

            public enum WarrantyState
            {
                NotChecked,
                ValidInThisCountry,
                OutOfWarranty,
                NotValid
            }

            /// <summary>
            /// Valid maps to ValidInThisCountry; a value outside the four handled ones throws
            /// NotImplementedException.
            /// </summary>
            public WarrantyState State
            {
                get
                {
                    switch(warrantyInfo.WarrantyState)
                    {
                        case WarrantyInfo.WarrantyStateType.NotChecked:
                            return WarrantyState.NotChecked;

                        case WarrantyInfo.WarrantyStateType.NotValid:
                            return WarrantyState.NotValid;

                        case WarrantyInfo.WarrantyStateType.Valid:
                            return WarrantyState.ValidInThisCountry;

                        case WarrantyInfo.WarrantyStateType.OutOfWarranty:
                            return WarrantyState.OutOfWarranty;

                        default:
                            throw new NotImplementedException(String.Format("Unknown type: {0}", warrantyInfo.WarrantyState));
                    }
                }
            }

            public Exception Exception
            {
                get
                {
                    return warrantyInfo.WarrantyException;
                }
            }
        }

        public class VidData
        {
            private readonly WarrantyInfo warrantyInfo;

            internal VidData(WarrantyInfo warrantyInfo)
            {
                this.warrantyInfo = warrantyInfo;
            }

            public string Number
            {
                get { return warrantyInfo.TiaId; }
            }

            public string ActivationDate
            {
                get { return warrantyInfo.ActivationDate; }
            }

            public enum VidState
            {
                NotChecked,
                NotValid,
                Valid,
            }

            /// <summary>
            /// Same mapping for the VID; the throw after the switch covers any value not listed.
            /// </summary>
            public VidState State
            {
                get
                {
                    switch(warrantyInfo.VidState)
                    {
                        case WarrantyInfo.VidStateType.NotChecked:
                            return VidState.NotChecked;

                        case WarrantyInfo.VidStateType.NotValid:
                            return VidState.NotValid;

                        case WarrantyInfo.VidStateType.Valid:
                            return VidState.Valid;
                    }
                    throw new NotImplementedException(String.Format("Unknown type: {0}", warrantyInfo.VidState));
                }
            }

            public Exception Exception
            {
                get
                {
                    return warrantyInfo.VidException;
                }
            }

            /// <summary>
            /// Leaves the validity decision to the wrapped info rather than deriving it from State.
            /// </summary>
            public bool IsValid()
            {
                return warrantyInfo.IsVidValid();
            }
        }
    }
}
