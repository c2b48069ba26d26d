/*
 * Reads content from a stream that a subclass supplies, either copying it into another stream,
 * buffering it as a byte array or decoding it as UTF-8 text. Text reads go through the byte read,
 * and both copy paths open the source once per call and dispose it when the copy ends. A header
 * dictionary maps each name to a list of values, and its lookups return empty results for absent
 * names. A small token type wraps a string and compares by that text.
 */
#region using directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

#endregion

namespace AdReporting
{
    internal abstract class ContentReader
    {
        protected ContentReader()
        {
        }

        protected internal ContentReader(nuint dummy)
        {
        }

        /// <summary>
        /// Each public read calls this once and disposes what it returns, so every call should
        /// yield a fresh stream.
        /// </summary>
        protected abstract Task<Stream> OpenStreamAsync();

        /// <summary>
        /// 16 &lt;&lt; 10 is 16384 bytes, the chunk size for every copy below.
        /// </summary>
        protected const int BufferSize = 16 << 10;

        public async Task CopyToAsync(Stream destination)
        {
            var stream = await OpenStreamAsync();
            try
            {
                await stream.CopyToAsync(destination, BufferSize);
            }
            finally
            {
                // The source is disposed even when the copy throws; the destination stays open for
                // the caller.
                if (stream != null) stream.Dispose();
            }
        }

        public async Task<byte[]> ReadBytesAsync()
        {
            using var memoryStream = new MemoryStream();
            var stream = await OpenStreamAsync();
            try
            {
                await stream.CopyToAsync(memoryStream, BufferSize);
            }
            finally
            {
                if (stream != null) stream.Dispose();
            }

            // ToArray copies the buffered bytes out before the using disposes the memory stream.
            return memoryStream.ToArray();
        }

        public async Task<string> ReadTextAsync()
        {
            var bytes = await ReadBytesAsync();
            // For example, bytes 0x68 0x69 decode to "hi".
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }
    }

    internal class HttpHeaderCollection : Dictionary<string, IList<string>>
    {
        internal const string UserAgent = "User-Agent";
        internal const string Host = "Host";
        internal const string Accept = "Accept";
        internal const string AcceptLanguage = "Accept-Language";
        internal const string KeepAlive = "Keep-Alive";
        internal const string Connection = "Connection";
        internal const string ContentLength = "Content-Length";
        internal const string ContentType = "Content-Type";
        internal const string Location = "Location";

        public HttpHeaderCollection()
        {
        }

        protected internal HttpHeaderCollection(nuint dummy)
        {
        }

        /// <summary>
        /// Reading a missing name returns a new empty list that is not stored, so adding to it does
        /// not change the collection.
        /// </summary>
        public new IList<string> this[string name]
        {
            get
            {
                TryGetValue(name, out var value);
                if (value == null) return new List<string>();
                return value;
            }
            set => base[name] = value;
        }

        public string GetFirstValue(string name)
        {
            TryGetValue(name, out var value);

            // A missing name and an empty list both give "".
            if (value == null || value.Count == 0)
                return "";

            return value.First();
        }

        public void Set(string name, string value)
        {
            // Replaces any existing values for the name with a one-item list.
            this[name] = new List<string> {value};
        }
    }

    internal class StringToken : IEquatable<StringToken>
    {
        public static readonly StringToken Primary = new StringToken(ResourceStrings.ReadString(2574));
        public static readonly StringToken Secondary = new StringToken(ResourceStrings.ReadString(2581));

        private readonly string _value;

        public StringToken(string value)
        {
            _value = value;
        }

        public bool Equals(StringToken other)
        {
            // Two distinct tokens with the same text are equal, and a null argument gives false.
            return other != null && string.Equals(other._value, _value);
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
