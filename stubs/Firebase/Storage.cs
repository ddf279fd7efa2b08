// Stand-in for Firebase Storage (Firebase.Storage): the bucket is the folder "storage" under
// Application.persistentDataPath. Uploads are written there, and a stored file's download URL is
// its file:// URL; tasks complete later, at the next frame, as the SDK's do.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Storage
{
    /// <summary>
    /// A reference's path has its empty segments dropped, so "a//b/" becomes a/b, and maps straight
    /// to one file in that folder; StorageMetadata keeps only the path, the name and the size,
    /// unlike the SDK's, which also carries content type and other fields.
    /// </summary>
    public class FirebaseStorage
    {
        public const string FolderName = "storage";

        static FirebaseStorage _default;

        public static FirebaseStorage DefaultInstance
        {
            get { return _default ?? (_default = new FirebaseStorage()); }
        }

        public StorageReference RootReference
        {
            get { return new StorageReference(""); }
        }

        public StorageReference GetReference(string path)
        {
            return RootReference.Child(path);
        }
    }

    public class StorageReference
    {
        readonly string _path;

        internal StorageReference(string path)
        {
            _path = path;
        }

        public StorageReference Child(string pathString)
        {
            string[] parts = (_path + "/" + pathString).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Any(p => p == "." || p == ".."))
                throw new ArgumentException("Invalid storage path: " + pathString);
            return new StorageReference(string.Join("/", parts));
        }

        string LocalFile()
        {
            return Path.Combine(Application.persistentDataPath, FirebaseStorage.FolderName, _path);
        }

        public Task<Uri> GetDownloadUrlAsync()
        {
            string file = LocalFile();
            return EngineLoop.Answer(() =>
            {
                if (_path.Length == 0 || !File.Exists(file))
                    throw new StorageException(StorageException.ErrorObjectNotFound, "Object '" + _path + "' does not exist.");
                return new Uri(Path.GetFullPath(file));
            });
        }

        public Task<StorageMetadata> PutBytesAsync(byte[] bytes)
        {
            string file = LocalFile();
            return EngineLoop.Answer(() =>
            {
                if (_path.Length == 0)
                    throw new StorageException(StorageException.ErrorUnknown, "Cannot upload to the root of the bucket.");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, bytes);
                return new StorageMetadata(_path, bytes.LongLength);
            });
        }
    }

    public class StorageMetadata
    {
        internal StorageMetadata(string path, long sizeBytes)
        {
            Path = path;
            SizeBytes = sizeBytes;
        }

        public string Path { get; private set; }

        public string Name
        {
            get { return Path.Substring(Path.LastIndexOf('/') + 1); }
        }

        public long SizeBytes { get; private set; }
    }

    public class StorageException : Exception
    {
        public const int ErrorUnknown = -13000;
        public const int ErrorObjectNotFound = -13010;

        public StorageException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }
}
