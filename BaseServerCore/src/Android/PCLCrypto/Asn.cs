/*
 * Writes ASN.1 elements in DER: one identifier byte (class, primitive or constructed, tag), the
 * content length in short or long form, then the content. A constructed element's content is the
 * encoding of its children, one after the other.
 */
using System.Collections.Generic;
using System.IO;

namespace BaseServer.Core.Android.PCLCrypto
{
	internal static class Asn
	{
		internal enum BerClass : byte
		{
			Universal = 0x00
		}

		internal enum BerPC : byte
		{
			Primitive = 0x00,
			Constructed = 0x20
		}

		internal enum BerTag : byte
		{
			Integer = 0x02,
			BitString = 0x03,
			Null = 0x05,
			ObjectIdentifier = 0x06,
			Sequence = 0x10
		}

		internal struct DataElement
		{
			internal DataElement(BerClass berClass, BerPC pc, BerTag tag, byte[] content)
			{
				Class = berClass;
				PC = pc;
				Tag = tag;
				Content = content;
			}

			internal DataElement(BerClass berClass, BerPC pc, BerTag tag, IEnumerable<DataElement> children)
				: this(berClass, pc, tag, Encode(children))
			{
			}

			internal BerClass Class { get; }

			internal BerPC PC { get; }

			internal BerTag Tag { get; }

			internal byte[] Content { get; }

			private static byte[] Encode(IEnumerable<DataElement> children)
			{
				var stream = new MemoryStream();
				foreach (var child in children)
				{
					WriteAsn1Element(stream, child);
				}
				return stream.ToArray();
			}
		}

		internal static void WriteAsn1Element(Stream stream, DataElement element)
		{
			stream.WriteByte((byte)((byte)element.Class | (byte)element.PC | (byte)element.Tag));
			int length = element.Content.Length;
			if (length < 0x80)
			{
				stream.WriteByte((byte)length);
			}
			else
			{
				var lengthBytes = new List<byte>();
				for (int rest = length; rest > 0; rest >>= 8)
				{
					lengthBytes.Insert(0, (byte)rest);
				}
				stream.WriteByte((byte)(0x80 | lengthBytes.Count));
				stream.Write(lengthBytes.ToArray(), 0, lengthBytes.Count);
			}
			stream.Write(element.Content, 0, length);
		}
	}
}
