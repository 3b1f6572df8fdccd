/*
 * Reads a Base64-encoded query string into a key/value dictionary and returns its entries as typed
 * values. The constructor decodes the text and splits it into pairs. GetObject fills a new
 * object's properties by case-insensitive name, GetValue converts one entry, and the static
 * GetDecodeBase converts only the first segment without building a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;

namespace WeltaTra.Domain.Helpers
{
    public class QueryParams
    {
        Dictionary<string, object> _dictionary = new Dictionary<string, object>();

        public QueryParams(string base64)
        {

            if (string.IsNullOrEmpty(base64)) { return; }

            var url = Converter.DecodeFrom64(base64);
            if (string.IsNullOrEmpty(url)) { return; }

            // Example: decoded "a=1&b=x%20y&c" yields a="1" and b="x y"; the segment without '='
            // is skipped.
            var params64 = url.Split('&');
            foreach (var param in params64)
            {
                if (param.IndexOf("=") != -1)
                {
                    // Splitting at the first '=' keeps any later '=' characters inside the value;
                    // a repeated key makes Add throw.
                    var key = HttpUtility.UrlDecode(param.Substring(0, param.IndexOf("=")));
                    var value = HttpUtility.UrlDecode(param.Substring(param.IndexOf("=") + 1));
                    if (!string.IsNullOrEmpty(key))
                    {
                        _dictionary.Add(key, value);
                    }
                }
            }
        }

        public T GetObject<T>() where T : class, new()
        {
            var obj = new T();
            foreach (var key in _dictionary.Keys)
            {
                object value = _dictionary[key];
                foreach (PropertyInfo prop in obj.GetType().GetProperties())
                {
                    if (prop.Name.ToUpper() == key.ToUpper())
                    {
                        var operationType = Nullable.GetUnderlyingType(prop.PropertyType)
                               ?? prop.PropertyType;
                        if (operationType.IsEnum)
                        {
                            // Enum.Parse here is case-sensitive, and ChangeType throws when the
                            // text does not convert, for example an empty string to an int.
                            value = Enum.Parse(operationType, Convert.ToString(value));
                        }
                        else
                        {
                            value = Convert.ChangeType(value, operationType);
                        }

                        prop.SetValue(obj, value);
                        break;
                    }
                }
            }
            return obj;
        }

        public T GetValue<T>(string key)
        {
            // Key lookup is case-sensitive, unlike GetObject; a missing key gives default(T).
            if (!_dictionary.ContainsKey(key)) { return default(T); }
            var type = typeof(T);
            type = Nullable.GetUnderlyingType(type) ?? type;
            return (T)Convert.ChangeType(_dictionary[key], type);
        }

        public static T GetDecodeBase<T>(string valueBase64)
        {
            if (string.IsNullOrEmpty(valueBase64)) { return default(T); }
            var url = Converter.DecodeFrom64(valueBase64);
            if (url == null) { return default(T); }
            var array = url.Split('&');
            // Example: decoded "42&x=1" returns 42. The first segment is converted whole, so
            // "id=42" would fail as an int.
            if (string.IsNullOrEmpty(array[0])) { return default(T); }
            var type = typeof(T);
            type = Nullable.GetUnderlyingType(type) ?? type;
            return (T)Convert.ChangeType(HttpUtility.UrlDecode(array[0]), type);
        }
    }
}
