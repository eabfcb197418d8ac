using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.HeartBeat.Forms
{
    /// <summary>
    /// Tells about the tool behind the "Locks and Deadlocks" button.
    /// </summary>
    public partial class PromotionForm : Form
    {
        public PromotionForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The same dialog for the tool behind another button: its caption and text.
        /// </summary>
        protected PromotionForm(string caption, string text)
            : this()
        {
            Name = GetType().Name;
            Text = caption;
            label1.Text = text;
        }
    }
}
