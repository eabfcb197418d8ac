using System;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Controls.PropertyGrid
{
    /// <summary>
    /// A property grid with a combo box above it that lists the objects it can show. Choosing an
    /// object in the combo box, or setting SelectedObject, shows it in the grid and raises
    /// SelectedObjectChanged.
    /// </summary>
    public partial class PropertyGridCtrl : UserControl
    {
        private bool _changing = false;

        public event EventHandler SelectedObjectChanged;

        public PropertyGridCtrl()
        {
            InitializeComponent();
        }

        public object SelectedObject
        {
            get { return this.propertyGrid1.SelectedObject; }
            set
            {
                _changing = true;
                try
                {
                    this.propertyGrid1.SelectedObject = value;
                    if (value == null || this.comboBox1.Items.Contains(value))
                        this.comboBox1.SelectedItem = value;
                }
                finally
                {
                    _changing = false;
                }
                if (SelectedObjectChanged != null)
                    SelectedObjectChanged(this, EventArgs.Empty);
            }
        }

        public void AddObjectToComboBox(object obj)
        {
            this.comboBox1.Items.Add(obj);
        }

        /// <summary>
        /// Empties the combo box and the grid. SelectedObjectChanged is not raised.
        /// </summary>
        public void Clear()
        {
            _changing = true;
            try
            {
                this.comboBox1.Items.Clear();
                this.propertyGrid1.SelectedObject = null;
            }
            finally
            {
                _changing = false;
            }
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_changing)
                this.SelectedObject = this.comboBox1.SelectedItem;
        }
    }
}
