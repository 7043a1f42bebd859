/*
 * Reads the GPS fixes of a UGPS form's data: after the data header, when there is one, a run of
 * 42-byte UdvrGpsEntryType0X02 entries. The player hands in the bytes that ReadForm gives.
 */
using System.Collections.Generic;
using System.IO;

namespace BradeNix.EventFile.InternalForms.UGPS
{
    public static class UgpsHelper
    {
        public static IList<UdvrGpsEntryType0X02> GetUnisynGpsList(byte[] formBytes, bool hasDataHeader)
        {
            var gpsList = new List<UdvrGpsEntryType0X02>();
            using (var stream = new MemoryStream(formBytes))
            using (var br = new BinaryReader(stream))
            {
                if (hasDataHeader)
                {
                    new DataHeader(stream);
                }
                while (stream.Length - stream.Position >= UdvrGpsEntryType0X02.FormLength)
                {
                    gpsList.Add(new UdvrGpsEntryType0X02(br));
                }
            }
            return gpsList;
        }
    }
}
