using System;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using Qualemex;
using TelraRen;
using TelraRen.Lang;

namespace NUnitTests
{
    [TestFixture]
    public class StartTest
    {
        private StandInWebService service;

        [SetUp]
        public void Init()
        {
            // Cleanup undoes these steps in reverse: it disposes the service, then restores the
            // preferences.
            PreferencesBufferer.BufferPreferencesData();
            service = StandInWebService.Start();
            LocalizationEngine.SetComponentName("clipper");
        }

        [TearDown]
        public void Cleanup()
        {
            // Copied first, because closing a form removes it from OpenForms during the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                form.Close();
            service.Dispose();
            PreferencesBufferer.RestorePreferencesData();
        }

        private static T FindOpen<T>() where T : Form
        {
            // Pumps messages for up to a second so that a form opened by a click can appear.
            // Returns null if it does not.
            WinFormsPump.Until(() => Application.OpenForms.OfType<T>().Any(), 1);
            return Application.OpenForms.OfType<T>().FirstOrDefault();
        }

        private static MenuItem MenuEntry(string key)
        {
            string text = LocalizationEngine.m_ResourceManager.GetString(key);
            // Matched by prefix, so an entry's text need only begin with the localized string. The
            // first match wins.
            return Clipper.notifyIcon1.ContextMenu.MenuItems.Cast<MenuItem>().First(m => m.Text.StartsWith(text));
        }

        [Test]
        public void TrayMenuEntriesOpenWhatTheyName()
        {
            Clipper clipper = new Clipper();

            Assert.IsTrue(Clipper.notifyIcon1.Visible);
            string[] texts = Clipper.notifyIcon1.ContextMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
            // Twelve entries when no update is offered; UpdatesTest expects two more when one is.
            Assert.AreEqual(12, texts.Length);
            Assert.AreEqual(LocalizationEngine.m_ResourceManager.GetString("Exit"), texts[11]);

            MenuEntry("About").PerformClick();
            Assert.IsNotNull(FindOpen<AboutForm>());
            MenuEntry("Preferences").PerformClick();
            Assert.IsNotNull(FindOpen<PreferencesForm>());
            MenuEntry("QueuedItems").PerformClick();
            Assert.IsNotNull(FindOpen<Qualemex.QualemexOfflineQueue.QueueForm>());
            MenuEntry("composeItem").PerformClick();
            Assert.IsNotNull(FindOpen<Qualemex.GUI.SaveItemForm>());
            MenuEntry("lbScreenCapturing").PerformClick();
            Assert.IsNotNull(FindOpen<ScreenshotForm>());
            clipper.Dispose();
        }

        [Test]
        public void WelcomeNoticeWithoutAccountOpensPreferences()
        {
            Preferences.UserNameOrEmail = "";
            Preferences.UserPassword = "";
            Preferences.Store();

            Clipper clipper = new Clipper();

            NotificationDialog notice = FindOpen<NotificationDialog>();
            Assert.IsNotNull(notice);
            Assert.AreEqual(LocalizationEngine.m_ResourceManager.GetString("WelcomeToQualemex"), notice.Message);
            // Calls the accept handler directly, as a click on the notice's accept button would.
            notice.AcceptAction(notice, EventArgs.Empty);
            Assert.IsNotNull(FindOpen<PreferencesForm>());
            clipper.Dispose();
        }

        [Test]
        public void AboutShowsVersionAndReleaseDate()
        {
            Preferences.Refresh(false);
            AboutForm about = new AboutForm();

            string shown = about.Controls.Find("lbVersionAndDate", true)[0].Text;

            Assert.AreEqual(string.Format("{0}, {1:yyyy-MM-dd}", Preferences.AppVersion, Preferences.AppReleaseDate), shown);
            about.Dispose();
        }

        [Test]
        public void ExitEndsTheProgram()
        {
            Clipper clipper = new Clipper();
            bool iconDisposed = false;
            Clipper.notifyIcon1.Disposed += (sender, e) => iconDisposed = true;
            // Exit must be clicked from inside Application.Run's loop, so a timer does it after
            // half a second.
            Timer exit = new Timer { Interval = 500 };
            exit.Tick += (sender, e) => { exit.Stop(); MenuEntry("Exit").PerformClick(); };
            exit.Start();
            // Ends the loop after five seconds so that an Exit that does nothing fails the test
            // instead of hanging it.
            Timer giveUp = new Timer { Interval = 5000 };
            bool gaveUp = false;
            giveUp.Tick += (sender, e) => { giveUp.Stop(); gaveUp = true; Application.ExitThread(); };
            giveUp.Start();

            Application.Run(clipper);
            giveUp.Stop();

            Assert.IsFalse(gaveUp);
            Assert.IsTrue(clipper.IsDisposed);
            Assert.IsTrue(iconDisposed);
        }

        [Test]
        public void SecondStartSeesTheFirst()
        {
            Assert.IsFalse(Program.IsRunning());
            // Relies on the first call registering this process, so only the second call sees a
            // running instance.
            Assert.IsTrue(Program.IsRunning());
        }
    }
}
