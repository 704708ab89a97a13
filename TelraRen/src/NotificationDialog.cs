/*
 * Shows a borderless, topmost popup that fades in, waits for a timeout, then fades out and closes
 * itself. Each instance claims a slot number one above the highest slot currently open, kept in a
 * static list shared by all instances, and uses it to offset its screen position along the taskbar
 * edge; closing the form frees the slot. A 50 ms timer started on load drives the fade-in, the
 * countdown and the fade-out. Clicking the form or most of its controls, or the action link,
 * starts the fade-out early, and the link also runs the caller's AcceptAction handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Media;

namespace TelraRen
{
    /// <summary>
    /// Slowly closing notification dialog
    /// </summary>
    public partial class NotificationDialog : Form
    {
        /// <summary>
        /// Milliseconds to stay visible before fading out; the TimeOut setter clamps it so 3000
        /// becomes 5000.
        /// </summary>
        private int timeOut = 10000;
        private int ticksElapsed = 0;
        private bool clicked = false;
        public EventHandler AcceptAction;
        /// <summary>
        /// Slot numbers of all dialogs currently open; ExistOpen reports whether any remain.
        /// </summary>
        private static List<int> openPositions = new List<int>();
        private int myPosition;
        /// <summary>
        /// False only while AcceptAction runs, which holds back the final Close in Tick.
        /// </summary>
        private bool actionDone = true;
        public int TimeOut { get { return timeOut; } set { timeOut = value < 5000 ? 5000 : value; } }
        public string Title { get { return lbTitle.Text; } set { lbTitle.Text = value; } }
        public string Message { get { return lbMessage.Text; } set { lbMessage.Text = value; } }
        public string AcceptText { get { return lnkAction.Text; } set { lnkAction.Text = value; } }
        public bool BeepOnShown { get { return beepOnShown; } set { beepOnShown = value; } }
        private bool beepOnShown = false;

        public static bool ExistOpen
        {
            get
            {
                return openPositions.Count > 0;
            }
        }

        /// <summary>
        /// Init with title and message
        /// </summary>
        public NotificationDialog(string title, string message)
            : this()
        {
            this.Title = title;
            this.Message = message;
        }

        /// <summary>
        /// Init with title, message and type
        /// </summary>
        public NotificationDialog(string title, string message, NotificationType type)
            : this(title, message)
        {
            SetMessageType(type);
        }

        /// <summary>
        /// Init with message only
        /// </summary>
        public NotificationDialog(string message)
            : this()
        {
            this.Message = message;
        }

        /// <summary>
        /// Blank init. not meant to call alone
        /// </summary>
        public NotificationDialog()
        {
            InitializeComponent();
            ResumeLayout(false);
            // The new slot is the highest open slot plus one, so with slots 1 and 3 open the next
            // dialog takes 4, not the free 2.
            int max = openPositions.Count == 0 ? 0 : GetMaxValue(openPositions);
            myPosition = max + 1;
            openPositions.Add(myPosition);
            // The designer sets StartPosition to Manual, so this location is kept when the form is
            // shown.
            Location = getNotifyPositin(myPosition);
        }

        /// <summary>
        /// Puts the dialog 5 px in from the screen side and steps it 20 px per slot along the
        /// taskbar edge; with a bottom taskbar, a 1920 px working width, the 240 px form width and
        /// slot 2, X is 1920 - 240 - 40 = 1640. On top or left it clears the taskbar by the
        /// reported dimension plus 5. Any other edge value leaves the point at 0,0.
        /// </summary>
        private Point getNotifyPositin(int shiftCount)
        {
            // Working area of the primary screen.
            int screenWidth = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            int screenHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;

            TaskBarPosition tb = new TaskBarPosition();
            TaskBarPosition.TaskBarEdge pos;
            int dim;
            bool autoH;
            tb.GetTaskBarInfo(out pos, out dim, out autoH);

            Point desiredLocation = Point.Empty;
            switch (pos)
            {
                case TaskBarPosition.TaskBarEdge.Bottom:
                    desiredLocation.X = screenWidth - Width - myPosition * 20;
                    desiredLocation.Y = screenHeight - Height - 5;
                    break;
                case TaskBarPosition.TaskBarEdge.Top:
                    desiredLocation.X = screenWidth - Width - myPosition * 20;
                    desiredLocation.Y = dim + 5;
                    break;
                case TaskBarPosition.TaskBarEdge.Right:
                    desiredLocation.X = screenWidth - Width - 5;
                    desiredLocation.Y = screenHeight - Height - myPosition * 20;
                    break;
                case TaskBarPosition.TaskBarEdge.Left:
                    desiredLocation.X = dim + 5;
                    desiredLocation.Y = screenHeight - Height - myPosition * 20;
                    break;
            }
            return desiredLocation;
        }

        /// <summary>
        /// Returns 0 for a null or empty list, otherwise the largest value.
        /// </summary>
        private int GetMaxValue(List<int> coll)
        {
            if (coll == null || coll.Count == 0) return 0;

            int max = coll[0];
            foreach (int i in coll)
            {
                if (max < i) max = i;
            }
            return max;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The 50 ms interval matches the divisor in Tick, and the timer is disposed once the
            // form closes.
            var t = new Timer() { Interval = 50 };
            t.Tick += new EventHandler(Tick);
            t.Start();
            FormClosed += delegate { t.Dispose(); };
            // Starting fully transparent lets Tick fade the form in.
            this.Opacity = 0;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (beepOnShown)
            {
                SystemSounds.Beep.Play();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Frees this slot so later dialogs can compute positions from the remaining ones.
            openPositions.Remove(myPosition);
        }

        private void StartDisposing(object sender, EventArgs e)
        {
            // Setting clicked makes the next Tick enter the fade-out branch whatever time has
            // passed.
            Opacity = Opacity - 0.05;
            clicked = true;
        }

        private void lnkAction_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Opacity = Opacity - 0.05;
            clicked = true;
            // Keeps Tick from closing the form while the handler is still running.
            actionDone = false;
            if (AcceptAction != null)
            {
                AcceptAction(this, new EventArgs());
            }
            actionDone = true;
        }

        private void NotificationDialog_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle,
                Color.Black, ButtonBorderStyle.Solid);
        }

        private void lnkClose_MouseEnter(object sender, EventArgs e)
        {
            // Swaps in a bold copy and disposes the old font, which the label no longer uses.
            Font font = lnkClose.Font;
            lnkClose.Font = new Font(font, FontStyle.Bold);
            font.Dispose();
        }

        private void lnkClose_MouseLeave(object sender, EventArgs e)
        {
            Font font = lnkClose.Font;
            lnkClose.Font = new Font(font, FontStyle.Regular);
            font.Dispose();
        }

        private void lnkClose_MouseClick(object sender, MouseEventArgs e)
        {
            this.Close();
        }

        private void Tick(object sender, EventArgs e)
        {
            ticksElapsed++;
            // Fade-out starts after TimeOut / 50 ticks, so the default 10000 ms gives 200 ticks,
            // or at once after a click. From full opacity each tick drops 0.05, taking about 20
            // ticks, or one second.
            if (ticksElapsed > TimeOut / 50 || clicked)
            {
                if (Opacity > 0.05)
                {
                    Opacity = Opacity - 0.05;
                }
                else
                {
                    int maxTimeout = 600000;
                    // Gives up waiting for the action after 600000 / 50 = 12000 ticks and closes
                    // anyway.
                    var timeoutdestined = maxTimeout / ((Timer)sender).Interval;
                    if (actionDone || ticksElapsed > timeoutdestined)
                    {
                        Close();
                    }
                }
            }
            else if (ticksElapsed < 20)
            {
                // During the first 20 ticks opacity rises by 0.06 per tick and snaps to 1 once
                // above 0.9.
                if (Opacity > 0.9)
                {
                    Opacity = 1;
                }
                else
                {
                    Opacity = Opacity + 0.06;
                }
            }
        }

        /// <summary>
        /// Only Warning and Error show an icon; any other type leaves the picture hidden and the
        /// layout unchanged. The message label then moves right of the icon with 10 px gaps; for a
        /// 32 px icon at Left 8, the label starts at 50 and is 240 - 50 - 10 = 180 px wide.
        /// </summary>
        public void SetMessageType(NotificationType type)
        {
            Icon ic;
            switch (type)
            {
                case NotificationType.Warning:
                    ic = SystemIcons.Warning;
                    break;
                case NotificationType.Error:
                    ic = SystemIcons.Error;
                    break;
                default:
                    ic = null;
                    break;
            }

            if (ic != null)
            {
                pbNotification.Visible = true;
                pbNotification.Image = ic.ToBitmap();
                pbNotification.Height = ic.Height;
                pbNotification.Width = ic.Width;

                lbMessage.Left = pbNotification.Left + pbNotification.Width + 10;
                lbMessage.Width = Width - lbMessage.Left - 10;
            }
        }
    }
}
