/*
 * Converts parsed event-file forms into in-memory byte streams, one output format per static
 * class. Each extension method builds a payload body (packed binary records for accelerometer,
 * audio and timestamp-index data, or serialized XML for telematics). It then builds a new array
 * with the three bytes 2, 0, 1 in front and wraps it in a MemoryStream. The methods share no state
 * and can be called in any order. Two of them return null instead of a stream when all of their
 * optional inputs are null, so callers must check the result before reading it.
 */
using System;
using System.Linq;
using System.IO;
using BradeNix.EventFile.InternalForms.UAUD;
using BradeNix.EventFile.InternalForms.UAUI;
using BradeNix.EventFile.InternalForms.UACC;
using BradeNix.EventFile.InternalForms.UFVI;
using BradeNix.EventFile.InternalForms.UIVI;
using BradeNix.EventFile.InternalForms.UACL;
using BradeNix.EventFile.InternalForms.UGPS;
using BradeNix.EventFile.InternalForms.UVNT;
using BradeNix.EventFile.InternalForms.TELE;
using System.Xml.Serialization;
using BradeNix.EventFile.ExtensionMethods;
using BradeNix.EventFile.Domain;
using BradeNix.EventFile.EnumTypes;
using BradeNix.EventFile.InternalForms.FNDX;
using BradeNix.EventFile.InternalForms.TFCE;

namespace BradeNix.EventFile.Transforms
{
    internal static class UaccUaclToTfceTransforms
    {
        /// <summary>
        /// Writes a calibration header followed by one fixed-size record per accelerometer sample.
        /// The calibration comes from uaclForm and the samples from uaccForm. Neither form is
        /// null-checked, so both must be non-null.
        /// </summary>
        internal static Stream TransformToTfceStream(this UaccForm uaccForm, UaclForm uaclForm)
        {
            int headerLength = AccelHeader.FormLength;
            // Each sample record is assumed to occupy 16 bytes. The loop below must write exactly
            // this many bytes per sample: timestamp, X, Y and Z, plus the 2 skipped bytes. If it
            // wrote more, Array.Copy would run past the end of fileBuffer and throw.
            int payloadLength = 16;
            // The header area and every sample record share this one buffer. With 3 samples its
            // size is AccelHeader.FormLength + 48 bytes.
            byte[] fileBuffer = new byte[headerLength + (uaccForm.Payloads.Count * payloadLength)];

            // BitConverter produces the 4 bytes of the int in the machine's native byte order.
            byte[] headerSizeBytes = BitConverter.GetBytes(headerLength);
            byte[] calX = BitConverter.GetBytes(uaclForm.Payload.X);
            byte[] calY = BitConverter.GetBytes(uaclForm.Payload.Y);
            byte[] calZ = BitConverter.GetBytes(uaclForm.Payload.Z);
           
            // Bytes 0 to 3 are not written here and stay zero; the header-length bytes are copied
            // starting at offset 4.
            int fileBufferPtr = 4;
            Array.Copy(headerSizeBytes, 0, fileBuffer, fileBufferPtr, headerSizeBytes.Length);
            // The pointer moves on by 2, not by the 4 bytes just copied, so the next write lands
            // at offset 6.
            fileBufferPtr += 2;

            // A single literal marker byte of 2 follows the header-length field.
            fileBuffer[fileBufferPtr] = 2;
            fileBufferPtr++;

            // The X, Y and Z calibration values follow in that order. Each step advances the
            // pointer by a fixed 4 bytes rather than by the length of the copied array.
            Array.Copy(calX, 0, fileBuffer, fileBufferPtr, calX.Length);
            fileBufferPtr += 4;

            Array.Copy(calY, 0, fileBuffer, fileBufferPtr, calY.Length);
            fileBufferPtr += 4;

            Array.Copy(calZ, 0, fileBuffer, fileBufferPtr, calZ.Length);
            fileBufferPtr += 4;

            // The calibration timestamp is written as the byte array from
            // DatetimeToUnixTimevalByteArray. The pointer advances by that array's own length.
            byte[] calPayloadEventTime = uaclForm.Payload.Timestamp.DatetimeToUnixTimevalByteArray();
            Array.Copy(calPayloadEventTime, 0, fileBuffer, fileBufferPtr, calPayloadEventTime.Length);
            fileBufferPtr += calPayloadEventTime.Length;

            // The literal byte 1 closes the header. The calibration fields written above must all
            // fit inside AccelHeader.FormLength.
            fileBuffer[fileBufferPtr] = 1;
            fileBufferPtr++;

            // Samples are written in the order the Payloads collection yields them. Each record
            // holds the timestamp, then X, Y and Z bytes from BitConverter.
            foreach (IUaccPayload payload in uaccForm.Payloads)
            {
                
                byte[] eventTime = payload.Timestamp.DatetimeToUnixTimevalByteArray();
                byte[] sampleX = BitConverter.GetBytes(payload.X);
                byte[] sampleY = BitConverter.GetBytes(payload.Y);
                byte[] sampleZ = BitConverter.GetBytes(payload.Z);

                Array.Copy(eventTime, 0, fileBuffer, fileBufferPtr, eventTime.Length);
                fileBufferPtr += eventTime.Length;

                Array.Copy(sampleX, 0, fileBuffer, fileBufferPtr, sampleX.Length);
                fileBufferPtr += sampleX.Length;

                Array.Copy(sampleY, 0, fileBuffer, fileBufferPtr, sampleY.Length);
                fileBufferPtr += sampleY.Length;

                Array.Copy(sampleZ, 0, fileBuffer, fileBufferPtr, sampleZ.Length);
                fileBufferPtr += sampleZ.Length;

                // Two bytes per record are left unwritten and stay zero, padding the record out to
                // its slot.
                fileBufferPtr += 2;
            }

            // The prefix bytes 2, 0, 1 are built the same way in every transform in this file.
            byte[] dataHeaderArray = new byte[3]; ;
            int dataHeaderArrayPtr = 0;
            dataHeaderArray[dataHeaderArrayPtr] = 2;
            dataHeaderArrayPtr++;
            dataHeaderArray[dataHeaderArrayPtr] = 0;
            dataHeaderArrayPtr++;
            dataHeaderArray[dataHeaderArrayPtr] = 1;

            // A second array is allocated so the prefix can go in front without shifting the data.
            // The body is copied in at offset 3. The final length is 3 + fileBuffer.Length.
            byte[] actualTfceFile = new byte[fileBuffer.Length + dataHeaderArray.Length];
            Array.Copy(dataHeaderArray, 0, actualTfceFile, 0, dataHeaderArray.Length);
            Array.Copy(fileBuffer, 0, actualTfceFile, dataHeaderArray.Length, fileBuffer.Length);

            // The stream wraps the array directly, with its position at 0, ready for the caller to
            // read or copy.
            return new MemoryStream(actualTfceFile);
        }
    }

