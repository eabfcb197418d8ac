/*
 * Models one circle on a live statistics panel, keyed by a spid, that keeps the last three samples
 * of CPU, physical IO, wait, blocked and open-transaction values passed to AddData. The totals are
 * deltas over these short histories, while OpenTranCounter enlarges the drawn size through
 * EllipseValue, which Left, Top, Width and Height all include. SetBounds places the circle,
 * SetHintData builds a two-column hint from a data row that GetHintText extends, and Draw paints
 * the bitmaps and the spid label at the current bounds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;

namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.OnlineStat
{
	public class Circle3D
	{
		/// <summary>
		/// Each history list is trimmed to this many samples, so a total spans at most two
		/// intervals.
		/// </summary>
		private const int MAX_COUNT = 3;
		private const int PAD_HINT=15;
		private const int HINT_ADD_MAXLENGTH = 60;
		#region Properties
		private string _hint = string.Empty;
		public string Hint
		{
			get { return _hint; }
		}
		private float _speedX;
		public float SpeedX
		{
			get { return _speedX; }
			set { _speedX = value; }
		}
		private float _speedY;
		public float SpeedY
		{
			get { return _speedY; }
			set { _speedY = value; }
		}
		private float _centerX;
		public float CenterX
		{
			get { return _centerX; }
			set { _centerX = value; }
		}
		private float _centerY;
		public float CenterY
		{
			get { return _centerY; }
			set { _centerY = value; }
		}
		private float _radius;
		public float Radius
		{
			get { return _radius; }
			set { _radius = value; }
		}
		private Bitmap _bmpNormal;
		private Bitmap _bmpBlocked;
		public Bitmap GetBitmap()
		{
			// The newest blocked value chooses the bitmap; an empty list yields 0 and so the
			// normal bitmap.
			if (LastBlocked > 0)
			{
				return _bmpBlocked;
			}
			else
			{
				return _bmpNormal;
			}
		}
		public float EllipseValue
		{
			// Capped at 30. For example, radius 20 with a counter of 45 gives EllipseValue 30 and
			// Width (20+30)*2 = 100.
			get{return Math.Min(30, OpenTranCounter);}
		}
		public float Left
		{
			get{return _centerX-Radius-EllipseValue;}
		}
		public float Right
		{
			get{return _centerX+Radius+EllipseValue;}
		}
		public float Top
		{
			get{return _centerY-Radius-EllipseValue;}
		}
		public float Bottom
		{
			get{return _centerY+Radius+EllipseValue;}
		}
		public float Width
		{
			get{return (Radius+EllipseValue)*2;}
		}
		public float Height
		{
			get{return (Radius+EllipseValue)*2;}
		}
		private int _spid;
		public int Spid
		{
			get { return _spid; }
			set { _spid = value; }
		}
		private List<int> _blocked = new List<int>();
		public List<int> Blocked
		{
			get { return _blocked; }
			set { _blocked = value; }
		}
		public int LastBlocked
		{
			get
			{
				if (Blocked.Count>0)
				{
					return Blocked[Blocked.Count-1];
				}
				else
				{
					return 0;
				}
			}
		}
		private List<long> _cpu = new List<long>();
		public List<long> CPU
		{
			get { return _cpu; }
			set { _cpu = value; }
		}
		private List<long> _phIO = new List<long>();
		public List<long> PhIO
		{
			get { return _phIO; }
			set { _phIO = value; }
		}
		private List<long> _wait = new List<long>();
		public List<long> Wait
		{
			get { return _wait; }
			set { _wait = value; }
		}
		private List<long> _openTran = new List<long>();
		public List<long> OpenTran
		{
			get { return _openTran; }
			set { _openTran = value; }
		}
		private int _openTranCounter;
		public int OpenTranCounter
		{
			get { return _openTranCounter; }
			set { _openTranCounter = value; }
		}
		#endregion Properties
		public Circle3D()
		{
			_bmpNormal =  Properties.Resources.Circle4;
			_bmpBlocked =  Properties.Resources.Circle5;
		}
		public Circle3D(int spid):this()
		{
			_spid = spid;
		}
		public void AddData(long cpu,long phIO,long wait,int blocked,long open_tran)
		{
			CPU.Add(cpu);
			// Oldest entries are removed from the front, so index 0 always holds the earliest
			// retained sample.
			while (CPU.Count>MAX_COUNT)
			{
				CPU.RemoveAt(0);
			}
			PhIO.Add(phIO);
			while (PhIO.Count>MAX_COUNT)
			{
				PhIO.RemoveAt(0);
			}
			// Wait is recorded only while blocked; otherwise 0 is stored, so Waittotal measures
			// against zero.
			if (blocked>0)
			{
				Wait.Add(wait);
			}
			else
			{
				Wait.Add(0);
			}
			while (Wait.Count>MAX_COUNT)
			{
				Wait.RemoveAt(0);
			}
			Blocked.Add(blocked);
			while (Blocked.Count>MAX_COUNT)
			{
				Blocked.RemoveAt(0);
			}
			OpenTran.Add(open_tran);
			while (OpenTran.Count>MAX_COUNT)
			{
				OpenTran.RemoveAt(0);
			}
			// Counts consecutive samples with an open transaction; any zero sample resets it,
			// which shrinks the drawn size back to the radius.
			if (open_tran>0)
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
				long result = 0;
				if (CPU.Count>=2)
				{
					// Newest minus oldest retained sample, e.g. [100,140,190] gives 90; with fewer
					// than two samples the result is 0.
					result = CPU[CPU.Count-1] - CPU[0];
				}
				return result;
			}
		}
		public long PhIOtotal
		{
			get
			{
				long result = 0;
				if (PhIO.Count>=2)
				{
					result = PhIO[PhIO.Count-1] - PhIO[0];
				}
				return result;
			}
		}
		public long Waittotal
		{
			get
			{
				long result = 0;
				if (Wait.Count>=2)
				{
					result = Wait[Wait.Count-1] - Wait[0];
				}
				return result;
			}
		}
		internal void SetBounds(float centerX,float centerY,float radius)
		{
			_centerX = centerX;
			_centerY = centerY;
			_radius = radius;
		}
		/// <summary>
		/// GetNextNewMouseHintText
		/// </summary>
		internal string GetHintText(string addColumn,string addText)
		{
			return GetHintText(addColumn,addText,true);
		}
		/// <summary>
		/// GetNextNewMouseHintText
		/// </summary>
		internal string GetHintText(string addColumn,string addText,bool fixWidth)
		{
			// Starts from the hint built by SetHintData and appends one more row without changing
			// _hint.
			StringBuilder result = new StringBuilder(_hint);
			result.Append(addColumn.PadRight(PAD_HINT) + ": ");
			result.AppendLine(GetFormattedSecondColumn(addText));
			if (fixWidth)
			{
				// With fixWidth, a blank line and a run of 60 'W' characters follow the row.
				result.AppendLine();
				result.Append(" " + new string('W',HINT_ADD_MAXLENGTH));
			}
			return result.ToString();
		}
		private string GetFormattedSecondColumn(string text)
		{
			StringBuilder result = new StringBuilder();
			// Null characters become spaces, then the text is cut into lines of at most 60
			// characters; continuation lines are indented by 17 spaces, the width of the
			// 15-character padded name plus ": ".
			text = text.Replace('\0',' ');
			while (text.Length>0)
			{
				if (text.Length>HINT_ADD_MAXLENGTH)
				{
					result.AppendLine(text.Substring(0,HINT_ADD_MAXLENGTH));
					text = text.Substring(HINT_ADD_MAXLENGTH);
				}
				else
				{
					result.Append(text);
					text = string.Empty;
				}
				if (text.Length>0)
				{
					result.Append(new string(' ',17));
				}
			}
			return result.ToString();
		}
		internal void SetHintData(DataRow row)
		{
			// A null row clears the hint.
			if (row==null)
			{
				_hint = string.Empty;
				return;
			}
			StringBuilder blocking_text = new StringBuilder();
			foreach (DataColumn col in row.Table.Columns)
			{
				// Each column becomes one padded row; trailing spaces are trimmed from the value,
				// and then 50 spaces are appended after it.
				blocking_text.AppendLine(col.ColumnName.PadRight(PAD_HINT) + ": " + GetFormattedSecondColumn(row[col].ToString().TrimEnd()) + new string(' ',50));
			}
			_hint = blocking_text.ToString();
		}
		internal void Draw(Graphics graphics,Font font,Brush brush)
		{
			// Any exception from drawing the images is swallowed, so the spid label is still
			// drawn.
			try
			{
				if (EllipseValue==0)
				{
					graphics.DrawImage(GetBitmap(),Left,Top,Width,Height);
				}
				else
				{
					graphics.DrawImage(_bmpBlocked,Left,Top,Width,Height);
					// The normal bitmap is inset by EllipseValue on each side and shifted left by
					// Width/30, on top of the blocked bitmap drawn at full size.
					graphics.DrawImage(_bmpNormal,Left+EllipseValue-Width/30,Top+EllipseValue,Width-EllipseValue*2,Height-EllipseValue*2);
				}
			}
			catch{}
			string text = Spid.ToString();
			SizeF tsize = graphics.MeasureString(text,font);
			// The label is centred on the circle's centre, then moved left by a tenth of the
			// width.
			graphics.DrawString(text,font,brush,CenterX-tsize.Width/2-Width/10,CenterY-tsize.Height/2);
		}
	}
}
