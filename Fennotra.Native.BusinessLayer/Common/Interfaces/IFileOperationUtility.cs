using System;
using System.IO;
using System.Threading.Tasks;

namespace Fennotra.Native.Common.Interfaces
{
    public interface IFileOperationUtility
    {
        /// <summary>
        /// Copies source into target, reporting the bytes copied so far, then closes both.
        /// </summary>
        Task ReadWriteStreamAsync(Stream source, Stream target, Action<long> onProgress);
    }
}
