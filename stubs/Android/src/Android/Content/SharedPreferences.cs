// Stand-in for the Android host: shared preferences, kept as a JSON file in the app's data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Android.Content
{
    public interface ISharedPreferences : Runtime.IJavaObject
    {
        ISharedPreferencesEditor Edit();

        long GetLong(string key, long defValue);

        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor : Runtime.IJavaObject
    {
        void Apply();

        ISharedPreferencesEditor PutLong(string key, long value);

        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor Remove(string key);
    }

    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        private readonly string file;
        private readonly Dictionary<string, string> values;

        private SharedPreferences(string file)
        {
            this.file = file;
            values = File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                : new Dictionary<string, string>();
        }

        internal static SharedPreferences Open(string file)
        {
            lock (open)
            {
                SharedPreferences preferences;
                if (!open.TryGetValue(file, out preferences))
                {
                    preferences = new SharedPreferences(file);
                    open[file] = preferences;
                }
                return preferences;
            }
        }

        private string Get(string key)
        {
            lock (values)
            {
                string value;
                return values.TryGetValue(key, out value) ? value : null;
            }
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        public long GetLong(string key, long defValue)
        {
            string value = Get(key);
            return value == null ? defValue : long.Parse(value);
        }

        public string GetString(string key, string defValue)
        {
            return Get(key) ?? defValue;
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences preferences;
            private readonly Dictionary<string, string> changes = new Dictionary<string, string>();

            internal Editor(SharedPreferences preferences)
            {
                this.preferences = preferences;
            }

            public void Apply()
            {
                lock (preferences.values)
                {
                    foreach (var change in changes)
                    {
                        if (change.Value == null)
                        {
                            preferences.values.Remove(change.Key);
                        }
                        else
                        {
                            preferences.values[change.Key] = change.Value;
                        }
                    }
                    changes.Clear();
                    File.WriteAllText(preferences.file, JsonSerializer.Serialize(preferences.values));
                }
            }

            public ISharedPreferencesEditor PutLong(string key, long value)
            {
                changes[key] = value.ToString();
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor Remove(string key)
            {
                changes[key] = null;
                return this;
            }
        }
    }
}
