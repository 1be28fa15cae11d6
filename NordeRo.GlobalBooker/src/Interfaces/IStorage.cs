using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Interfaces
{
    /// <summary>
    /// Key/value store of the app (LORRIRIAStorageManager): values are kept per customer unless
    /// marked global.
    /// </summary>
    public interface IStorage
    {
        void Set<T>(StorageKeys key, T data, bool isGlobalValue = false);

        void Remove(StorageKeys key);

        T Get<T>(StorageKeys key, bool isGlobalValue = false);
    }
}
