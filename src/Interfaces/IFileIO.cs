/*
 * File operations on bare file names; the Android implementation resolves them against its
 * Personal folder.
 */
using System.IO;

namespace tellaLor.Interfaces
{
    public interface IFileIO
    {
        bool FileExists(string fileName);
        void CreateFile(string fileName);
        void WriteToFile(string fileName, string content);
        Stream GetFileStream(string fileName);
    }
}
