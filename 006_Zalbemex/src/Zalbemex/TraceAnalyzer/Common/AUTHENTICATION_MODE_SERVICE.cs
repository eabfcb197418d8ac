namespace Zalbemex.TraceAnalyzer.Common
{
    /// <summary>
    /// Authentication modes the trace analyzer accepts when it opens a trace table.
    /// </summary>
    public class AUTHENTICATION_MODE_SERVICE
    {
        public const int CREDENTIAL_SSPI = 0;
        public const int CREDENTIAL_SQL = 1;
    }
}
