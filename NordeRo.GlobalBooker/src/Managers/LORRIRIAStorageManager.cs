/*
 * Stores and reads values as JSON strings in the app's default shared preferences, under keys
 * built from a StorageKeys name. Global values use the key name plus ".archive"; other values are
 * scoped to the current customer through GetUserSpecificKey.
 */
using System;
using Android.App;
using Android.Content;
using AndroidX.Preference;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Managers
{
	public class LORRIRIAStorageManager : IStorage
	{		
		static readonly Lazy<LORRIRIAStorageManager> Lazy = new Lazy<LORRIRIAStorageManager>(() => new LORRIRIAStorageManager());

		public static LORRIRIAStorageManager Instance => Lazy.Value;

		#region Available Methods

		readonly ISharedPreferences _sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
		
		public LORRIRIAStorageManager()
		{
		}

		/// <summary>
		/// Apply updates the in-memory preferences at once and writes them to disk in the
		/// background.
		/// </summary>
		public void Set<T>(StorageKeys key, T data, bool isGlobalValue = false)
		{
			string stringKey = key.ToString();
			string userKey = isGlobalValue ? stringKey + ".archive" : GetUserSpecificKey(stringKey);		
			string stringValue = JsonConvert.SerializeObject(data);

			ISharedPreferencesEditor editor = _sharedPreferences.Edit();					
			editor.PutString(userKey, stringValue);
			editor.Apply();
		}

		/// <summary>
		/// Only the current customer's key is cleared; a value stored with isGlobalValue cannot be
		/// removed through this method.
		/// </summary>
		public void Remove(StorageKeys key)
        {
			string stringKey = key.ToString();
			string userKey = GetUserSpecificKey(stringKey);

			if (!_sharedPreferences.Contains(userKey))
				return;

			ISharedPreferencesEditor editor = _sharedPreferences.Edit();
			editor.Remove(userKey);
			editor.Apply();
		}

		/// <summary>
		/// Returns default when the key is missing, when the stored JSON deserializes to null, or
		/// when deserialization throws.
		/// </summary>
		public T Get<T>(StorageKeys key, bool isGlobalValue = false)
		{
			try
			{
				string stringKey = key.ToString();
				string userKey = isGlobalValue ? stringKey + ".archive" : GetUserSpecificKey(stringKey);
				
				if (_sharedPreferences.Contains(userKey))
				{
					string stringData = _sharedPreferences.GetString(userKey, "");
					T retrievedObj = JsonConvert.DeserializeObject<T>(stringData);
					
					if (retrievedObj != null)
						return retrievedObj;
				}
			}
			catch (Exception)
			{
				return default;
			}
			return default;
		} 

		#endregion
		
		/// <summary>
		/// Example: a key named Foo with CustomerID 42 gives "Foo.42.archive"; with no customer
		/// loaded it gives "Foo..archive", shared by everyone without a customer.
		/// </summary>
		string GetUserSpecificKey(string key)
		{
			return key + "." + GlobalBookerModel.Instance.Customer?.CustomerID + ".archive";
		}
	}
}
