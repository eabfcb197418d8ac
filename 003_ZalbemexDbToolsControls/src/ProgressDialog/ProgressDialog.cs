namespace Zalbemex.DbTools.Controls.ProgressDialog
{
    /// <summary>
    /// Has no members, and constructing it has no effect.
    /// </summary>
    public class ProgressDialog
    {
        public ProgressDialog()
        {

        }
    }
}