    internal static class UaudToAudeTransforms
    {
        /// <summary>
        /// Adds the 3-byte prefix to the raw audio bytes and makes no other change. Empty RawData
        /// yields a stream of just the 3 prefix bytes. A null RawData makes the Length access
        /// throw.
        /// </summary>
        internal static Stream TransformUaudToAudeStream(this UaudForm uaudForm)
        {
            byte[] actualUaudData = uaudForm.RawData;
            byte[] dataHeaderArray = new byte[3]; ;
            int dataHeaderArrayPtr = 0;
            dataHeaderArray[dataHeaderArrayPtr] = 2;
            dataHeaderArrayPtr++;
            dataHeaderArray[dataHeaderArrayPtr] = 0;
            dataHeaderArrayPtr++;
            dataHeaderArray[dataHeaderArrayPtr] = 1;

            byte[] actualAudeFile = new byte[actualUaudData.Length + dataHeaderArray.Length];
            Array.Copy(dataHeaderArray, 0, actualAudeFile, 0, dataHeaderArray.Length);
            Array.Copy(actualUaudData, 0, actualAudeFile, dataHeaderArray.Length, actualUaudData.Length);

            return new MemoryStream(actualAudeFile);
        }
    }

    internal static class UauiToAndxTransforms
    {
        /// <summary>
        /// Builds a 16-byte body: a start timestamp taken from the uauiForm payload, followed by an
        /// end timestamp. The body is prefixed with 2, 0, 1, so the stream is 19 bytes long.
        /// </summary>
        internal static Stream TransformUauiToAndxStream(this UauiForm uauiForm, UfviForm ufviForm, UiviForm uiviForm)
        {
            // The end timestamp needs at least one of the two frame forms. With neither present,
            // no stream is produced and null is returned.
            if (ufviForm == null && uiviForm == null)
            {
                return null;
            }

            byte[] andxData = new byte[16];

            byte[] andxTimestampStart = uauiForm.Payload.Timestamp.DatetimeToUnixTimevalByteArray();
            // When both forms are present, uiviForm wins. The end time is the TimeStamp of that
            // form's last payload. Last() throws InvalidOperationException if the chosen form has
            // no payloads.
            byte[] andxTimestampEnd = uiviForm != null
                                          ? uiviForm.Payloads.Last().TimeStamp.DatetimeToUnixTimevalByteArray()
                                          : ufviForm.Payloads.Last().TimeStamp.DatetimeToUnixTimevalByteArray();

            Array.Copy(andxTimestampStart, 0, andxData, 0, andxTimestampStart.Length);
            // The end timestamp is placed directly after the start timestamp. Together the two
            // arrays must fit in the 16-byte body, or Array.Copy throws.
            Array.Copy(andxTimestampEnd, 0, andxData, andxTimestampStart.Length, andxTimestampEnd.Length);

            byte[] dataHeaderArray = new byte[3]; ;
            int dataHeaderArrayPtr = 0;
            dataHeaderArray[dataHeaderArrayPtr] = 2;
            dataHeaderArrayPtr++;
            dataHeaderArray[dataHeaderArrayPtr] = 0;
            dataHeaderArrayPtr++;
            dataHeaderArray[dataHeaderArrayPtr] = 1;

            byte[] actualAndxFile = new byte[andxData.Length + dataHeaderArray.Length];
            Array.Copy(dataHeaderArray, 0, actualAndxFile, 0, dataHeaderArray.Length);
            Array.Copy(andxData, 0, actualAndxFile, dataHeaderArray.Length, andxData.Length);           

            return new MemoryStream(actualAndxFile);
        }
    }

