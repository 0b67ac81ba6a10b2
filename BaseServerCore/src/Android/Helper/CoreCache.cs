/*
 * Keeps objects in the app's private "mobileCoreCache" shared preferences. Each object is stored
 * as a binary-serialized, Base64-encoded string next to a companion key ending in _EXPIRY, which
 * holds its expiry time in Unix seconds. Set writes both keys, Get returns the object only while
 * that expiry lies in the future, and GetExpired ignores the expiry. Read and write errors are
 * logged and become null results or no-ops.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using SharedClasses.Cache;
using SharedClasses.DependencyResolver;

namespace BaseServer.Core.Android.Helper
{
	public class CoreCache : ICoreCache
	{
		private ISharedPreferences sharedPreferences;

		public CoreCache()
		{
			sharedPreferences = Application.Context.GetSharedPreferences("mobileCoreCache", FileCreationMode.Private);
		}
		#region ICoreCache implementation


		public void Dispose()
		{
             
        }

		/// <summary>
		/// The key is the string form of type followed by key, so a type printing as Token with key
		/// abc is stored under Tokenabc and Tokenabc_EXPIRY.
		/// </summary>
		static string GetCacheKey(CacheObjects type, string key)
		{
			return type + key; 
		}

		public void Remove(CacheObjects type, string key)
		{
			using(var editor = sharedPreferences.Edit())
			{
				// Only the data key is removed, so Get then returns null even while the leftover
				// expiry still lies ahead.
				editor.Remove(GetCacheKey(type, key));
				editor.Apply();
			}
		}

		public void Set(CacheObjects type, string key, Object value, int secondsToCache)
		{
			try
			{
				// A null value writes nothing and leaves any existing entry in place.
				if (value != null)
				{
					var cacheKey = GetCacheKey(type, key);
					// With the clock at 1,000,000 s and secondsToCache 300, the expiry is
					// 1,000,300. Zero or a negative value makes the entry expired at once for Get,
					// while GetExpired still returns it.
					var expirationDate = Java.Lang.JavaSystem.CurrentTimeMillis() /1000 + secondsToCache;

					var data = ObjToArray(value);
					var dataBase64String = Convert.ToBase64String(data);

					using(var editor = sharedPreferences.Edit())
					{
						editor.PutString(cacheKey, dataBase64String);
						editor.PutLong(cacheKey + "_EXPIRY", expirationDate);
						editor.Apply();
					}
				}
			} catch (Exception e)
			{
				SharedClasses.Logging.LogError ("Error writing cache object {0}: {1}.", key, e);
			}
		}

		public Object Get(CacheObjects type, string key)
		{
			try
			{
				var cacheKey = GetCacheKey(type, key);

				// A missing expiry reads as 0, which always counts as expired.
				var date = sharedPreferences.GetLong(cacheKey + "_EXPIRY", 0);
				if (date > Java.Lang.JavaSystem.CurrentTimeMillis() / 1000)
				{
					var dataBase64String = sharedPreferences.GetString(cacheKey, string.Empty);

					if (!string.IsNullOrEmpty(dataBase64String))
					{
						var data = Convert.FromBase64String(dataBase64String);
						return ObjFromArray(data);
					}
				}

				return null;
			} catch (Exception e)
			{
				SharedClasses.Logging.LogError ("Error reading cache object {0}: {1}.", key, e);
				return null;
			}
		}

		public Object GetExpired(CacheObjects type, string key)
		{
			try
			{
				var cacheKey = GetCacheKey(type, key);

				var dataBase64String = sharedPreferences.GetString(cacheKey, string.Empty);
				if (!string.IsNullOrEmpty(dataBase64String))
				{
					var data = Convert.FromBase64String(dataBase64String);
					return ObjFromArray(data);
				}

				return null;
			} catch (Exception e)
			{
				SharedClasses.Logging.LogError ("Error reading expired cache object {0}: {1}.", key, e);
				return null;
			}
		}

		static byte[] ObjToArray(Object o)
		{
			var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			using (var ms = new MemoryStream())
			{
				bf.Serialize (ms, o);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Other deserialization errors propagate to the caller's catch, which logs them and
		/// returns null.
		/// </summary>
		static Object ObjFromArray(byte[] b)
		{
			try
			{
				if (b != null)
				{
					using (var ms = new MemoryStream(b))
					{
						var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
						return bf.Deserialize (ms);
					}
				}
			} catch (ArgumentOutOfRangeException)
			{
				return null;
			}

			return null;
		}
		#endregion
	}
}
