/*
 * Connects to the blob container named in the arguments, or to "example" on the development
 * storage emulator, then writes, overwrites, reads, checks, locates and deletes one blob, printing
 * each result.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.WindowsAzure.Storage;

namespace Zalsato.Storage
{
    class Program
    {
        static void Main(string[] args)
        {
            string account = args.Length > 0 ? args[0] : "UseDevelopmentStorage=true";
            string container = args.Length > 1 ? args[1] : "example";
            // The container is created here because constructing ZalsatoStorageBlob does not
            // create a missing container; the tests confirm this.
            CloudStorageAccount.Parse(account).CreateCloudBlobClient().GetContainerReference(container).CreateIfNotExists();
            var store = new ZalsatoStorageBlob(account, container);
            var read = new MemoryStream();
            store.CreateFile("a.txt");
            store.CreateFile("a.txt", new MemoryStream(Encoding.ASCII.GetBytes("Hello")));
            // Writing replaces the earlier contents, so the read below prints "Hi", not "Hello".
            store.WriteStreamToFile("a.txt", new MemoryStream(Encoding.ASCII.GetBytes("Hi")));
            store.ReadFileIntoStream("a.txt", read);
            Console.WriteLine("read: " + Encoding.ASCII.GetString(read.ToArray()));
            Console.WriteLine("exists: " + store.FileExists("a.txt"));
            Console.WriteLine("url: " + store.GetFileUrl("a.txt"));
            store.DeleteFile("a.txt");
            // After the delete the blob is gone, so this prints False where the earlier check
            // printed True.
            Console.WriteLine("exists: " + store.FileExists("a.txt"));
        }
    }
}
