/*
 * Edits an event file held by EventFileProcessor. The remove and update methods change only the
 * in-memory forms, and SaveChanges rebuilds the file from the source stream. It walks the stream
 * form by form: the EVTC form is replaced with the edited object's raw data, AUDE (or UAUD) and VRWE forms
 * whose fields were cleared are dropped, and every other form is copied as read. A running CRC
 * covers every byte emitted so far, and each VKEY form is re-emitted carrying that value, so the
 * edits are reflected in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BradeNix.EventFile.InternalForms;
using BradeNix.EventFile.InternalForms.AUDE;
using BradeNix.EventFile.InternalForms.EVTC;
using BradeNix.EventFile.InternalForms.VKEY;
using BradeNix.EventFile.InternalForms.VRWE;
using BradeNix.Utilities;

namespace BradeNix.EventFile.Editors
{
    internal class EventFileEditor : EventFileProcessor, IEventFileWriter
    {
        public EventFileEditor(Stream stream, FormHeaders formHeaders)
            : base(stream, formHeaders)
        {
        }

        public void RemoveAudio()
        {
            // Only clears the field; the AUDE or UAUD form is left out the next time SaveChanges runs.
            // RemoveRearVideo does the same for VRWE.
            AudeForm = null;
        }

        public void RemoveRearVideo()
        {
            VrweForm = null;
        }

        public Stream SaveChanges()
        {
            var buffer = new List<byte>();
            // Rewinds so the walk always starts at the first form header. Every branch leaves the
            // stream at the next header.
            Stream.Seek(0, SeekOrigin.Begin);
            // Starts at 0 and is fed each chunk in output order, so a VKEY form receives the CRC
            // of everything written before it.
            uint runningCrc = 0;
            while (Stream.Position < Stream.Length)
            {
                var fh = new FormHeader(Stream);
                switch (fh.Name)
                {
                    case "EVTC":
                        if (EvtcForm != null)
                        {
                            // The edited form's raw data takes the place of the original bytes,
                            // which are skipped by seeking past the payload.
                            var bytes = EvtcForm.GetRawData();
                            buffer.AddRange(bytes);
                            runningCrc = (uint) Crc.Crc32(bytes, 0, bytes.Length, (int) runningCrc);
                            Stream.Seek(fh.DataOffset + fh.DataLength, SeekOrigin.Begin);
                            continue;
                        }
                        break;
                    case "UAUD":
                    case "AUDE":
                    {
                        // The position just after the header is restored before falling through,
                        // so the copy below reads this form's payload from there.
                        var savedLocation = Stream.Position;
                        if (AudeForm == null)
                        {
                            Stream.Seek(fh.DataOffset + fh.DataLength, SeekOrigin.Begin);
                            continue;
                        }

                        Stream.Position = savedLocation;
                        break;
                    }
                    case "VRWE":
                    {
                        var savedLocation = Stream.Position;
                        if (VrweForm == null)
                        {
                            Stream.Seek(fh.DataOffset + fh.DataLength, SeekOrigin.Begin);
                            continue;
                        }
                        Stream.Position = savedLocation;
                        break;
                    }
                    case "VKEY":
                        // The VKEY form is read from the stream and written back stamped with the
                        // running CRC. Its own bytes are not added to the CRC.
                        var vkeyFormPostdeleteStyle = new VkeyForm(fh);
                        vkeyFormPostdeleteStyle.Initialize(Stream);
                        vkeyFormPostdeleteStyle.Crc = runningCrc;
                        var bvkeyPostdelete = vkeyFormPostdeleteStyle.GetRawData();
                        buffer.AddRange(bvkeyPostdelete);
                        continue; //vkey form does not have a payload
                    default:
                        break;
                }

                // Every other form, and any AUDE or VRWE form that is kept, is copied as header
                // bytes followed by payload, and both are added to the CRC.
                var payload = new byte[fh.DataLength];
                Stream.Read(payload, 0, payload.Length);
                var b = fh.GetRawData().Concat(payload).ToArray();
                buffer.AddRange(b);
                runningCrc = (uint) Crc.Crc32(b, 0, b.Length, (int) runningCrc);
            }
            // Returns a new stream at position 0. The source stream is left at its end.
            return new MemoryStream(buffer.ToArray());
        }

        /// <summary>
        /// Changes only the parsed EVTC form; the new value reaches the output when SaveChanges
        /// writes EvtcForm's raw data. Throws if the file had no EVTC form, and UpdateSiteId
        /// follows the same pattern.
        /// </summary>
        public void UpdateEventRecorderSerialNumber(string serialNumber)
        {
            if (EvtcForm != null)
            {
                EvtcForm.SerialNumber = serialNumber;
            }
            else
            {
                throw new Exception("EVTC Form not found.");
            }
        }

        public void UpdateSiteId(string siteId)
        {
            if (EvtcForm != null)
            {
                EvtcForm.SiteId = siteId;
            }
            else
            {
                throw new Exception("EVTC Form not found.");
            }
        }
    }
}
