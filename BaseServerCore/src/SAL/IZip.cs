/*
 * Writes a zip archive. CreateZip binds an instance to an output stream; directories and files are
 * then added by name, and file bytes go through Write.
 */
using System;
using System.IO;
using SharedClasses.DependencyResolver;

namespace BaseServer.Core.SAL
{
    public interface IZip : IDependencyService
    {
        IZip CreateZip(Stream outputStream);
        void PutDirectory(string name);
        void Flush();
        void PutNextFile(string name, DateTime updatedAt);
        void Write(byte[] buffer, int index, int length);
        void Close();
    }
}
