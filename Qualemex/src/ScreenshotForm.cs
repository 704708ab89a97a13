/*
 * Shows a borderless, topmost overlay over the primary monitor that lets the user drag out a
 * rectangle and then save that screen area. OnShown freezes the desktop into the BackgroundImage.
 * The mouse handlers then move captMode from Exploring (crosshair) to Selecting (drag) to Editing
 * (move or resize with the toolbar docked). OnPaint draws whichever mode is current and fills the
 * selection with the TransparencyKey colour, so the live desktop shows through it. The toolbar
 * buttons capture clipRect.Bounds again through ScreenAreaClipper and send the image to the save
 * form, the clipboard or a file.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using Qualemex.Properties;
using TelraRen;
using TelraRen.Lang;
using Clipboard = System.Windows.Forms.Clipboard;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using Font = System.Drawing.Font;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;
using Label = System.Windows.Forms.Label;
using Monitor = System.Threading.Monitor;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

#endregion

namespace Qualemex {
    public partial class ScreenshotForm : Form {
        /// <summary>
        /// Holds the selection bounds, the BasePoint where the drag started and the current
        /// EditMode. It is shared by the mouse handlers, OnPaint and every save handler.
        /// </summary>
        private ClipRectangle clipRect = new ClipRectangle();
        /// <summary>
        /// None during the initial capture, Exploring before a click, Selecting while the first
        /// drag runs, and Editing once a non-empty area exists.
        /// </summary>
        private CapturingMode captMode = CapturingMode.Exploring;
        /// <summary>
        /// Static, so the Hide/Show pairing is tracked across every instance. It makes hideCursor
        /// and showCursor take effect only once each, however often they are called.
        /// </summary>
        private static bool cursorHidden;

        public ScreenshotForm() {
            InitializeComponent();
            // Size and Location cover the primary monitor from (0,0), so screen and client
            // coordinates coincide. OnPaint relies on this when it uses Cursor.Position directly.
            Size = SystemInformation.PrimaryMonitorSize;
            Location = Point.Empty;
            // Replaces the designer's 0.2. OnShown raises it to 1.0 once the frozen background is
            // in place.
            Opacity = 0.5;
            // Double buffering keeps the full-screen repaint, which runs on almost every mouse
            // move, from flickering.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            menuItemClipboard.Text = LocalizationEngine.m_ResourceManager.GetString("PutToClipboard");
            menuItemExit.Text = LocalizationEngine.m_ResourceManager.GetString("Cancel");
            menuItemSave.Text = LocalizationEngine.m_ResourceManager.GetString("SaveToQualemex");

            // Each toolbar button is routed to one of the handlers below. All of them read
            // clipRect.Bounds.
            toolbarPanel.setEventHandler(Clipping.ScreenshotToolbar.buttons.Cancel, CancelEventHandler);
            toolbarPanel.setEventHandler(Clipping.ScreenshotToolbar.buttons.ReDo, ReDoEventHandler);
            toolbarPanel.setEventHandler(Clipping.ScreenshotToolbar.buttons.Save2Qualemex, Save2QualemexEventHandler);
            toolbarPanel.setEventHandler(Clipping.ScreenshotToolbar.buttons.Copy2Clipboard, SaveToClipboardEventHandler);
            toolbarPanel.setEventHandler(
                Clipping.ScreenshotToolbar.buttons.Save2FileSystem, SaveToFileSystemEventHandler);
        }

        private void CancelEventHandler(object sender, EventArgs e) {
            Close();
        }


        private void ReDoEventHandler(object sender, EventArgs e) {
            redo();
        }

        /// <summary>
        /// An empty selection is ignored. Otherwise the overlay is closed first, and then the area
        /// is captured from the screen using the bounds the form still holds.
        /// </summary>
        private void Save2QualemexEventHandler(object sender, EventArgs e) {
            if (!ValidateImage()) return;
            Close();
            Bitmap screenshot = ScreenAreaClipper.CaptureImage(clipRect.Bounds.Location, clipRect.Bounds.Size);
            var saveItem = new GUI.SaveItemForm();
            saveItem.CreatePreviewImage = false;
            saveItem.Show();
            // Pumps pending messages so the new window exists and is drawn before it is brought to
            // the foreground and filled in.
            Application.DoEvents();
            WinApiManager.SetForegroundWindow(saveItem.Handle);
            saveItem.ItemTitle = "Screenshot";
            saveItem.SetImage(screenshot);
            saveItem.InitServerComponents();
            saveItem.FocusTitle();
        }

        private void SaveToClipboardEventHandler(object sender, EventArgs e) {
            Close();
            Bitmap screenshot = ScreenAreaClipper.CaptureImage(clipRect.Bounds.Location, clipRect.Bounds.Size);
            Clipboard.SetImage(screenshot);
            new NotificationDialog("Qualemex", LocalizationEngine.m_ResourceManager.GetString("ScreenshotSavedToClipboard"))
                .Show();
        }


        /// <summary>
        /// The image is captured while the overlay is still open, before the dialog appears. If the
        /// dialog is cancelled, the overlay stays open for another attempt, and the bitmap is
        /// disposed on both paths.
        /// </summary>
        private void SaveToFileSystemEventHandler(object sender, EventArgs e) {
            if (!ValidateImage()) return;
            Bitmap screenshot = ScreenAreaClipper.CaptureImage(clipRect.Bounds.Location, clipRect.Bounds.Size);
            DialogResult dr = saveFileDialog.ShowDialog(this);
            if (dr == DialogResult.OK) {
                NotificationDialog notify = null;
                try {
                    // FilterIndex is 1-based and follows the order of the four entries in the
                    // designer's Filter string.
                    switch (saveFileDialog.FilterIndex) {
                    case 1: // png
                        screenshot.Save(saveFileDialog.FileName, ImageFormat.Png);
                        break;
                    case 2: // jpeg
                        screenshot.Save(saveFileDialog.FileName, ImageFormat.Jpeg);
                        break;
                    case 3: // gif
                        screenshot.Save(saveFileDialog.FileName, ImageFormat.Gif);
                        break;
                    case 4: // bmp
                        screenshot.Save(saveFileDialog.FileName, ImageFormat.Bmp);
                        break;
                    }
                    notify = new NotificationDialog(
                        "Qualemex", LocalizationEngine.m_ResourceManager.GetString("ScreenshotSavedToFileSystem"));
                    notify.AcceptText = LocalizationEngine.m_ResourceManager.GetString("ShowInFolder");
                    // The Accept button opens Explorer with the saved file selected.
                    notify.AcceptAction += delegate {
                        System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + saveFileDialog.FileName + "\"");
                    };
                } catch (Exception) {
                    notify = new NotificationDialog(
                        "Qualemex", LocalizationEngine.m_ResourceManager.GetString("ScreenshotNotSavedToFileSystem"),
                        NotificationType.Warning);
                }
                notify.Show();
                Close();
            }
            screenshot.Dispose();
        }

        /// <summary>
        /// Paints nothing while the screen is captured (mode None), so the overlay does not draw
        /// into its own background. The 400 ms pause plus DoEvents give the desktop time to settle.
        /// Once the frozen image is set, full opacity hides the live desktop and Exploring starts
        /// the crosshair.
        /// </summary>
        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            hideCursor();

            captMode = CapturingMode.None;
            Thread.Sleep(400);
            Application.DoEvents();
            BackgroundImage = ScreenAreaClipper.CaptureImage(Point.Empty, SystemInformation.PrimaryMonitorSize);
            Application.DoEvents();
            Opacity = 1.0;
            captMode = CapturingMode.Exploring;
            Application.DoEvents();
        }

        /// <summary>
        /// Cursor.Hide is applied only while the flag is false. This keeps hides and shows paired
        /// no matter how often redo or OnShown call it.
        /// </summary>
        private void hideCursor() {
            Monitor.Enter(this.Cursor);
            try {
                if (!cursorHidden) {
                    Cursor.Hide();
                    cursorHidden = true;
                }
            } finally {
                Monitor.Exit(this.Cursor);
            }
        }


        /// <summary>
        /// While Selecting, or Editing with a grabbed handle, every move reshapes clipRect. When
        /// Editing with nothing grabbed, the move only hit-tests the pointer and picks a matching
        /// resize or move cursor.
        /// </summary>
        private void ScreenshotForm_MouseMove(object sender, MouseEventArgs e) {
            if (captMode == CapturingMode.Selecting)
                clipRect.Edit(e.Location);
            else if (captMode == CapturingMode.Editing) {
                if (clipRect.EditMode == ClipEditMode.None)
                    switch (clipRect.GetPossibleEditMode(e.Location, false)) {
                    case ClipEditMode.Move:
                        Cursor = Cursors.SizeAll;
                        break;
                    case ClipEditMode.ResizeBoth:
                        Cursor = clipRect.isNWSE(e.Location) ? Cursors.SizeNWSE : Cursors.SizeNESW;
                        break;
                    case ClipEditMode.ResizeVertical:
                        Cursor = Cursors.SizeNS;
                        break;
                    case ClipEditMode.ResizeHorizontal:
                        Cursor = Cursors.SizeWE;
                        break;
                    default:
                        Cursor = Cursors.Default;
                        break;
                    }
                else
                    clipRect.Edit(e.Location);
            }
            // Repaints on every move except in mode None and in idle hovering during Editing,
            // where only the cursor shape changes and the drawing stays the same.
            if (captMode != CapturingMode.None &&
                !(captMode == CapturingMode.Editing && clipRect.EditMode == ClipEditMode.None))
                Invalidate();
        }

        /// <summary>
        /// Exploring draws a full-screen crosshair in place of the hidden cursor. Selecting or
        /// Editing draws the selection, plus guide lines and a size label while it is being
        /// dragged. Nothing is drawn until both sides of the selection are non-zero.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            if (captMode == CapturingMode.None) return;
            Size desktopSize = SystemInformation.PrimaryMonitorSize;

            var whitePen = new Pen(Color.White, 1);
            Graphics g = e.Graphics;
            if (captMode == CapturingMode.Exploring) {
                g.DrawLine(whitePen, 0, Cursor.Position.Y, desktopSize.Width, Cursor.Position.Y);
                g.DrawLine(whitePen, Cursor.Position.X, 0, Cursor.Position.X, desktopSize.Height);
            }
            if (captMode == CapturingMode.Selecting || captMode == CapturingMode.Editing) {
                if (clipRect.Bounds.Width == 0 || clipRect.Bounds.Height == 0) {
                    whitePen.Dispose();
                    return;
                }
                whitePen.Width = 2;
                if (captMode == CapturingMode.Selecting ||
                    (captMode == CapturingMode.Editing && clipRect.EditMode != ClipEditMode.None)) {
                    whitePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    whitePen.Width = 2;
                    g.DrawLine(whitePen, 0, clipRect.Bounds.Top, desktopSize.Width, clipRect.Bounds.Top);
                    g.DrawLine(whitePen, 0, clipRect.Bounds.Bottom, desktopSize.Width, clipRect.Bounds.Bottom);
                    g.DrawLine(whitePen, clipRect.Bounds.Left, 0, clipRect.Bounds.Left, desktopSize.Height);
                    g.DrawLine(whitePen, clipRect.Bounds.Right, 0, clipRect.Bounds.Right, desktopSize.Height);
                    whitePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                }
                // Maroon is the form's TransparencyKey, so this fill turns the selection into a
                // hole showing the live desktop beneath the frozen image.
                g.FillRectangle(Brushes.Maroon, clipRect.Bounds);
                whitePen.Width = 3;
                whitePen.Color = Color.Gray;
                // A 3 px gray frame is drawn first and a 1 px white one over it, both one pixel
                // outside the bounds, so the hole itself is never painted over.
                g.DrawRectangle(
                    whitePen, clipRect.Bounds.Left - 1, clipRect.Bounds.Top - 1, clipRect.Bounds.Width + 2,
                    clipRect.Bounds.Height + 2);

                whitePen.Width = 1;
                whitePen.Color = Color.White;
                g.DrawRectangle(
                    whitePen, clipRect.Bounds.Left - 1, clipRect.Bounds.Top - 1, clipRect.Bounds.Width + 2,
                    clipRect.Bounds.Height + 2);
                // The "W x H" label appears during the first drag and during resizes, but not
                // during a plain move.
                if (captMode == CapturingMode.Selecting || (captMode == CapturingMode.Editing && (
                    clipRect.EditMode == ClipEditMode.ResizeBoth ||
                    clipRect.EditMode == ClipEditMode.ResizeVertical ||
                    clipRect.EditMode == ClipEditMode.ResizeHorizontal))) {
                    var font = new Font(Font.FontFamily, 9, FontStyle.Regular);
                    string text = String.Format("{0} x {1}", clipRect.Bounds.Width, clipRect.Bounds.Height);
                    SizeF textSize = g.MeasureString(text, font, int.MaxValue);

                    int moveX = PointToClient(Cursor.Position).X;
                    int moveY = PointToClient(Cursor.Position).Y;

                    // The label goes on the side of the pointer away from the anchor. For example,
                    // with the pointer at X 100, BasePoint.X 300 and a label 50 wide, x becomes
                    // 50, so the label sits left of the pointer.
                    int x = moveX < clipRect.BasePoint.X ? moveX - (int) textSize.Width : moveX;
                    int y = moveY < clipRect.BasePoint.Y ? moveY - (int) textSize.Height : moveY;

                    // Clamps the label onto the monitor. On a 1920-wide screen, x = 1900 with a
                    // 60-wide label becomes 1860, and a negative x becomes 0.
                    x = x < 0 ? 0 :
                            (x + textSize.Width > SystemInformation.PrimaryMonitorSize.Width) ?
                                (int) (SystemInformation.PrimaryMonitorSize.Width - textSize.Width) : x;
                    y = y < 0 ? 0 :
                            (y + textSize.Height > SystemInformation.PrimaryMonitorSize.Height) ?
                                (int) (SystemInformation.PrimaryMonitorSize.Height - textSize.Height) : y;

                    var infoBgRect = new RectangleF(x, y, textSize.Width, textSize.Height);
                    g.FillRectangle(Brushes.SlateBlue, infoBgRect);
                    g.DrawRectangle(Pens.DimGray, infoBgRect.Left, infoBgRect.Top, infoBgRect.Width, infoBgRect.Height);
                    g.DrawString(text, font, Brushes.White, infoBgRect);
                    font.Dispose();
                }
            }
            whitePen.Dispose();
        }

        /// <summary>
        /// A left click in Exploring anchors a new, empty selection at the click point in
        /// ResizeBoth mode. In Editing it grabs whatever handle lies under the pointer and hides
        /// the toolbar while dragging.
        /// </summary>
        private void ScreenshotForm_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && captMode == CapturingMode.Exploring) {
                clipRect.Bounds = Rectangle.Empty;
                clipRect.EditMode = ClipEditMode.ResizeBoth;
                captMode = CapturingMode.Selecting;
                clipRect.BasePoint = e.Location;
            } else if (e.Button == MouseButtons.Left && captMode == CapturingMode.Editing) {
                clipRect.EditMode = clipRect.GetPossibleEditMode(e.Location, true);
                if (clipRect.EditMode != ClipEditMode.None)
                    toolbarPanel.Visible = false;
            }
        }

        /// <summary>
        /// A drag that ended with zero area, such as a plain click, returns to Exploring. Otherwise
        /// the real cursor comes back for editing and the toolbar docks next to the area. The edit
        /// mode is always cleared, so the next hover only hit-tests.
        /// </summary>
        private void ScreenshotForm_MouseUp(object sender, MouseEventArgs e) {
            if (captMode == CapturingMode.Selecting) {
                if (ValidateImage()) {
                    showCursor();
                    captMode = CapturingMode.Editing;
                    toolbarPanel.DockTo(clipRect.Bounds);
                } else
                    captMode = CapturingMode.Exploring;
            } else if (captMode == CapturingMode.Editing) {
                // Resizing in Editing may have collapsed a side to zero, so the size is corrected
                // before the toolbar is docked to it again.
                clipRect.EnsureNonZeroSize();
                toolbarPanel.DockTo(clipRect.Bounds);
            }
            clipRect.EditMode = ClipEditMode.None;
            Invalidate();
        }

        /// <summary>
        /// Mirrors hideCursor: the cursor is shown only if this code hid it.
        /// </summary>
        private void showCursor() {
            Monitor.Enter(this.Cursor);
            try {
                if (cursorHidden) {
                    Cursor.Show();
                    cursorHidden = false;
                }
            } finally {
                Monitor.Exit(this.Cursor);
            }
        }

        /// <summary>
        /// Returns to the crosshair without clearing the old bounds. Exploring does not draw them,
        /// and the next MouseDown resets them.
        /// </summary>
        private void redo() {
            captMode = CapturingMode.Exploring;
            toolbarPanel.Visible = false;
            clipRect.EditMode = ClipEditMode.None;
            hideCursor();
        }

        private void selectedAreaPanel_MouseDown(object sender, MouseEventArgs e) {
            toolbarPanel.Visible = false;
        }

        /// <summary>
        /// Any key on the form or the toolbar closes the overlay.
        /// </summary>
        private void ScreenshotForm_KeyDown(object sender, KeyEventArgs e) {
            Close();
        }

        /// <summary>
        /// Restores the cursor on every way out, so closing never leaves it hidden.
        /// </summary>
        protected override void OnClosed(EventArgs e) {
            showCursor();
            base.OnClosed(e);
        }

        /// <summary>
        /// True only when both sides are positive. Callers use it to reject a click without a drag.
        /// </summary>
        private bool ValidateImage() {
            return clipRect.Bounds.Width > 0 && clipRect.Bounds.Height > 0;
        }

        private void ScreenshotForm_Leave(object sender, EventArgs e) {
            Close();
        }
    }
}
