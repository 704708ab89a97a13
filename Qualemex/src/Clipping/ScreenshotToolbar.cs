/*
 * A toolbar of five image buttons and a size label that is placed next to a selected area of the
 * primary screen. Callers wire clicks through setEventHandler, keyed by the buttons enum, then
 * call SetDockToControl or DockTo. Both compute dockedTop and dockedLeft so the bar sits below the
 * area, or above it when there is no room, and both show the area's size. SetDockToControl slides
 * the bar into place on a timer that reads dockedTop as its target, while DockTo shows it at once
 * and can move it beside the area.
 */
using System;
using System.Text;
using System.Windows.Forms;
using TelraRen.Lang;
using System.Drawing;

namespace Qualemex.Clipping {
    public partial class ScreenshotToolbar : UserControl {
        /// <summary>
        /// A value outside these five matches no case in setEventHandler, so that handler is
        /// dropped.
        /// </summary>
        public enum buttons: int{
            Save2Qualemex, Copy2Clipboard, Save2FileSystem, ReDo, Cancel
        };

        /// <summary>
        /// Final position from the last docking call; the animation tick compares Top against
        /// dockedTop.
        /// </summary>
        private int dockedTop, dockedLeft;

        public ScreenshotToolbar()
        {
            InitializeComponent();

            btnSaveToFile.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("SaveToFileSystem");
            btnCancel.ToolTipText =     LocalizationEngine.m_ResourceManager.GetString("Cancel");
            btnRetake.ToolTipText =     LocalizationEngine.m_ResourceManager.GetString("ReDo");
            btnSaveToClipboard.ToolTipText = LocalizationEngine.m_ResourceManager.GetString("CopyToClipboard");
            btnSaveToQualemex.ToolTipText =   LocalizationEngine.m_ResourceManager.GetString("SaveToQualemex");
        }

        public void SetDockToControl(Control dockTo) {
            Rectangle rc = Screen.PrimaryScreen.Bounds;
            // Below the control if its bottom plus the toolbar height fits the screen height, else
            // above it. E.g. screen 1080, control Y 900, height 150, toolbar 40: 1090 > 1080, so
            // dockedTop = 900 - 40 = 860.
            bool bDefaultShowToolbarUp = dockTo.Location.Y + dockTo.Height + Height <= rc.Height;
            if (bDefaultShowToolbarUp) {
                dockedTop = dockTo.Location.Y + dockTo.Height;
            }
            else {
                dockedTop = dockTo.Location.Y - Height;
            }

            // Keeps the right edge on screen: width 1920, toolbar 350, control left 1700 gives
            // 2050 > 1920, so dockedLeft = 1570.
            dockedLeft = dockTo.Left + Width > rc.Width ? rc.Width - Width : dockTo.Location.X;

            Location = new Point(dockedLeft, dockedTop);
            // Called after Location is set because the animation offsets Top from the docked
            // position.
            ShowToolbarAnimated(bDefaultShowToolbarUp);

            setSizeText(dockTo.Width, dockTo.Height);
        }
        /// <summary>
        ////Dock function - Improved
        ////can dock to items outside screen width
        /// </summary>
        public void DockTo(Rectangle dockTo) {
            Rectangle rc = Screen.PrimaryScreen.Bounds;
            // Grows the area by 2 pixels on each side, so the bar clears its border; the size
            // label then shows the grown size, 4 pixels wider and taller.
            dockTo = new Rectangle(dockTo.Left - 2, dockTo.Top - 2, dockTo.Width + 4, dockTo.Height + 4);
            bool bDefaultShowToolbarUp = dockTo.Location.Y + dockTo.Height + Height <= rc.Height;
            if (bDefaultShowToolbarUp) {
                dockedTop = dockTo.Location.Y + dockTo.Height;
            }
            else {
                dockedTop = dockTo.Location.Y - Height;
            }

            dockedLeft = dockTo.Left + Width > rc.Width ? rc.Width - Width : dockTo.Location.X;
            // With no room above or below, the bar is pinned to the screen top and placed right of
            // the area if that fits, else left of it if that stays positive, else at x = 0.
            if (dockedTop < 0) {//to improve the dock to be outside 
                dockedTop = 0;
                dockedLeft = dockTo.Right + Width < rc.Width ? dockTo.Right : dockTo.Left - Width > 0 ? dockTo.Left - Width : 0;
            }

            Location = new Point(dockedLeft, dockedTop);

            Visible = true;
            setSizeText(dockTo.Width, dockTo.Height);
        }

        private void ShowToolbarAnimated(bool up) {
            // When up, the bar starts one height above dockedTop and moves down 10 pixels each 30
            // ms tick; otherwise it starts one height below and moves up. With Height 40 the fifth
            // tick overshoots, snaps back to dockedTop and stops the timer.
            Top = Top - (up ? Height : -Height);

            this.Visible = true;
            int delta = up ? 10 : -10;

            Timer dockTimer = new Timer();
            
            dockTimer.Interval = 30;
            dockTimer.Tick += new EventHandler(delegate(object sender, EventArgs e) {
                Top += delta;
                if (up) {
                    if (Top > dockedTop) {
                        Top = dockedTop;
                        dockTimer.Stop();
                    }
                }
                else {
                    if (Top < dockedTop) {
                        Top = dockedTop;
                        dockTimer.Stop();
                    }
                }
            });
            dockTimer.Start();
            
        }

        public void setSizeText(int width, int height) {
            // A zero or negative side clears the label instead of showing e.g. "0 x 120".
            if (width > 0 && height > 0) {
                lbRectSize.Text = width + " x " + height;
            }
            else {
                lbRectSize.Text = string.Empty;
            }
        }

        /// <summary>
        /// Handlers are added, not replaced: wiring the same button twice runs both.
        /// </summary>
        public void setEventHandler(buttons button, EventHandler handler) {
            switch (button) {
                case buttons.Save2Qualemex: btnSaveToQualemex.Click += handler; break;
                case buttons.Save2FileSystem: btnSaveToFile.Click += handler; break;
                case buttons.Copy2Clipboard: btnSaveToClipboard.Click += handler; break;
                case buttons.Cancel: btnCancel.Click += handler; break;
                case buttons.ReDo: btnRetake.Click += handler; break;
            }
        }
    }
}
