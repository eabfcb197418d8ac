/*
 * Four page states, StartPage through Chart, with fixed values 0 to 3.
 */
namespace Zalbemex.DbTools.Plugins.WaitsLogger
{
    internal enum MAPage
    {
        StartPage = 0,
        RunExperiment = 1,
        Working = 2,
        Chart = 3,
    }
}
