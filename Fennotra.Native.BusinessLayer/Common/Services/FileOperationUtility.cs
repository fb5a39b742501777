/*
 * Copies one stream into another in 81920-byte chunks, reporting the running byte total after each
 * write, and disposes both streams at the end.
 */
using Fennotra.Native.Common.Interfaces;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Fennotra.Native.Common.Services
{
    public class FileOperationUtility : IFileOperationUtility
    {
        public async Task ReadWriteStreamAsync(Stream source, Stream target, Action<long> onProgress)
        {
            using (source)
            using (target)
            {
                var buffer = new byte[81920];
                long copied = 0;
                int read;
                while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    await target.WriteAsync(buffer, 0, read);
                    copied += read;
                    // For example, with full reads a 200000-byte source reports 81920, 163840 and
                    // then 200000.
                    onProgress(copied);
                }
            }
        }
    }
}
