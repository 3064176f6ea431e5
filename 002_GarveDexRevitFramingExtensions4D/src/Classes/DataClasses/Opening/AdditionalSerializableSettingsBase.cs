/*
 * Keeps typed settings under string keys as JSON text: a value is serialized with Json.NET when
 * set and read back as the caller's type, so one list of key/text pairs holds values of any type.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Named settings of any type, kept as JSON text so that the object holding them stores as XML.
    /// </summary>
    public class AdditionalSerializableSettingsBase
    {
        public SerializableSettings Settings { get; set; } = new SerializableSettings();

        public void SetSerializedSetting<T>(string key, T value)
        {
            // Goes to SerializableSettings.Add(string, object), which replaces any setting with
            // the same key.
            Settings.Add(key, value);
        }

        public bool GetSetting<T>(string key, out T value)
        {
            return Settings.TryGet(key, out value);
        }

        public bool GetSettingBool(string key)
        {
            return GetSetting(key, out bool value) && value;
        }

        public int GetSettingInt(string key)
        {
            // A missing setting, or one whose text does not parse as int, reads as 0, just like a
            // stored 0.
            return GetSetting(key, out int value) ? value : 0;
        }
    }

    public class SerializableSetting
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }

    public class SerializableSettings : List<SerializableSetting>
    {
        /// <summary>
        /// Sets the setting, replacing one of the same key.
        /// </summary>
        public void Add(string key, object value)
        {
            // Removing first keeps each key unique; otherwise TryGet, taking the first match,
            // would return the oldest value.
            RemoveAll(x => x.Key == key);
            Add(new SerializableSetting { Key = key, Value = JsonConvert.SerializeObject(value) });
        }

        public bool TryGet<T>(string key, out T value)
        {
            value = default;
            var setting = this.FirstOrDefault(x => x.Key == key);
            if (setting == null)
                return false;
            try
            {
                value = JsonConvert.DeserializeObject<T>(setting.Value);
                return true;
            }
            catch (JsonException)
            {
                // Text that does not parse as T reads as missing, with value left at its default.
                return false;
            }
        }
    }
}
