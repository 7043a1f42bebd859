/*
 * Writes the whole content of a stream to a file, creating or truncating it. Any failure becomes
 * an HSException, so the method returns true on success and never returns false.
 */
using System;
using System.IO;
using BradeNix.Utilities;

namespace BradeNix.EventFile.ExtensionMethods
{
    public static class EventFileProcessorExtensionMethods
    {
        public static bool SaveEventToDisk(this Stream stream, string fullPath)
        {
            try
            {
                using (var fs = new FileStream(fullPath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // Rewinds first, so the entire stream is written wherever the caller left its
                    // position. This requires a seekable stream.
                    stream.Position = 0;
                    stream.CopyTo(fs);
                    fs.Flush();
                    fs.Close();
                }
                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                // An UnauthorizedAccessException gets the read-only-file message; every other
                // exception gets the general message below.
                throw new HSException(
                    "HindSight can not save the event because a file already exists with this name and is read only.  Please save the event using a different file name.",
                    ex.InnerException);
            }
            catch (Exception ex)
            {
                throw new HSException("HindSight failed to save the event.", ex.InnerException);
            }
        }
    }
}
