/*
 * Edits event files that carry a STRT form instead of EVTC. The constructor reads the first STRT
 * form from the stream, and edits change only that object. SaveChanges walks the stream form by
 * form: it writes the STRT form's current raw data in place of the original, re-emits VKEY forms
 * stamped with the running CRC and copies every other form unchanged. Site IDs cannot be changed
 * here, and the result is a byte array rather than a stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BradeNix.EventFile.InternalForms;
using BradeNix.EventFile.InternalForms.STRT;
using BradeNix.EventFile.InternalForms.VKEY;
using BradeNix.Utilities;

namespace BradeNix.EventFile.Editors
{
    /// <summary>
    ///     EventFileEditorCommands for &lt; DCE_301
    /// </summary>
    public class LegacyEventFileEditor : EventFileEditorFactory
    {
        private readonly StrtForm _strtForm;

        /// <summary>
        ///     Instantiates the object for editing a legacy event file.  This will create all the required forms and read in the
        ///     data from the stream.
        /// </summary>
        /// <param name="stream">the event file stream</param>
        /// <param name="formHeaders">a collection of the Form headers.</param>
        public LegacyEventFileEditor(Stream stream, FormHeaders formHeaders)
            : base(stream, formHeaders)
        {
            // Only the first STRT header is parsed, but during SaveChanges every STRT form met is
            // replaced by this one's data.
            _strtForm = new StrtForm(formHeaders["STRT"].First());
            _strtForm.Initialize(stream);
        }

        private StrtForm StrtForm
        {
            get { return _strtForm; }
        }

        public byte[] SaveChanges()
        {
            var buffer = new List<byte>();
            Stream.Seek(0, SeekOrigin.Begin);
            // Starts at 0 and is extended with each chunk in output order, so each VKEY form gets
            // the CRC of all bytes emitted before it.
            uint runningCrc = 0;
            while (Stream.Position < Stream.Length)
            {
                var fh = new FormHeader(Stream);
                byte[] bytes;
                switch (fh.Name)
                {
                    case "STRT":
                        if (_strtForm != null)
                        {
                            bytes = _strtForm.GetRawData();
                            buffer.AddRange(bytes);
                            runningCrc = (uint) Crc.Crc32(bytes, 0, bytes.Length, (int) runningCrc);
                            // Skips the original STRT payload, since its edited replacement has
                            // already been written.
                            Stream.Seek(fh.DataOffset + fh.DataLength, SeekOrigin.Begin);
                            continue;
                        }
                        break;
                    case "VKEY":
                        var vkeyFormPostdeleteStyle = new VkeyForm(fh);
                        vkeyFormPostdeleteStyle.Initialize(Stream);
                        // The VKEY bytes themselves never feed the CRC.
                        vkeyFormPostdeleteStyle.Crc = runningCrc;
                        bytes = vkeyFormPostdeleteStyle.GetRawData();
                        buffer.AddRange(bytes);
                        continue; //vkey form does not have a payload
                }

                // Every other form is copied as header bytes followed by payload, and the combined
                // bytes are added to the CRC.
                bytes = new byte[fh.DataLength];
                Stream.Read(bytes, 0, bytes.Length);
                bytes = fh.GetRawData().Concat(bytes).ToArray();
                buffer.AddRange(bytes);
                runningCrc = (uint) Crc.Crc32(bytes, 0, bytes.Length, (int) runningCrc);
            }
            return buffer.ToArray();
        }

        /// <summary>
        /// Changes the in-memory STRT form only; SaveChanges must run to produce bytes with the new
        /// serial number.
        /// </summary>
        public void UpdateEventRecorderSerialNumber(string serialNumber)
        {
            if (StrtForm != null)
            {
                _strtForm.EventRecorderSerialNumber = serialNumber;
            }
            else
            {
                throw new System.Exception("STRT Form not found.");
            }
        }

        public void UpdateSiteId(string siteId)
        {
            // Always throws, so callers must not offer site-ID changes for these files.
            throw new System.NotSupportedException("This DCE version does not support SiteIds.");
        }
    }
}
