/*
 * Opens event files from bytes, a stream or a path, either read-only through Open or editable
 * through OpenForWrite.
 */
using System;
using System.IO;

namespace BradeNix.EventFile
{
    public interface IEventFileProcessorFactoryV2 : IDisposable
    {
        IEventFile Open(byte[] buffer);
        IEventFile Open(Stream stream);
        IEventFile Open(string path);
        IEventFileWriter OpenForWrite(byte[] buffer);
        IEventFileWriter OpenForWrite(Stream stream);
        IEventFileWriter OpenForWrite(string path);
    }
}
