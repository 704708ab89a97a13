using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Qualemex.GUI
{
    /// <summary>
    /// Draws the logo of the day: a few circles and squares whose places, sizes and colours come
    /// from the date, so the figure stays the same all day and changes from one day to the next.
    /// </summary>
    public class DailyLogoGenerator : Control
    {
        public DailyLogoGenerator()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The day's number seeds the generator, so every paint of one day draws the same figure.
            Random random = new Random((int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay));
            int side = Math.Min(Width, Height);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = 0; i < 5; i++)
            {
                int size = random.Next(side / 5, side / 2 + 1);
                Rectangle bounds = new Rectangle(random.Next(side - size + 1), random.Next(side - size + 1), size, size);
                using (Brush brush = new SolidBrush(Color.FromArgb(170, random.Next(256), random.Next(256), random.Next(256))))
                {
                    if (random.Next(2) == 0)
                        e.Graphics.FillEllipse(brush, bounds);
                    else
                        e.Graphics.FillRectangle(brush, bounds);
                }
            }
        }
    }
}
