/*
 * Runs a buffer-cache fill test against SQL Server and shows its progress on a wizard page. On
 * creation it clears earlier results, writes and drops clean buffers, then starts a one-second
 * timer. Each tick reads physical reads, page lookups and buffer pages, shows how much they grew
 * since a baseline, and passes them to the shared Data object until it reports the end. Stopping,
 * by button or automatically, records the server's memory settings, saves the data to the database
 * and offers to repeat. All queries share one connection, which the page creates and disposes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using Zalbemex.DbTools.Controls.WelcomePageRegionControl;
using Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor.Data;


namespace Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor
{
	public class Page2_Working : MAPageBaseControl
	{
		/// <summary>
		/// The first three successful ticks only reset the baseline, so statistics start on tick 4.
		/// For example, ticks 1 to 3 each overwrite the start values and show 0. Tick 4 shows
		/// growth since tick 3 and is the first tick sent to AddValuesToStatistic.
		/// </summary>
		const int SKIP_TICK_COUNT = 3;
		int timerTickCount;
		/// <summary>
		/// Baselines for the three counters; the labels show the current value minus these.
		/// </summary>
		long ph_start;
		long log_start;
		long mem_start;

		/// <summary>
		/// Read in the tick handler's finally to decide whether the timer restarts, so a stop
		/// during a tick leaves the timer off.
		/// </summary>
		private bool isCollecting = false;

		SqlConnection _connection;
		private Zalbemex.DbTools.Controls.WelcomePageRegionControl.WelcomePageRegionControl welcomePageRegionControl1;
		private System.Windows.Forms.Label lblMEM;
		private System.Windows.Forms.Label lblLOG;
		private System.Windows.Forms.Label lblPH;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnStopExperiment;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.Timer timerGetServerInfo;
		private System.Windows.Forms.Label lblTestStarted;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label2;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		const string SQL_PREPARE = "checkpoint  dbcc dropcleanbuffers";
		#region SQLString
		const string SQL_GET_READS = "select @@total_read, " +
			"sum(case when counter_name='Page lookups/sec' then cntr_value else 0 end) as [LOG], " +
			"sum(case when counter_name='Database pages' then cntr_value else 0 end) as [MEM] " +
			"from master.dbo.sysperfinfo  " +
			"where counter_name in ('Page lookups/sec','Database pages')";

		const string MEM_STRING = "Total Buffer Pool Page Count  :";
		#endregion

		public Page2_Working(PageControl pageControl) : base(pageControl)
		{
			InitializeComponent();

			// Created before StartWork because PrepareDB runs its command on this connection.
			_connection = this.PageControl.Plugin.CreateNativeConnection();
			StartWork();
		}

		/// <summary>
		/// Also called when the user chooses Retry. Resetting timerTickCount makes the next three
		/// ticks capture a fresh baseline.
		/// </summary>
		internal void StartWork()
		{
			this.PageControl.Data.ClearResults();

			lblTestStarted.Text = Strings.TestStarted + DateTime.Now.ToString();
			timerTickCount = 0;

			// The checkpoint writes dirty pages first so that dbcc dropcleanbuffers can remove
			// them, which lets the test start with an emptied cache.
			PrepareDB();
			StartCollectStatistic();
		}

		private void StartCollectStatistic()
		{
			this.PageControl.Data.StartCollect();

			lblText.Text = "The test is running. The test will be finished automatically as soon as the buffe" +
				"r cache is full. You can stop the test earlier, but you will get a more accurate" +
				" estimation the longer the test runs.";
			btnStopExperiment.Text = "Stop Memory Trace";

			timerGetServerInfo.Enabled = true;
			isCollecting = true;
		}

		private void StopCollectStatistic()
		{
			this.PageControl.Data.StopCollect();

			isCollecting = false;
			timerGetServerInfo.Enabled = false;

			lblText.Text = "Test finished. Press save button for saving results.";
			btnStopExperiment.Text = "Save to file";
		}

		private void timerGetServerInfo_Tick(object sender, EventArgs e)
		{
			Timer t = sender as Timer;
			// The timer is stopped while the tick runs. This prevents repeat ticks during the slow
			// query or the modal dialog that a stop can open from inside this handler.
			t.Enabled = false;

			try
			{
				// calculate values
				{
					long ph, log, mem;
					GetPH_LOG_MEM(out ph, out log, out mem);
					// A failed read returns without counting the tick; the finally block still
					// restarts the timer.
					if (ph < 0) return;

					timerTickCount++;

					if (!(timerTickCount > SKIP_TICK_COUNT))
					{
						ph_start = ph;
						log_start = log;
						mem_start = mem;
					}

					if (timerTickCount > SKIP_TICK_COUNT)
					{
						if (!this.PageControl.Data.AddValuesToStatistic(ph, log, mem))
						{
							// Set before the stop handler so CollectAdditionalData keeps
							// "Automatic" instead of writing "Manual".
							this.PageControl.Data.AdditionalData.StoppedBy = "Automatic";
							btnStopExperiment_Click(null, null);
							return;
						}
					}

					lblPH.Text = Strings.NumberOfPhysicalReads + (ph - ph_start).ToString();
					lblLOG.Text = Strings.NumberOfLogicalReads + (log - log_start).ToString();
					lblMEM.Text = Strings.TotalBufferPool + (mem - mem_start).ToString() + Strings.Kb;
				}
			}
			finally
			{
				t.Enabled = isCollecting;
			}
		}

		private void PrepareDB()
		{
			// reset
			using (IDbCommand command = new SqlCommand(SQL_PREPARE, _connection))
			{
				command.ExecuteScalar();
			}
		}

		/// <summary>
		/// ph is -1 when the query or a read fails (the exception is swallowed), and the tick is
		/// then skipped.
		/// </summary>
		private void GetPH_LOG_MEM(out long ph, out long log, out long mem)
		{
			ph = 0;
			log = 0;
			mem = 0;

			try
			{
				using (IDbCommand command = new SqlCommand(SQL_GET_READS, _connection))
				{
					using (IDataReader reader = command.ExecuteReader())
					{
						if (reader.Read())
						{
							ph = reader.GetInt32(0);
							// SUM may come back as int or bigint, so the field type picks the
							// matching getter.
							if (reader.GetFieldType(1) == typeof(Int64))
								log = reader.GetInt64(1);
							else
								log = reader.GetInt32(1);
							if (reader.GetFieldType(2) == typeof(Int64))
								mem = reader.GetInt64(2)*DataCommon.PAGE_SIZE;
							else
								mem = (long)reader.GetInt32(2)*DataCommon.PAGE_SIZE;
						}
						reader.Close();
					}
				}
			}
			catch
			{
				// If the reader returns no row, every value stays 0 and ph is not negative, so
				// that tick still counts.
				ph = -1;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Stops without saving and goes back to the start page.
			StopCollectStatistic();

			this.PageControl.SelectedPage = MAPage.StartPage;
		}

		/// <summary>
		/// After a stop the button reads "Save to file". Pressing it again runs the same
		/// stop-and-save path. It is also called with null arguments from the timer tick.
		/// </summary>
		private void btnStopExperiment_Click(object sender, System.EventArgs e)
		{
			StopCollectStatistic();
			CollectAdditionalData();
			try
			{
				this.PageControl.Data.SaveDataToDB(this.PageControl);
			}
			catch (Exception ex)
			{
				// The server's error is shown on the page; the button saves again.
				lblText.Text = ex.Message;
				// Returns before the repeat dialog, so the page stays here and the user can save
				// again.
				return;
			}

			RepeatExperimentForm rf = new RepeatExperimentForm();
			DialogResult ret = rf.ShowDialog();
			// Retry reruns the whole test, including the cache reset; any other result goes to the
			// start page.
			if (ret == DialogResult.Retry)
			{
				StartWork();
			}
			else
				this.PageControl.SelectedPage = MAPage.StartPage;
		}

		private void CollectAdditionalData()
		{
			DataCommon.AdditionalDataType additionalData = this.PageControl.Data.AdditionalData;

			if (additionalData.StoppedBy == string.Empty)
			{
				additionalData.StoppedBy = "Manual";
			}

			try
			{
				// Convert.ToInt32(null) gives 0, so if no row comes back the option is treated as
				// off and gets turned on.
				int showAdvanced = Convert.ToInt32(GetRunValue("show advanced options"));
				if (showAdvanced == 0)
				{
					SetAdvancedOption(1);
				}

				// The inner finally turns the option off again only if it was off before, even
				// when a read fails. The outer empty catch then hides that failure, so fields not
				// yet read keep their earlier values.
				try
				{
					additionalData.AweEnabled = Convert.ToInt32(GetRunValue("awe enabled"));
					additionalData.MaxServerMemory = Convert.ToInt32(GetRunValue("max server memory (MB)"));
					additionalData.MinServerMemory = Convert.ToInt32(GetRunValue("min server memory (MB)"));
					additionalData.SetWorkingSetSize = Convert.ToInt32(GetRunValue("set working set size"));
				}
				finally
				{
					if (showAdvanced == 0)
					{
						SetAdvancedOption(0);
					}
				}
			}
			catch
			{
			}
		}

		private void SetAdvancedOption(int option)
		{
			// exec sp_configure 'show advanced options', 1
			SqlCommand command = new SqlCommand("exec master.dbo.sp_configure 'show advanced options', @configvalue", _connection);
			try
			{
				command.Parameters.AddWithValue("@configvalue", option);
				command.ExecuteNonQuery();
			}
			finally
			{
				if (command != null) command.Dispose();
			}

			// reconfigure with override;
			command = new SqlCommand("reconfigure with override", _connection);
			try
			{
				command.ExecuteNonQuery();
			}
			finally
			{
				if (command != null) command.Dispose();
			}
		}

		private object GetRunValue(string option)
		{
			using (SqlCommand command = new SqlCommand("exec master.dbo.sp_configure @configname", _connection))
			{
				command.Parameters.AddWithValue("@configname", option);
				using (IDataReader reader = command.ExecuteReader())
				{
					if (reader.Read())
					{
						// Reads run_value from the first row of sp_configure; returns null when
						// there is no row.
						return reader.GetValue(reader.GetOrdinal("run_value"));
					}
				}
			}

			return null;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(_connection != null)
				{
					// The connection is disposed with the page.
					_connection.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Page2_Working));
			this.welcomePageRegionControl1 = new Zalbemex.DbTools.Controls.WelcomePageRegionControl.WelcomePageRegionControl();
			this.lblMEM = new System.Windows.Forms.Label();
			this.lblLOG = new System.Windows.Forms.Label();
			this.lblPH = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnStopExperiment = new System.Windows.Forms.Button();
			this.lblText = new System.Windows.Forms.Label();
			this.timerGetServerInfo = new System.Windows.Forms.Timer(this.components);
			this.lblTestStarted = new System.Windows.Forms.Label();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// welcomePageRegionControl1
			// 
			this.welcomePageRegionControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.welcomePageRegionControl1.BoundaryColor = System.Drawing.Color.MidnightBlue;
			this.welcomePageRegionControl1.Location = new System.Drawing.Point(5, 5);
			this.welcomePageRegionControl1.Name = "welcomePageRegionControl1";
			this.welcomePageRegionControl1.RegionCaption = "";
			this.welcomePageRegionControl1.RegionColor = System.Drawing.SystemColors.Control;
			this.welcomePageRegionControl1.Size = new System.Drawing.Size(568, 450);
			this.welcomePageRegionControl1.TabIndex = 4;
			this.welcomePageRegionControl1.TitleBackColor = System.Drawing.Color.RoyalBlue;
			// 
			// lblMEM
			// 
			this.lblMEM.AutoSize = true;
			this.lblMEM.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMEM.Location = new System.Drawing.Point(40, 235);
			this.lblMEM.Name = "lblMEM";
			this.lblMEM.Size = new System.Drawing.Size(182, 14);
			this.lblMEM.TabIndex = 22;
			this.lblMEM.Text = "Total buffer pool       :";
			// 
			// lblLOG
			// 
			this.lblLOG.AutoSize = true;
			this.lblLOG.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lblLOG.Location = new System.Drawing.Point(41, 217);
			this.lblLOG.Name = "lblLOG";
			this.lblLOG.Size = new System.Drawing.Size(182, 14);
			this.lblLOG.TabIndex = 21;
			this.lblLOG.Text = "Number of logical reads :";
			// 
			// lblPH
			// 
			this.lblPH.AutoSize = true;
			this.lblPH.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lblPH.Location = new System.Drawing.Point(41, 199);
			this.lblPH.Name = "lblPH";
			this.lblPH.Size = new System.Drawing.Size(182, 14);
			this.lblPH.TabIndex = 20;
			this.lblPH.Text = "Number of physical reads:";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(435, 414);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(126, 23);
			this.btnCancel.TabIndex = 19;
			this.btnCancel.Text = "Cancel Memory Trace";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnStopExperiment
			// 
			this.btnStopExperiment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnStopExperiment.Location = new System.Drawing.Point(298, 414);
			this.btnStopExperiment.Name = "btnStopExperiment";
			this.btnStopExperiment.Size = new System.Drawing.Size(121, 23);
			this.btnStopExperiment.TabIndex = 17;
			this.btnStopExperiment.Text = "Stop Memory Trace";
			this.btnStopExperiment.Click += new System.EventHandler(this.btnStopExperiment_Click);
			// 
			// lblText
			// 
			this.lblText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblText.Location = new System.Drawing.Point(34, 274);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(517, 0);
			this.lblText.TabIndex = 16;
			this.lblText.Text = "The test is running. The test will be finished automatically as soon as the buffe" +
				"r cache is full. You can stop the test earlier, but you will get a more accurate" +
				" estimation the longer the test runs.";
			// 
			// timerGetServerInfo
			// 
			this.timerGetServerInfo.Interval = 1000;
			this.timerGetServerInfo.Tick += new System.EventHandler(this.timerGetServerInfo_Tick);
			// 
			// lblTestStarted
			// 
			this.lblTestStarted.AutoSize = true;
			this.lblTestStarted.Location = new System.Drawing.Point(34, 176);
			this.lblTestStarted.Name = "lblTestStarted";
			this.lblTestStarted.Size = new System.Drawing.Size(35, 13);
			this.lblTestStarted.TabIndex = 18;
			this.lblTestStarted.Text = "label1";
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "csv";
			this.saveFileDialog1.FileName = "MemoryAdvisor.csv";
			this.saveFileDialog1.Filter = "csv files|*.csv";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.CornflowerBlue;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(27, 30);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(67, 66);
			this.pictureBox1.TabIndex = 24;
			this.pictureBox1.TabStop = false;
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label2.BackColor = System.Drawing.Color.CornflowerBlue;
			this.label2.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label2.ForeColor = System.Drawing.Color.AliceBlue;
			this.label2.Location = new System.Drawing.Point(100, 30);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(461, 69);
			this.label2.TabIndex = 23;
			this.label2.Text = "SQL Memory Advisor";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Page2_Working
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblMEM);
			this.Controls.Add(this.lblLOG);
			this.Controls.Add(this.lblPH);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnStopExperiment);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.lblTestStarted);
			this.Controls.Add(this.welcomePageRegionControl1);
			this.Name = "Page2_Working";
			this.Size = new System.Drawing.Size(578, 460);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
