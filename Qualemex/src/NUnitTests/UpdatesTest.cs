using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Qualemex;
using Qualemex.GUI;
using TelraRen;
using TelraRen.Lang;

namespace NUnitTests
{
    [TestFixture]
    public class UpdatesTest
    {
        // Updater downloads the version file into the program's data folder.
        private static readonly string DownloadedVersionFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Preferences.ApplicationDataFolderName, "UpdateInfo.xml");

        private string filesFolder;
        private string previousVersionFile;
        private StandInWebService service;

        [SetUp]
        public void Init()
        {
            PreferencesBufferer.BufferPreferencesData();
            // Null means there was no file; Cleanup then deletes the one the updater wrote.
            previousVersionFile = File.Exists(DownloadedVersionFile) ? File.ReadAllText(DownloadedVersionFile) : null;
            LocalizationEngine.SetComponentName("clipper");

            // The installed version, as the installer records it.
            Preferences.SetRegValue("AppVersion", "2.0.0.0");
            // Preferences are stored only after this, so they are written on top of the installed
            // version just set.
            Preferences.Refresh(false);
            Preferences.CheckForUpdates = true;
            Preferences.UserNameOrEmail = StandInWebService.UserName;
            Preferences.UserPassword = StandInWebService.Password;
            Preferences.Store();

            // A fresh folder per test, served under files/ and deleted with its contents in
            // Cleanup.
            filesFolder = Path.Combine(Path.GetTempPath(), "qualemex-files-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(filesFolder);
        }

        [TearDown]
        public void Cleanup()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                form.Close();
            // The found update is kept for the process; the next clipper starts without it.
            typeof(Clipper).GetField("currentUpdateInfo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The python process is killed before its files folder is deleted.
            service.Dispose();
            Directory.Delete(filesFolder, true);
            if (previousVersionFile == null)
                File.Delete(DownloadedVersionFile);
            else
                File.WriteAllText(DownloadedVersionFile, previousVersionFile);
            PreferencesBufferer.RestorePreferencesData();
            Preferences.Refresh(false);
        }

        /// <summary>
        /// Serves an UpdateInfo.xml offering the given version, with notes for 1.9 (older than the
        /// running 2.0), 2.1 (English and German) and 2.2 (English only).
        /// </summary>
        private void ServeVersion(string version)
        {
            // The file is written once the service already answers, but before anything in the
            // test fetches it.
            service = StandInWebService.Start(filesFolder);
            File.WriteAllText(Path.Combine(filesFolder, "UpdateInfo.xml"), string.Format(
                "<version_config><version>{0}</version><release_date>2024-05-01</release_date>" +
                "<location>{1}files/qualemex_setup.exe</location><release_notes>" +
                "<release_note version=\"1.9\"><text lang_code=\"en\">Old fixes</text></release_note>" +
                "<release_note version=\"2.1\"><text lang_code=\"en\">Faster saving</text><text lang_code=\"DE\">Schnelleres Speichern</text></release_note>" +
                "<release_note version=\"2.2\"><text lang_code=\"en\">New tray menu</text></release_note>" +
                "</release_notes></version_config>", version, service.Url));
        }

        private static string UpdateEntryText()
        {
            return LocalizationEngine.m_ResourceManager.GetString("UpdateClipper");
        }

        [Test]
        public void TestNewerVersionPutsUpdateIntoMenuAndNotice()
        {
            ServeVersion("2.2");
            Clipper clipper = new Clipper();

            // The update check runs in the background, so up to 20 seconds are allowed for the
            // entry to reach the top.
            Assert.IsTrue(WinFormsPump.Until(() => Clipper.notifyIcon1.ContextMenu.MenuItems[0].Text == UpdateEntryText(), 20));
            Assert.IsTrue(Clipper.notifyIcon1.ContextMenu.MenuItems[0].DefaultItem);
            // Two more than the twelve entries shown without an update.
            Assert.AreEqual(14, Clipper.notifyIcon1.ContextMenu.MenuItems.Count);

            // The pointer resting on the icon (Xvfb's pointer does not move).
            typeof(Clipper).GetMethod("showNotificationOnNotifyIconMouseMove", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clipper, null);
            NotificationDialog notice = null;
            Assert.IsTrue(WinFormsPump.Until(() => (notice = Application.OpenForms.OfType<NotificationDialog>().FirstOrDefault()) != null, 5));
            Assert.AreEqual(LocalizationEngine.m_ResourceManager.GetString("NewVersionAvailable"), notice.Message);
            Assert.AreEqual(LocalizationEngine.m_ResourceManager.GetString("Update"), notice.AcceptText);
            clipper.Dispose();
        }

        [Test]
        public void TestReleaseNotesNewestFirstInChosenLanguageElseEnglish()
        {
            Preferences.chosenLanguage = "de";
            Preferences.Store();
            ServeVersion("2.2");

            UpdateInfo info = Updater.DownloadVersionInfo();
            // 2.2 is newer than the installed 2.0.
            Assert.IsTrue(Updater.NeedUpdates(info.Version));
            ReleaseNotesForm form = new ReleaseNotesForm(info);

            string heading = LocalizationEngine.m_ResourceManager.GetString("ReleaseNotesVersion");
            // Newest first, with blocks separated by a blank line. 1.9 is left out as older than
            // the running 2.0. 2.1 shows the "DE" text for the chosen "de", so the language match
            // ignores case; 2.2 has only English and falls back to it.
            string expected = string.Format(heading, "2.2") + "\r\nNew tray menu\r\n\r\n" + string.Format(heading, "2.1") + "\r\nSchnelleres Speichern";
            Assert.AreEqual(expected, form.Controls.Find("tbReleaseNotes", true)[0].Text);
            form.Dispose();
        }

        [Test]
        public void TestSameVersionChangesNothing()
        {
            ServeVersion("2.0");

            // The same version as installed is not an update.
            Assert.IsFalse(Updater.NeedUpdates(Updater.DownloadVersionInfo().Version));

            Clipper clipper = new Clipper();
            string log = Path.Combine(service.RecordFolder, "requests.log");
            // Our check and the clipper's each fetch the file; a second of pumping then lets a
            // found update reach the menu.
            Assert.IsTrue(WinFormsPump.Until(() => File.Exists(log) && File.ReadAllLines(log).Count(l => l.Contains("GET /files/UpdateInfo.xml 200")) == 2, 20));
            // A condition that never holds just pumps messages for the full second.
            WinFormsPump.Until(() => false, 1);
            // Still twelve, so no update entry was added.
            Assert.AreEqual(12, Clipper.notifyIcon1.ContextMenu.MenuItems.Count);
            Assert.AreNotEqual(UpdateEntryText(), Clipper.notifyIcon1.ContextMenu.MenuItems[0].Text);
            clipper.Dispose();
        }
    }
}
