namespace Zalbemex.DbTools.Plugin.Framework
{
    /// <summary>
    /// Allows plugins to get hooks for UI page events. This interface knows the OnShow event, which occurs the moment the page is activated.
   /// </summary>
    public interface IPluginPage
    {

        
        /// <summary>
        /// This method is called after the page has received activation.
        /// </summary>
        void OnShow();

        /// <summary>
        /// This method is called when the page is about to be deactivated.
        /// </summary>
        void OnHide();
    }
}
