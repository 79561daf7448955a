using System;
using System.Collections.Generic;
using System.Linq;

namespace Kamolika.Python.Configuration
{
    /// <summary>
    /// A named value that raises PropertyChanged when its Name or Value changes.
    /// </summary>
    public class KeyMap : ViewModelBase
    {
        public KeyMap()
        {

        }
        public KeyMap(string name, object value)
        {
            Name = name;
            Value = value;
        }

        private string _Name;

        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }


        private object _Value;

        public object Value
        {
            get { return _Value; }
            set
            {
                // Value is an object, so this compares references: a boxed number or a different
                // string instance with equal content still counts as a change and raises the
                // event.
                if (_Value != value)
                {
                    _Value = value;
                    OnPropertyChanged("Value");
                }
            }
        }



    }

    /// <summary>
    /// An ordered list of KeyMap entries with unique names, where adding an existing key updates
    /// its value in place.
    /// </summary>
    public class KeyMapList : ViewModelBase
    {
        /// <summary>
        /// The lock is static, so every KeyMapList instance shares it and they serialize against
        /// each other.
        /// </summary>
        private static object lck = new object();

        /// <summary>
        /// non-singleton
        /// </summary>
        public KeyMapList()
        {

        }

        /// <summary>
        /// Non-singleton
        /// </summary>
        /// <param name="maps"></param>
        public KeyMapList(List<KeyMap> maps)
        {
            lock (lck)
            {
                // Keeps the caller's list itself, so later changes through either reference are
                // seen by both; duplicate names in it are not removed.
                this.items = maps;
            }
        }

        /// <summary>
        /// Add a key value pairs dcitionary
        /// </summary>
        /// <param name="maps"></param>
        public KeyMapList(Dictionary<string, object> maps)
        {
            lock (lck)
            {
                this.items = maps.Select(x => new KeyMap { Name = x.Key, Value = x.Value }).ToList();
            }
        }

        /// <summary>
        /// internal items of key maps
        /// </summary>
        List<KeyMap> items = new List<KeyMap>();

        /// <summary>
        /// items as a list of keyMaps
        /// </summary>
        public List<KeyMap> Items
        {
            get
            {
                lock (lck)
                {
                    // Returns the live list; the lock covers only the read of the reference, not
                    // any use of the list afterwards.
                    return items;
                }
            }
            set
            {
                lock (lck)
                {
                    this.items = value;
                }
            }
        }
        public bool ContainsKey(string key)
        {
            // This read and the lookups below run without the lock, so they can race with
            // AddOrUpdate on another thread.
            return items.Where(x => x.Name == key).Any();
        }

        /// <summary>
        /// get the value after ToString() method
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetString(string key)
        {
            var keymap = items.Where(x => x.Name == key).FirstOrDefault();
            // Gives "" for a missing key but null for a key whose value is null.
            return keymap == null ? "" : keymap.Value?.ToString();
        }

        /// <summary>
        /// Get the value as it is
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object GetValue(string key)
        {
            var keymap = items.Where(x => x.Name == key).FirstOrDefault();
            // Returns null both for a missing key and for a stored null, so the two cases cannot
            // be told apart here.
            return keymap == null ? null : keymap.Value;
        }

        /// <summary>
        /// remove a value by key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public KeyMapList Remove(string key)
        {
            var keyMap = items.Where(x => x.Name == key).FirstOrDefault();
            if (keyMap != null)
            {
                items.Remove(keyMap);
            }
            return this;
        }

        /// <summary>
        /// add a key map
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public KeyMapList Add(string key, object value)
        {
            this.AddOrUpdate(key, value);
            return this;
        }

        /// <summary>
        /// Add a KeyMap
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public KeyMapList Add(KeyMap map)
        {
            this.AddOrUpdate(map.Name, map.Value);
            return this;
        }

        /// <summary>
        /// Add a list of keymaps
        /// </summary>
        /// <param name="maps"></param>
        /// <returns></returns>
        public KeyMapList AddRange(List<KeyMap> maps)
        {
            // A later entry with the same name overwrites an earlier one.
            maps.ForEach(map => { this.AddOrUpdate(map.Name, map.Value); });
            return this;
        }

        /// <summary>
        /// quantity of key maps
        /// </summary>
        public int Count
        {
            get
            {
                return items.Count();
            }
        }

        /// <summary>
        /// convert to a Dictionary of string,object
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> ToDictionary()
        {
            lock (lck)
            {
                // Throws if the list holds duplicate or null names, which is possible with lists
                // passed in through the constructor or the Items setter.
                return items.ToDictionary(x => x.Name, x => x.Value);
            }
        }

        public List<string> Keys
        {
            get
            {
                lock (lck)
                {
                    return items.Select(x => x.Name).ToList();
                }
            }
        }

        public List<object> Values
        {
            get
            {
                lock (lck)
                {
                    return items.Select(x => x.Value).ToList();
                }
            }
        }

        /// <summary>
        /// Default operation to be performed
        /// </summary>
        string operation = "and";
        public string Operation
        {
            get { return operation; }
            set { this.operation = value; }
        }

        /// <summary>
        /// add or update a key value pair
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public KeyMapList AddOrUpdate(string key, object value)
        {
            KeyMap keyMap;
            lock (lck)
            {
                keyMap = items.Where(x => x.Name == key).FirstOrDefault();
                if (keyMap == null)
                {
                    keyMap = new KeyMap { Name = key, Value = value };
                    items.Add(keyMap);
                }
                else
                {
                    // Updating in place keeps the entry's position and raises PropertyChanged on
                    // that KeyMap.
                    keyMap.Value = value;
                }
            }
            return this;
        }
    }
}
