// Stand-in for the Android host: java.util, and java.util.zip over System.IO.Compression.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace Java.Util
{
    public interface IEnumeration
    {
        bool HasMoreElements { get; }

        Lang.Object NextElement();
    }

    public class Locale : Lang.Object
    {
        private readonly string name;

        private Locale(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// The machine's culture, such as en_US; en_US when it has none.
        /// </summary>
        public static Locale Default
        {
            get
            {
                string culture = CultureInfo.CurrentUICulture.Name;
                return new Locale(string.IsNullOrEmpty(culture) ? "en_US" : culture.Replace('-', '_'));
            }
        }

        public override string ToString()
        {
            return name;
        }
    }

    internal sealed class ListEnumeration : IEnumeration
    {
        private readonly Queue<Lang.Object> items;

        internal ListEnumeration(IEnumerable<Lang.Object> items)
        {
            this.items = new Queue<Lang.Object>(items);
        }

        public bool HasMoreElements
        {
            get { return items.Count > 0; }
        }

        /// <summary>
        /// On an empty enumeration, Queue.Dequeue throws InvalidOperationException here, while Java
        /// throws NoSuchElementException.
        /// </summary>
        public Lang.Object NextElement()
        {
            return items.Dequeue();
        }
    }
}

namespace Java.Util.Zip
{
    public class ZipEntry : Lang.Object
    {
        public ZipEntry(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Milliseconds since 1970, UTC; -1 while not set.
        /// </summary>
        public long Time { get; set; } = -1;
    }

    public class ZipOutputStream : Lang.Object
    {
        private readonly ZipArchive archive;
        private Stream entryStream;

        public ZipOutputStream(Stream stream)
        {
            archive = new ZipArchive(stream, ZipArchiveMode.Create);
        }

        public void PutNextEntry(ZipEntry entry)
        {
            entryStream?.Dispose();
            // A repeated entry name adds a second entry here, while Java's ZipOutputStream throws
            // ZipException for a duplicate entry.
            ZipArchiveEntry zipEntry = archive.CreateEntry(entry.Name);
            if (entry.Time >= 0)
            {
                zipEntry.LastWriteTime = DateTimeOffset.FromUnixTimeMilliseconds(entry.Time);
            }
            entryStream = zipEntry.Open();
        }

        /// <summary>
        /// Before any PutNextEntry, this throws NullReferenceException here, while Java throws
        /// ZipException.
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
        {
            entryStream.Write(buffer, offset, count);
        }

        public void Flush()
        {
            entryStream?.Flush();
        }

        public void Close()
        {
            entryStream?.Dispose();
            entryStream = null;
            archive.Dispose();
        }
    }
}
