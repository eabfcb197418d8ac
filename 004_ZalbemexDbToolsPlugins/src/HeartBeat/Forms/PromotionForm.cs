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
    }
}
