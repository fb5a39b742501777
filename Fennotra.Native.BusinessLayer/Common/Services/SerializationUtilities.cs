/*
 * Turns objects into JSON text with Json.NET's default settings and back again, first undoing
 * base64 and gzip when the caller asks for it.
 */
using Fennotra.Native.Common.Interfaces;
using Newtonsoft.Json;
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Fennotra.Native.Common.Services
{
    public class SerializationUtilities : ISerializationUtilities
    {
        public string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// With useDecompression the value is base64 of the gzip of the UTF-8 JSON.
        /// </summary>
        public T Deserialize<T>(string value, bool useDecompression)
        {
            if (useDecompression)
            {
                // Text that is not base64 throws FormatException here, and bytes that are not gzip
                // fail while the stream is read.
                using (var gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(value)), CompressionMode.Decompress))
                using (var reader = new StreamReader(gzip, Encoding.UTF8))
                {
                    value = reader.ReadToEnd();
                }
            }
            return JsonConvert.DeserializeObject<T>(value);
        }
    }
}
