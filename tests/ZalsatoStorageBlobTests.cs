/*
 * xUnit tests run ZalsatoStorageBlob against the local development storage emulator in a container
 * named "tests". The constructor creates that container before each test. The static Client
 * reaches the storage account directly, so a test can check containers without going through the
 * class under test. Blob names persist between runs, so each test first creates or overwrites the
 * blobs it asserts on.
 */
using System.IO;
using System.Text;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Xunit;

namespace Zalsato.Storage
{
    public class ZalsatoStorageBlobTests
    {
        private const string Account = "UseDevelopmentStorage=true";
        private static readonly CloudBlobClient Client = CloudStorageAccount.Parse(Account).CreateCloudBlobClient();
        private readonly ZalsatoStorageBlob _store = new ZalsatoStorageBlob(Account, "tests");

        public ZalsatoStorageBlobTests()
        {
            Client.GetContainerReference("tests").CreateIfNotExists();
        }

        /// <summary>
        /// Setting Position lets a test check that uploads start at the stream's current position
        /// rather than at byte zero.
        /// </summary>
        private static Stream Text(string text, int position = 0)
        {
            return new MemoryStream(Encoding.ASCII.GetBytes(text)) { Position = position };
        }

        /// <summary>
        /// Returns the whole blob decoded as ASCII, starting from an empty stream.
        /// </summary>
        private string Read(string file)
        {
            var stream = new MemoryStream();
            _store.ReadFileIntoStream(file, stream);
            return Encoding.ASCII.GetString(stream.ToArray());
        }

        [Fact]
        public void Open()
        {
            Assert.Throws<System.FormatException>(() => new ZalsatoStorageBlob("malformed", "tests"));
            // Opening a container that does not exist succeeds, and the check below shows it is
            // not created.
            new ZalsatoStorageBlob(Account, "none");
            Assert.False(Client.GetContainerReference("none").Exists());
        }

        [Fact]
        public void CreateEmpty()
        {
            _store.CreateFile("empty", Text("old"));
            // Calling CreateFile with no stream truncates an existing blob to zero bytes.
            _store.CreateFile("empty");
            Assert.Equal("", Read("empty"));
        }

        [Fact]
        public void CreateAndWrite()
        {
            _store.CreateFile("content", Text("old"));
            // The stream starts at 1, so only "new" is stored and it replaces "old".
            _store.CreateFile("content", Text("xnew", 1));
            Assert.Equal("new", Read("content"));
            // Writing from position 2 of "xyzw" stores "zw" and replaces the blob rather than
            // appending to it.
            _store.WriteStreamToFile("content", Text("xyzw", 2));
            Assert.Equal("zw", Read("content"));
        }

        [Fact]
        public void ReadAtPosition()
        {
            _store.CreateFile("read", Text("abc"));
            var stream = new MemoryStream();
            // Puts one byte in the stream first, which the assert below reads as "1".
            stream.WriteByte(49);
            _store.ReadFileIntoStream("read", stream);
            // Reading appends after the existing byte and leaves the position at the end: 1 + 3 =
            // 4.
            Assert.Equal(4, stream.Position);
            Assert.Equal("1abc", Encoding.ASCII.GetString(stream.ToArray()));
        }

        [Fact]
        public void Exists()
        {
            _store.CreateFile("exists");
            Assert.True(_store.FileExists("exists"));
            Assert.False(_store.FileExists("missing"));
        }

        [Fact]
        public void Url()
        {
            // The URL is built without creating the blob, and its path is the emulator account,
            // then the container, then the name.
            Assert.Equal("/devstoreaccount1/tests/url", _store.GetFileUrl("url").AbsolutePath);
            Assert.False(_store.FileExists("url"));
        }

        [Fact]
        public void Delete()
        {
            _store.CreateFile("delete");
            _store.DeleteFile("delete");
            // A second delete of the same blob throws instead of doing nothing, with HTTP status
            // 404.
            var error = Assert.Throws<StorageException>(() => _store.DeleteFile("delete"));
            Assert.Equal(404, error.RequestInformation.HttpStatusCode);
        }
    }
}
