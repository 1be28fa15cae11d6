// Stand-in for Realms.RealmConfiguration and Realms.Migration (Realm .NET): where a realm file
// lives, its schema version and the callback run when an older file is opened.
using System;
using System.IO;

namespace Realms
{
    public delegate void MigrationCallbackDelegate(Migration migration, ulong oldSchemaVersion);

    public partial class RealmConfiguration
    {
        public RealmConfiguration()
        {
            DatabasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "default.realm");
        }

        public string DatabasePath { get; private set; }

        public ulong SchemaVersion { get; set; }

        public Type[] ObjectClasses { get; set; }

        public MigrationCallbackDelegate MigrationCallback { get; set; }

        /// <summary>A copy of this configuration for another file; a relative path is taken
        /// from the folder of this one.</summary>
        public RealmConfiguration ConfigWithPath(string newConfigPath)
        {
            var config = (RealmConfiguration)MemberwiseClone();
            config.DatabasePath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(DatabasePath), newConfigPath));
            return config;
        }
    }

    public partial class Migration
    {
        internal Migration(Realm newRealm)
        {
            NewRealm = newRealm;
        }

        /// <summary>The realm being opened, inside the write that the migration runs in.</summary>
        public Realm NewRealm { get; }
    }
}
