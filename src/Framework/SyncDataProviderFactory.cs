/*
 * Has no members; ServiceLocator's default for this type is a plain instance.
 */
namespace SyncLibrary.Framework
{
    public class SyncDataProviderFactory
    {
    }
}
