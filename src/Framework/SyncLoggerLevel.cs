/*
 * Defines three severity levels whose underlying values rise from Info, zero, to Error, two.
 */
namespace SyncLibrary.Framework
{
    public enum SyncLoggerLevel
    {
        Info,
        Warning,
        Error
    }
}
