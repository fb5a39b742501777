using Fennotra.Native.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace Fennotra.Native.Common.Services
{
    /// <summary>
    /// File work through System.IO. The platform's calls are virtual, for each platform to
    /// override; here they act as a desktop process would.
    /// </summary>
    public class HostingService : IHostingService
    {
        public bool FileExists(string path) => File.Exists(path);
        public bool DirectoryExists(string path) => Directory.Exists(path);
        public void CreateDirectory(string path) => Directory.CreateDirectory(path);
        public void DeleteDirectory(string path) => Directory.Delete(path, true);
        /// <summary>
        /// Returns the new file open for writing; the caller closes it.
        /// </summary>
        public Stream CreateFile(string path) => File.Create(path);
        public void MoveFile(string source, string target) => File.Move(source, target);
        public void DeleteFile(string path) => File.Delete(path);
        public IEnumerable<string> ReadDirectory(string path) => Directory.GetFiles(path);
        public string PathCombine(params string[] paths) => Path.Combine(paths);
        public string GetFileNameWithoutExtension(string path) => Path.GetFileNameWithoutExtension(path);
        /// <summary>
        /// The extension without its dot, as GetMimeType expects.
        /// </summary>
        public string GetFileExtension(string path) => Path.GetExtension(path).TrimStart('.');
        public string GetTempPath() => Path.GetTempPath();
        public string GUID() => Guid.NewGuid().ToString();
        public Task PutTaskDelay(int milliseconds) => Task.Delay(milliseconds);

        public virtual string GetAppName() => AppDomain.CurrentDomain.FriendlyName;
        public virtual string GetInstallationFolder() => AppContext.BaseDirectory;
        /// <summary>
        /// No table here: null, as for an unknown extension.
        /// </summary>
        public virtual string GetMimeType(string extension) => null;
        public virtual void StartProcess(string filePath) => Process.Start(new ProcessStartInfo(filePath) { UseShellExecute = true });
        public virtual void RequestReadWritePermission() { }
        public virtual bool IsValidWorkFlow(string token) => true;
        public virtual void CloseApplication() => Environment.Exit(0);
    }
}
