using System;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Xml;
using TelraRen;

namespace Qualemex
{
    class Updater
    {
        // these fields define the current application data folder path.
        private const string appDataFolderName = "Qualemex";
        private const string versionFileName = "UpdateInfo.xml";
        private const string setupName = "qualemex_setup.exe";

        // creating a GUID for temp dir for update 
        private const string guid = "{58C99D07-219A-4a3a-B42B-6DA5ABC7C61C}";

        // this method selects the version number from document located at specified path.
        // you can download the latest version info file.
        public static UpdateInfo DownloadVersionInfo()
        {
            Preferences.Refresh(false);
            string remoteVersionRepository = Preferences.AutoUpdateUri;

            //---
            string appPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + Preferences.ApplicationDataFolderName;

            TelraRen.Logger.Log("Getting application data folder path");

            // Each stage logs the inner exception and throws its own type: Exception for the
            // folder, WebException for the download, XmlException for parsing.
            try
            {
                if (!Directory.Exists(appPath))
                {
                    TelraRen.Logger.Log("Creating application data directory");
                    Directory.CreateDirectory(appPath);
                }
            }
            catch (Exception ex)
            {
                TelraRen.Logger.LogException(string.Format("Cannot create the application directory '{0}'", appPath), ex);
                throw new Exception("Cannot access the folder to download the version file.");
            }
            //---
            string fName = Path.Combine(appPath, versionFileName);

            try
            {
                TelraRen.Logger.Log("Downloading the version file.");
                WebClient client = new WebClient();
                // DownloadFile overwrites the version file left by an earlier check.
                client.DownloadFile(remoteVersionRepository, fName);
            }
            catch (Exception ex)
            {
                TelraRen.Logger.LogException(string.Format("Cannot download the version info.\nLink:{0}\nDownload Path: {1}",remoteVersionRepository, fName), ex);
                throw new WebException("Cannot download the version file to compare revisions.");
            }

            try
            {
                TelraRen.Logger.Log("Parsing the version info file.");
                //---Parsing the version file.
                XmlDocument xmlVersion = new XmlDocument();
                using (StreamReader sr = new StreamReader(fName))
                    xmlVersion.Load(sr);
                // A missing node makes SelectSingleNode return null, and InnerText then throws,
                // which the catch turns into an XmlException.
                Version version = new Version(xmlVersion.SelectSingleNode("/version_config/version").InnerText);
                DateTime releaseDate = DateTime.Parse(xmlVersion.SelectSingleNode("/version_config/release_date").InnerText);
                string location = xmlVersion.SelectSingleNode("/version_config/location").InnerText;
                ReleaseNotesCollection releaseNotes = ExtractReleaseNotes(xmlVersion);

                //---
                UpdateInfo info = new UpdateInfo(version, releaseDate, location, releaseNotes);

                return info;
            }
            catch (Exception ex)
            {
                TelraRen.Logger.LogException("Cannot parse the version file.", ex);
                throw new System.Xml.XmlException("Cannot retrieve information from the version file.");
            }
        }

        // this method compares the current version with the specified one and returns true if the current version is older.
        public static bool NeedUpdates(Version repoVersion)
        {
            Preferences.Refresh(false);
            // True only when repoVersion is newer than AppVersion; an equal version needs no
            // update.
            return (repoVersion.CompareTo(Preferences.AppVersion) == 1);
        }

        // this method updates the application and exits it in order to be updated.
        public static void UpdateApplication(UpdateInfo info)
        {
            lock (new object())
            {
                //---Creating directory for update
                string dir = Path.Combine(Path.GetTempPath(), guid);
                
                //-- if directory exists, will delete it.
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);

                Directory.CreateDirectory(dir);

                //---Creating file path in directory.
                string file = Path.Combine(dir, setupName);

                //---Downloading the new version setup application.
                WebClient wc = new WebClient();
                // The download sits outside the try, so its failures reach the caller unlogged and
                // unwrapped.
                wc.DownloadFile(info.Location, file);
                //---
                try
                {
                    ProcessStartInfo psInfo = new ProcessStartInfo(file, "/SILENT /SUPPRESSMSGBOXES");
                    psInfo.WorkingDirectory = dir;
                    if (Environment.OSVersion.Version.Major >= 6)
                    {
                        //Vista or higher version
                        psInfo.Verb = "runas";
                    }
                    TelraRen.Logger.Log("Starting setup process");
                    // A declined elevation prompt makes Process.Start throw, and the catch below
                    // reports it.
                    Process.Start(psInfo);
                    TelraRen.Logger.Log("EXIT CLIPPER TO START UPDATING");
                    // Exit follows the start at once so the setup can replace this program's
                    // files.
                    Environment.Exit(0);
                }
                catch (Exception ex)
                {
                    TelraRen.Logger.LogException("Exception occured while starting updater.", ex);
                    throw new Exception("Cannot start the updater.");
                }
            }
        }
        // extract release notes
        private static ReleaseNotesCollection ExtractReleaseNotes(XmlDocument xmlDoc)
        {
            ReleaseNotesCollection notes = new ReleaseNotesCollection();
            // The relative path starts at the document node, so it finds the same root as the
            // absolute paths above.
            foreach (XmlNode nReleaseNoteList in xmlDoc.SelectNodes("version_config/release_notes/release_note"))
            {
                // A release_note without a version attribute throws here, inside the parsing try.
                Version releaseNoteVersion = new Version(nReleaseNoteList.Attributes["version"].InnerText);
                // Only notes newer than the installed version are kept. For installed 2.1 and
                // notes for 2.0, 2.1 and 2.2, only 2.2 remains.
                if (!(Preferences.AppVersion >= releaseNoteVersion))
                {
                    foreach (XmlNode noteText in nReleaseNoteList.SelectNodes("text"))
                    {
                        // Codes are lower-cased so "EN" and "en" fill one entry.
                        string langCode = noteText.Attributes["lang_code"].InnerText.ToLower();
                        if (!notes.ContainsKey(langCode))
                        {
                            notes.Add(langCode, new ReleaseNote());
                        }
                        notes[langCode].Add(releaseNoteVersion, noteText.InnerText);
                    }
                }
            }
            return notes;
        }
    }

}
