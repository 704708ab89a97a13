/*
 * Tests the preferences helpers: the encryption pair against a fixed cipher text, the
 * store-and-load round trip of a properties value with line breaks, and the placement and closing
 * of the notification dialog.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using TelraRen;

namespace NUnitTests
{
    [TestFixture]
    class TestPreferences
    {
        [SetUp]
        public void Init()
        {
            
        }

        [Test]
        public void TestEncrypt()
        {
            // "blah" fits in one 8-byte block after padding, so the Base64 result has twelve
            // characters.
            Assert.AreEqual("/OWPvFaGPME=", Preferences.Encrypt("blah", "blohkey"));
        }

        [Test]
        public void TestDecrypt()
        {
            Assert.AreEqual("blah", Preferences.Decrypt("/OWPvFaGPME=", "blohkey"));
        }

        [Test]
        public void TestStoredValueWithLineBreakLoadsWhole()
        {
            string file = Path.GetTempFileName();
            Properties properties = new Properties();
            properties["Signature"] = "first\r\nsecond";
            // Store escapes CR and LF and Load turns them back, so the value must return unchanged
            // from a single line of the file.
            properties.Store(file);
            properties.Load(file);
            File.Delete(file);

            Assert.AreEqual("first\r\nsecond", properties["Signature"]);
        }

        /// <summary>
        /// The task bar is at the bottom, so a notice shows at the right; once closed, it stays as it was.
        /// </summary>
        [Test]
        public void TestNotificationShowsAtTheTaskBarAndStopsWhenClosed()
        {
            NotificationDialog dialog = new NotificationDialog("Qualemex", "Saved");
            dialog.Show();
            Assert.Greater(dialog.Left, Screen.PrimaryScreen.WorkingArea.Width / 2);
            dialog.Close();
            double opacity = dialog.Opacity;
            // Pumps window messages for one second so that any running timer on the dialog would
            // get to change the opacity.
            for (DateTime end = DateTime.Now.AddSeconds(1); DateTime.Now < end; Thread.Sleep(10))
                Application.DoEvents();

            Assert.AreEqual(opacity, dialog.Opacity);
        }


    }
}
