using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.HeartBeat.Forms
{
    /// <summary>
    /// Tells about the tool behind the "Analyze Server Activity" button.
    /// </summary>
    public partial class TAPromotionForm : Form
    {
        public TAPromotionForm()
        {
            InitializeComponent();
        }
    }
}