    internal static class UfviToFndxTransforms
    {
        /// <summary>
        /// Builds a body from the timestamp of every frame payload, in collection order, then
        /// prefixes it with 2, 0, 1. With zero payloads the result is a 3-byte stream.
        /// </summary>
        internal static Stream TransformUfviToFndxStream(this UfviForm ufviForm)
        {
            // The buffer reserves FndxFormPayloadV2.FormLength bytes per payload. For example, 4
            // payloads give 4 × FormLength bytes.
            byte[] actualFndxData = new byte[FndxFormPayloadV2.FormLength * ufviForm.Payloads.Count];
            int offset = 0;

            foreach (IUfviPayload payload in ufviForm.Payloads)
            {
                byte[] fndxTimestamp = payload.TimeStamp.DatetimeToUnixTimevalByteArray();
                Array.Copy(fndxTimestamp, 0, actualFndxData, offset, fndxTimestamp.Length);
                // The offset advances by the bytes actually written for each timestamp, so the
                // timestamps sit back to back. Any reserved bytes past the last timestamp stay
                // zero.
                offset += fndxTimestamp.Length;
            }

            byte[] dataHeaderArray = new byte[3]; ;
            int dataHeaderArrayPtr = 0;
            dataHeaderArray[dataHeaderArrayPtr] = 2;
            dataHeaderArrayPtr++;
            dataHeaderArray[dataHeaderArrayPtr] = 0;
            dataHeaderArrayPtr++;
            dataHeaderArray[dataHeaderArrayPtr] = 1;

            byte[] actualFndxFile = new byte[actualFndxData.Length + dataHeaderArray.Length];
            Array.Copy(dataHeaderArray, 0, actualFndxFile, 0, dataHeaderArray.Length);
            Array.Copy(actualFndxData, 0, actualFndxFile, dataHeaderArray.Length, actualFndxData.Length);          

            return new MemoryStream(actualFndxFile);
        }
    }

