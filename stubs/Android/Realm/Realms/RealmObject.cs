// Stand-in for Realms.RealmObject (Realm .NET): the base of the stored models. Once an object is
// added to a realm it is managed; its hand-woven properties then read and write the value store
// below through the old weaver accessors (GetStringValue, SetStringValue, ...).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Realms
{
    public partial class RealmObject : INotifyPropertyChanged
    {
        /// <summary>The realm file that manages this object; null while unmanaged.</summary>
        internal RealmStore Store;

        /// <summary>The object's row id in its store: 0 before it is added, -1 once removed.</summary>
        internal long RowId;

        internal Dictionary<string, object> Values = new Dictionary<string, object>();

        [JsonIgnore]
        public bool IsManaged => Store != null;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        T GetValue<T>(string propertyName) => Values.TryGetValue(propertyName, out var value) && value is T typed ? typed : default;

        protected string GetStringValue(string propertyName) => GetValue<string>(propertyName);

        protected void SetStringValue(string propertyName, string value) => Values[propertyName] = value;

        protected void SetStringValueUnique(string propertyName, string value) => Values[propertyName] = value;

        protected bool GetBooleanValue(string propertyName) => GetValue<bool>(propertyName);

        protected void SetBooleanValue(string propertyName, bool value) => Values[propertyName] = value;

        protected bool? GetNullableBooleanValue(string propertyName) => GetValue<bool?>(propertyName);

        protected void SetNullableBooleanValue(string propertyName, bool? value) => Values[propertyName] = value;

        protected DateTimeOffset? GetNullableDateTimeOffsetValue(string propertyName) => GetValue<DateTimeOffset?>(propertyName);

        protected void SetNullableDateTimeOffsetValue(string propertyName, DateTimeOffset? value) => Values[propertyName] = value;

        protected RealmInteger<T> GetRealmIntegerValue<T>(string propertyName) where T : struct => new RealmInteger<T>(GetValue<T>(propertyName));

        protected void SetRealmIntegerValue<T>(string propertyName, T value) where T : struct => Values[propertyName] = value;

        protected T GetObjectValue<T>(string propertyName) where T : RealmObject => GetValue<T>(propertyName);

        /// <summary>Links another object; an unmanaged one is added to this object's realm.</summary>
        protected void SetObjectValue<T>(string propertyName, T value) where T : RealmObject
        {
            Values[propertyName] = value;
            if (value != null) Store?.AddRelated(value);
        }
    }

    /// <summary>An integer column as the weaver hands it out; converts to and from its number.</summary>
    public struct RealmInteger<T> where T : struct
    {
        readonly T _value;

        internal RealmInteger(T value)
        {
            _value = value;
        }

        public static implicit operator T(RealmInteger<T> integer) => integer._value;

        public static implicit operator RealmInteger<T>(T value) => new RealmInteger<T>(value);
    }
}
