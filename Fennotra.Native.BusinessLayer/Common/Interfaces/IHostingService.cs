/*
 * Declares the file, path and platform calls that services make through this interface;
 * HostingService answers them with System.IO. The first group covers files, folders, paths, new
 * GUID strings and delays; from GetAppName on come the calls that each platform can answer in its
 * own way.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Fennotra.Native.Common.Interfaces
{
    /// <summary>
    /// File work and the platform's own calls.
    /// </summary>
    public interface IHostingService
    {
        bool FileExists(string path);
        bool DirectoryExists(string path);
        void CreateDirectory(string path);
        void DeleteDirectory(string path);
        Stream CreateFile(string path);
        void MoveFile(string source, string target);
        void DeleteFile(string path);
        IEnumerable<string> ReadDirectory(string path);
        string PathCombine(params string[] paths);
        string GetFileNameWithoutExtension(string path);
        string GetFileExtension(string path);
        string GetTempPath();
        string GUID();
        Task PutTaskDelay(int milliseconds);

        string GetAppName();
        string GetInstallationFolder();
        /// <summary>
        /// Takes the extension without its dot, as GetFileExtension gives it.
        /// </summary>
        string GetMimeType(string extension);
        void StartProcess(string filePath);
        void RequestReadWritePermission();
        /// <summary>
        /// HostingService accepts every token; MainActivity closes at once when this is false.
        /// </summary>
        bool IsValidWorkFlow(string token);
        void CloseApplication();
    }
}
