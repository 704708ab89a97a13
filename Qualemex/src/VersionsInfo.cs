using System;

namespace Qualemex
{
    public static class VersionsInfo
    {
        public static Version GetClipperVersion()
        {
            try
            {
                // Version of the assembly that contains this code.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            }
            catch
            {
                // Any failure yields null instead of throwing, so callers must handle null.
                return null;
            }
        }

        public static Version GetApiAbstractionVersion()
        {
            try
            {
                // Reads the assembly that defines this type, not the executing one.
                return System.Reflection.Assembly.GetAssembly(typeof(MiraTix.QualemexApiServer)).GetName().Version;
            }
            catch
            {
                return null;
            }
        }

        public static Version GetTelraRenVersion()
        {
            try
            {
                return System.Reflection.Assembly.GetAssembly(typeof(TelraRen.NotificationDialog)).GetName().Version;
            }
            catch
            {
                return null;
            }
        }

        public static Version GetRtfConverterVersion()
        {
            try
            {
                return System.Reflection.Assembly.GetAssembly(typeof(Qualemex.Rtf.Itenso.RtfToHtmlParser)).GetName().Version;
            }
            catch
            {
                return null;
            }
        }

        public static string GetComponentsVersion()
        {
            Version clipperVersion = GetClipperVersion();
            Version apiAbstractionVersion = GetApiAbstractionVersion();
            Version telraRenVersion = GetTelraRenVersion();
            Version rtfConverterVersion = GetRtfConverterVersion();
            // A null version formats as empty text, for example "TelraRen=|rtfConverter=".
            return string.Format("Qualemex={0}|ApiAbstraction={1}|TelraRen={2}|rtfConverter={3}", clipperVersion, apiAbstractionVersion, telraRenVersion, rtfConverterVersion);
        }
    }
}
