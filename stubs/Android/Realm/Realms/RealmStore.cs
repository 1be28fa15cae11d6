// Part of the Realm stand-in (Realm .NET): the objects of one realm file, shared by every Realm
// opened on it in this process, read from the file on first open and written to it as JSON on
// each commit. Stored are the properties Realm would store: auto-properties and hand-woven ones
// not marked [Ignored], of plain values, links to other objects and lists of either.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Realms.Weaving;

namespace Realms
{
    internal class RealmStore
    {
        static readonly Dictionary<string, RealmStore> Stores = new Dictionary<string, RealmStore>();
        static readonly Dictionary<Type, PropertyInfo[]> StoredProperties = new Dictionary<Type, PropertyInfo[]>();

        readonly string _path;
        readonly List<RealmObject> _objects = new List<RealmObject>();
        long _nextId = 1;
        JObject _snapshot;
        Dictionary<long, RealmObject> _snapshotObjects;

        internal ulong SchemaVersion;
        internal bool IsNew;

        RealmStore(string path)
        {
            _path = path;
            IsNew = !File.Exists(path);
            if (!IsNew)
            {
                var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
                Apply(JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path), settings), new Dictionary<long, RealmObject>());
            }
        }

        /// <summary>
        /// There is one store per path for the whole process, and it can be used from any thread;
        /// Realm instead throws when an instance is used on a thread other than its own.
        /// </summary>
        internal static RealmStore Get(string path)
        {
            lock (Stores)
            {
                if (!Stores.TryGetValue(path, out var store)) Stores[path] = store = new RealmStore(path);
                return store;
            }
        }

        internal IEnumerable<T> All<T>() where T : RealmObject
        {
            foreach (var obj in _objects.ToArray())
                if (obj.GetType() == typeof(T)) yield return (T)obj;
        }

        bool Contains(RealmObject obj) => obj.Store == this && obj.RowId > 0;

        bool IsRemoved(RealmObject obj) => obj.Store == this && obj.RowId < 0;

        internal void Add(RealmObject obj, bool update)
        {
            if (Contains(obj)) return;
            int first = _objects.Count;
            Attach(obj, update);
            for (int i = first; i < _objects.Count; i++) AttachLinked(_objects[i], update);
        }

        internal void AddRelated(RealmObject obj)
        {
            if (!Contains(obj) && !IsRemoved(obj)) Add(obj, false);
        }

        /// <summary>Makes one object managed: the values it held move into the store.</summary>
        void Attach(RealmObject obj, bool update)
        {
            var properties = Properties(obj.GetType());
            var values = properties.Select(p => p.GetValue(obj)).ToArray();
            var key = PrimaryKey(obj.GetType());
            var stored = key == null ? null : _objects.FirstOrDefault(o => o.GetType() == obj.GetType() && Equals(key.GetValue(o), key.GetValue(obj)));
            // A duplicate key without update gives InvalidOperationException here; Realm throws
            // its own duplicate primary key exception.
            if (stored != null && !update)
                throw new InvalidOperationException($"A {obj.GetType().Name} with primary key '{key.GetValue(obj)}' is already stored.");
            obj.Store = this;
            obj.Values = new Dictionary<string, object>();
            for (int i = 0; i < properties.Length; i++)
                if (properties[i].SetMethod != null) properties[i].SetValue(obj, values[i]);
            // Update swaps instances here: the stored one is detached (row id -1) and links to it
            // move to the new one, whereas in Realm both instances stay managed views of the same
            // row.
            if (stored != null)
            {
                obj.RowId = stored.RowId;
                _objects.RemoveAll(o => ReferenceEquals(o, stored));
                stored.RowId = -1;
                Relink(stored, obj, true);
            }
            else obj.RowId = _nextId++;
            _objects.Add(obj);
        }

        /// <summary>Adds the unmanaged objects this one links to and drops removed ones from its lists.</summary>
        void AttachLinked(RealmObject obj, bool update)
        {
            foreach (var property in Properties(obj.GetType()))
            {
                var value = property.GetValue(obj);
                if (value is RealmObject linked && !Contains(linked) && !IsRemoved(linked)) Attach(linked, update);
                if (!(value is IList list) || ListElement(property.PropertyType) == null) continue;
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (!(list[i] is RealmObject item)) continue;
                    if (IsRemoved(item)) list.RemoveAt(i);
                    else if (!Contains(item)) Attach(item, update);
                }
            }
        }

        /// <summary>Removes the object; links to it become null, and lists drop it on commit.</summary>
        internal void Remove(RealmObject obj)
        {
            if (!Contains(obj)) return;
            _objects.RemoveAll(o => ReferenceEquals(o, obj));
            obj.RowId = -1;
            // Link properties are cleared at once, but lists keep the object until commit drops it
            // (there and in Serialize); Realm takes it out of lists immediately.
            Relink(obj, null, false);
        }

        void Relink(RealmObject old, RealmObject replacement, bool inLists)
        {
            foreach (var obj in _objects)
            {
                foreach (var property in Properties(obj.GetType()))
                {
                    if (IsValue(property.PropertyType)) continue;
                    var value = property.GetValue(obj);
                    if (ReferenceEquals(value, old)) property.SetValue(obj, replacement);
                    else if (inLists && value is IList list)
                        for (int i = list.Count - 1; i >= 0; i--)
                            if (ReferenceEquals(list[i], old)) list[i] = replacement;
                }
            }
        }

        internal void BeginWrite()
        {
            if (_snapshot != null) throw new InvalidOperationException("The realm is already in a write transaction.");
            _snapshot = Serialize();
            _snapshotObjects = _objects.ToDictionary(o => o.RowId);
        }

        internal void Commit()
        {
            // Auto-properties are not intercepted, so unmanaged objects linked or listed through
            // them since the last write join the store only here; Realm adds them as soon as they
            // are assigned.
            for (int i = 0; i < _objects.Count; i++) AttachLinked(_objects[i], false);
            _snapshot = null;
            lock (this)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                // The whole store is rewritten as JSON on every commit, through a temporary file
                // moved over the old one, in place of Realm's own file format.
                File.WriteAllText(_path + ".tmp", Serialize().ToString(Formatting.None));
                File.Move(_path + ".tmp", _path, true);
            }
        }

        /// <summary>Puts every object back as it was when the write began.</summary>
        internal void Rollback()
        {
            foreach (var obj in _objects.Where(o => !(_snapshotObjects.TryGetValue(o.RowId, out var before) && ReferenceEquals(before, o))))
            {
                obj.Store = null;
                obj.RowId = 0;
            }
            var state = _snapshot;
            _snapshot = null;
            Apply(state, _snapshotObjects);
        }

        JObject Serialize()
        {
            var rows = new JArray();
            foreach (var obj in _objects)
            {
                var values = new JObject();
                foreach (var property in Properties(obj.GetType()))
                {
                    var value = property.GetValue(obj);
                    values[property.Name] = value is IList list && ListElement(property.PropertyType) != null
                        ? new JArray(list.Cast<object>().Where(o => !(o is RealmObject item) || Contains(item)).Select(ToToken))
                        : ToToken(value);
                }
                var type = obj.GetType();
                rows.Add(new JObject { ["Type"] = type.FullName + ", " + type.Assembly.GetName().Name, ["Id"] = obj.RowId, ["Values"] = values });
            }
            return new JObject { ["SchemaVersion"] = SchemaVersion, ["NextId"] = _nextId, ["Objects"] = rows };
        }

        JToken ToToken(object value)
        {
            if (value is RealmObject obj) return Contains(obj) ? new JObject { ["$ref"] = obj.RowId } : JValue.CreateNull();
            return value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }

        /// <summary>Sets the store's objects from a serialized state, reusing the given objects by
        /// row id and creating the others.</summary>
        void Apply(JObject state, Dictionary<long, RealmObject> existing)
        {
            SchemaVersion = (ulong)state["SchemaVersion"];
            _nextId = (long)state["NextId"];
            _objects.Clear();
            var rows = new List<(RealmObject obj, JObject values)>();
            var byId = new Dictionary<long, RealmObject>();
            foreach (JObject row in state["Objects"])
            {
                var type = Type.GetType((string)row["Type"]);
                if (type == null) continue;
                long id = (long)row["Id"];
                if (!existing.TryGetValue(id, out var obj)) obj = (RealmObject)Activator.CreateInstance(type, true);
                obj.Store = this;
                obj.RowId = id;
                byId[id] = obj;
                _objects.Add(obj);
                rows.Add((obj, (JObject)row["Values"]));
            }
            // Plain values first, then links and lists, so that every linked object exists.
            foreach (bool links in new[] { false, true })
            {
                foreach (var (obj, values) in rows)
                {
                    foreach (var property in Properties(obj.GetType()))
                    {
                        var token = values[property.Name];
                        if (token == null || IsValue(property.PropertyType) == links) continue;
                        var element = ListElement(property.PropertyType);
                        if (element == null)
                        {
                            var value = FromToken(token, property.PropertyType, byId);
                            if (!Equals(value, property.GetValue(obj))) property.SetValue(obj, value);
                            continue;
                        }
                        var list = (IList)property.GetValue(obj);
                        if (list == null)
                        {
                            list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                            if (property.SetMethod != null) property.SetValue(obj, list);
                            else BackingField(property).SetValue(obj, list);
                        }
                        list.Clear();
                        foreach (var item in token) list.Add(FromToken(item, element, byId));
                    }
                }
            }
        }

        static object FromToken(JToken token, Type type, Dictionary<long, RealmObject> byId)
        {
            if (token.Type == JTokenType.Null) return null;
            if (token is JObject link) return byId.TryGetValue((long)link["$ref"], out var obj) ? obj : null;
            return token.ToObject(type);
        }

        internal static PropertyInfo PrimaryKey(Type type) => Properties(type).FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute), true));

        static FieldInfo BackingField(PropertyInfo property) =>
            property.DeclaringType.GetField("<" + property.Name + ">k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>The stored properties: not [Ignored]; auto-properties or woven ones (in a
        /// class without [Woven], every settable one); lists only as auto or woven properties.</summary>
        static PropertyInfo[] Properties(Type type)
        {
            lock (StoredProperties)
            {
                if (StoredProperties.TryGetValue(type, out var stored)) return stored;
                bool wovenClass = type.IsDefined(typeof(WovenAttribute), true);
                stored = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p =>
                {
                    if (p.DeclaringType == typeof(RealmObject) || !p.CanRead || p.GetIndexParameters().Length > 0 || p.IsDefined(typeof(IgnoredAttribute), true)) return false;
                    bool woven = BackingField(p) != null || p.IsDefined(typeof(WovenPropertyAttribute), true);
                    if (ListElement(p.PropertyType) != null) return woven;
                    return p.SetMethod != null && (woven || !wovenClass) && (IsValue(p.PropertyType) || typeof(RealmObject).IsAssignableFrom(p.PropertyType));
                }).ToArray();
                return StoredProperties[type] = stored;
            }
        }

        static bool IsValue(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            // DateTime is accepted as a stored value here; Realm does not store DateTime
            // properties and uses DateTimeOffset instead.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(DateTimeOffset) || type == typeof(Guid) || type == typeof(byte[]);
        }

        /// <summary>The element type of a list property of values or objects, else null.</summary>
        static Type ListElement(Type type)
        {
            if (type.IsArray || !type.IsGenericType || type.GetGenericArguments().Length != 1) return null;
            var element = type.GetGenericArguments()[0];
            if (!typeof(IList<>).MakeGenericType(element).IsAssignableFrom(type)) return null;
            return IsValue(element) || typeof(RealmObject).IsAssignableFrom(element) ? element : null;
        }
    }
}
