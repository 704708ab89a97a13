using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Qualemex.ErrorsHandling;
using System.Threading;
using System.Net.NetworkInformation;
using TelraRen;
using MiraTix;
using System.ComponentModel;
using System.IO;

namespace Qualemex.QualemexOfflineQueue
{
    /// <summary>
    /// Static: the first use runs the static constructor, which starts the connection timer and the
    /// endless send worker.
    /// </summary>
    public class QueueManager
    {

        public static event EventHandler Connected;
        public static event EventHandler Disconnected;
        public static event EventHandler ItemsChanged;

        private static String workingFolder;
        private static System.Windows.Forms.Timer checkConnectionTimer = new System.Windows.Forms.Timer();
        private static QueueForm qForm;
        private static Boolean lastConnected = false;
        private static Boolean checkingConnected = false;
        private static List<QueueItem> queueItems = new List<QueueItem>();
        private static Boolean sending = false;
        private static BackgroundWorker sendWorker;
        private static Int32 sendItemIndex = 0;
        private static Int32 skipedErrorSendIterations = 0;

        static QueueManager()
        {
            // The folder is shared by all users of the machine, so loading keeps only items whose
            // stored credentials match the current preferences.
            workingFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) 
                + "\\" + Preferences.ApplicationDataFolderName + "\\queue\\";
            if (!System.IO.Directory.Exists(workingFolder)) System.IO.Directory.CreateDirectory(workingFolder);
            else QueueManager.Refresh();            

            checkConnectionTimer.Interval = 2000; 
            checkConnectionTimer.Tick += new EventHandler(ChechConnected);            
            checkConnectionTimer.Start();

            sendWorker = new BackgroundWorker();
            // ReportProgress throws InvalidOperationException unless this is set.
            sendWorker.WorkerReportsProgress = true;
            sendWorker.DoWork += new DoWorkEventHandler(sendItemsAsync);
            // ProgressChanged runs on the synchronization context captured here, so ItemsChanged
            // reaches handlers on the UI thread when this first runs there.
            sendWorker.RunWorkerAsync(QueueManager.queueItems);
            sendWorker.ProgressChanged += new ProgressChangedEventHandler(FireItemsChanged);
        }

        public static void ShowQueueForm()
        {
            if (qForm == null || qForm.IsDisposed)
            {
                qForm = new QueueForm(QueueForm.AccessKey);
                qForm.Show();
            }
            else
            {
                WinApiManager.SetForegroundWindow(qForm.Handle);
            }
        }

        private static void ChechConnected(object sender, EventArgs e)
        {
            // Connected or Disconnected handlers may pump messages, such as showing a dialog, and
            // a nested Tick would then run this again; the flag skips it.
            if (checkingConnected) return;
            checkingConnected = true;

            Boolean newConnected = IsOnline();
            // Events fire only on a change. lastConnected starts false, so the first tick while
            // online raises Connected once.
            if (newConnected && !lastConnected)
            {
                if (Connected != null) Connected(null, null);
            }
            else if (!newConnected && lastConnected)
            {
                if (Disconnected != null) Disconnected(null, null);
            }
            lastConnected = newConnected;
            checkingConnected = false;
        }
        /// <summary>
        /// A copy: the send worker changes the list while the caller goes through it.
        /// </summary>
        public static List<QueueItem> GetQueuedItems()
        {
            lock (queueItems) return new List<QueueItem>(queueItems);
        }

        public static QueueItem FindItemByDate(DateTime time)
        {
            lock (queueItems)
                foreach (QueueItem item in queueItems)
                {
                    // The queue time acts as the item key; the first item with equal ticks wins.
                    if (item.QueuedAt.Ticks == time.Ticks) return item;
                }
            return null;
        }

        public static Boolean IsOwnerAuthorized(QueueItem qItem) {
            return qItem.Owner == Preferences.UserNameOrEmail && qItem.Password == Preferences.UserPassword;
        }

        public static void Refresh()
        {
            lock (queueItems)
            {
                queueItems.Clear();

                foreach (QueueItem qItem in ItemFilesManager.ExtractQueueItemsFromFiles(workingFolder))
                {
                    if (IsOwnerAuthorized(qItem)) queueItems.Add(qItem);
                }
                // The list was rebuilt, so the worker starts again from the first item.
                sendItemIndex = 0;
            }

            FireItemsChanged(null, null);
        }

        public static QueueItem AddItemToTheQueue(String userNameOrEmail, String userPassword, McItemData itemData, McItemPermission permissionLevel)
        {            
            QueueItem qItem = new QueueItem(DateTime.Now, QueueStatus.Waiting, itemData);
            qItem.Owner = userNameOrEmail;
            qItem.Password = userPassword;
            qItem.PermissionLevel = permissionLevel;

            // The file is written before the list changes, so an item whose save throws is never
            // sent.
            ItemFilesManager.SaveQueueItemToFile(qItem, workingFolder);        

            lock (queueItems) queueItems.Add(qItem);            
                        
            FireItemsChanged(null, null);

            return qItem;
        }

        public static void UpdateQueueItem(QueueItem qItem) {
            qItem.Status = QueueStatus.Waiting;
            ItemFilesManager.SaveQueueItemToFile(qItem, workingFolder);
            FireItemsChanged(null, null);
        }

        /// <summary>
        /// Matches ProgressChangedEventHandler so it also serves the worker; direct calls with
        /// nulls run on the caller's thread.
        /// </summary>
        private static void FireItemsChanged(object sender, ProgressChangedEventArgs e)
        {
            if (ItemsChanged != null) ItemsChanged(null, null);
        }

