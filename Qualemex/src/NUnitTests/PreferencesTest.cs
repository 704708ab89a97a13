using System;
using NUnit.Framework;
using TelraRen;
using Qualemex;
using System.Windows.Forms;

namespace NUnitTests
{
    [TestFixture]
    public class PreferencesTest
    {
        private Version appVersion;
        private DateTime appReleaseDate;
        private string userNameOrEmail;
        private string password;
        private bool startWithWindows;
        private bool checkForUpdates;
        private KeyboardHook composeItemHook;
        private KeyboardHook createFromClipboardHook;
        private KeyboardHook createFromSelectionHook;
        private string chosenLanguage;

        [SetUp]
        public void Init()
        {
            // Reload from storage first, so the negated flags below are the opposite of what is
            // stored and the round trip can only pass if Store writes them.
            Preferences.Refresh(false);

            appVersion = new Version("0.0.0.0");
            appReleaseDate = new DateTime(2000, 1, 1);
            userNameOrEmail = "user_email";
            password = "user_password";
            startWithWindows = !Preferences.StartWithWindows;
            checkForUpdates = !Preferences.CheckForUpdates;
            chosenLanguage = "kz";

            composeItemHook = new KeyboardHook(Keys.Shift | Keys.Alt, Keys.Sleep);
            createFromClipboardHook = new KeyboardHook(Keys.Shift | Keys.Alt, Keys.PrintScreen);
            createFromSelectionHook = new KeyboardHook(Keys.Shift | Keys.Alt, Keys.Subtract);

            // Taken after the reload and put back in TearDown, so the values a test stores never
            // outlive it.
            PreferencesBufferer.BufferPreferencesData();
        }

        [TearDown]
        public void Cleanup()
        {
            PreferencesBufferer.RestorePreferencesData();
        }


        [Test]
        public void TestStoringValues()
        {
            Preferences.AppVersion = appVersion;
            Preferences.AppReleaseDate = appReleaseDate;
            Preferences.UserNameOrEmail = userNameOrEmail;
            Preferences.UserPassword = password;
            Preferences.StartWithWindows = startWithWindows;
            Preferences.CheckForUpdates = checkForUpdates;
            Preferences.chosenLanguage = chosenLanguage;
            Preferences.ComposeItemHook = composeItemHook;
            Preferences.CreateFromClipboardHook = createFromClipboardHook;
            Preferences.CreateFromSelectionHook = createFromSelectionHook;
            Assert.True(Preferences.Store());
            // Reloads from storage, so the asserts read what Store wrote rather than the values
            // just assigned.
            Preferences.Refresh(false);

            Assert.AreEqual(userNameOrEmail, Preferences.UserNameOrEmail);
            Assert.AreEqual(password, Preferences.UserPassword);
            Assert.AreEqual(startWithWindows, Preferences.StartWithWindows);
            Assert.AreEqual(checkForUpdates, Preferences.CheckForUpdates);
            Assert.AreEqual(chosenLanguage, Preferences.chosenLanguage);
            Assert.AreEqual(composeItemHook, Preferences.ComposeItemHook);
            Assert.AreEqual(createFromClipboardHook, Preferences.CreateFromClipboardHook);
            Assert.AreEqual(createFromSelectionHook, Preferences.CreateFromSelectionHook);
        }


        [Test]
        public void TestCreatingShortcat()
        {
            // Either branch leaves the startup shortcut as it was found, once both of its asserts
            // pass.
            bool exists = Preferences.existsShortcutInStartup();
            if (exists)
            {
                Preferences.deleteShortcutFromStartup();
                Assert.False(Preferences.existsShortcutInStartup());
                Preferences.createShortcutInStartup();
                Assert.True(Preferences.existsShortcutInStartup());
            }
            else
            {
                Preferences.createShortcutInStartup();
                Assert.True(Preferences.existsShortcutInStartup());
                Preferences.deleteShortcutFromStartup();
                Assert.False(Preferences.existsShortcutInStartup());
            }
        }
    }
}
