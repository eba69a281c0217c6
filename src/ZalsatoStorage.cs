/*
 * Declares a storage contract keyed by file name: existence checks, URLs, deletion, creation, and
 * stream copies in both directions.
 */
using System;
using System.IO;

namespace Zalsato.Storage
{
    interface ZalsatoStorage
    {
        bool FileExists(string file);
        Uri GetFileUrl(string file);
        void DeleteFile(string file);
        void CreateFile(string file);
        void CreateFile(string file, Stream content);
        void WriteStreamToFile(string file, Stream content);
        void ReadFileIntoStream(string file, Stream stream);
    }
}
