namespace Calvirel.BrabeLor.Utils
{
    /// <summary>
    /// Writes the libraries' errors and warnings to <see cref="System.Diagnostics.Trace"/>.
    /// </summary>
    public static class Trace
    {
        /// <summary>
        /// Writes an error; the format is used only when arguments are given.
        /// </summary>
        public static void Error(string format, params object[] args)
        {
            System.Diagnostics.Trace.TraceError(Format(format, args));
        }

        /// <summary>
        /// Writes a warning; the format is used only when arguments are given.
        /// </summary>
        public static void Warning(string format, params object[] args)
        {
            System.Diagnostics.Trace.TraceWarning(Format(format, args));
        }

        private static string Format(string format, object[] args)
        {
            return (args == null || args.Length == 0) ? format : string.Format(format, args);
        }
    }
}
