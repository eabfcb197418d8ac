/*
 * Models one server process as a circle on the online statistics canvas. It keeps the last three
 * samples of CPU, physical I/O, wait time, blocking spid and open transactions. From them it
 * derives the deltas the control turns into a radius, the choice of blocked or normal bitmap, and
 * a ring width from how many consecutive samples had an open transaction. The control calls
 * AddData and SetHintData on each poll, moves the circle through SpeedX, SpeedY and SetBounds, and
 * calls Draw when painting. GetHintText extends the stored hint with one extra column for the
 * tooltip or clipboard.
 */
using System;
using System.Data;
using System.Text;
using System.Drawing;
using System.Collections.Generic;

namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.OnlineStat
{
    public class Circle3D
    {
        /// <summary>
        /// Number of samples kept in each history list; with 3, the totals below span the last two
        /// polling intervals.
        /// </summary>
        private const int MAX_COUNT = 3;
        /// <summary>
        /// Width the column name is padded to in hint lines; with ": " after it the value starts at
        /// character 17, the indent used for wrapped lines.
        /// </summary>
        private const int PAD_HINT = 15;
        /// <summary>
        /// Maximum characters of a value per hint line, and also the length of the W line
        /// GetHintText appends.
        /// </summary>
        private const int HINT_ADD_MAXLENGTH = 60;

        private float _centerX;
        private float _centerY;
        private float _radius;
        private Bitmap _bmpNormal;
        private Bitmap _bmpBlocked;
        private int _spid;
        /// <summary>
        /// Text built by SetHintData, one line per column of the last process row; empty until then
        /// or after a null row.
        /// </summary>
        private string _hint = string.Empty;
        /// <summary>
        /// Per-tick displacement set by the control, which damps and clamps it.
        /// </summary>
        private float _speedX = 0f;
        private float _speedY = 0f;
        private List<int> _blocked = new List<int>();
        private List<long> _cpu = new List<long>();
        private List<long> _phIO = new List<long>();
        private List<long> _wait = new List<long>();
        private List<long> _openTran = new List<long>();
        /// <summary>
        /// Number of consecutive AddData calls with open_tran above zero; the first sample without
        /// one resets it to 0.
        /// </summary>
        private int _openTranCounter = 0;

        /// <summary>
        /// Both bitmaps come from the plugin resources; GetBitmap and Draw pick between them.
        /// </summary>
        public Circle3D()
        {
            _bmpNormal = Zalbemex.DbTools.Plugins.LockLogger.Properties.Resources.Circle4;
            _bmpBlocked = Zalbemex.DbTools.Plugins.LockLogger.Properties.Resources.Circle5;
        }

        public Circle3D(int spid)
            : this()
        {
            _spid = spid;
        }

        public string Hint
        {
            get { return _hint; }
        }

        public float SpeedX
        {
            get { return _speedX; }
            set { _speedX = value; }
        }

        public float SpeedY
        {
            get { return _speedY; }
            set { _speedY = value; }
        }

        public float CenterX
        {
            get { return _centerX; }
            set { _centerX = value; }
        }

        public float CenterY
        {
            get { return _centerY; }
            set { _centerY = value; }
        }

        public float Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        public Bitmap GetBitmap()
        {
            // A circle shows the blocked bitmap only while its newest sample names a blocker.
            if (LastBlocked > 0)
            {
                return _bmpBlocked;
            }
            return _bmpNormal;
        }

        public float EllipseValue
        {
            // Ring width added around the radius: one pixel per consecutive open-transaction
            // sample, capped at 30. For example, 4 samples in a row give 4, and 0 means no ring.
            get { return Math.Min(30f, (float)OpenTranCounter); }
        }

        public float Left
        {
            // The bounds include the ring, so with radius 15 and EllipseValue 4, Left is CenterX -
            // 19 and Width below is 38.
            get { return _centerX - Radius - EllipseValue; }
        }

        public float Right
        {
            get { return _centerX + Radius + EllipseValue; }
        }

        public float Top
        {
            get { return _centerY - Radius - EllipseValue; }
        }

        public float Bottom
        {
            get { return _centerY + Radius + EllipseValue; }
        }

        public float Width
        {
            get { return (Radius + EllipseValue) * 2f; }
        }

        public float Height
        {
            get { return (Radius + EllipseValue) * 2f; }
        }

        public int Spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        public List<int> Blocked
        {
            get { return _blocked; }
            set { _blocked = value; }
        }

        public int LastBlocked
        {
            get
            {
                // Returns 0 when there is no sample; a value above 0 is the spid that blocked this
                // process in the latest sample.
                if (Blocked.Count > 0)
                {
                    return Blocked[Blocked.Count - 1];
                }
                return 0;
            }
        }

        public List<long> CPU
        {
            get { return _cpu; }
            set { _cpu = value; }
        }

        public List<long> PhIO
        {
            get { return _phIO; }
            set { _phIO = value; }
        }

        public List<long> Wait
        {
            get { return _wait; }
            set { _wait = value; }
        }

        public List<long> OpenTran
        {
            get { return _openTran; }
            set { _openTran = value; }
        }

        public int OpenTranCounter
        {
            get { return _openTranCounter; }
            set { _openTranCounter = value; }
        }

        public void AddData(long cpu, long phIO, long wait, int blocked, long open_tran)
        {
            // Each list gets the new value at the end and loses its oldest entries until MAX_COUNT
            // remain, so index 0 is always the oldest kept sample.
            CPU.Add(cpu);
            while (CPU.Count > MAX_COUNT)
            {
                CPU.RemoveAt(0);
            }

            PhIO.Add(phIO);
            while (PhIO.Count > MAX_COUNT)
            {
                PhIO.RemoveAt(0);
            }

            // Wait time is recorded only while blocked; an unblocked sample stores 0, so Waittotal
            // reflects wait accumulated during blocking.
            if (blocked > 0)
            {
                Wait.Add(wait);
            }
            else
            {
                Wait.Add(0L);
            }
            while (Wait.Count > MAX_COUNT)
            {
                Wait.RemoveAt(0);
            }

            Blocked.Add(blocked);
            while (Blocked.Count > MAX_COUNT)
            {
                Blocked.RemoveAt(0);
            }

            OpenTran.Add(open_tran);
            while (OpenTran.Count > MAX_COUNT)
            {
                OpenTran.RemoveAt(0);
            }

            // Example: open_tran values 1, 2, 0, 1 leave the counter at 1, 2, 0, 1.
            if (open_tran > 0L)
            {
                _openTranCounter++;
            }
            else
            {
                _openTranCounter = 0;
            }
        }

        public long CPUtotal
        {
            get
            {
                // Difference between the newest and oldest kept sample, so CPU values 100, 150,
                // 220 give 120; with fewer than two samples the result is 0.
                long total = 0L;
                if (CPU.Count >= 2)
                {
                    total = CPU[CPU.Count - 1] - CPU[0];
                }
                return total;
            }
        }

        public long PhIOtotal
        {
            get
            {
                long total = 0L;
                if (PhIO.Count >= 2)
                {
                    total = PhIO[PhIO.Count - 1] - PhIO[0];
                }
                return total;
            }
        }

        public long Waittotal
        {
            get
            {
                // Because an unblocked sample stores 0, a drop from 500 to 0 gives -500 here.
                long total = 0L;
                if (Wait.Count >= 2)
                {
                    total = Wait[Wait.Count - 1] - Wait[0];
                }
                return total;
            }
        }

        /// <summary>
        /// Called by the control to place new circles, apply movement and follow a drag; the ring
        /// width is not part of radius.
        /// </summary>
        internal void SetBounds(float centerX, float centerY, float radius)
        {
            _centerX = centerX;
            _centerY = centerY;
            _radius = radius;
        }

        internal string GetHintText(string addColumn, string addText)
        {
            return GetHintText(addColumn, addText, true);
        }

        /// <summary>
        /// When fixWidth is true, a blank line and a line of 60 W characters follow; the control's
        /// tooltip drawing trims the trailing Ws, while the line still counts in the text the
        /// tooltip is laid out for.
        /// </summary>
        internal string GetHintText(string addColumn, string addText, bool fixWidth)
        {
            // Starts from the hint built by SetHintData, so SetHintData must have run for the
            // process columns to appear.
            StringBuilder sb = new StringBuilder(_hint);
            sb.Append(addColumn.PadRight(PAD_HINT) + ": ");
            sb.AppendLine(GetFormattedSecondColumn(addText));
            if (fixWidth)
            {
                sb.AppendLine();
                sb.Append(" " + new string('W', HINT_ADD_MAXLENGTH));
            }
            return sb.ToString();
        }

        private string GetFormattedSecondColumn(string text)
        {
            StringBuilder sb = new StringBuilder();
            // Null characters are replaced with spaces before splitting.
            text = text.Replace('\0', ' ');
            // Splits the text into chunks of 60 characters, each continuation preceded by 17
            // spaces so it lines up under the value column. Example: 130 characters give lines of
            // 60, 60 and 10; an empty string yields an empty string.
            while (text.Length > 0)
            {
                if (text.Length > HINT_ADD_MAXLENGTH)
                {
                    sb.AppendLine(text.Substring(0, HINT_ADD_MAXLENGTH));
                    text = text.Substring(HINT_ADD_MAXLENGTH);
                }
                else
                {
                    sb.Append(text);
                    text = string.Empty;
                }
                if (text.Length > 0)
                {
                    sb.Append(new string(' ', 17));
                }
            }
            return sb.ToString();
        }

        internal void SetHintData(DataRow row)
        {
            if (row == null)
            {
                _hint = string.Empty;
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                foreach (DataColumn column in row.Table.Columns)
                {
                    // Each value is trimmed at the end, wrapped, and followed by 50 spaces, after
                    // the column name padded to 15 and ": ".
                    sb.AppendLine(column.ColumnName.PadRight(PAD_HINT) + ": " + GetFormattedSecondColumn(row[column].ToString().TrimEnd()) + new string(' ', 50));
                }
                _hint = sb.ToString();
            }
        }

        internal void Draw(Graphics graphics, Font font, Brush brush)
        {
            try
            {
                // Without a ring, the bitmap follows the blocked state. With a ring, the blocked
                // bitmap fills the full bounds and the normal bitmap is drawn inset by
                // EllipseValue on each side and shifted left by Width / 30, leaving the blocked
                // image visible as the ring.
                if (EllipseValue == 0f)
                {
                    graphics.DrawImage(GetBitmap(), Left, Top, Width, Height);
                }
                else
                {
                    graphics.DrawImage(_bmpBlocked, Left, Top, Width, Height);
                    graphics.DrawImage(_bmpNormal, Left + EllipseValue - Width / 30f, Top + EllipseValue, Width - EllipseValue * 2f, Height - EllipseValue * 2f);
                }
            }
            catch
            {
            }

            // Exceptions from drawing the images are swallowed above, so the spid label is still
            // drawn, centred on the circle and shifted left by a tenth of its width.
            string text = Spid.ToString();
            SizeF size = graphics.MeasureString(text, font);
            graphics.DrawString(text, font, brush, CenterX - size.Width / 2f - Width / 10f, CenterY - size.Height / 2f);
        }
    }
}
