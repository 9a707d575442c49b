/*
 * Each method works on one file path in place. backup and restore copy between path and path +
 * ".bak", overwriting the target. checkCompression tests the first two bytes for the gzip
 * signature 1F 8B. compressFMP and decompressFMP load the whole file into memory before rewriting
 * it.
 */
using System.IO;
using System.IO.Compression;

namespace FableExplorer
{
    /// <summary>
    /// Backups of game files beside them (path + ".bak"), and gzip compression of packages in place.
    /// </summary>
    public class BackupFiles
    {
        public void backup(string path)
        {
            File.Copy(path, path + ".bak", true);
        }

        // Throws when there is no backup.
        public void restore(string path)
        {
            File.Copy(path + ".bak", path, true);
        }

        public bool checkCompression(string path)
        {
            using (FileStream file = File.OpenRead(path))
            {
                // && short-circuits, so the second byte is read only when the first matches. A
                // file shorter than two bytes gives false, since ReadByte then returns -1.
                return file.ReadByte() == 0x1F && file.ReadByte() == 0x8B;
            }
        }

        public void compressFMP(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            // The data is read fully before File.Create truncates the file. Disposing the gzip
            // stream flushes it and closes the file.
            using (GZipStream gzip = new GZipStream(File.Create(path), CompressionMode.Compress))
            {
                gzip.Write(data, 0, data.Length);
            }
        }

        public void decompressFMP(string path)
        {
            MemoryStream data = new MemoryStream();
            using (GZipStream gzip = new GZipStream(new MemoryStream(File.ReadAllBytes(path)), CompressionMode.Decompress))
            {
                gzip.CopyTo(data);
            }
            File.WriteAllBytes(path, data.ToArray());
        }
    }
}
