namespace Zalbemex.DbTools.Plugins.HeartBeat.Forms
{
    /// <summary>
    /// Tells about the tool behind the "History" button.
    /// </summary>
    public class UPMPromotionForm : PromotionForm
    {
        public UPMPromotionForm()
            : base("History", "HeartBeat shows the last minutes only. The WaitsLogger plug-in keeps the history of these counters on the server.\r\nOpen it from the server's menu.")
        {
        }
    }
}
