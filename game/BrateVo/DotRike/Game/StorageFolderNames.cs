/*
 * Holds the storage key names for sync results and options, and Keys gathers both constants into
 * one array.
 */
namespace BrateVo.DotRike.Game
{
    public class StorageFolderNames
    {
        public StorageFolderNames()
        {
        }

        public const string SyncResultKey = "SyncResult";
        public const string OptionKey = "Option";

        public static readonly string[] Keys = new[]
        {
            SyncResultKey,
            OptionKey,
        };
    }
}
