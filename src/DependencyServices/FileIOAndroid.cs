using System;
using System.IO;
using Android.Content;
using tellaLor.Interfaces;

namespace tellaLor.Droid.DependencyServices
{
    /// <summary>The app's files, such as logFile.txt, in its Personal folder beside the database.</summary>
    public class FileIOAndroid : IFileIO
    {
        static string folder;

        public static void Init(Context context)
        {
            folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        public bool FileExists(string fileName) => File.Exists(Path.Combine(folder, fileName));

        public void CreateFile(string fileName) => File.Create(Path.Combine(folder, fileName)).Dispose();

        /// <summary>Adds the content at the end of the file.</summary>
        public void WriteToFile(string fileName, string content) => File.AppendAllText(Path.Combine(folder, fileName), content);

        /// <summary>The file opened for reading, or null when it is missing.</summary>
        public Stream GetFileStream(string fileName)
        {
            return FileExists(fileName) ? new FileStream(Path.Combine(folder, fileName), FileMode.Open, FileAccess.Read, FileShare.ReadWrite) : null;
        }
    }
}
