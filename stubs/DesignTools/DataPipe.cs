// Stand-in for the designer SDK (Microsoft.DotNet.DesignTools): written from this project's call
// sites, with only the members they use.
using System;
using System.Collections.Generic;

namespace Microsoft.DotNet.DesignTools.Protocol.DataPipe
{
    public interface IDataPipeReader
    {
        SessionId ReadSessionId(string key);
        object ReadObject(string key);
        int ReadInt32(string key);
        string ReadString(string key);
        bool ReadBoolean(string key);
    }

    public interface IDataPipeWriter
    {
        void Write(string key, SessionId value);
        void Write(string key, int value);
        void Write(string key, string value);
        void Write(string key, bool value);
        void WriteObject(string key, object value);
    }

    /// <summary>
    /// Carries one message: every value is kept under its key with the type it was written as,
    /// and reading a key never written, or as another type, throws.
    /// </summary>
    public class KeyedDataPipe : IDataPipeReader, IDataPipeWriter
    {
        private readonly Dictionary<string, KeyValuePair<Type, object>> _values =
            new Dictionary<string, KeyValuePair<Type, object>>(StringComparer.Ordinal);

        public void Write(string key, SessionId value) => Put(key, typeof(SessionId), value);
        public void Write(string key, int value) => Put(key, typeof(int), value);
        public void Write(string key, string value) => Put(key, typeof(string), value);
        public void Write(string key, bool value) => Put(key, typeof(bool), value);
        public void WriteObject(string key, object value) => Put(key, typeof(object), value);

        public SessionId ReadSessionId(string key) => (SessionId)Take(key, typeof(SessionId));
        public object ReadObject(string key) => Take(key, typeof(object));
        public int ReadInt32(string key) => (int)Take(key, typeof(int));
        public string ReadString(string key) => (string)Take(key, typeof(string));
        public bool ReadBoolean(string key) => (bool)Take(key, typeof(bool));

        private void Put(string key, Type type, object value)
        {
            _values[key] = new KeyValuePair<Type, object>(type, value);
        }

        private object Take(string key, Type type)
        {
            if (!_values.TryGetValue(key, out var entry))
                throw new KeyNotFoundException($"Nothing was written under the key '{key}'.");
            if (entry.Key != type)
                throw new InvalidCastException($"The key '{key}' holds a {entry.Key.Name}, not a {type.Name}.");
            return entry.Value;
        }
    }
}
