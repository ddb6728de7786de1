/*
 * Defines six named modes; None has value zero, so it is the default.
 */
namespace SyncLibrary.Framework
{
    public enum SyncMode
    {
        None,
        Refresh,
        OneWayFast,
        OneWaySlow,
        TowWayFast,
        TwoWaySlow
    }
}
