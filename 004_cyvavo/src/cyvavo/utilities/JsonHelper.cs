/*
 * Wraps Newtonsoft.Json to convert between JSON text, typed objects, lists and DataTables. It also
 * defines KVMap, a string-keyed dictionary that keeps insertion order in a list. JsonToDataTable
 * and ToList wrap text that is not already an array in brackets, so a lone object becomes one row
 * or one item. DataTableToJson builds its array by calling DataRowToJson once per row. The
 * JsonDictionary attribute makes Json.NET read and write KVMap as a JSON object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;

namespace cyvavo.utilities {

    public class JsonHelper {

        public static System.Data.DataTable JsonToDataTable(string jsonText) {
            if (String.IsNullOrEmpty(jsonText)) return new System.Data.DataTable();
            jsonText = jsonText.Trim();
            if (jsonText.Length < 1) return new System.Data.DataTable();
            // Trimming comes first so leading spaces do not defeat the bracket check. For example,
            // {"a":1},{"a":2} becomes a two-row array.
            if (jsonText[0] != '[') jsonText = "[" + jsonText;
            if (jsonText[jsonText.Length - 1] != ']') jsonText += "]";
            return Newtonsoft.Json.JsonConvert.DeserializeObject<System.Data.DataTable>(jsonText);
        }

        /// <summary>
        /// Round-trips the text through T, so members that T does not declare are dropped and
        /// missing ones are written with default values.
        /// </summary>
        public static string Parse<T>(string jsonText) {
            return Serialize(Deserialize<T>(jsonText));
        }

        /// <summary>
        /// Copies an object into type T by serializing and deserializing it, which matches
        /// properties by name.
        /// </summary>
        public static T Convert<T>(object json) {
            return Deserialize<T>(Serialize(json));
        }

        public static T Deserialize<T>(string jsonText) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jsonText);
        }

        public static object Deserialize(string jsonText, Type type) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject(jsonText, type);
        }

        public static List<T> ToList<T>(string jsonText) {
            if (String.IsNullOrEmpty(jsonText)) return new List<T>();
            jsonText = jsonText.Trim();
            if (jsonText.Length < 1) return new List<T>();
            if (jsonText[0] != '[') jsonText = "[" + jsonText;
            if (jsonText[jsonText.Length - 1] != ']') jsonText += "]";
            return Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(jsonText);
        }

        public static string Serialize(object item) {
            return Newtonsoft.Json.JsonConvert.SerializeObject(item);
        }

        public static String DataRowToJson(DataTable dt, int RowIndex) {
            // Copy brings the schema along with all rows, Clear empties it, and the chosen row is
            // added back. Serializing then gives [{...}], and the outer brackets are cut, so a row
            // with id 1 yields {"id":1}. An index outside Rows throws IndexOutOfRangeException.
            DataTable dtlt = dt.Copy();
            dtlt.Clear();
            dtlt.Rows.Add(dt.Rows[RowIndex].ItemArray);

            string jsonString1 = Newtonsoft.Json.JsonConvert.SerializeObject(dtlt);
            return jsonString1.Substring(1, jsonString1.Length - 2);
        }

        public static String DataTableToJson(DataTable dt) {
            String jt = "";
            int i = 0;
            // Each row copies the whole table inside DataRowToJson, so the work grows with the
            // square of the row count. An empty table gives [].
            foreach (DataRow dr in dt.Rows) {
                String jta = DataRowToJson(dt, i++);
                if (jt != "")
                    jt = jt + "," + jta;

                else
                    jt += jta;
            }
            return "[" + jt + "]";
        }
    }

    [JsonDictionary]
    public class KVMap : IDictionary<string, object> {
        /// <summary>
        /// Keeps entries in insertion order, and every lookup searches it linearly. Keys are
        /// compared with ==, which is ordinal and case-sensitive.
        /// </summary>
        public List<KeyValuePair<string, object>> items;

        public KVMap() {
            items = new List<KeyValuePair<string, object>>();
        }

        public object this[string key] {
            get {
                // A missing key returns null instead of throwing, and the setter updates an
                // existing entry in place through Add.
                foreach (KeyValuePair<string, object> kv in items) {
                    if (kv.Key == key) return kv.Value;
                }
                return null;
            }
            set {
                Add(key, value);
            }
        }

        public ICollection<string> Keys {
            get {
                List<string> keys = new List<string>();
                foreach (KeyValuePair<string, object> kv in items) {
                    keys.Add(kv.Key);
                }
                return keys;
            }
        }

        public ICollection<object> Values {
            get {
                List<object> values = new List<object>();
                foreach (KeyValuePair<string, object> kv in items) {
                    values.Add(kv.Value);
                }
                return values;
            }
        }

        public int Count => items.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// Replaces the value of an existing key in its current position instead of throwing, so
        /// this overload never makes duplicates.
        /// </summary>
        public void Add(string key, object value) {
            for (int i = 0; i < items.Count; i++) {
                if (items[i].Key == key) {
                    items[i] = new KeyValuePair<string, object>(key, value);
                    return;
                }
            }
            items.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool ContainsKey(string key) {
            foreach (KeyValuePair<string, object> kv in items) {
                if (kv.Key == key) return true;
            }
            return false;
        }

        public bool Remove(string key) {
            for (int i = 0; i < items.Count; i++) {
                if (items[i].Key == key) {
                    items.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        public bool TryGetValue(string key, out object value) {
            foreach (KeyValuePair<string, object> kv in items) {
                if (kv.Key == key) {
                    value = kv.Value;
                    return true;
                }
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Appends without a key check, so this overload can create duplicate keys; lookups then
        /// see only the first one.
        /// </summary>
        public void Add(KeyValuePair<string, object> item) {
            items.Add(item);
        }

        public void Clear() {
            items.Clear();
        }

        public bool Contains(KeyValuePair<string, object> item) {
            return items.Contains(item);
        }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) {
            items.CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<string, object> item) {
            return items.Remove(item);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return items.GetEnumerator();
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() {
            return items.GetEnumerator();
        }
    }
}
