/*
 * Defines five named options; None has value zero, so it is the default.
 */
namespace SyncLibrary.Framework
{
    public enum SyncReminder
    {
        None,
        KeepTheNewerOne,
        OverwriteSource,
        OverwriteTarget,
        AskForMe
    }
}
