/*
 * Declares an empty class that has no members or behaviour.
 */
namespace Zalbemex.DbTools.Plugins.LockLogger.LockSchema
{
    public class LockTypeConverter
    {
    }
}
