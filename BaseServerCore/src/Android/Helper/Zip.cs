/*
 * Writes ZIP archives through Java's ZipOutputStream. CreateZip must run first: it wraps the
 * target stream and returns this, and every other member uses that stream. Write adds bytes to the
 * entry most recently opened by PutDirectory or PutNextFile.
 */
using BaseServer.Core.SAL;
using System;
using SharedClasses.DependencyResolver;
using System.IO;
using Java.Util.Zip;

namespace BaseServer.Core.Android.Helper
{
	public class Zip : IZip
	{
		private ZipOutputStream zipOutputStream;

		public Zip ()
		{
		}

		#region IZip implementation
		
		public void Write (byte[] buffer, int index, int length)
		{
			zipOutputStream.Write (buffer, index, length);
		}

		public void Close ()
		{
			zipOutputStream.Close ();
		}

		public void PutDirectory (string name)
		{
			var entry = new ZipEntry (name + "/");
			zipOutputStream.PutNextEntry (entry);
		}

		public void Flush ()
		{
			zipOutputStream.Flush ();
		}

		public void PutNextFile (string name, DateTime updatedAt)
		{
			var entry = new ZipEntry (name);
			// Entry time is milliseconds since the Unix epoch, so 1970-01-01 00:00:01 UTC becomes
			// 1000.
			entry.Time = (long)(updatedAt.ToUniversalTime () - new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
			zipOutputStream.PutNextEntry (entry);
		}

		public IZip CreateZip (Stream outputStream)
		{
			this.zipOutputStream = new ZipOutputStream (outputStream);
			return this;
		}
		#endregion
	}
}
