/*
 * Shows a plugin's custom counters in a checked list and lets the user edit, add, delete, export
 * and import them, passing each accepted edit to CustomCounterList.UpdateCounter.
 * SaveCurrentCounter is the hub: a selection change, add, export and OK each first run it on the
 * counter shown in the editors, and a failed check keeps that counter selected. The check runs the
 * typed SQL on the plugin's database connection and rejects any result that is not one numeric
 * row. The ReadOnly flag switches off editing and saving but still shows every counter's values,
 * and the static InitialDirectory remembers the import folder across form instances.
 */
namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    using System;
    using Zalbemex.DbTools.Plugins.WaitsLogger.Data;
    using Zalbemex.DbTools.Plugins.WaitsLogger.AppSettings;
    using System.Windows.Forms;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Data;

    /// <summary>
    /// Form to set up custom counters
    /// </summary>
    public class CustomCountersSettingsForm : Form
    {
        // Revision 13 changes, adding code to handle {DatabaseName} keyword
        private const string KEYWORD_DATABASE_NAME = "{DatabaseName}";
        /// <summary>
        /// Backing field shared by all instances of the form; null until InitialDirectory is first
        /// read or set.
        /// </summary>
        private static string _initialDirectory = null;

        /// <summary>
        /// Supplies DatabaseServices and DatabaseConnection for SQL checks and database lookup, and
        /// is passed to every CustomCounterList call.
        /// </summary>
        private Plugin _plugin = null;
        /// <summary>
        /// Filled by LoadList when the form loads; counters added, deleted or imported also go
        /// through this list.
        /// </summary>
        private CustomCounterList _counterList = new CustomCounterList();
        /// <summary>
        /// The counter whose values the editors show and which SaveCurrentCounter writes to; null
        /// when nothing is selected or right after a delete.
        /// </summary>
        private CustomCounter _currentCounter = null;

        // Revision 21 changes, adding ReadOnly property to display, but not save, properties of the counters.
        private bool _readOnly = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomCountersSettingsForm" /> class.
        /// </summary>
        /// <param name="plugin">The plugin</param>
        public CustomCountersSettingsForm(Plugin plugin)
        {
            // Builds the controls and wires their events before the plugin is stored; no handler
            // runs until the form loads.
            InitializeComponent();
            _plugin = plugin;
        }

        /// <summary>
        /// Read when the form loads and on each selection change, so it must be set before the form
        /// is shown to take full effect.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        public static string InitialDirectory
        {
            get 
            {
                // Computed lazily: the folder of the calling assembly plus "CustomCounters".
                // btnLoadCounter later replaces it with the folder of the last imported file.
                if (_initialDirectory == null)
                {
                    _initialDirectory = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), "CustomCounters"); 
                }
                return _initialDirectory; 
            }
            set { _initialDirectory = value; }
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
            // Revision 21 changes, adding ReadOnly property to display, but not save, properties of the counters.
            this.btnAdd.Enabled = !this.ReadOnly;
            // Adding and importing are blocked in read-only mode; export stays possible because
            // btnSaveCounter is enabled whenever something is selected.
            this.btnLoadCounter.Enabled = !this.ReadOnly;

            this.cbNormalizeToHour.Checked = WaitsLoggerSettings.Default.NormalizeToHour;
            // Each counter is listed with its check box set from IsActive, so the list's check
            // marks start out matching the stored active state.
            this._counterList.LoadList(this._plugin);
            this.lbCounters.Items.Clear();
            foreach (CustomCounter counter in this._counterList.Counters)
            {
                this.lbCounters.Items.Add(counter, counter.IsActive);
            }
            // Selecting index 0 raises SelectedIndexChanged, which fills the editors. An empty
            // list raises no event, so the handler is called directly to disable the editors.
            if (this.lbCounters.Items.Count > 0)
            {
                this.lbCounters.SelectedIndex = 0;
            }
            else
            {
                this.lbCounters_SelectedIndexChanged(null, null);
            }
        }

        private void lbCounters_SelectedIndexChanged(object sender, EventArgs e)
        {
            // At this point SelectedIndex already points at the new item, but the editors still
            // hold the previous counter's values, so saving must happen before they are refilled.
            // _currentCounter is null on the first call, so SaveCurrentCounter then returns true
            // at once.
            if (!SaveCurrentCounter())
            {
                int prevIndex = this.lbCounters.Items.IndexOf(this._currentCounter);
                // If the old counter is no longer in the list, nothing can be reselected, and the
                // new selection loads even though the save failed.
                if (prevIndex >= 0)
                {
                    // The handler is detached while the old index is restored; otherwise setting
                    // SelectedIndex would re-enter this method and run the failing check again.
                    this.lbCounters.SelectedIndexChanged -= new System.EventHandler(this.lbCounters_SelectedIndexChanged);
                    this.lbCounters.SelectedIndex = prevIndex;
                    this.lbCounters.SelectedIndexChanged += new System.EventHandler(this.lbCounters_SelectedIndexChanged);
                    return;
                }
            }
            int newIndex = this.lbCounters.SelectedIndex;
            this.btnDelete.Enabled = newIndex >= 0 && !this.ReadOnly;
            // In read-only mode the text boxes stay enabled but read-only, so their text can still
            // be selected and scrolled. The type group and the Enabled box are disabled instead.
            this.tbName.Enabled = this.btnDelete.Enabled || this.ReadOnly;
            this.tbTooltip.Enabled = this.btnDelete.Enabled || this.ReadOnly;
            this.tbSql.Enabled = this.btnDelete.Enabled || this.ReadOnly;
            this.tbScaleGroup.Enabled = this.btnDelete.Enabled || this.ReadOnly;

            // Revision 21 changes, adding ReadOnly property to display, but not save, properties of the counters.
            this.tbName.ReadOnly = this.ReadOnly;
            this.tbTooltip.ReadOnly = this.ReadOnly;
            this.tbSql.ReadOnly = this.ReadOnly;
            this.tbScaleGroup.ReadOnly = this.ReadOnly;

            this.gbType.Enabled = this.btnDelete.Enabled;
            this.cbEnabled.Enabled = this.btnDelete.Enabled;
            this.btnSaveCounter.Enabled = newIndex >= 0;

            if (newIndex < 0)
            {
                this._currentCounter = null;
            }
            else
            {
                CustomCounter counter = this.lbCounters.Items[newIndex] as CustomCounter;
                this._currentCounter = counter;
                // Setting tbName.Text raises tbName_TextChanged, which writes the same name back
                // into the newly selected counter, so nothing changes.
                this.tbName.Text = counter.Name;
                this.tbTooltip.Text = counter.Tooltip;
                this.tbSql.Text = counter.Sqlbody;
                this.cbEnabled.Checked = counter.IsActive;
                // Only the radio button matching the stored code is checked. For example, Type 'N'
                // with DailyCalculate 2 checks Non-Additive and Max(values).
                this.rbCumulative.Checked = counter.Type == 'C';
                this.rbAdditive.Checked = counter.Type == 'A';
                this.rbNonAdditive.Checked = counter.Type == 'N';
                this.rbRatio.Checked = counter.Type == 'R';
                this.rbMin.Checked = (counter.DailyCalculate == 0);
                this.rbAverage.Checked = (counter.DailyCalculate == 1);
                this.rbMax.Checked = (counter.DailyCalculate == 2);
                this.tbScaleGroup.Text = counter.ScaleGroup;
            }
        }

        /// <summary>
        /// Returns true when there is nothing to save or the form is read-only. Otherwise it checks
        /// the name and, if needed, the SQL, then copies the editor values into the counter. A
        /// false return leaves the counter unchanged.
        /// </summary>
        private bool SaveCurrentCounter()
        {
            if (this._currentCounter == null || ReadOnly)
            {
                return true;
            }
            // Test new name
            foreach (CustomCounter counter in this.lbCounters.Items)
            {
                // _currentCounter.Name already holds the typed text because tbName_TextChanged
                // copies it on every keystroke. The comparison ignores case, so "Waits" and
                // "waits" collide.
                if (counter != this._currentCounter && string.Compare(counter.Name, this._currentCounter.Name, true) == 0)
                {
                    MessageBox.Show("Duplicate counter name", Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            // Custom Counters - Check SQL statement syntax
            if (tbSql.Text.Trim().Length > 0 && cbEnabled.Checked)
            {
                try
                {
                    // Check syntax
                    string cmd;
                    DataTable dt;
                    if (rbRatio.Checked)
                    {
                        // The user's SQL is passed as the @Sqlbody parameter and run through
                        // sp_executesql. @begtime is set to one hour ago and @endtime to now. The
                        // outer SELECT always yields one row with the two output variables, so a
                        // body such as "select @result1 = 1, @result2 = 2" passes.
                        cmd = 
                            "declare @result1 float," +
                            "@result2 float," +
                            "@begtime datetime, @endtime datetime " +
                            "set @begtime = dateadd(hh, -1, getdate()) " +
                            "set @endtime = getdate() " +
                            "EXEC sp_executesql @stmt   = @Sqlbody, " +
                            "@params = N'@begtime datetime,@endtime datetime, @result1 float output, @result2 float output', " +
                            "@begtime=@begtime, @endtime=@endtime, @result1=@result1 output, @result2=@result2 output " +
                            "SELECT @result1 AS RESULT1_COLUMN, @result2 AS RESULT2_COLUMN";
                        dt = _plugin.DatabaseServices.ExecuteSql(
                            _plugin.DatabaseConnection,
                            cmd,
                            new string[] { "@Sqlbody" },
                            new object[] { tbSql.Text }
                            );
                        if (dt.Rows.Count != 1 || dt.Columns.Count != 2)
                        {
                            MessageBox.Show("Syntax error in SQL statement: result must contain only 1 row and 2 column", Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        object val1 = dt.Rows[0][0];
                        object val2 = dt.Rows[0][1];
                        Double dval1, dval2;
                        try
                        {
                            dval1 = Convert.ToDouble(val1);
                            dval2 = Convert.ToDouble(val2);
                        }
                        catch
                        {
                            MessageBox.Show("Syntax error in SQL statement: results must be numeric type", Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;

                        }
                        if (dt.Columns[0].ColumnName != "RESULT1_COLUMN" || dt.Columns[1].ColumnName != "RESULT2_COLUMN")
                        {
                            MessageBox.Show("Syntax error in SQL statement: SQL statement must return value in variables @result1 and @result2 (example: select @result1 = 1, @result2 = 2)", Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        
                    }
                    else
                    {
                        // Same wrapper as the ratio case with a single @result output. For
                        // example, "select @result = 1" returns one row and one column holding 1.
                        cmd = 
                            "declare @result float," +
                            "@begtime datetime, @endtime datetime " +
                            "set @begtime = dateadd(hh, -1, getdate()) " +
                            "set @endtime = getdate() " +
                            "EXEC sp_executesql @stmt   = @Sqlbody, " +
                            "@params = N'@begtime datetime,@endtime datetime, @result float output', " +
                            "@begtime=@begtime, @endtime=@endtime, @result =@result output " +
                            "SELECT @result AS RESULT_COLUMN";
                        dt = _plugin.DatabaseServices.ExecuteSql(
                            _plugin.DatabaseConnection,
                            cmd,
                            new string[] { "@Sqlbody" },
                            new object[] { tbSql.Text }
                            );
                        if (dt.Rows.Count != 1 || dt.Columns.Count != 1)
                        {
                            MessageBox.Show("Syntax error in SQL statement: result must contain only 1 row and 1 column", Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        object val = dt.Rows[0][0];
                        Double dval;
                        try
                        {
                            dval = Convert.ToDouble(val);
                        }
                        catch
                        {
                            MessageBox.Show("Syntax error in SQL statement: result must be numeric type", Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;

                        }
                        if (dt.Columns[0].ColumnName != "RESULT_COLUMN")
                        {
                            MessageBox.Show("Syntax error in SQL statement: SQL statement must return value in variable @result (example: select @result = 1)", Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any database error, such as a syntax error in the body, ends up here, and
                    // its message is shown to the user.
                    MessageBox.Show("Syntax error in SQL statement: " + ex.Message, Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            // Save values
            this._currentCounter.Name = this.tbName.Text;
            this._currentCounter.Tooltip = this.tbTooltip.Text;
            this._currentCounter.Sqlbody = this.tbSql.Text;
            this._currentCounter.IsActive = this.cbEnabled.Checked;
            // Any state that is not Cumulative, Additive or Non-Additive is saved as 'R'. Likewise
            // DailyCalculate falls back to 2 (Max) when neither Min nor Average is checked.
            this._currentCounter.Type = this.rbCumulative.Checked ? 'C' : this.rbAdditive.Checked ? 'A' : this.rbNonAdditive.Checked ? 'N' : 'R';
            this._currentCounter.DailyCalculate = (byte)(this.rbMin.Checked ? 0 : this.rbAverage.Checked ? 1 : 2);
            this._currentCounter.ScaleGroup = this.tbScaleGroup.Text;

            // Runs only after all checks pass, so the counter is handed on only in a state that
            // passed them.
            CustomCounterList.UpdateCounter(this._plugin, this._currentCounter);
            return true;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The counter being edited must be accepted before a new one is created; otherwise the
            // add is abandoned.
            if (!SaveCurrentCounter())
            {
                return;
            }
            CustomCounter counter = this._counterList.AddCounter(this._plugin);
            counter.Name = "New custom counter";
            // Finds a free name before the new counter joins the list. If "New custom counter" and
            // "New custom counter(2)" exist, i reaches 3 and the name becomes "New custom
            // counter(3)".
            int i = 1;
            while (true)
            {
                bool fail = false;
                foreach (CustomCounter c in this.lbCounters.Items)
                {
                    if (string.Compare(c.Name, counter.Name, true) == 0)
                    {
                        fail = true;
                        break;
                    }
                }
                if (!fail)
                {
                    break;
                }
                i += 1;
                counter.Name = "New custom counter(" + i.ToString() + ")";
            }
            // A new counter starts as Additive, averaged, inactive and with empty SQL. As a
            // result, the save at the next steps skips the SQL check.
            counter.Type = 'A';
            counter.DailyCalculate = 1;
            counter.IsActive = false;
            this.lbCounters.Items.Add(counter);
            // Selecting the new item raises SelectedIndexChanged, which saves the previous counter
            // and loads the new one into the editors. The explicit save then passes the new
            // counter to UpdateCounter.
            this.lbCounters.SelectedIndex = this.lbCounters.Items.Count - 1;
            SaveCurrentCounter();
            // This ticks the new item in the list through cbEnabled_CheckedChanged. The counter's
            // IsActive stays false until it is saved again.
            this.cbEnabled.Checked = true;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            int oldIndex = this.lbCounters.SelectedIndex;
            if (oldIndex < 0)
            {
                return;
            }
            if (DialogResult.Yes != MessageBox.Show(Strings.Warning_AreYouSureDeleteCouinter, Strings.PLUGIN_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2))
            {
                return;
            }
            // The counter is deleted through the list before its row is removed from the list box.
            this._counterList.DeleteCounter(this._plugin, this.lbCounters.Items[oldIndex] as CustomCounter);
            // Detaching the handler stops RemoveAt from triggering a save of the deleted counter.
            // Clearing _currentCounter keeps the next selection change from saving it.
            this.lbCounters.SelectedIndexChanged -= new System.EventHandler(this.lbCounters_SelectedIndexChanged);
            this.lbCounters.Items.RemoveAt(oldIndex);
            this._currentCounter = null;
            this.lbCounters.SelectedIndexChanged += new System.EventHandler(this.lbCounters_SelectedIndexChanged);
            // Keeps the cursor at the same position. For example, deleting item 2 of 4 selects the
            // former item 3, now at index 2; deleting the last item selects the new last one.
            if (oldIndex < this.lbCounters.Items.Count)
            {
                this.lbCounters.SelectedIndex = oldIndex;
            }
            else
            {
                this.lbCounters.SelectedIndex = this.lbCounters.Items.Count - 1;
            }

        }

        private void lbCounters_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // In read-only mode a check box always shows whether its counter is active, so the
            // check boxes cannot be changed.
            if (ReadOnly)
            {
                e.NewValue = (this.lbCounters.Items[e.Index] as CustomCounter).IsActive ? CheckState.Checked : CheckState.Unchecked;
            }
            else cbEnabled.CheckState = e.NewValue;
        }

        private void cbEnabled_CheckedChanged(object sender, EventArgs e)
        {
            int i = this.lbCounters.SelectedIndex;
            if (i < 0)
            {
                return;
            }
            // Mirrors the Enabled box into the selected list item's check mark. IsActive itself is
            // only updated when SaveCurrentCounter runs.
            this.lbCounters.SetItemChecked(i, this.cbEnabled.Checked);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The dialog result is set only after a successful save, so a failed check keeps the
            // form open. NormalizeToHour is stored only on OK. Edits already passed to
            // UpdateCounter are not undone by Cancel.
            if (SaveCurrentCounter())
            {
                this.DialogResult = DialogResult.OK;
                WaitsLoggerSettings.Default.NormalizeToHour = cbNormalizeToHour.Checked;
            }
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            int i = this.lbCounters.SelectedIndex;
            if (i < 0)
            {
                return;
            }

            (this.lbCounters.Items[i] as CustomCounter).Name = this.tbName.Text;
            // Repaints the list so the selected item's text is redrawn after the name change.
            this.lbCounters.Refresh();
        }

        private void linkHelpCumulative_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Revision 20 changes, fix Tooltip counter hints.
            HintForm hintForm = new HintForm(Strings.PLUGIN_NAME, Strings.HINT_CumulativeCounter);
            hintForm.ShowDialog();
        }

        private void linkHelpAdditive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Revision 20 changes, fix Tooltip counter hints.
            HintForm hintForm = new HintForm(Strings.PLUGIN_NAME, Strings.HINT_AdditiveCounter);
            hintForm.ShowDialog();
        }

        private void linkHelpNonAdditive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Revision 20 changes, fix Tooltip counter hints.
            HintForm hintForm = new HintForm(Strings.PLUGIN_NAME, Strings.HINT_NonAdditiveCounter);
            hintForm.ShowDialog();
        }

        private void linkHelpRatio_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            HintForm hintForm = new HintForm(Strings.PLUGIN_NAME, Strings.HINT_RatioCounter);
            hintForm.ShowDialog();
        }

        private void linkHelpSqlCode_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            HintForm hintForm = new HintForm(Strings.PLUGIN_NAME, Strings.HINT_SqlCode);
            hintForm.ShowDialog();
        }

        private void linkHelpScaleGroup_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            HintForm hintForm = new HintForm(Strings.PLUGIN_NAME, Strings.HINT_ScaleGroup);
            hintForm.ShowDialog();
        }

        private void rbTypeOfCounter_CheckedChanged(object sender, EventArgs e)
        {
            // Revision 21 changes, adding ReadOnly property to display, but not save, properties of the counters.
            this.gbDailyGraphShowAs.Enabled = (this.rbNonAdditive.Checked || this.rbRatio.Checked) && !ReadOnly;
        }

        private void btnSaveCounter_Click(object sender, EventArgs e)
        {
            // The counter is saved first, so the exported file reflects the editors and not stale
            // values.
            if (!SaveCurrentCounter())
            {
                return;
            }
            int oldIndex = this.lbCounters.SelectedIndex;
            if (oldIndex < 0)
            {
                return;
            }
            CustomCounter counter = this.lbCounters.Items[oldIndex] as CustomCounter;
            string fileName = counter.Name + ".cnt";
            // Builds a default file name from the counter name. For example, "CPU/IO" becomes
            // "CPU_IO.cnt" because '/' is not allowed in file names.
            char[] chars = System.IO.Path.GetInvalidFileNameChars();
            foreach (char c in chars)
            {
                fileName = fileName.Replace(c, '_');
            }
            saveFileDialog1.FileName = fileName;
            if (DialogResult.OK == this.saveFileDialog1.ShowDialog())
            {
                this._counterList.ExportCounterToFile(counter, saveFileDialog1.FileName);
            }

        }

        // Revision 13 changes adding a set of New buttons.  This button allows the user to load a Custom Counter from a file
        private void btnLoadCounter_Click(object sender, EventArgs e)
        {
            // Opens in the folder remembered from the last import. After a successful pick, that
            // folder is stored for all later instances.
            this.openFileDialog1.InitialDirectory = CustomCountersSettingsForm.InitialDirectory;
            if (DialogResult.OK != this.openFileDialog1.ShowDialog())
            {
                return;
            }
            CustomCountersSettingsForm.InitialDirectory = Path.GetDirectoryName(this.openFileDialog1.FileName);
            CustomCounter counter = this._counterList.ImportCounterFromFile(this._plugin, openFileDialog1.FileName);
            // Revision 13 changes, adding code to handle {DatabaseName} keyword
            if (counter.Sqlbody.IndexOf(KEYWORD_DATABASE_NAME) >= 0)
            {
                string[] databases = this._plugin.DatabaseServices.GetDatabases(this._plugin.DatabaseConnection);
                SelectDatabaseForm form = new SelectDatabaseForm(databases);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    counter.Sqlbody = counter.Sqlbody.Replace(KEYWORD_DATABASE_NAME, form.DatabaseName);
                    counter.Name = counter.Name.Replace(KEYWORD_DATABASE_NAME, form.DatabaseName);
                    counter.Tooltip = counter.Tooltip.Replace(KEYWORD_DATABASE_NAME, form.DatabaseName);
                }
            }
            // A name clash adds "_Copy" once. The loop below then numbers the result: if
            // "Waits_Copy" is also taken, the counter becomes "Waits_Copy2", then "Waits_Copy3",
            // and so on.
            foreach (CustomCounter c in this.lbCounters.Items)
            {
                if (c != counter && string.Compare(c.Name, counter.Name, true) == 0)
                {
                    counter.Name += "_Copy";
                    break;
                }
            }
            bool fail = true;
            int i = 0;
            string tmpName = counter.Name;
            while (fail == true)
            {
                i++;
                tmpName = counter.Name;
                if (i >= 2) tmpName += i.ToString();
                fail = false;
                foreach (CustomCounter c in this.lbCounters.Items)
                {
                    if (c != counter && string.Compare(c.Name, tmpName, true) == 0)
                    {
                        fail = true;
                        break;
                    }
                }
            }
            counter.Name = tmpName;


            // Selecting the imported counter saves the previous one and loads this one into the
            // editors. The explicit save then runs the usual checks. If the SQL check fails, the
            // counter stays in the list unsaved.
            this.lbCounters.Items.Add(counter);
            this.lbCounters.SelectedIndex = this.lbCounters.Items.Count - 1;
            this.SaveCurrentCounter();
            StringBuilder sb = new StringBuilder();
            // Collects each "{...}" still in the SQL. For example, "select {Table} from {Db}"
            // splits into "select ", "Table} from " and "Db}", giving "{Table}, {Db}".
            string[] arr = counter.Sqlbody.Split('{');
            foreach (string s in arr)
            {
                int x = s.IndexOf('}');
                if (x >= 0)
                {
                    sb.Append((sb.Length > 0 ? ", " : "") + "{" + s.Substring(0, x) + "}");
                }
            }
            if (sb.Length > 0)
            {
                MessageBox.Show(string.Format("Please replace {0} with an actual value.", sb.ToString()), Strings.PLUGIN_NAME);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip component created in InitializeComponent, so disposing
            // it releases that too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires the handlers that drive the editing logic above. The
        /// MaxLength values cap input at 125 characters for the name, 1000 for the tooltip, 3900
        /// for the SQL and 10 for the scale group.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomCountersSettingsForm));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbScaleGroup = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnLoadCounter = new System.Windows.Forms.Button();
            this.btnSaveCounter = new System.Windows.Forms.Button();
            this.linkHelpSqlCode = new System.Windows.Forms.LinkLabel();
            this.gbDailyGraphShowAs = new System.Windows.Forms.GroupBox();
            this.rbMax = new System.Windows.Forms.RadioButton();
            this.rbMin = new System.Windows.Forms.RadioButton();
            this.rbAverage = new System.Windows.Forms.RadioButton();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.gbType = new System.Windows.Forms.GroupBox();
            this.linkHelpRatio = new System.Windows.Forms.LinkLabel();
            this.rbRatio = new System.Windows.Forms.RadioButton();
            this.linkHelpNonAdditive = new System.Windows.Forms.LinkLabel();
            this.linkHelpAdditive = new System.Windows.Forms.LinkLabel();
            this.linkHelpCumulative = new System.Windows.Forms.LinkLabel();
            this.rbNonAdditive = new System.Windows.Forms.RadioButton();
            this.rbCumulative = new System.Windows.Forms.RadioButton();
            this.rbAdditive = new System.Windows.Forms.RadioButton();
            this.lbCounters = new System.Windows.Forms.CheckedListBox();
            this.cbEnabled = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbTooltip = new System.Windows.Forms.TextBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbSql = new System.Windows.Forms.TextBox();
            this.cbNormalizeToHour = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.linkHelpScaleGroup = new System.Windows.Forms.LinkLabel();
            this.groupBox1.SuspendLayout();
            this.gbDailyGraphShowAs.SuspendLayout();
            this.gbType.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(446, 343);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(527, 343);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.linkHelpScaleGroup);
            this.groupBox1.Controls.Add(this.tbScaleGroup);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.btnLoadCounter);
            this.groupBox1.Controls.Add(this.btnSaveCounter);
            this.groupBox1.Controls.Add(this.linkHelpSqlCode);
            this.groupBox1.Controls.Add(this.gbDailyGraphShowAs);
            this.groupBox1.Controls.Add(this.btnAdd);
            this.groupBox1.Controls.Add(this.btnDelete);
            this.groupBox1.Controls.Add(this.gbType);
            this.groupBox1.Controls.Add(this.lbCounters);
            this.groupBox1.Controls.Add(this.cbEnabled);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbTooltip);
            this.groupBox1.Controls.Add(this.tbName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbSql);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(614, 336);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // tbScaleGroup
            // 
            this.tbScaleGroup.Location = new System.Drawing.Point(502, 260);
            this.tbScaleGroup.MaxLength = 10;
            this.tbScaleGroup.Name = "tbScaleGroup";
            this.tbScaleGroup.Size = new System.Drawing.Size(100, 20);
            this.tbScaleGroup.TabIndex = 24;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(499, 243);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(69, 13);
            this.label5.TabIndex = 23;
            this.label5.Text = "Scale Group:";
            // 
            // btnLoadCounter
            // 
            this.btnLoadCounter.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnLoadCounter.Image = ((System.Drawing.Image)(resources.GetObject("btnLoadCounter.Image")));
            this.btnLoadCounter.Location = new System.Drawing.Point(12, 297);
            this.btnLoadCounter.Name = "btnLoadCounter";
            this.btnLoadCounter.Size = new System.Drawing.Size(23, 23);
            this.btnLoadCounter.TabIndex = 22;
            this.toolTip1.SetToolTip(this.btnLoadCounter, "Load counter from file");
            this.btnLoadCounter.UseVisualStyleBackColor = true;
            this.btnLoadCounter.Click += new System.EventHandler(this.btnLoadCounter_Click);
            // 
            // btnSaveCounter
            // 
            this.btnSaveCounter.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnSaveCounter.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveCounter.Image")));
            this.btnSaveCounter.Location = new System.Drawing.Point(41, 297);
            this.btnSaveCounter.Name = "btnSaveCounter";
            this.btnSaveCounter.Size = new System.Drawing.Size(23, 23);
            this.btnSaveCounter.TabIndex = 21;
            this.toolTip1.SetToolTip(this.btnSaveCounter, "Save counter to file");
            this.btnSaveCounter.UseVisualStyleBackColor = true;
            this.btnSaveCounter.Click += new System.EventHandler(this.btnSaveCounter_Click);
            // 
            // linkHelpSqlCode
            // 
            this.linkHelpSqlCode.AutoSize = true;
            this.linkHelpSqlCode.Location = new System.Drawing.Point(242, 97);
            this.linkHelpSqlCode.Name = "linkHelpSqlCode";
            this.linkHelpSqlCode.Size = new System.Drawing.Size(13, 13);
            this.linkHelpSqlCode.TabIndex = 20;
            this.linkHelpSqlCode.TabStop = true;
            this.linkHelpSqlCode.Text = "?";
            this.linkHelpSqlCode.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelpSqlCode_LinkClicked);
            // 
            // gbDailyGraphShowAs
            // 
            this.gbDailyGraphShowAs.Controls.Add(this.rbMax);
            this.gbDailyGraphShowAs.Controls.Add(this.rbMin);
            this.gbDailyGraphShowAs.Controls.Add(this.rbAverage);
            this.gbDailyGraphShowAs.Enabled = false;
            this.gbDailyGraphShowAs.Location = new System.Drawing.Point(328, 243);
            this.gbDailyGraphShowAs.Name = "gbDailyGraphShowAs";
            this.gbDailyGraphShowAs.Size = new System.Drawing.Size(165, 75);
            this.gbDailyGraphShowAs.TabIndex = 19;
            this.gbDailyGraphShowAs.TabStop = false;
            this.gbDailyGraphShowAs.Text = "In Daily graph show as:";
            // 
            // rbMax
            // 
            this.rbMax.AutoSize = true;
            this.rbMax.Location = new System.Drawing.Point(16, 55);
            this.rbMax.Name = "rbMax";
            this.rbMax.Size = new System.Drawing.Size(82, 17);
            this.rbMax.TabIndex = 12;
            this.rbMax.Text = "Max(values)";
            this.rbMax.UseVisualStyleBackColor = true;
            // 
            // rbMin
            // 
            this.rbMin.AutoSize = true;
            this.rbMin.Location = new System.Drawing.Point(16, 15);
            this.rbMin.Name = "rbMin";
            this.rbMin.Size = new System.Drawing.Size(79, 17);
            this.rbMin.TabIndex = 10;
            this.rbMin.Text = "Min(values)";
            this.rbMin.UseVisualStyleBackColor = true;
            // 
            // rbAverage
            // 
            this.rbAverage.AutoSize = true;
            this.rbAverage.Checked = true;
            this.rbAverage.Location = new System.Drawing.Point(16, 35);
            this.rbAverage.Name = "rbAverage";
            this.rbAverage.Size = new System.Drawing.Size(102, 17);
            this.rbAverage.TabIndex = 11;
            this.rbAverage.TabStop = true;
            this.rbAverage.Text = "Average(values)";
            this.rbAverage.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            this.btnAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.Location = new System.Drawing.Point(123, 297);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(23, 23);
            this.btnAdd.TabIndex = 15;
            this.toolTip1.SetToolTip(this.btnAdd, "Create new counter");
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.Location = new System.Drawing.Point(152, 297);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(23, 23);
            this.btnDelete.TabIndex = 14;
            this.toolTip1.SetToolTip(this.btnDelete, "Delete current counter");
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // gbType
            // 
            this.gbType.Controls.Add(this.linkHelpRatio);
            this.gbType.Controls.Add(this.rbRatio);
            this.gbType.Controls.Add(this.linkHelpNonAdditive);
            this.gbType.Controls.Add(this.linkHelpAdditive);
            this.gbType.Controls.Add(this.linkHelpCumulative);
            this.gbType.Controls.Add(this.rbNonAdditive);
            this.gbType.Controls.Add(this.rbCumulative);
            this.gbType.Controls.Add(this.rbAdditive);
            this.gbType.Location = new System.Drawing.Point(181, 243);
            this.gbType.Name = "gbType";
            this.gbType.Size = new System.Drawing.Size(132, 87);
            this.gbType.TabIndex = 12;
            this.gbType.TabStop = false;
            this.gbType.Text = "Type of counter";
            // 
            // linkHelpRatio
            // 
            this.linkHelpRatio.AutoSize = true;
            this.linkHelpRatio.Location = new System.Drawing.Point(9, 67);
            this.linkHelpRatio.Name = "linkHelpRatio";
            this.linkHelpRatio.Size = new System.Drawing.Size(13, 13);
            this.linkHelpRatio.TabIndex = 20;
            this.linkHelpRatio.TabStop = true;
            this.linkHelpRatio.Text = "?";
            this.linkHelpRatio.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelpRatio_LinkClicked);
            // 
            // rbRatio
            // 
            this.rbRatio.AutoSize = true;
            this.rbRatio.Location = new System.Drawing.Point(32, 65);
            this.rbRatio.Name = "rbRatio";
            this.rbRatio.Size = new System.Drawing.Size(50, 17);
            this.rbRatio.TabIndex = 19;
            this.rbRatio.Text = "Ratio";
            this.rbRatio.UseVisualStyleBackColor = true;
            this.rbRatio.CheckedChanged += new System.EventHandler(this.rbTypeOfCounter_CheckedChanged);
            // 
            // linkHelpNonAdditive
            // 
            this.linkHelpNonAdditive.AutoSize = true;
            this.linkHelpNonAdditive.Location = new System.Drawing.Point(9, 51);
            this.linkHelpNonAdditive.Name = "linkHelpNonAdditive";
            this.linkHelpNonAdditive.Size = new System.Drawing.Size(13, 13);
            this.linkHelpNonAdditive.TabIndex = 18;
            this.linkHelpNonAdditive.TabStop = true;
            this.linkHelpNonAdditive.Text = "?";
            this.linkHelpNonAdditive.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelpNonAdditive_LinkClicked);
            // 
            // linkHelpAdditive
            // 
            this.linkHelpAdditive.AutoSize = true;
            this.linkHelpAdditive.Location = new System.Drawing.Point(9, 34);
            this.linkHelpAdditive.Name = "linkHelpAdditive";
            this.linkHelpAdditive.Size = new System.Drawing.Size(13, 13);
            this.linkHelpAdditive.TabIndex = 17;
            this.linkHelpAdditive.TabStop = true;
            this.linkHelpAdditive.Text = "?";
            this.linkHelpAdditive.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelpAdditive_LinkClicked);
            // 
            // linkHelpCumulative
            // 
            this.linkHelpCumulative.AutoSize = true;
            this.linkHelpCumulative.Location = new System.Drawing.Point(9, 17);
            this.linkHelpCumulative.Name = "linkHelpCumulative";
            this.linkHelpCumulative.Size = new System.Drawing.Size(13, 13);
            this.linkHelpCumulative.TabIndex = 16;
            this.linkHelpCumulative.TabStop = true;
            this.linkHelpCumulative.Text = "?";
            this.linkHelpCumulative.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelpCumulative_LinkClicked);
            // 
            // rbNonAdditive
            // 
            this.rbNonAdditive.AutoSize = true;
            this.rbNonAdditive.Location = new System.Drawing.Point(32, 49);
            this.rbNonAdditive.Name = "rbNonAdditive";
            this.rbNonAdditive.Size = new System.Drawing.Size(86, 17);
            this.rbNonAdditive.TabIndex = 12;
            this.rbNonAdditive.Text = "Non-Additive";
            this.rbNonAdditive.UseVisualStyleBackColor = true;
            this.rbNonAdditive.CheckedChanged += new System.EventHandler(this.rbTypeOfCounter_CheckedChanged);
            // 
            // rbCumulative
            // 
            this.rbCumulative.AutoSize = true;
            this.rbCumulative.Checked = true;
            this.rbCumulative.Location = new System.Drawing.Point(32, 15);
            this.rbCumulative.Name = "rbCumulative";
            this.rbCumulative.Size = new System.Drawing.Size(77, 17);
            this.rbCumulative.TabIndex = 10;
            this.rbCumulative.TabStop = true;
            this.rbCumulative.Text = "Cumulative";
            this.rbCumulative.UseVisualStyleBackColor = true;
            this.rbCumulative.CheckedChanged += new System.EventHandler(this.rbTypeOfCounter_CheckedChanged);
            // 
            // rbAdditive
            // 
            this.rbAdditive.AutoSize = true;
            this.rbAdditive.Location = new System.Drawing.Point(32, 32);
            this.rbAdditive.Name = "rbAdditive";
            this.rbAdditive.Size = new System.Drawing.Size(75, 17);
            this.rbAdditive.TabIndex = 11;
            this.rbAdditive.Text = "Differential";
            this.rbAdditive.UseVisualStyleBackColor = true;
            this.rbAdditive.CheckedChanged += new System.EventHandler(this.rbTypeOfCounter_CheckedChanged);
            // 
            // lbCounters
            // 
            this.lbCounters.FormattingEnabled = true;
            this.lbCounters.Location = new System.Drawing.Point(12, 30);
            this.lbCounters.Name = "lbCounters";
            this.lbCounters.Size = new System.Drawing.Size(163, 259);
            this.lbCounters.TabIndex = 9;
            this.lbCounters.SelectedIndexChanged += new System.EventHandler(this.lbCounters_SelectedIndexChanged);
            this.lbCounters.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbCounters_ItemCheck);
            // 
            // cbEnabled
            // 
            this.cbEnabled.AutoSize = true;
            this.cbEnabled.Location = new System.Drawing.Point(527, 301);
            this.cbEnabled.Name = "cbEnabled";
            this.cbEnabled.Size = new System.Drawing.Size(65, 17);
            this.cbEnabled.TabIndex = 8;
            this.cbEnabled.Text = "Enabled";
            this.cbEnabled.UseVisualStyleBackColor = true;
            this.cbEnabled.CheckedChanged += new System.EventHandler(this.cbEnabled_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(178, 97);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "SQL code:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(178, 53);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(39, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Tooltip";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(178, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Name";
            // 
            // tbTooltip
            // 
            this.tbTooltip.Location = new System.Drawing.Point(181, 69);
            this.tbTooltip.MaxLength = 1000;
            this.tbTooltip.Name = "tbTooltip";
            this.tbTooltip.Size = new System.Drawing.Size(420, 20);
            this.tbTooltip.TabIndex = 4;
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(181, 30);
            this.tbName.MaxLength = 125;
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(420, 20);
            this.tbName.TabIndex = 3;
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Custom counters:";
            // 
            // tbSql
            // 
            this.tbSql.Location = new System.Drawing.Point(181, 113);
            this.tbSql.MaxLength = 3900;
            this.tbSql.Multiline = true;
            this.tbSql.Name = "tbSql";
            this.tbSql.Size = new System.Drawing.Size(420, 123);
            this.tbSql.TabIndex = 1;
            // 
            // cbNormalizeToHour
            // 
            this.cbNormalizeToHour.AutoSize = true;
            this.cbNormalizeToHour.Location = new System.Drawing.Point(12, 343);
            this.cbNormalizeToHour.Name = "cbNormalizeToHour";
            this.cbNormalizeToHour.Size = new System.Drawing.Size(222, 17);
            this.cbNormalizeToHour.TabIndex = 4;
            this.cbNormalizeToHour.Text = "Normalize to 1 hour (except Non-Additive)";
            this.cbNormalizeToHour.UseVisualStyleBackColor = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Counter package|*.cnt";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Counter package|*.cnt";
            // 
            // linkHelpScaleGroup
            // 
            this.linkHelpScaleGroup.AutoSize = true;
            this.linkHelpScaleGroup.Location = new System.Drawing.Point(571, 243);
            this.linkHelpScaleGroup.Name = "linkHelpScaleGroup";
            this.linkHelpScaleGroup.Size = new System.Drawing.Size(13, 13);
            this.linkHelpScaleGroup.TabIndex = 25;
            this.linkHelpScaleGroup.TabStop = true;
            this.linkHelpScaleGroup.Text = "?";
            this.linkHelpScaleGroup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelpScaleGroup_LinkClicked);
            // 
            // CustomCountersSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(614, 375);
            this.Controls.Add(this.cbNormalizeToHour);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomCountersSettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Custom Counters";
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbDailyGraphShowAs.ResumeLayout(false);
            this.gbDailyGraphShowAs.PerformLayout();
            this.gbType.ResumeLayout(false);
            this.gbType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Container created in InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbEnabled;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbTooltip;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbSql;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.GroupBox gbType;
        private System.Windows.Forms.RadioButton rbCumulative;
        private System.Windows.Forms.RadioButton rbAdditive;
        /// <summary>
        /// Each item is a CustomCounter object, and its check mark mirrors the Enabled box of the
        /// selected counter.
        /// </summary>
        private System.Windows.Forms.CheckedListBox lbCounters;
        private System.Windows.Forms.LinkLabel linkHelpCumulative;
        private System.Windows.Forms.RadioButton rbNonAdditive;
        private System.Windows.Forms.LinkLabel linkHelpNonAdditive;
        private System.Windows.Forms.LinkLabel linkHelpAdditive;
        private System.Windows.Forms.GroupBox gbDailyGraphShowAs;
        private System.Windows.Forms.RadioButton rbMax;
        private System.Windows.Forms.RadioButton rbMin;
        private System.Windows.Forms.RadioButton rbAverage;
        private System.Windows.Forms.CheckBox cbNormalizeToHour;
        private System.Windows.Forms.LinkLabel linkHelpSqlCode;
        private System.Windows.Forms.Button btnSaveCounter;
        private System.Windows.Forms.Button btnLoadCounter;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.TextBox tbScaleGroup;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.LinkLabel linkHelpRatio;
        private System.Windows.Forms.RadioButton rbRatio;
        private System.Windows.Forms.LinkLabel linkHelpScaleGroup;
    }
} 
