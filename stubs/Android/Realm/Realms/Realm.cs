// Stand-in for Realms.Realm and Realms.Transaction (Realm .NET): a small working object store.
// Every Realm opened on the same file shares one RealmStore, which holds the live objects and
// writes them to the file as JSON on each commit.
using System;
using System.Linq;

namespace Realms
{
    public partial class Realm
    {
        readonly RealmStore _store;

        Realm(RealmStore store)
        {
            _store = store;
        }

        /// <summary>Opens the file of the configuration, creating it when missing; a file with
        /// an older schema version first goes through the configuration's migration callback.</summary>
        public static Realm GetInstance(RealmConfiguration config)
        {
            var store = RealmStore.Get(config.DatabasePath);
            var realm = new Realm(store);
            if (store.IsNew || store.SchemaVersion < config.SchemaVersion)
            {
                using (var transaction = realm.BeginWrite())
                {
                    if (!store.IsNew) config.MigrationCallback?.Invoke(new Migration(realm), store.SchemaVersion);
                    store.SchemaVersion = config.SchemaVersion;
                    transaction.Commit();
                }
                store.IsNew = false;
            }
            return realm;
        }

        /// <summary>The stored objects of class T; each query reads the objects as they are now.</summary>
        public IQueryable<T> All<T>() where T : RealmObject => _store.All<T>().AsQueryable();

        public T Find<T>(string primaryKey) where T : RealmObject
        {
            var key = RealmStore.PrimaryKey(typeof(T));
            return key == null ? null : _store.All<T>().FirstOrDefault(o => Equals(key.GetValue(o), primaryKey));
        }

        /// <summary>Stores the object and every object it links to. With update, an object with
        /// the same primary key takes the stored one's place; without, it is refused.</summary>
        public T Add<T>(T obj, bool update = false) where T : RealmObject
        {
            _store.Add(obj, update);
            return obj;
        }

        public void Remove(RealmObject obj) => _store.Remove(obj);

        public Transaction BeginWrite()
        {
            _store.BeginWrite();
            return new Transaction(_store);
        }

        public void Write(Action action)
        {
            using (var transaction = BeginWrite())
            {
                action();
                transaction.Commit();
            }
        }
    }

    /// <summary>A write: Commit saves the file; Dispose without Commit undoes the changes.</summary>
    public partial class Transaction : IDisposable
    {
        RealmStore _store;

        internal Transaction(RealmStore store)
        {
            _store = store;
        }

        public void Commit()
        {
            _store?.Commit();
            _store = null;
        }

        public void Dispose()
        {
            _store?.Rollback();
            _store = null;
        }
    }
}
