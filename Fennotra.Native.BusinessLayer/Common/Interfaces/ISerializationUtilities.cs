namespace Fennotra.Native.Common.Interfaces
{
    /// <summary>
    /// JSON both ways. With useDecompression the text is base64 of the gzip of the UTF-8 JSON.
    /// </summary>
    public interface ISerializationUtilities
    {
        string SerializeObject(object value);
        T Deserialize<T>(string value, bool useDecompression);
    }
}
