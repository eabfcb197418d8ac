namespace Zalbemex.DbTools.Plugins.HeartBeat.Forms
{
    /// <summary>
    /// Tells about the tool behind the "Analyze Server Activity" button.
    /// </summary>
    public class TAPromotionForm : PromotionForm
    {
        public TAPromotionForm()
            : base("Analyze Server Activity", "The WaitsLogger plug-in records the waits of this server over days and weeks, and the Trace Analyzer finds the queries behind them.\r\nOpen WaitsLogger from the server's menu.")
        {
        }
    }
}
