/*
 * Tests of editing an event file: OpenForWrite with EventFileEditor, and LegacyEventFileEditor,
 * each saved file read back with EventFileProcessorFactory.Open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BradeNix.EventFile;
using BradeNix.EventFile.Editors;
using BradeNix.EventFile.EnumTypes;
using BradeNix.EventFile.InternalForms;
using Xunit;
using static VelrelorDCEPlayer.Tests.EventFile.EventFileBuilder;

namespace VelrelorDCEPlayer.Tests.EventFile
{
    /// <summary>
    /// Each test edits a copy of a built event file through the write interfaces, then reads the
    /// saved bytes back with EventFileProcessorFactory.Open, so a VerifyFile result of Ok also
    /// shows that the VKEY checksum was rewritten over the edited bytes.
    /// </summary>
    public class EditorTests
    {
        /// <summary>
        /// Shared input: the standard version-400 event with tiny payloads, a GPS GDAT form after
        /// TELE, and a closing VKEY holding the CRC-32 of all bytes before it.
        /// </summary>
        private static readonly byte[] Original = StandardEvent(new byte[] { 1, 2, 3 }, new byte[] { 4, 5 }, new byte[] { 6, 7 }).Add("GDAT", "GPS0200\nSN\nSITE\n<Trail/>").AddVkey().ToArray();

        /// <summary>
        /// Each form's raw bytes (header and data), in file order.
        /// </summary>
        private static List<KeyValuePair<string, byte[]>> Forms(byte[] file)
        {
            // Walks the flat [name][uint32 length][data] run. DataOffset - 8 is taken as the start
            // of the form's name, and DataLength + 8 as its whole size, so each value holds the
            // form's header bytes as well as its data.
            var stream = new MemoryStream(file);
            var forms = new List<KeyValuePair<string, byte[]>>();
            while (stream.Position < stream.Length)
            {
                var header = new FormHeader(stream);
                forms.Add(new KeyValuePair<string, byte[]>(header.Name, file.Skip((int) header.DataOffset - 8).Take((int) header.DataLength + 8).ToArray()));
                // Moves on using the header's own offset and length, so the loop does not depend
                // on where the FormHeader constructor leaves the stream.
                stream.Position = header.DataOffset + header.DataLength;
            }
            return forms;
        }

        /// <summary>
        /// Returns the bytes of the stream that SaveChanges hands back. The cast means that stream
        /// has to be a MemoryStream.
        /// </summary>
        private static byte[] Saved(Action<IEventFileWriter> edit)
        {
            var writer = EventFileProcessorFactory.OpenForWrite(Original);
            edit(writer);
            return ((MemoryStream) writer.SaveChanges()).ToArray();
        }

        [Fact]
        public void SerialNumberAndSiteIdAreChanged()
        {
            var saved = Saved(w => { w.UpdateEventRecorderSerialNumber("SN-NEW-000042"); w.UpdateSiteId("SITE-9"); });

            var file = EventFileProcessorFactory.Open(saved);
            Assert.Equal("SN-NEW-000042", file.GetSerialNumber());
            Assert.Equal("SITE-9", file.GetSiteId());
            Assert.Equal(FileVerificationStatusType.Ok, file.VerifyFile());
            // Only EVTC, which holds the serial number and site, and VKEY may change. Every other
            // form, including the GDAT form with its own SN and SITE lines, has to come through
            // byte for byte and in the same order.
            var before = Forms(Original).Where(f => f.Key != "EVTC" && f.Key != "VKEY").ToList();
            var after = Forms(saved).Where(f => f.Key != "EVTC" && f.Key != "VKEY").ToList();
            Assert.Equal(before.Select(f => f.Key), after.Select(f => f.Key));
            // Zip pairs the forms by position. The key comparison above has already required equal
            // counts, so no extra form can slip past unchecked.
            Assert.All(before.Zip(after, (b, a) => b.Value.SequenceEqual(a.Value)), Assert.True);
        }

        [Fact]
        public void AudioAndRearVideoAreRemoved()
        {
            var saved = Saved(w => { w.RemoveAudio(); w.RemoveRearVideo(); });

            // Only AUDE and VRWE are dropped. RNDX and ANDX stay, and every form left apart from
            // VKEY must match the original exactly.
            Assert.Equal(Forms(Original).Where(f => f.Key != "AUDE" && f.Key != "VRWE" && f.Key != "VKEY").Select(f => f.Value),
                         Forms(saved).Where(f => f.Key != "VKEY").Select(f => f.Value));
            var file = EventFileProcessorFactory.Open(saved);
            Assert.False(file.HasAudioData());
            Assert.Null(file.ReadForm("VRWE"));
            Assert.Equal(FileVerificationStatusType.Ok, file.VerifyFile());
        }

        [Fact]
        public void UnifiedAudioIsRemoved()
        {
            // A version-400 file whose only audio is a UAUD form with payload version 1, with no
            // EVTE or video forms.
            var writer = EventFileProcessorFactory.OpenForWrite(new EventFileBuilder(400).Add("EVTC", EvtcXml()).Add("UAUD", new byte[] { 1, 0, 2, 0 }, 1).AddVkey().ToArray());
            writer.RemoveAudio();
            var saved = ((MemoryStream) writer.SaveChanges()).ToArray();

            // RemoveAudio must drop UAUD too, which leaves only FVER, EVTC and the recomputed
            // VKEY.
            Assert.Equal(new[] { "FVER", "EVTC", "VKEY" }, Forms(saved).Select(f => f.Key));
            var file = EventFileProcessorFactory.Open(saved);
            Assert.False(file.HasAudioData());
            Assert.Equal(FileVerificationStatusType.Ok, file.VerifyFile());
        }

        [Fact]
        public void LegacySerialNumberIsChanged()
        {
            // The editor is built directly from the stream and its form headers, because
            // OpenForWrite refuses legacy files, as checked below.
            var stream = Legacy("DC2-1").AddRaw("AUD1", new byte[] { 1, 2, 3 }).AddVkey().ToStream();
            var editor = new LegacyEventFileEditor(stream, new FormHeaders(stream));

            // The new serial has 10 characters and the old one has 5, so STRT has to grow. AUD1
            // reading back unchanged and VerifyFile returning Ok show that the later forms and the
            // VKEY were rewritten to match.
            editor.UpdateEventRecorderSerialNumber("DC2-000777");
            var file = EventFileProcessorFactory.Open(editor.SaveChanges());

            Assert.Equal("DC2-000777", file.GetSerialNumber());
            Assert.Equal(new byte[] { 1, 2, 3 }, file.ReadForm("AUD1"));
            Assert.Equal(FileVerificationStatusType.Ok, file.VerifyFile());
            Assert.Throws<NotSupportedException>(() => editor.UpdateSiteId("SITE"));
        }

        [Fact]
        public void EditsNeedTheFormsTheyChange()
        {
            // A version-400 file with EVTE but no EVTC form.
            var noEvtc = EventFileProcessorFactory.OpenForWrite(new EventFileBuilder(400).Add("EVTE", EvteXml(1, Trigger)).ToArray());
            // Assert.Throws matches the exact type, so these edits must throw a plain Exception
            // carrying this message, not a subclass.
            Assert.Equal("EVTC Form not found.", Assert.Throws<Exception>(() => noEvtc.UpdateEventRecorderSerialNumber("SN")).Message);
            Assert.Equal("EVTC Form not found.", Assert.Throws<Exception>(() => noEvtc.UpdateSiteId("SITE")).Message);

            Assert.Throws<NotSupportedException>(() => EventFileProcessorFactory.OpenForWrite(Legacy("DC2-1").ToArray()));
            // Starts with FVER version 300 and has no STRT, so the legacy editor has no serial
            // number to rewrite.
            var noStrt = new EventFileBuilder(300).AddRaw("AUD1", new byte[1]).ToStream();
            // ThrowsAny accepts any exception type, because only the failure itself is checked
            // here.
            Assert.ThrowsAny<Exception>(() => new LegacyEventFileEditor(noStrt, new FormHeaders(noStrt)).UpdateEventRecorderSerialNumber("SN"));
        }
    }
}