    internal static class UgpsUvntToTeleTransforms
    {
        /// <summary>
        /// Builds a DC_TELEMATICS object from GPS and vehicle-network samples, serializes it to
        /// XML, and prefixes the bytes with 2, 0, 1. Either form may be null and is then treated as
        /// having no samples.
        /// </summary>
        internal static Stream TransformUgpsUvntToTeleStream(this UgpsForm ugpsForm, UvntForm uvntForm)
        {
            // With neither source present there is nothing to serialize, and null is returned
            // instead of a stream.
            if (ugpsForm == null && uvntForm == null)
            {
                return null;
            }

            // A missing form counts as zero payloads. Its array is then created empty rather than
            // left null, so the serializer still has an array to write.
            int ugpsCount = ugpsForm != null ? ugpsForm.Payloads.Count : 0;
            int uvntCount = uvntForm != null ? uvntForm.Payloads.Count : 0;

            DC_TELEMATICS dcTelematics = new DC_TELEMATICS
            {
                Points = new DC_TELEMATICSPoint[ugpsCount],
                VnetDataPoints = new DC_TELEMATICSVnetDataPoint[uvntCount]
            };

            if (ugpsForm != null)
            {
                // Index i is shared between the source list and Points, so the output keeps the
                // input order one-to-one.
                for (int i = 0; i < ugpsForm.Payloads.Count; i++)
                {
                    UdvrGpsEntryType0X02 ugps = ugpsForm.Payloads[i];
                    // Each point records speed as an internal-source value in KPH. Heading,
                    // latitude and longitude are converted to decimal. The entry's own
                    // GetTimestamp and GetGpsTimestamp supply the system and GPS times, and the
                    // GPS average offset is fixed at 0.
                    DC_TELEMATICSPoint dcTelematicsPoint = new DC_TELEMATICSPoint
                                                               {
                                                                   Speed = new DC_TELEMATICSPointSpeed
                                                                               {
                                                                                   Source = (byte) DeviceSourceType.Internal,
                                                                                   Value = Convert.ToDecimal(ugps.speedKph),
                                                                                   Unit = "KPH"
                                                                               },
                                                                   Position =
                                                                       new DC_TELEMATICSPointPosition
                                                                           {
                                                                               Heading = Convert.ToDecimal(ugps.heading),
                                                                               Latitude = Convert.ToDecimal(ugps.latitude),
                                                                               Longitude = Convert.ToDecimal(ugps.longitude)
                                                                           },
                                                                   TimeStamp =
                                                                       new DC_TELEMATICSPointTimeStamp
                                                                           {
                                                                               SystemUTC = ugps.GetTimestamp(),
                                                                               GPSUTC =
                                                                                   new DC_TELEMATICSPointTimeStampGPSUTC
                                                                                       {
                                                                                           Value = ugps.GetGpsTimestamp(),
                                                                                           AverageOffset = 0
                                                                                       }
                                                                           }
                                                               };
                    dcTelematics.Points[i] = dcTelematicsPoint;
                }
            }

            if (uvntForm != null)
            {
                for (int i = 0; i < uvntForm.Payloads.Count; i++)
                {
                    IUvntPayload uvnt = uvntForm.Payloads[i];
                    // Every vehicle-network point gets its system timestamp. The switch below
                    // fills at most one measurement field, chosen by the payload's Code.
                    DC_TELEMATICSVnetDataPoint dcTelematicsVnet = new DC_TELEMATICSVnetDataPoint
                                                                      {
                                                                          TimeStamp =
                                                                              new DC_TELEMATICSVnetDataPointTimeStamp
                                                                                  {
                                                                                      SystemUTC = uvnt.Timestamp
                                                                                  }
                                                                      };
                    // Code is compared with the VnetDataSourceDataType values cast to int. A code
                    // matching none of the four cases leaves the point with only its timestamp,
                    // and the point is still stored.
                    switch (uvnt.Code)
                    {
                        case (int) VnetDataSourceDataType.VnetBrakingPosition:
                            dcTelematicsVnet.BrakePositionPct = new DC_TELEMATICSVnetDataPointBrakePositionPct
                                                                    {
                                                                        Value = Convert.ToDecimal(uvnt.Data)
                                                                    };
                            break;

                        case (int) VnetDataSourceDataType.VnetEngineSpeed:
                            dcTelematicsVnet.EngineSpeed = new DC_TELEMATICSVnetDataPointEngineSpeed
                                                               {
                                                                   Value = Convert.ToDecimal(uvnt.Data)
                                                               };
                            break;

                        case (int) VnetDataSourceDataType.VnetSpeed:
                            dcTelematicsVnet.Speed = new DC_TELEMATICSVnetDataPointSpeed
                                                         {
                                                             Value = Convert.ToDecimal(uvnt.Data)
                                                         };
                            break;

                        case (int) VnetDataSourceDataType.VnetThrottle:
                            dcTelematicsVnet.ThrottlePositionPct = new DC_TELEMATICSVnetDataPointThrottlePositionPct
                                                     {
                                                         Value = Convert.ToDecimal(uvnt.Data)
                                                     };
                            break;
                    }
                    // The point is stored at the same index as its source payload, including
                    // points that only have a timestamp.
                    dcTelematics.VnetDataPoints[i] = dcTelematicsVnet;
                }
            }

            // XmlSerializer writes the whole object graph, including empty arrays, using the
            // element names its serialization attributes define.
            XmlSerializer serializer = new XmlSerializer(typeof(DC_TELEMATICS));
            byte[] dataBytes;
            // ToArray copies the written bytes out before the using block disposes the stream.
            // Disposal does not affect the copy, so dataBytes stays valid afterwards.
            using (MemoryStream memStream = new MemoryStream())
            {
                serializer.Serialize(memStream, dcTelematics);
                dataBytes = memStream.ToArray();
            }

            byte[] dataHeaderArray = new byte[3]; ;
            int dataHeaderArrayPtr = 0;
            dataHeaderArray[dataHeaderArrayPtr] = 2;
            dataHeaderArrayPtr++;
            dataHeaderArray[dataHeaderArrayPtr] = 0;
            dataHeaderArrayPtr++;
            dataHeaderArray[dataHeaderArrayPtr] = 1;

            byte[] teleFile = new byte[dataBytes.Length + dataHeaderArray.Length];
            Array.Copy(dataHeaderArray, 0, teleFile, 0, dataHeaderArray.Length);
            Array.Copy(dataBytes, 0, teleFile, dataHeaderArray.Length, dataBytes.Length);

            return new MemoryStream(teleFile);
        }
    }

