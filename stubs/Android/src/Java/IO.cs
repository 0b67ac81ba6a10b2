// Stand-in for the Android host: java.io. Object streams carry the values RSACryptor writes
// (big integers) in a format of their own, read back by the same stand-in.
using System.IO;

namespace Java.IO
{
    public class File : Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string AbsolutePath
        {
            get { return System.IO.Path.GetFullPath(Path); }
        }

        public bool SetReadable(bool readable, bool ownerOnly)
        {
            return System.IO.File.Exists(Path);
        }

        public override string ToString()
        {
            return Path;
        }
    }

    public class IOException : Lang.Throwable
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }

    public class BufferedOutputStream : Lang.Object
    {
        private readonly Stream stream;

        public BufferedOutputStream(Stream stream)
        {
            this.stream = stream;
        }

        public void Write(byte[] buffer)
        {
            stream.Write(buffer, 0, buffer.Length);
        }

        public void Flush()
        {
            stream.Flush();
        }

        public void Close()
        {
            stream.Close();
        }
    }

    public class ObjectOutputStream : Lang.Object
    {
        private readonly BinaryWriter writer;

        public ObjectOutputStream(Stream stream)
        {
            writer = new BinaryWriter(stream);
        }

        public void WriteObject(Lang.Object obj)
        {
            byte[] value = ((Math.BigInteger)obj).ToByteArray();
            writer.Write(value.Length);
            writer.Write(value);
        }

        public void Close()
        {
            writer.Flush();
        }
    }

    public class ObjectInputStream : Lang.Object
    {
        private readonly BinaryReader reader;

        public ObjectInputStream(Stream stream)
        {
            reader = new BinaryReader(stream);
        }

        public Lang.Object ReadObject()
        {
            return new Math.BigInteger(reader.ReadBytes(reader.ReadInt32()));
        }
    }
}

namespace Java.Math
{
    /// <summary>
    /// A big integer whose byte form is big-endian two's complement, as in Java.
    /// </summary>
    public class BigInteger : Lang.Object
    {
        public BigInteger(byte[] value)
        {
            Value = new System.Numerics.BigInteger(value, false, true);
        }

        internal BigInteger(System.Numerics.BigInteger value)
        {
            Value = value;
        }

        internal System.Numerics.BigInteger Value { get; }

        public byte[] ToByteArray()
        {
            return Value.ToByteArray(false, true);
        }
    }
}
