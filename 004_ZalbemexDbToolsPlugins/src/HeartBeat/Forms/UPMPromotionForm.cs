using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.HeartBeat.Forms
{
    /// <summary>
    /// Tells about the tool behind the "History" button.
    /// </summary>
    public partial class UPMPromotionForm : Form
    {
        public UPMPromotionForm()
        {
            InitializeComponent();
        }
    }
}