    internal static class UiviToRndxTransforms
    {
        /// <summary>
        /// Packs the TimeStamp of every payload back to back and prefixes them with 2, 0, 1. This
        /// is the same layout as the frame index above, but built from a UiviForm.
        /// </summary>
        internal static Stream TransformUiviToRndxStream(this UiviForm uiviForm)
        {
            // The size is taken from FndxFormPayloadV2.FormLength per payload, the same record
            // length the frame index uses. With zero payloads the stream holds only the 3 prefix
            // bytes.
            byte[] rndxData = new byte[FndxFormPayloadV2.FormLength * uiviForm.Payloads.Count];
            int offset = 0;

            // Timestamps are written in collection order, and each one starts where the previous
            // one ended.
            foreach (IUiviPayload payload in uiviForm.Payloads)
            {
                byte[] rndxTimestamp = payload.TimeStamp.DatetimeToUnixTimevalByteArray();
                Array.Copy(rndxTimestamp, 0, rndxData, offset, rndxTimestamp.Length);
                offset += rndxTimestamp.Length;
            }

            byte[] dataHeaderArray = new byte[3]; ;
            int dataHeaderArrayPtr = 0;
            dataHeaderArray[dataHeaderArrayPtr] = 2;
            dataHeaderArrayPtr++;
            dataHeaderArray[dataHeaderArrayPtr] = 0;
            dataHeaderArrayPtr++;
            dataHeaderArray[dataHeaderArrayPtr] = 1;

            byte[] rndxFile = new byte[rndxData.Length + dataHeaderArray.Length];
            Array.Copy(dataHeaderArray, 0, rndxFile, 0, dataHeaderArray.Length);
            Array.Copy(rndxData, 0, rndxFile, dataHeaderArray.Length, rndxData.Length);
            
            return new MemoryStream(rndxFile);
        }
    }
}