        private static void sendItemsAsync(object sender, DoWorkEventArgs e) {

            while (true) {
                // Never returns. Items are sent one at a time in list order, with sendItemIndex as
                // the cursor.
                if (!IsOnline() || queueItems.Count == 0) {
                    Thread.Sleep(3000);
                    continue;
                }

                Boolean all_errors = true;
                lock (queueItems)
                    foreach (QueueItem item in queueItems) {
                        if (item.Status != QueueStatus.Error) all_errors = false;
                    }

                // With every item failed, the loop polls every 3 s. The counter resets only below,
                // so passes from separate all-error spells add up; the reset comes on the 3002nd
                // pass, about 3002 × 3 s ≈ 2.5 hours.
                if (all_errors) {
                    Thread.Sleep(3000);

                    if (skipedErrorSendIterations++ > 3000) {
                        skipedErrorSendIterations = 0;

                        lock (queueItems)
                            foreach (QueueItem item in queueItems) {
                                item.Status = QueueStatus.Waiting;
                            }

                        // Negative progress values are no percentages; the handler ignores them
                        // and only raises ItemsChanged.
                        sendWorker.ReportProgress(-2);
                    }
                    
                    continue;
                }
                QueueItem qItem;
                lock (queueItems) {

                    // Wraps to the start when removals left the cursor past the end.
                    if (sendItemIndex > queueItems.Count - 1) sendItemIndex = 0;

                    // Checked again under the lock, since the list may have emptied after the
                    // check at the loop top.
                    if (queueItems.Count == 0) continue;
                    qItem = queueItems[sendItemIndex];
                }
                // Sent outside the lock so UI calls on the list are not held up by the server
                // request.
                if (qItem != null) sendQueueItem(qItem);
            }
        }

        public static void RemoveItem(QueueItem qItem)
        {
            // An item being sent is left to the worker, which removes or updates it itself.
            if (qItem.Status != QueueStatus.Sending) removeItemWithoutConditions(qItem);
        }

        public static void removeItemWithoutConditions(QueueItem qItem)
        {
            lock (queueItems) queueItems.Remove(qItem);
            ItemFilesManager.DeleteQueueFile(qItem, workingFolder);
            sendWorker.ReportProgress(-1);
        }

        private static void sendQueueItem(QueueItem qItem)
        {
            if (!QueueManager.IsOnline()) return;
            if (qItem.Status == QueueStatus.Error) {
                sendItemIndex++;
                return;
            }
            
            // Set before reporting, so the UI shows the item as being sent during the request.
            qItem.Status = QueueStatus.Sending;
            qItem.Description = "Saving '" + qItem.ItemData.Title + "' to the qualemex server";
            sendWorker.ReportProgress(sendItemIndex);

            if (!ApiServer.IsAuthenticated()) ApiServer.tryAuthorize(qItem.Owner, qItem.Password);

            McResponse<String> response;
            try {
                response = ApiServer.CreateItem(
                    McDefaultSets.Inbox.Id,
                    new McItemData(qItem.ItemData.Title, qItem.ItemData.Source, qItem.ItemData.Body),
                    qItem.PermissionLevel,
                    true);
            } catch (Exception ex) {
                // A failed item stays in the queue until queued again by hand or by the periodic
                // reset.
                qItem.Status = QueueStatus.Error;
                qItem.Description = "Unexpected error: " + ex.Message;
                sendWorker.ReportProgress(sendItemIndex);
                return;
            }

            switch (response.StatusCode) {
                case McResponseStatusCode.Created:
                    removeItemWithoutConditions(qItem);
                    break;
                case McResponseStatusCode.Offline:
                    // Returns before the cursor moves, so the same item is tried first once the
                    // server answers.
                    qItem.Status = QueueStatus.Waiting;
                    sendWorker.ReportProgress(sendItemIndex);
                    // The server is not answering: wait as while offline before trying again.
                    Thread.Sleep(3000);
                    return;
                default:
                    qItem.Status = QueueStatus.Error;
                    qItem.Description = response.Message;
                    break;
            }
            
            sendWorker.ReportProgress(sendItemIndex);
            sendItemIndex++;            
        }   

        public static Boolean IsOnline() {
            return WinApiManager.IsConnectedToInternet();
        }

    }

    public class QueueItem
    {
        private DateTime queuedAt;
        private QueueStatus status;
        /// <summary>
        /// Shown until the worker first picks the item up.
        /// </summary>
        private String description = "I'm waiting for my turn to be sent.";
        private String owner;
        private String password;
        private McItemData itemData;
        private McItemPermission permissionLevel;
        public QueueItem() { }
        public QueueItem(DateTime queuedAt, QueueStatus status, McItemData itemData)
        {
            this.queuedAt = queuedAt;
            this.itemData = itemData;
            this.status = status;
        }

        public DateTime QueuedAt
        {
            get { return queuedAt; }
            set { queuedAt = value; }
        }
        public QueueStatus Status
        {
            get { return status; }
            set { status = value; }
        }
        public String Description
        {
            get { return description; }
            set { description = value; }
        }
        public String Owner {
            get { return owner; }
            set { owner = value; }
        }
        public String Password
        {
            get { return password; }
            set { password = value; }
        }
        public McItemData ItemData {
            get { return itemData; }
            set { itemData = value; }
        }
        public McItemPermission PermissionLevel {
            get { return permissionLevel; }
            set { permissionLevel = value; }
        }
    }

}
