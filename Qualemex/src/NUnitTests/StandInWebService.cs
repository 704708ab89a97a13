using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using TelraRen;

namespace NUnitTests
{
    /// <summary>
    /// Runs the stand-in for the Qualemex web service (stubs/webservice/qualemex_service.py) for a
    /// test, with one user, a set "Notes" and two permissions, and points the data folder's
    /// app_settings.properties at it until disposed.
    /// </summary>
    internal sealed class StandInWebService : IDisposable
    {
        /// <summary>
        /// These must match the --user and --api-key arguments passed to the script, since tests
        /// log in with them.
        /// </summary>
        public const string UserName = "tester", Email = "tester@example.com", Password = "secret", ApiKey = "test-key";

        private static readonly string SettingsFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Preferences.ApplicationDataFolderName, "app_settings.properties");

        private readonly Process process;
        private readonly string previousSettings;

        public string Url { get; private set; }
        public string RecordFolder { get; private set; }

        private StandInWebService(string filesFolder, string sourceFile)
        {
            // Port 0 lets the system pick a free loopback port. The listener is stopped at once so
            // that the script can bind the same port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            RecordFolder = Path.Combine(Path.GetTempPath(), "qualemex-record-" + Guid.NewGuid().ToString("N"));

            // Found from this source file's compile-time folder: three levels up, then
            // stubs/webservice.
            string script = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(sourceFile), "..", "..", "..", "stubs", "webservice", "qualemex_service.py"));
            string arguments = string.Format("\"{0}\" --port {1} --api-key {2} --user {3}:{4}:{5} --set Notes --permission private:Private --permission public:Public --record \"{6}\"",
                script, port, ApiKey, UserName, Password, Email, RecordFolder);
            if (filesFolder != null)
                arguments += " --files \"" + filesFolder + "\"";
            process = Process.Start(new ProcessStartInfo("python3", arguments) { UseShellExecute = false });
            // Waits until the service answers before the settings point the program at it.
            WaitUntilAnswering(port);

            // Kept so that Dispose can put it back. Null means there was no file, and Dispose
            // deletes it.
            if (File.Exists(SettingsFile))
                previousSettings = File.ReadAllText(SettingsFile);
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllText(SettingsFile, string.Format("ApiHost={0}\nApiKey={1}\nAutoUpdateUri={0}files/UpdateInfo.xml\nAppLanguages=en:English\n", Url, ApiKey));
        }

        public static StandInWebService Start(string filesFolder = null)
        {
            return new StandInWebService(filesFolder, SourceFile());
        }

        /// <summary>
        /// CallerFilePath is filled in at compile time with the path of the calling source file,
        /// which is this file.
        /// </summary>
        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }

        private void WaitUntilAnswering(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    // Gives up after 100 failed tries 100 ms apart (about ten seconds), or at once
                    // if python has exited.
                    if (attempt == 100 || process.HasExited)
                        throw new InvalidOperationException("The stand-in web service did not start on port " + port);
                    Thread.Sleep(100);
                }
            }
        }

        public void Stop()
        {
            // The HasExited check lets Dispose call Stop again after an explicit Stop.
            if (!process.HasExited)
            {
                process.Kill();
                process.WaitForExit();
            }
        }

        public void Dispose()
        {
            Stop();
            if (previousSettings == null)
                File.Delete(SettingsFile);
            else
                File.WriteAllText(SettingsFile, previousSettings);
        }
    }
}
