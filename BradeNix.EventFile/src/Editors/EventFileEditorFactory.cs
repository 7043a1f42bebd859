/*
 * The base of the legacy event file editor: it holds the stream of the event file being edited,
 * which the editor walks form by form when it saves its changes.
 */
using System.IO;
using BradeNix.EventFile.InternalForms;

namespace BradeNix.EventFile.Editors
{
    public class EventFileEditorFactory
    {
        protected Stream Stream;

        public EventFileEditorFactory(Stream stream, FormHeaders formHeaders)
        {
            Stream = stream;
        }
    }
}
