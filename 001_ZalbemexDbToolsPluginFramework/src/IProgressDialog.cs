/*
 * Contract for a modal progress dialog updated with messages and progress values.
 */
namespace Zalbemex.DbTools.Plugin.Framework
{
    public interface IProgressDialog
    {
        void ShowModal(string caption);
        void CloseDialog();
        void UpdateProgress(string message, int progress);
    }
}
