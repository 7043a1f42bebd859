/*
 * Stand-in for MediaToolkit's MediaFile (see Engine.cs): a media file's path and, once
 * Engine.GetMetadata has run, its metadata.
 */
namespace MediaToolkit.Model
{
    public class MediaFile
    {
        public MediaFile(string filename)
        {
            Filename = filename;
        }

        public string Filename { get; private set; }

        public Metadata Metadata { get; internal set; }
    }
}
