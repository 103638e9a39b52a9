/*
 * Gives callers a static logging API for each type argument; its methods either forward a finished
 * message to RobustTracer<T> or first format it with the current culture. LogEntry and LogExit
 * first ask TraceManager whether verbose logs are on. Only after that do they build a stack trace
 * to name the calling method, so they stay cheap while verbose tracing is off. No state is held
 * here, and all output goes through RobustTracer<T>.
 */
namespace SeldeTec.Tracer {
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Globalization;

    using Nokia.CareSuite.Diagnostics;

    public static class Tracer<T> {
        #region Public Methods and Operators

        public static void WriteVerbose(string messageText) {
            RobustTracer<T>.WriteVerbose(messageText);
        }

        /// <summary>
        /// Frame 0 is LogEntry itself and frame 1 is its caller, and the FrameCount guard keeps
        /// GetFrame(1) from returning null. For a call inside MyApp.Orders.Save, the message reads
        /// Entering MyApp.Orders.Save.
        /// </summary>
        public static void LogEntry() {
            if (!TraceManager.IsVerboseLogsEnabled()) {
                return;
            }
            StackTrace st = new StackTrace();
            if (st.FrameCount <= 1) {
                return;
            }

            Type type = st.GetFrame(1).GetMethod().DeclaringType;
            // DeclaringType can be null for methods that belong to no type, such as module-level
            // methods, and such callers are simply not logged.
            if (type == null) {
                return;
            }

            string @namespace = type.Namespace;
            string className = type.Name;

            RobustTracer<T>.WriteVerbose(
                "Entering {0}.{1}.{2}", 
                @namespace, 
                className, 
                st.GetFrame(1).GetMethod().Name);
        }

        /// <summary>
        /// Mirrors LogEntry with Exiting in place of Entering; the two are not paired, so an entry
        /// with no matching exit goes unnoticed.
        /// </summary>
        public static void LogExit() {
            if (!TraceManager.IsVerboseLogsEnabled()) {
                return;
            }
            StackTrace st = new StackTrace();
            if (st.FrameCount <= 1) {
                return;
            }

            Type type = st.GetFrame(1).GetMethod().DeclaringType;
            if (type == null) {
                return;
            }

            string @namespace = type.Namespace;
            string className = type.Name;

            RobustTracer<T>.WriteVerbose(
                "Exiting {0}.{1}.{2}", 
                @namespace, 
                className, 
                st.GetFrame(1).GetMethod().Name);
        }

        public static void WriteInformation(string messageText) {
            RobustTracer<T>.WriteInformation(messageText);
        }

        /// <summary>
        /// Formatting happens here before RobustTracer&lt;T&gt; sees the message. A null format
        /// throws ArgumentNullException from string.Format, and a placeholder with no matching
        /// argument throws FormatException.
        /// </summary>
        public static void WriteInformation(string format, object arg) {
            RobustTracer<T>.WriteInformation(string.Format(CultureInfo.CurrentCulture, format, arg));
        }

        public static void WriteInformation(string format, object arg0, object arg1) {
            RobustTracer<T>.WriteInformation(string.Format(CultureInfo.CurrentCulture, format, arg0, arg1));
        }

        public static void WriteInformation(string format, object arg0, object arg1, object arg2) {
            RobustTracer<T>.WriteInformation(string.Format(CultureInfo.CurrentCulture, format, arg0, arg1, arg2));
        }

        /// <summary>
        /// This overload is used for four or more arguments or an explicit array; the fixed-arity
        /// overloads above need no params array.
        /// </summary>
        public static void WriteInformation(string format, params object[] args) {
            RobustTracer<T>.WriteInformation(string.Format(CultureInfo.CurrentCulture, format, args));
        }

        public static void WriteWarning(string messageText) {
            RobustTracer<T>.WriteWarning(messageText);
        }

        public static void WriteWarning(string format, object arg) {
            RobustTracer<T>.WriteWarning(string.Format(CultureInfo.CurrentCulture, format, arg));
        }

        public static void WriteWarning(string format, object arg0, object arg1) {
            RobustTracer<T>.WriteWarning(string.Format(CultureInfo.CurrentCulture, format, arg0, arg1));
        }

        public static void WriteWarning(string format, object arg0, object arg1, object arg2) {
            RobustTracer<T>.WriteWarning(string.Format(CultureInfo.CurrentCulture, format, arg0, arg1, arg2));
        }

        public static void WriteWarning(string format, params object[] args) {
            RobustTracer<T>.WriteWarning(string.Format(CultureInfo.CurrentCulture, format, args));
        }

        public static void WriteError(string messageText) {
            RobustTracer<T>.WriteError(messageText);
        }

        public static void WriteError(string format, object arg) {
            RobustTracer<T>.WriteError(string.Format(CultureInfo.CurrentCulture, format, arg));
        }

        /// <summary>
        /// The exception overloads pass the exception object itself rather than a formatted string,
        /// so RobustTracer&lt;T&gt; decides how it is written.
        /// </summary>
        public static void WriteError(System.Exception error) {
            RobustTracer<T>.WriteError(error);
        }

        public static void WriteError(System.Exception error, string messageText) { 
            RobustTracer<T>.WriteError(error, messageText);
        }

        #endregion
    }
}
