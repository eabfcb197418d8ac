/*
 * Lists the memory traces stored on the server, each row wrapped in a DataDB, and lets the user
 * start a new trace, open one on the chart page, or save and load the list as an XML file through
 * DataXML. Page changes go through PageControl.SelectedPage, which builds the new page. Opening a
 * trace first replaces PageControl.Data with the run decoded from the row's Result text. Each
 * handler shows failures in lblStatus and does not throw.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor.Data;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor
{
    /// <summary>
    /// First page: lists the saved memory traces (the rows DataCommon.SaveDataToDB writes), starts
    /// a new one, opens one on the chart page, and saves or loads the list as a DataXML file.
    /// </summary>
    public partial class StartPage : MAPageBaseControl
    {
        /// <summary>
        /// The text goes through Plugin.PrepareScript before it runs. Rows come back ordered by Id,
        /// which is the order of the list.
        /// </summary>
        const string SQL_SELECT_MALog = "SELECT Id, BeginDT, EndDT, Result FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_MALog ORDER BY Id";

        public StartPage(PageControl pageControl)
            : base(pageControl)
        {
            InitializeComponent();
            // PageControl builds a new StartPage each time it shows this page, so the list is
            // reread from the server on every return here.
            LoadExperiments();
        }

        /// <summary>
        /// A server error (no table, no connection) is shown in the status line and leaves the
        /// list empty.
        /// </summary>
        private void LoadExperiments()
        {
            // If reading fails part way, the rows read so far stay in the list and the status line
            // shows the error instead of a count.
            lstExperiments.Items.Clear();
            try
            {
                using (SqlConnection connection = PageControl.Plugin.CreateNativeConnection())
                using (SqlCommand command = new SqlCommand(PageControl.Plugin.PrepareScript(SQL_SELECT_MALog), connection))
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A NULL BeginDT or EndDT makes Convert.ToDateTime throw, which ends the
                        // load at that row. A NULL Result becomes an empty string.
                        lstExperiments.Items.Add(new DataDB(Convert.ToInt32(reader["Id"]), Convert.ToDateTime(reader["BeginDT"]),
                            Convert.ToDateTime(reader["EndDT"]), Convert.ToString(reader["Result"])));
                    }
                }
                lblStatus.Text = lstExperiments.Items.Count + " saved memory traces on the server.";
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.Message;
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                // If the working page's constructor throws, PageControl keeps the current page and
                // the message is shown here.
                PageControl.SelectedPage = MAPage.Working;
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.Message;
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            DataDB experiment = lstExperiments.SelectedItem as DataDB;
            if (experiment == null)
            {
                lblStatus.Text = "Select a memory trace.";
                return;
            }
            try
            {
                // If decoding fails, Data is left unchanged and the page stays as it is.
                PageControl.Data = DataCommon.DeserializeFromXml(experiment.Result);
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                return;
            }
            // Data is set first because the chart page is constructed inside this setter, over the
            // run that is already in place.
            PageControl.SelectedPage = MAPage.Chart;
        }

        private void btnSaveToFile_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves the list and status unchanged.
            if (saveFileDialog1.ShowDialog() != DialogResult.OK) return;

            DataXML dataXML = new DataXML();
            // Writes whatever the list holds now, which may be traces loaded from a file rather
            // than read from the server.
            foreach (DataDB experiment in lstExperiments.Items)
                dataXML.Experiments.Add(experiment);
            try
            {
                dataXML.SerializeToFile(saveFileDialog1.FileName);
                lblStatus.Text = dataXML.Experiments.Count + " memory traces saved to " + saveFileDialog1.FileName;
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.Message;
            }
        }

        private void btnLoadFile_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() != DialogResult.OK) return;

            try
            {
                DataXML dataXML = DataXML.DeserializeFromFile(openFileDialog1.FileName);
                // The list is cleared only after the file has been read successfully, so a bad
                // file keeps the current list. Loaded traces are not written to the server and are
                // lost when the page is rebuilt.
                lstExperiments.Items.Clear();
                foreach (DataDB experiment in dataXML.Experiments)
                    lstExperiments.Items.Add(experiment);
                lblStatus.Text = dataXML.Experiments.Count + " memory traces loaded from " + openFileDialog1.FileName;
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
            }
        }
    }
}
