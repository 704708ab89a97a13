using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using MiraTix;
using NUnit.Framework;
using Qualemex;
using Qualemex.Clipping;
using Qualemex.GUI;
using Qualemex.Rtf.Itenso;
using TelraRen;
using TelraRen.Lang;

namespace NUnitTests
{
    /// <summary>
    /// Saving an item, as a user with an account does it, against the stand-in web service.
    /// </summary>
    [TestFixture]
    public class SaveItemJobsTest
    {
        private StandInWebService service;
        /// <summary>
        /// A Windows Forms timer, so its ticks run on this thread, also inside a modal dialog's
        /// loop.
        /// </summary>
        private Timer answer;

        [SetUp]
        public void Init()
        {
            PreferencesBufferer.BufferPreferencesData();
            service = StandInWebService.Start();
            LocalizationEngine.SetComponentName("clipper");
            // The right account is stored before the connection is reset, so saving succeeds.
            Preferences.UserNameOrEmail = StandInWebService.UserName;
            Preferences.UserPassword = StandInWebService.Password;
            Preferences.Store();
            ApiServer.DeAuthenticate();
            ApiServer.InitServer();
            answer = new Timer { Interval = 100 };
        }

        [TearDown]
        public void Cleanup()
        {
            // Disposed before the forms close, so no pending tick clicks a button during cleanup.
            answer.Dispose();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                form.Close();
            service.Dispose();
            ApiServer.DeAuthenticate();
            PreferencesBufferer.RestorePreferencesData();
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Runs the Clipper's job, as its tray menu does.
        /// </summary>
        private static void RunClipperJob(string job)
        {
            // Only the Clipper is disposed; the forms its job opens stay open.
            using (Clipper clipper = new Clipper())
                typeof(Clipper).GetMethod(job, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(clipper, null);
        }

        /// <summary>
        /// Clicks, once it opens, the button that pick finds on an open form (a message box or a
        /// file dialog, which are forms under Mono).
        /// </summary>
        private void Answer(Func<Form, Button> pick)
        {
            // Every call adds another handler to the same timer; the timer stops at the first
            // click, so each Start clicks once.
            answer.Tick += (sender, e) =>
            {
                Button button = Application.OpenForms.Cast<Form>().Select(pick).FirstOrDefault(b => b != null);
                if (button == null)
                    return;
                answer.Stop();
                button.PerformClick();
            };
            answer.Start();
        }

        private static Button MessageBoxButton(Form form, string text)
        {
            // Null for any form that is not a message box, so Answer keeps waiting.
            return form.GetType().Name == "MessageBoxForm" ? form.Controls.OfType<Button>().First(b => b.Text == text) : null;
        }

        private static SaveItemForm OpenSaveItemForm(string title)
        {
            // Single throws unless the job opened exactly one save form.
            SaveItemForm form = Application.OpenForms.OfType<SaveItemForm>().Single();
            form.ItemTitle = title;
            return form;
        }

        private XElement SavedItem(SaveItemForm form)
        {
            Field<Button>(form, "btnSave").PerformClick();
            // Saving must close the form and record exactly one item; Single fails if an earlier
            // save left another.
            Assert.IsTrue(form.IsDisposed);
            return XElement.Load(Directory.GetFiles(Path.Combine(service.RecordFolder, "items")).Single());
        }

        /// <summary>
        /// Opens the screen capturing and drags the mouse over the area.
        /// </summary>
        private static ScreenshotToolbar SelectScreenArea(Rectangle area)
        {
            ScreenshotForm capture = new ScreenshotForm();
            capture.Show();
            foreach (string mouse in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
            {
                // Down at the area's corner, move and up at the opposite one: (100,120) to
                // (190,180) selects 90 by 60.
                Point at = mouse == "OnMouseDown" ? area.Location : new Point(area.Right, area.Bottom);
                typeof(Control).GetMethod(mouse, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(capture, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
            }
            return Field<ScreenshotToolbar>(capture, "toolbarPanel");
        }

        [Test]
        public void ComposedItemArrivesAsHtmlWithItsPreviewInTheChosenSet()
        {
            RunClipperJob("composeItem");
            SaveItemForm form = OpenSaveItemForm("Shopping");
            RichTextboxAndToolbarControl body = Field<RichTextboxAndToolbarControl>(form, "tbClipContent");
            body.richTextBox.Text = "milk and bread";
            body.richTextBox.Select(0, 4);
            Field<ToolStripButton>(body, "btnBold").PerformClick();
            AutoCompleteComboBox sets = Field<AutoCompleteComboBox>(form, "cbAdd2Set");
            // The service must offer a set titled "Notes".
            sets.SelectedItem = sets.Items.Cast<McSet>().Single(s => s.Title == "Notes");

            XElement item = SavedItem(form);

            Assert.AreEqual("Shopping", item.Element("data").Element("title").Value);
            // Select(0, 4) covers "milk", so only that word becomes bold.
            StringAssert.Contains("<strong>milk</strong> and bread", item.Element("data").Element("body").Value);
            CollectionAssert.Contains(item.Element("sets").Elements().Select(s => s.Element("id").Value), ((McSet)sets.SelectedItem).Id);
            Assert.IsNotNull(item.Element("attachments"), "The preview is missing.");
            // The last segment of the url, unescaped, is the file name under the uploads folder.
            string preview = Uri.UnescapeDataString(item.Element("attachments").Element("child").Element("url").Value.Split('/').Last());
            using (Image image = Image.FromFile(Path.Combine(service.RecordFolder, "uploads", preview)))
                Assert.AreEqual(new Size(168, 168), image.Size);
        }

        [TestCase(null, "call the plumber")]
        [TestCase(@"{\rtf1\ansi call the \b plumber\b0}", "call the <strong>plumber</strong>")]
        public void ClipboardTextArrivesInTheItem(string rtf, string expectedHtml)
        {
            DataObject clipboard = new DataObject(DataFormats.UnicodeText, "call the plumber");
            if (rtf != null)
                clipboard.SetData(DataFormats.Rtf, rtf);
            // Copy is true, so the data stays on the clipboard for the job to read.
            Clipboard.SetDataObject(clipboard, true);

            RunClipperJob("createFromClipboard");

            StringAssert.Contains(expectedHtml, SavedItem(OpenSaveItemForm("Plumber")).Element("data").Element("body").Value);
        }

        [Test]
        public void ScreenAreaGoesToTheClipboardAndToAPngFileThatOpens()
        {
            string file = Path.Combine(service.RecordFolder, "area.png");
            // Mono's file dialog remembers its folder in ~/.mono/mwf_config.
            string dialogConfig = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono", "mwf_config");
            // Null when absent, so finally deletes a file the dialog created.
            string previousConfig = File.Exists(dialogConfig) ? File.ReadAllText(dialogConfig) : null;
            Rectangle area = new Rectangle(100, 120, 90, 60);
            // Plain text first, so ContainsImage proves the capture replaced it.
            Clipboard.SetText("before");

            Field<ToolStripButton>(SelectScreenArea(area), "btnSaveToClipboard").PerformClick();
            ScreenshotToolbar toolbar = SelectScreenArea(area);
            Field<SaveFileDialog>(toolbar.Parent, "saveFileDialog").FileName = file;
            // With FileName already set, the dialog's accept button saves there.
            Answer(form => form.GetType().Name == "DialogForm" ? (Button)form.AcceptButton : null);
            try
            {
                Field<ToolStripButton>(toolbar, "btnSaveToFile").PerformClick();
            }
            finally
            {
                if (previousConfig == null)
                    File.Delete(dialogConfig);
                else
                    File.WriteAllText(dialogConfig, previousConfig);
            }
            // Mono's Clipboard.GetImage gives null, so the picture is known only by its format.
            Assert.IsTrue(Clipboard.ContainsImage());
            using (Image image = Image.FromFile(file))
            {
                Assert.AreEqual(ImageFormat.Png, image.RawFormat);
                // The saved picture matches the selection, 90 by 60.
                Assert.AreEqual(area.Size, image.Size);
            }
        }

        [Test]
        public void ScreenAreaSentToQualemexArrivesAsScreenshotWithoutPreview()
        {
            Field<ToolStripButton>(SelectScreenArea(new Rectangle(100, 120, 90, 60)), "btnSaveToQualemex").PerformClick();
            SaveItemForm form = Application.OpenForms.OfType<SaveItemForm>().Single();

            // Mono's rich text box takes no pasted picture, so here the item arrives with an empty
            // body.
            XElement item = SavedItem(form);
            Assert.AreEqual("Screenshot", item.Element("data").Element("title").Value);
            Assert.IsNull(item.Element("attachments"));
        }

        [Test]
        public void EmptyTitleAnsweredNoKeepsTheFormOpenAndSendsNothing()
        {
            RunClipperJob("composeItem");
            SaveItemForm form = OpenSaveItemForm("");
            // "No" declines saving with an empty title.
            Answer(box => MessageBoxButton(box, "No"));

            Field<Button>(form, "btnSave").PerformClick();

            Assert.IsTrue(form.Visible);
            Assert.IsEmpty(Directory.GetFiles(Path.Combine(service.RecordFolder, "items")));
        }

        [Test]
        public void SelectionThatCannotBeCopiedIsReportedAndTheClipboardKept()
        {
            Clipboard.SetText("kept");
            string caption = null;
            Answer(box =>
            {
                caption = box.Text;
                return MessageBoxButton(box, "OK");
            });

            // The stand-in for Windows sends no keys and has no window in the foreground.
            RunClipperJob("createFromSelection");

            // Looking up the caption needs the component name set in SetUp.
            Assert.AreEqual(LocalizationEngine.m_ResourceManager.GetString("Sorry"), caption);
            Assert.AreEqual("kept", Clipboard.GetText());
            Assert.IsFalse(Application.OpenForms.OfType<SaveItemForm>().Any());
        }

        /// <summary>
        /// The set chosen last time is no longer on the server, so the form shows none chosen.
        /// </summary>
        [Test]
        public void SavingWithNoSetChosenGoesToTheInboxAndTheNextFormOpens()
        {
            FieldInfo lastChosenSet = typeof(SaveItemForm).GetField("lastChosenSet", BindingFlags.Static | BindingFlags.NonPublic);
            // The field is static and outlives the test, so finally puts Inbox back.
            lastChosenSet.SetValue(null, new McSet { Id = "removed", Title = "Removed" });
            try
            {
                RunClipperJob("composeItem");
                SaveItemForm form = OpenSaveItemForm("No set");
                Assert.IsNull(Field<AutoCompleteComboBox>(form, "cbAdd2Set").SelectedItem);
                SavedItem(form);

                RunClipperJob("composeItem");
                AutoCompleteComboBox sets = Field<AutoCompleteComboBox>(Application.OpenForms.OfType<SaveItemForm>().Single(), "cbAdd2Set");
                // After a save with no set chosen, the next form chooses Inbox.
                Assert.AreEqual(McDefaultSets.Inbox.Id, ((McSet)sets.SelectedItem).Id);
            }
            finally
            {
                lastChosenSet.SetValue(null, McDefaultSets.Inbox);
            }
        }

        [Test]
        public void SelectionTitleLosesTheApplicationSuffix()
        {
            Assert.AreEqual("Q3 e-mail plan", new TitlesHandler().handleTitle("Q3 e-mail plan - Notepad"));
        }

        [Test]
        public void ParserLeavesABodyThatIsNotRtf()
        {
            string[] pictures;
            // A body that is not RTF gives null.
            Assert.IsNull(RtfToHtmlParser.Parse("<b>not rtf</b>", "Title{0}{1}", out pictures));
        }

        [Test]
        public void ParserKeepsBoldAndPicturesAndNamesThePictures()
        {
            string[] pictures;
            // Pictures are named by the format: title, a count from 1 and the picture type, e.g.
            // Title1.png then Title2.jpeg.
            string html = RtfToHtmlParser.Parse(@"{\rtf1\ansi \b bold\b0 {\pict\pngblip 89504e47}{\pict\jpegblip ffd8ffd9}}", "Title{0}{1}", out pictures);

            StringAssert.Contains("<strong>bold</strong>", html);
            StringAssert.Contains("src=\"data:image/png;base64,iVBORw==\"", html);
            CollectionAssert.AreEqual(new[] { "Title1.png", "Title2.jpeg" }, pictures);
        }
    }
}
