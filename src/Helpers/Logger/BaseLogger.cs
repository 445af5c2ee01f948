/*
 * Appends error records to logFile.txt through the registered IFileIO, creating the file first if
 * it is missing. Each logger keeps the type it was built for and writes that type's name into its
 * records.
 */
using System;
using tellaLor.Interfaces;
using Xamarin.Forms;

namespace tellaLor.Helpers.Logger
{
    public class BaseLogger
    {
        readonly Type source;

        public BaseLogger(Type source)
        {
            this.source = source;
        }

        /// <summary>Adds an error record to logFile.txt, in the form the crash handlers write.</summary>
        public void Error(string action, string message, Exception exception)
        {
            IFileIO file = DependencyService.Get<IFileIO>();
            // Fields are tab-separated and the record ends with a newline. A non-null exception
            // adds its source, its HResult and its stack trace, closed by a line holding "|".
            string record = $"{DateTime.Now:MM/dd/yyyy H:mm:ss}\tE:{action}\t{message}\t{GlobalSettings.UserName}\t{source.Name}\t\n";
            if (exception != null)
            {
                record += $"Source: {exception.Source}\tHResult:{exception.HResult}\n{exception.StackTrace}\n|\n";
            }
            if (!file.FileExists("logFile.txt"))
            {
                file.CreateFile("logFile.txt");
            }
            file.WriteToFile("logFile.txt", record);
        }
    }
}
