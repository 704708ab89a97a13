/*
 * Shows a Windows Forms dialog where the user writes an item with a title and a rich-text body,
 * then saves it to a server set with a chosen permission. The constructor restores size and
 * position from static fields kept from the last close, binds Ctrl+S, and fills the localized
 * labels. InitServerComponents is public and not called by any constructor: it checks the
 * connection and credentials, marks the title bar as offline or not logged in, and fills the set
 * and permission combo boxes. Every save path goes through saveAfterAuthorizing, which checks
 * credentials again (optionally through the preferences dialog) before saveItem either queues the
 * item or uploads it with an optional screenshot preview. Static fields carry the last chosen set,
 * permission, size and location over to every later instance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using System.IO;

using LocalizationEngine = TelraRen.Lang.LocalizationEngine;
using MiraTix;
using TelraRen;
using Qualemex.QualemexOfflineQueue;

namespace Qualemex.GUI
{
    public class SaveItemForm : Form
    {
        /// <summary>
        /// Static, so the set chosen in the last upload preselects the same set in later forms; it
        /// is only updated after CreateItem returns without throwing.
        /// </summary>
        private static McSet lastChosenSet = McDefaultSets.Inbox;
        /// <summary>
        /// Static like lastChosenSet; initCbPermissions selects it, and it changes only on the
        /// upload path of saveItem.
        /// </summary>
        private static McItemPermission lastChosenPermission = McItemPermission.Default;

        /// <summary>
        /// Point.Empty means no location has been stored yet, and the constructor then centers the
        /// form; SaveItemForm_FormClosed stores the last real location here.
        /// </summary>
        private static Point formLocation = Point.Empty;
        /// <summary>
        /// Applied to Size on each construction and written back on close, so the dialog reopens at
        /// the size the user left it.
        /// </summary>
        private static Size size = new Size(700, 500);

        /// <summary>
        /// Backing field of CreatePreviewImage; saveItem sets it to false for this instance once
        /// the body holds a picture.
        /// </summary>
        private bool createPreview = true;

        public SaveItemForm()
        {
            InitializeComponent();

            Size = size;
            if (formLocation.IsEmpty)
            {
                // Centering example: on a 1920x1080 monitor with the 700x500 default size, top =
                // 540 - 250 = 290 and left = 960 - 350 = 610. The designer sets StartPosition to
                // Manual, so this Location is used as given.
                var top = SystemInformation.PrimaryMonitorSize.Height / 2 - this.Height / 2;
                var left = SystemInformation.PrimaryMonitorSize.Width / 2 - this.Width / 2;
                formLocation = new Point(left, top);
            }
            Location = formLocation;

            Preferences.Refresh(false);

            //Bind Shortcut Keys to Save a Snippet
            KeyDown += this.Send_On_Ctrl_S_KeyDown; //Bind Ctrl+S to SaveClip on this Form
            tbTitle.KeyDown += this.Send_On_Ctrl_S_KeyDown; //Bind Ctrl+S to SaveClip on tbTitle.
            tbClipContent.KeyDown += this.Send_On_Ctrl_S_KeyDown; //Bind Ctrl+S to SaveClip on the inner Control tbClipContent.
            tbClipContent.richTextBox.KeyDown += this.Send_On_Ctrl_S_KeyDown; //Bind Ctrl+S to SaveClip on the inner tbClipContent.richTextBox.
            cbAdd2Set.KeyDown += this.Send_On_Ctrl_S_KeyDown; //Bind Ctrl+S to SaveClip on the inner cbAdd2Set.
            cbSetPermissions.KeyDown += this.Send_On_Ctrl_S_KeyDown; //Bind Ctrl+S to SaveClip on the inner cbSetPermissions.

            // UpdateUI also writes the placeholder title into tbTitle, so a new form starts with
            // the placeholder that ItemTitle and saveItem read as "no title".
            UpdateUI();
            tbClipContent.Text = "";

            // Replaces the designer's single 789-pixel column with a 500-pixel absolute column.
            tablePanelMain.ColumnStyles.Clear();
            tablePanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 500));
        }

        /// <summary>
        /// Reads every caption from the resource manager, so it can be called again to relabel the
        /// form; it also resets tbTitle to the placeholder, which drops any typed title.
        /// </summary>
        public void UpdateUI()
        {
            lbTitle.Text = LocalizationEngine.m_ResourceManager.GetString("lbTitle");
            lbAddToSet.Text = LocalizationEngine.m_ResourceManager.GetString("lbAddToSet");
            lbSetPermissionsTo.Text = LocalizationEngine.m_ResourceManager.GetString("lbSetPermissionsTo");
            Text = LocalizationEngine.m_ResourceManager.GetString("composeItem");
            btnCancel.Text = LocalizationEngine.m_ResourceManager.GetString("Cancel");
            btnSave.Text = LocalizationEngine.m_ResourceManager.GetString("Save");
            tbTitle.Text = LocalizationEngine.m_ResourceManager.GetString("emptyTitleText");

            refreshSetsToolTip.SetToolTip(btnRefreshSets, LocalizationEngine.m_ResourceManager.GetString("RefreshSetsList"));
        }

        /// <summary>
        /// The chained parameterless constructor runs first, so these setters overwrite the
        /// placeholder title and empty body it left; a null or empty title keeps the placeholder.
        /// </summary>
        public SaveItemForm(string itemTitle, string itemBody)
            : this()
        {
            ItemTitle = itemTitle;
            ItemBody = itemBody;
        }

        /// <summary>
        /// Can't set RTB image only.  Paste does that.
        /// </summary>
        /// <param name="hasImageInClipboard"></param>
        public SaveItemForm(bool hasImageInClipboard)
            : this()
        {
            //hack to get the richtextbox to accept a bitmap image
            tbClipContent.richTextBox.Paste();
        }

        /// <summary>
        /// Selecting all before focusing means the first keystroke replaces the whole current
        /// title.
        /// </summary>
        public void FocusTitle()
        {
            tbTitle.SelectAll();
            tbTitle.Focus();
        }

        public string ItemTitle
        {
            get
            {
                // The placeholder text comes back as "" so callers never take it for a real title;
                // a title the user types that equals the placeholder also comes back as "".
                if (tbTitle.Text == LocalizationEngine.m_ResourceManager.GetString("emptyTitleText"))
                    return "";

                return tbTitle.Text;
            }
            set
            {
                // A null or empty value restores the placeholder instead of leaving the box blank.
                tbTitle.Text = string.IsNullOrEmpty(value) ? LocalizationEngine.m_ResourceManager.GetString("emptyTitleText") : value;
            }
        }

        public string ItemBody
        {
            get
            {
                return tbClipContent.Text;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    tbClipContent.Text = "";
                    return;
                }

                // Setting Rtf throws for text that is not valid RTF; the catch then stores the
                // value as plain text, so callers may pass either RTF or plain strings.
                try
                {
                    tbClipContent.richTextBox.Rtf = value;
                    return;
                }
                catch
                {
                    tbClipContent.richTextBox.Text = value;
                }
            }
        }

        public void InitServerComponents()
        {
            // The result is narrowed below: a failed or rejected authorization makes it false even
            // with a working connection.
            var isConnectedToInternet = WinApiManager.IsConnectedToInternet();
            
            var credentialsRejected = false;
            // Only OK counts as connected. credentialsRejected is true only when the server
            // rejected the credentials (Forbidden or Unauthorized).
            if (isConnectedToInternet)
            {
                var authResp = ApiServer.tryAuthorize(Preferences.UserNameOrEmail, Preferences.UserPassword);
                isConnectedToInternet = isConnectedToInternet && authResp == McResponseStatusCode.Success;
                credentialsRejected = authResp == McResponseStatusCode.Permission_Denied || authResp == McResponseStatusCode.No_Auth_Information;
            }

            // Each marker is " (text...)" built from a localized string, for example a resource
            // "Offline" gives " (Offline..."; a missing resource gives "" and no marker. Old
            // markers are stripped first so repeated calls never stack them.
            var offlineInFormTitle = string.IsNullOrEmpty(LocalizationEngine.m_ResourceManager.GetString("SaveItemDescrOffline")) ? "" : string.Format(" ({0}...)", LocalizationEngine.m_ResourceManager.GetString("SaveItemDescrOffline"));
            var authinFormTitle = string.IsNullOrEmpty(LocalizationEngine.m_ResourceManager.GetString("SaveItemDescrNotLoggedIn")) ? "" : string.Format(" ({0}...)", LocalizationEngine.m_ResourceManager.GetString("SaveItemDescrNotLoggedIn"));
            if (!String.IsNullOrEmpty(offlineInFormTitle) && Text.Contains(offlineInFormTitle)) Text = Text.Replace(offlineInFormTitle, "");
            if (!String.IsNullOrEmpty(authinFormTitle) && Text.Contains(authinFormTitle)) Text = Text.Replace(authinFormTitle, "");
            
            // Three outcomes: no connection or a failed authorization that is not a rejection adds
            // the offline marker, rejected credentials add the not-logged-in marker, and a Success
            // response adds nothing.
            if(!isConnectedToInternet && !credentialsRejected)
            {
                Text += offlineInFormTitle;
            }
            else if (!isConnectedToInternet)
            {
                if (credentialsRejected)
                {
                    Text += authinFormTitle;
                }
            }

            tbClipContent.DragDrop += ClipContentTB_DragDrop;

            // Permissions are loaded before sets, and both lists end with at least one entry
            // whatever the server returns.
            initCbPermissions();
            initCbSets(false);
        }

        /// <summary>
        /// refresh is passed only to the GetActiveUserSets call whose result is listed; the null
        /// check before it always passes false.
        /// </summary>
        private void initCbSets(bool refresh)
        {
           // DoEvents here and after adding "Refreshing..." let the form repaint so the
           // placeholder is visible while the server calls block the UI thread.
           Application.DoEvents();

            var isConnectedToInternet = WinApiManager.IsConnectedToInternet() && ApiServer.IsAuthenticated();

            cbAdd2Set.Items.Clear();

            cbAdd2Set.Items.Add("Refreshing...");
            cbAdd2Set.SelectedIndex = 0;
            Application.DoEvents();

            if (isConnectedToInternet && ApiServer.GetActiveUserSets(false)!= null)
                foreach (var set in ApiServer.GetActiveUserSets(refresh))
                {
                    // The set titled "All" is never offered as a target.
                    if (set.Title != "All")
                        cbAdd2Set.Items.Add(set);
                }
            // The placeholder string must be gone before the loop below, which casts every item to
            // McSet and would throw on a string.
            cbAdd2Set.Items.Remove("Refreshing...");

            //if no set was added, set Inbox as the only item of this combobox
            if (cbAdd2Set.Items.Count == 0)
                cbAdd2Set.Items.Add(McDefaultSets.Inbox);

            // Only this loop selects an item once the placeholder is removed; if no Id matches,
            // saveItem falls back to the Inbox set when SelectedItem is null.
            foreach (McSet item in cbAdd2Set.Items)
            {
                if (item.Id == lastChosenSet.Id)
                    cbAdd2Set.SelectedItem = item;
            }
        }

        private void initCbPermissions()
        {
            cbSetPermissions.Items.Clear();

            // The server's permission list is used only when online; otherwise the box holds the
            // single Default entry.
            if (QualemexApiServer.IsOnline() && ApiServer.GetPermissionsList() != null)
                foreach (var permission in ApiServer.GetPermissionsList())
                {
                    cbSetPermissions.Items.Add(permission);
                }
            if (cbSetPermissions.Items.Count == 0)
                cbSetPermissions.Items.Add(McItemPermission.Default);

            // Matching uses the items' own equality against the permission remembered from the
            // last upload.
            cbSetPermissions.SelectedItem = lastChosenPermission;
        }

        #region EventHandlers
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The form closes only when saving reports true; see saveAfterAuthorizing for when
            // that happens.
            if(saveAfterAuthorizing())
                Close();
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        #region Save/Upload
        /// <summary>
        /// Returns true when the form may close: the item was queued offline, uploaded, or queued
        /// after a non-Created response. Returns false when the user refuses the empty-title prompt
        /// or after an upload exception.
        /// </summary>
        private bool saveItem()
        {
            //show a message asking for confirmation if the title is empty
            if (tbTitle.Text == LocalizationEngine.m_ResourceManager.GetString("emptyTitleText"))
            {
                // Answering Yes keeps the placeholder text, and that text is then sent as the item
                // title.
                DialogResult dres = MessageBox.Show(LocalizationEngine.m_ResourceManager.GetString("TitleNotSet"), LocalizationEngine.m_ResourceManager.GetString("TitleIsEmpty"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dres == DialogResult.Yes)
                    tbTitle.Text = LocalizationEngine.m_ResourceManager.GetString("emptyTitleText");
                else
                    return false;
            }
            
            // Refresh and DoEvents repaint the form because UploadTextScreenShot captures real
            // screen pixels of the rich text box.
            Refresh();
            Application.DoEvents();

            // \pict is the RTF control word for an embedded picture, so any image in the body
            // turns the screenshot preview off.
            if (tbClipContent.richTextBox.Rtf.Contains(@"\pict")) //if there is an image in the item, don't create preview because the image IS the preview
                CreatePreviewImage = false;

            string preview = CreatePreviewImage ? UploadTextScreenShot() : null;

            // Hidden only after the screenshot, because the capture reads whatever is on screen at
            // that spot.
            Visible = false;

            // Inbox is used when nothing is selected in the set box.
            var newItemSetId = McDefaultSets.Inbox.Id;
            if (cbAdd2Set.SelectedItem != null)
                newItemSetId = ((McSet)cbAdd2Set.SelectedItem).Id;

            var postSuccess = false;

            //if there is no internet connection, add the item to the queue
            if (!WinApiManager.IsConnectedToInternet())
            {
                // The queued entry stores the credentials, title and RTF body with the chosen
                // permission; the remembered set and permission are not updated on this path.
                QueueManager.AddItemToTheQueue(Preferences.UserNameOrEmail, Preferences.UserPassword,
                            new McItemData(tbTitle.Text, "", tbClipContent.richTextBox.Rtf), (McItemPermission)cbSetPermissions.SelectedItem);
                // A notification is shown only when none is already open.
                if(!NotificationDialog.ExistOpen)
                {
                    var notif = new NotificationDialog();
                    notif.AcceptText = LocalizationEngine.m_ResourceManager.GetString("ShowQueue");
                    notif.Title = "Qualemex";
                    notif.Message = LocalizationEngine.m_ResourceManager.GetString("ItemQueued");
                    notif.TimeOut = 10000;
                    notif.BeepOnShown = true;
                    notif.SetMessageType(NotificationType.Warning);
                    notif.AcceptAction += ((object sender, EventArgs e) => { QueueManager.ShowQueueForm(); });
                    notif.Show();
                }
                return true;

            }
            //else try to upload the item
            try
            {
                McItemData item = new McItemData(tbTitle.Text, "", tbClipContent.richTextBox.Rtf);
                // files is null when no preview was taken or uploading it failed, and otherwise
                // holds the value UploadFile returned.
                String[] files = preview == null ? null : new String[] { preview };

                // Only a Created status counts as success; any other status falls through to
                // AddErrorItemToQueue below.
                postSuccess = ApiServer.CreateItem(newItemSetId, item, (McItemPermission)cbSetPermissions.SelectedItem, files, true).StatusCode == McResponseStatusCode.Created;
                
                //remember values for the next time
                lastChosenSet = (McSet)cbAdd2Set.SelectedItem ?? McDefaultSets.Inbox;
                // Both choices are remembered only after CreateItem returns without throwing.
                lastChosenPermission = (McItemPermission)cbSetPermissions.SelectedItem;
            }
            catch (Exception ex)
            {

                // The {0} in the localized message receives ex.Message. Retry shows the form again
                // but returns false, so it stays open and the user must save again; Cancel closes
                // it.
                var errDlgRes = MessageBox.Show(string.Format(LocalizationEngine.m_ResourceManager.GetString("CantSaveItemException"), ex.Message), LocalizationEngine.m_ResourceManager.GetString("Error"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                
                // if cancel is pressed
                if (errDlgRes != DialogResult.Cancel)  // retry
                    Visible = true;
                else                                // cancel
                    Close();

                return false;
            }
            if (postSuccess)
            {
                var notif = new NotificationDialog();
                notif.AcceptText = LocalizationEngine.m_ResourceManager.GetString("MyCollection") + " ...";
                notif.Title = "Qualemex";
                var msg = LocalizationEngine.m_ResourceManager.GetString("ItemSavedSuccess");
                // When the resource is missing the message stays unset instead of formatting a
                // null string.
                if (msg != null)
                    notif.Message = String.Format(msg, tbTitle.Text);
                notif.TimeOut = 4000;
                notif.BeepOnShown = true;
                notif.AcceptAction += ((object sender, EventArgs e) => { Clipper.ShowMyCollection(); });
                notif.Show();
            }
            else
                AddErrorItemToQueue();

            return true;
        }

        /// <summary>
        /// Returns the ResultObject of the upload, or null when no preview could be made or sent.
        /// </summary>
        private string UploadTextScreenShot()
        {
            // The fixed name means each preview overwrites the last. Any failure yields null and
            // the item is saved without a preview.
            var previewFileName = "preview.png";

            // The file goes into a subfolder of the temp directory named after the application
            // data folder; CreateDirectory below makes it when absent.
            var dir = Path.Combine(Path.GetTempPath(), Preferences.ApplicationDataFolderName);
            var path = Path.Combine(dir, previewFileName);

            try
            {
                // take image of the first 250x250 pixels at the top left of the rtb
                var capture = ScreenAreaClipper.CaptureImage(tbClipContent.richTextBox.PointToScreen(Point.Empty), new Size(250, 250));

                // crop taken image to 168x168
                var bmap = new Bitmap(168, 168);
                // DrawImage with a 168x168 destination scales the whole 250x250 capture down by
                // 168/250 = 0.672 instead of cutting part of it away.
                using (capture) using (Graphics gphcs = Graphics.FromImage(bmap)) { gphcs.DrawImage(capture, new Rectangle(0, 0, bmap.Width, bmap.Height)); }

                // save it as preview.png and upload it to the server
                try { Directory.CreateDirectory(dir); bmap.Save(path, ImageFormat.Png); }
                finally { bmap.Dispose(); }

                // Upload is tried only if the PNG was really written.
                if (File.Exists(path))
                {
                    return ApiServer.UploadFile(path).ResultObject;
                }
                else
                    return null;
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// Used when the server answered without Created: the item goes to the offline queue and a
        /// warning offers to open the queue form.
        /// </summary>
        private void AddErrorItemToQueue()
        {
            QueueManager.AddItemToTheQueue(Preferences.UserNameOrEmail, Preferences.UserPassword,
                        new McItemData(tbTitle.Text, "", tbClipContent.richTextBox.Rtf), (McItemPermission)cbSetPermissions.SelectedItem);

            if(!NotificationDialog.ExistOpen)
            {
                NotificationDialog notif = new NotificationDialog();
                notif.Title = "Qualemex";
                var msg = LocalizationEngine.m_ResourceManager.GetString("ItemCouldNotBeSaved");
                if(msg != null)
                    notif.Message = String.Format(msg, tbTitle.Text);
                notif.SetMessageType(NotificationType.Warning);
                notif.AcceptText = LocalizationEngine.m_ResourceManager.GetString("ShowQueue");
                notif.TimeOut = 10000;
                notif.BeepOnShown = true;
                notif.AcceptAction += ((object sender, EventArgs e) => {QueueManager.ShowQueueForm(); });
                notif.Show();
            }            
        }

        /// <summary>
        /// Any status other than the two rejection codes, including network failures, goes on to
        /// saveItem, which itself chooses between queueing and uploading. On rejection, Yes opens
        /// the preferences modally and any result but Cancel retries recursively; No or Cancel
        /// returns true, so the form closes without saving.
        /// </summary>
        private bool saveAfterAuthorizing()
        {
            var status = ApiServer.tryAuthorize(Preferences.UserNameOrEmail, Preferences.UserPassword);
            if (status != McResponseStatusCode.Permission_Denied && status != McResponseStatusCode.No_Auth_Information) 
            {
                return this.saveItem();
            }

            Logger.Log("Authorization failed. Asking user to change credentials.", LogLevel.INFO);
            var shouldOpenPrefs = MessageBox.Show(LocalizationEngine.m_ResourceManager.GetString("CannotAccessServerWithCredentials"),
                LocalizationEngine.m_ResourceManager.GetString("AuthorizationError"), MessageBoxButtons.YesNo, MessageBoxIcon.Error);
            if (DialogResult.Yes == shouldOpenPrefs)
            {
                Logger.Log("User wanted to change credentials. Showing the preferences form.", LogLevel.INFO);
                var prefs = new PreferencesForm(true);
                var result = prefs.ShowDialog(this);
                if (result != System.Windows.Forms.DialogResult.Cancel)
                    return saveAfterAuthorizing();
            }

            return true;
        }
        #endregion Save/Upload

        #region other event handlers

        void ClipContentTB_DragDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Together with tbTitle_Leave this keeps the placeholder: it is cleared when the box gains
        /// focus and put back if the box is left empty.
        /// </summary>
        private void tbTitle_Enter(object sender, EventArgs e)
        {
            if (tbTitle.Text == LocalizationEngine.m_ResourceManager.GetString("emptyTitleText"))
                tbTitle.Text = "";
        }

        private void tbTitle_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tbTitle.Text))
                tbTitle.Text = LocalizationEngine.m_ResourceManager.GetString("emptyTitleText");
        }

        /// <summary>
        /// Index 0 is the first set in the list, which is the Inbox entry only when the server
        /// returned no sets.
        /// </summary>
        private void combobox_NotInList(object sender, CancelEventArgs e)
        {
            //if the entered value is not legal, set it to the default value (Inbox)
            ((AutoCompleteComboBox)sender).SelectedIndex = 0;
        }


        #endregion other event handlers

        #region Key Events

        /// <summary>
        /// Enter in the title box saves the same way as the Save button and Ctrl+S.
        /// </summary>
        private void tbTitle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (this.saveAfterAuthorizing())
                    Close();
            }
        }

        /// <summary>
        /// One handler shared by the form and each input control, so Ctrl+S saves from whichever
        /// control has focus.
        /// </summary>
        private void Send_On_Ctrl_S_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.S)
            {
                if (this.saveAfterAuthorizing())
                    Close();
            }
        }


        #endregion Key Events

        /// <summary>
        /// The rich text box takes a bitmap only through Paste, so the image passes through the
        /// clipboard and the previous clipboard contents are put back afterwards.
        /// </summary>
        public void SetImage(Image image)
        {
            //Backup clipboard
            IDataObject devBackupClip = new DataObject(Clipboard.GetDataObject());

            Clipboard.SetImage(image);
            tbClipContent.richTextBox.Paste();

            //Restore clipboard
            Clipboard.SetDataObject(devBackupClip);
        }

        #endregion EventHandlers

        /// <summary>
        /// Read by saveItem just before uploading; true by default.
        /// </summary>
        public bool CreatePreviewImage
        {
            get { return createPreview; }
            set { createPreview = value; }
        }

        private void btnRefreshSets_Click(object sender, EventArgs e)
        {
            initCbSets(true);
        }

        /// <summary>
        /// Written to the statics so the next instance opens with the same size and position.
        /// </summary>
        private void SaveItemForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            size = this.Size;
            formLocation = this.Location;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The main table has five rows of 40 px, the remaining height, 40 px, 10 px and 45 px:
        /// title, body, set and permission row, spacer, and buttons. The two flow panels lay out
        /// right to left, so the first control added sits at the right edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveItemForm));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lbSetPermissionsTo = new System.Windows.Forms.Label();
            this.cbSetPermissions = new System.Windows.Forms.ComboBox();
            this.tbTitle = new System.Windows.Forms.TextBox();
            this.lbTitle = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnRefreshSets = new System.Windows.Forms.Button();
            this.cbAdd2Set = new AutoCompleteComboBox();
            this.lbAddToSet = new System.Windows.Forms.Label();
            this.tablePanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.tbClipContent = new RichTextboxAndToolbarControl();
            this.refreshSetsToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.tablePanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnSave);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 422);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 0, 14, 0);
            this.flowLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.flowLayoutPanel1.Size = new System.Drawing.Size(786, 39);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnCancel.Location = new System.Drawing.Point(667, 3);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(15, 3, 10, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnSave.Location = new System.Drawing.Point(564, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lbSetPermissionsTo
            // 
            this.lbSetPermissionsTo.AutoSize = true;
            this.lbSetPermissionsTo.Dock = System.Windows.Forms.DockStyle.Right;
            this.lbSetPermissionsTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbSetPermissionsTo.Location = new System.Drawing.Point(561, 0);
            this.lbSetPermissionsTo.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lbSetPermissionsTo.Name = "lbSetPermissionsTo";
            this.lbSetPermissionsTo.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lbSetPermissionsTo.Size = new System.Drawing.Size(102, 28);
            this.lbSetPermissionsTo.TabIndex = 1;
            this.lbSetPermissionsTo.Text = "Berechtigungen";
            // 
            // cbSetPermissions
            // 
            this.cbSetPermissions.Dock = System.Windows.Forms.DockStyle.Right;
            this.cbSetPermissions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSetPermissions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cbSetPermissions.FormattingEnabled = true;
            this.cbSetPermissions.Location = new System.Drawing.Point(666, 3);
            this.cbSetPermissions.Name = "cbSetPermissions";
            this.cbSetPermissions.Size = new System.Drawing.Size(92, 21);
            this.cbSetPermissions.TabIndex = 3;
            // 
            // tbTitle
            // 
            this.tbTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbTitle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbTitle.Location = new System.Drawing.Point(48, 8);
            this.tbTitle.Margin = new System.Windows.Forms.Padding(3, 8, 0, 3);
            this.tbTitle.Name = "tbTitle";
            this.tbTitle.Size = new System.Drawing.Size(724, 20);
            this.tbTitle.TabIndex = 2;
            this.tbTitle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbTitle_KeyDown);
            this.tbTitle.Leave += new System.EventHandler(this.tbTitle_Leave);
            this.tbTitle.Enter += new System.EventHandler(this.tbTitle_Enter);
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbTitle.Location = new System.Drawing.Point(3, 5);
            this.lbTitle.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lbTitle.Size = new System.Drawing.Size(39, 21);
            this.lbTitle.TabIndex = 0;
            this.lbTitle.Text = "Title";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.lbTitle, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tbTitle, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(3, 3, 14, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(772, 34);
            this.tableLayoutPanel2.TabIndex = 6;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.cbSetPermissions);
            this.flowLayoutPanel2.Controls.Add(this.lbSetPermissionsTo);
            this.flowLayoutPanel2.Controls.Add(this.btnRefreshSets);
            this.flowLayoutPanel2.Controls.Add(this.cbAdd2Set);
            this.flowLayoutPanel2.Controls.Add(this.lbAddToSet);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 372);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Padding = new System.Windows.Forms.Padding(0, 0, 25, 0);
            this.flowLayoutPanel2.Size = new System.Drawing.Size(786, 34);
            this.flowLayoutPanel2.TabIndex = 10;
            // 
            // btnRefreshSets
            // 
            this.btnRefreshSets.FlatAppearance.BorderSize = 0;
            this.btnRefreshSets.Image = ((System.Drawing.Image)(resources.GetObject("btnRefreshSets.Image")));
            this.btnRefreshSets.Location = new System.Drawing.Point(516, 3);
            this.btnRefreshSets.Margin = new System.Windows.Forms.Padding(0, 3, 20, 3);
            this.btnRefreshSets.Name = "btnRefreshSets";
            this.btnRefreshSets.Size = new System.Drawing.Size(22, 22);
            this.btnRefreshSets.TabIndex = 4;
            this.btnRefreshSets.UseVisualStyleBackColor = true;
            this.btnRefreshSets.Click += new System.EventHandler(this.btnRefreshSets_Click);
            // 
            // cbAdd2Set
            // 
            this.cbAdd2Set.Dock = System.Windows.Forms.DockStyle.Right;
            this.cbAdd2Set.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAdd2Set.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cbAdd2Set.FormattingEnabled = true;
            this.cbAdd2Set.LimitToList = true;
            this.cbAdd2Set.Location = new System.Drawing.Point(335, 3);
            this.cbAdd2Set.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
            this.cbAdd2Set.Name = "cbAdd2Set";
            this.cbAdd2Set.Size = new System.Drawing.Size(180, 21);
            this.cbAdd2Set.TabIndex = 2;
            this.cbAdd2Set.NotInList += new System.ComponentModel.CancelEventHandler(this.combobox_NotInList);
            // 
            // lbAddToSet
            // 
            this.lbAddToSet.AutoSize = true;
            this.lbAddToSet.Dock = System.Windows.Forms.DockStyle.Right;
            this.lbAddToSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbAddToSet.Location = new System.Drawing.Point(304, 0);
            this.lbAddToSet.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lbAddToSet.Name = "lbAddToSet";
            this.lbAddToSet.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lbAddToSet.Size = new System.Drawing.Size(28, 28);
            this.lbAddToSet.TabIndex = 0;
            this.lbAddToSet.Text = "Set";
            // 
            // tablePanelMain
            // 
            this.tablePanelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablePanelMain.ColumnCount = 1;
            this.tablePanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 789F));
            this.tablePanelMain.Controls.Add(this.flowLayoutPanel1, 0, 4);
            this.tablePanelMain.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tablePanelMain.Controls.Add(this.flowLayoutPanel2, 0, 2);
            this.tablePanelMain.Controls.Add(this.tbClipContent, 0, 1);
            this.tablePanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanelMain.Location = new System.Drawing.Point(0, 0);
            this.tablePanelMain.Name = "tablePanelMain";
            this.tablePanelMain.RowCount = 5;
            this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tablePanelMain.Size = new System.Drawing.Size(684, 464);
            this.tablePanelMain.TabIndex = 11;
            // 
            // tbClipContent
            // 
            this.tbClipContent.AutoSize = true;
            this.tbClipContent.BackColor = System.Drawing.SystemColors.ControlLight;
            this.tbClipContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbClipContent.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbClipContent.Location = new System.Drawing.Point(14, 43);
            this.tbClipContent.Margin = new System.Windows.Forms.Padding(14, 3, 14, 3);
            this.tbClipContent.Name = "tbClipContent";
            this.tbClipContent.Size = new System.Drawing.Size(761, 323);
            this.tbClipContent.TabIndex = 5;
            // 
            // SaveItemForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(684, 464);
            this.Controls.Add(this.tablePanelMain);
            this.Icon = Qualemex.Properties.Resources.systray_icon_normal;
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "SaveItemForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SaveItemForm_FormClosed);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.tablePanelMain.ResumeLayout(false);
            this.tablePanelMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lbSetPermissionsTo;
        private System.Windows.Forms.ComboBox cbSetPermissions;
        private System.Windows.Forms.TextBox tbTitle;
        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// LimitToList together with the NotInList handler resets an unknown entry to the first
        /// item.
        /// </summary>
        private AutoCompleteComboBox cbAdd2Set;
        private System.Windows.Forms.Label lbAddToSet;
        private RichTextboxAndToolbarControl tbClipContent;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tablePanelMain;
        private System.Windows.Forms.Button btnRefreshSets;
        private System.Windows.Forms.ToolTip refreshSetsToolTip;
    }
}
