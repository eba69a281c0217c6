/*
 * Stores files as block blobs in one Azure Blob Storage container, with each file name used as the
 * blob name. The constructor parses the connection string and keeps a container reference. Each
 * method builds a blob reference from the name and then acts on that blob. Nothing here creates
 * the container, so it must already exist.
 */
using System;
using System.IO;

#region filereference
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;
#endregion

namespace Zalsato.Storage
{
    public class ZalsatoStorageBlob : ZalsatoStorage
    {
        private string _storageAccountConnectionString;
        private CloudBlobContainer _container;

        public ZalsatoStorageBlob(string storageAccountConnectionString, string container)
        {
            _storageAccountConnectionString = storageAccountConnectionString;
            // Parse throws on a malformed connection string, so a bad setting fails at
            // construction.
            CloudBlobClient blobClient =
               CloudStorageAccount.Parse(_storageAccountConnectionString).CreateCloudBlobClient();
            _container = blobClient.GetContainerReference(container);
        }

        public void CreateFile(string file)
        {
            CloudBlockBlob output = _container.GetBlockBlobReference(file);

            // Uploading an empty stream creates a zero-length blob and replaces any blob already
            // stored under that name.
            using (var stream = new MemoryStream())
            {
                output.UploadFromStream(stream);
            }
        }

        public void CreateFile(string file, Stream content)
        {
            CloudBlockBlob output = _container.GetBlockBlobReference(file);
            output.UploadFromStream(content);
        }

        public void DeleteFile(string file)
        {
            // Delete throws if the blob does not exist.
            _container.GetBlockBlobReference(file).Delete();
        }

        public bool FileExists(string file)
        {
            return _container.GetBlockBlobReference(file).Exists();
        }

        public Uri GetFileUrl(string file)
        {
            // The URI is built from the container address and the name, without checking that the
            // blob exists.
            return _container.GetBlockBlobReference(file).Uri;
        }

        public void ReadFileIntoStream(string file, Stream stream)
        {
            _container.GetBlockBlobReference(file).DownloadToStream(stream);
        }

        public void WriteStreamToFile(string file, Stream content)
        {
            CloudBlockBlob output = _container.GetBlockBlobReference(file);
            output.UploadFromStream(content);
        }
    }
}
