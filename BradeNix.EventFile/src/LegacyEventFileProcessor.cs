/*
 * Reads a legacy (DC2) event file, whose first form is STRT instead of FVER (file versions below
 * 301, without data headers). The answers come from the forms that have classes: the serial
 * number from STRT, the video frames from the CAM1 (front) and CAM2 (rear) forms, one form a
 * frame (a form too short to carry a picture is not a frame), the audio from AUD1 (8-bit mu-law)
 * and the verification from VKEY; the raw forms, GFWG's raw g-force data among them, are read over FormHeaders. No legacy form holds the file version, the event, the forces
 * or the telematics: those members answer as for a file without that data (null, empty, false,
 * 0, DateTime.MinValue).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using BradeNix.EventFile.Domain;
using BradeNix.EventFile.EnumTypes;
using BradeNix.EventFile.ExtensionMethods;
using BradeNix.EventFile.InternalForms;
using BradeNix.EventFile.InternalForms.AUD;
using BradeNix.EventFile.InternalForms.CAM;
using BradeNix.EventFile.InternalForms.GDAT;
using BradeNix.EventFile.InternalForms.STRT;
using BradeNix.EventFile.InternalForms.UGPS;
using BradeNix.EventFile.InternalForms.VKEY;
using BradeNix.Utilities;

namespace BradeNix.EventFile
{
    /// <summary>
    /// Answers IEventFile over one stream. Forms are parsed from it only when a member first needs
    /// them, and some results are cached in fields.
    /// </summary>
    internal class LegacyEventFileProcessor : IEventFile
    {
        /// <summary>
        /// Owned by this instance and disposed in Dispose. Every reader seeks it before reading, so
        /// its position after any call is not meaningful.
        /// </summary>
        private readonly Stream _stream;
        private readonly FormHeaders _formHeaders;
        private StrtForm _strtForm;
        private AudForm _audForm;
        /// <summary>
        /// Keyed by camera form name, such as CAM1 or CAM2. A name with no forms is cached as 0
        /// too, so its headers are only checked once.
        /// </summary>
        private readonly Dictionary<string, int> _frameCounts = new Dictionary<string, int>();
        /// <summary>
        /// NotVerified means VerifyFile has not run yet. Any other value is its stored result and
        /// is returned without reading the stream again.
        /// </summary>
        private FileVerificationStatusType _fileVerificationStatusType = FileVerificationStatusType.NotVerified;

        public LegacyEventFileProcessor(Stream stream, FormHeaders formHeaders)
        {
            _stream = stream;
            _formHeaders = formHeaders;
        }

        public void Dispose()
        {
            _stream.Dispose();
        }

        /// <summary>
        /// Built from the first STRT header on first use. When there is no STRT form it stays null,
        /// and each access checks the headers again.
        /// </summary>
        private StrtForm StrtForm
        {
            get
            {
                if (_strtForm == null && _formHeaders.Contains("STRT"))
                {
                    _strtForm = new StrtForm(_formHeaders["STRT"].First());
                    _strtForm.Initialize(_stream);
                }
                return _strtForm;
            }
        }

        /// <summary>
        /// Legacy AUD forms are read without a data header, so the audio format is set here to
        /// 8-bit mu-law before Initialize decodes the samples.
        /// </summary>
        private AudForm AudForm
        {
            get
            {
                if (_audForm == null && _formHeaders.Contains(FormNames.AUD))
                {
                    _audForm = new AudForm(_formHeaders[FormNames.AUD].First(), false) { AudioFormat = (byte) AudioType.MuLaw8 };
                    _audForm.Initialize(_stream);
                }
                return _audForm;
            }
        }

        #region Serial number, video and audio

        public string GetSerialNumber()
        {
            return StrtForm == null ? null : StrtForm.EventRecorderSerialNumber;
        }

        public int GetFileVersion()
        {
            // Always 0, so a caller that enforces a minimum version rejects legacy files.
            // PrepareAV's constructor is one that throws.
            return 0;
        }

        public FileType GetFileType()
        {
            return FileType.EventFile;
        }

        public FileInitializationStatusType GetFileInitializationStatus()
        {
            // Only the presence of STRT decides this. Missing video or audio forms still give
            // NoError.
            return StrtForm == null ? FileInitializationStatusType.MissingData : FileInitializationStatusType.NoError;
        }

        public bool IsFrontVideoEnabled()
        {
            return CountFrames(FormNames.CAM1) > 0;
        }

        public bool IsRearVideoEnabled()
        {
            return CountFrames(FormNames.CAM2) > 0;
        }

        /// <summary>
        /// Builds and initializes a CamForm for every header of that name, counting those whose
        /// IsNoneVideo is false. Because each one reads from the stream, the count is cached per
        /// name and later calls cost a dictionary lookup.
        /// </summary>
        private int CountFrames(string camName)
        {
            int count;
            if (!_frameCounts.TryGetValue(camName, out count))
            {
                count = !_formHeaders.Contains(camName) ? 0 : _formHeaders[camName].Count(header =>
                {
                    var camForm = new CamForm(header, camName, false);
                    camForm.Initialize(_stream);
                    return !camForm.IsNoneVideo;
                });
                _frameCounts[camName] = count;
            }
            return count;
        }

        /// <summary>
        /// Four cases: both counts above zero give BothActive, front only gives FrontActive, rear
        /// only gives RearActive, and neither gives Invalid.
        /// </summary>
        public CameraConfigType GetCameraConfigType()
        {
            if (IsFrontVideoEnabled())
            {
                return IsRearVideoEnabled() ? CameraConfigType.BothActive : CameraConfigType.FrontActive;
            }
            return IsRearVideoEnabled() ? CameraConfigType.RearActive : CameraConfigType.Invalid;
        }

        /// <summary>
        /// Always one more than GetNumberOfFrames2. For example, 30 front frames give 31, and a
        /// file with no frames gives 1.
        /// </summary>
        public int GetNumberOfFrames()
        {
            return GetNumberOfFrames2() + 1;
        }

        public int GetNumberOfFrames2()
        {
            // The front count wins whenever it is above zero, even if the rear has more frames.
            // Otherwise the rear count is used, which may be 0.
            return IsFrontVideoEnabled() ? CountFrames(FormNames.CAM1) : CountFrames(FormNames.CAM2);
        }

        /// <summary>
        /// Only checks that an AUD header exists. It does not check that the form decodes to any
        /// samples.
        /// </summary>
        public bool HasAudioData()
        {
            return _formHeaders.Contains(FormNames.AUD);
        }

        public bool IsAudioEnabled()
        {
            return HasAudioData();
        }

        public short[] GetAudioData()
        {
            return AudForm == null ? null : AudForm.AudioData;
        }

        /// <summary>
        /// frameNumber counts from 0 and the samples are split evenly. With 8000 samples and 20
        /// frames each frame gets 400, so frame 2 gets samples 800 to 1199. Integer division drops
        /// any remainder at the end, and a frame past the last one gives an empty array.
        /// </summary>
        public short[] GetAudioData(int frameNumber)
        {
            var samples = GetAudioData();
            // Also guards the division below, since a file with no frames would otherwise divide
            // by zero.
            if (samples == null || GetNumberOfFrames2() == 0)
            {
                return null;
            }
            var samplesPerFrame = samples.Length / GetNumberOfFrames2();
            return samples.Skip(frameNumber * samplesPerFrame).Take(samplesPerFrame).ToArray();
        }

        public byte[] GetRawAudioData()
        {
            return AudForm == null ? null : AudForm.RawData;
        }

        public int GetAudioRate()
        {
            // No legacy form records a sample rate, so 0 is returned.
            return 0;
        }

        #endregion

        #region Raw forms and verification

        public byte[] ReadForm(string name)
        {
            return ReadFormContents(name);
        }

        /// <summary>
        /// Joins the payloads of every form with that name, in the order FormHeaders lists them.
        /// The result is null when the name is absent and empty when all the payloads are empty.
        /// </summary>
        public byte[] ReadFormContents(string formName)
        {
            if (!_formHeaders.Contains(formName))
            {
                return null;
            }

            var bytes = new List<byte>();
            foreach (var formHeader in _formHeaders[formName])
            {
                var buffer = new byte[formHeader.DataLength];
                _stream.Seek(formHeader.DataOffset, SeekOrigin.Begin);
                _stream.Read(buffer, 0, buffer.Length);
                bytes.AddRange(buffer);
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Returns -1 for an absent form and 0 for a present one. PrepareAV treats both as the
        /// older formats, G726 and MPEG-4 Part 2.
        /// </summary>
        public int GetFormPayloadVersion(string formName)
        {
            // Legacy forms have no data header, so every form present is version 0.
            return _formHeaders.Contains(formName) ? 0 : -1;
        }

        public void SaveEventToDisk(string fullName)
        {
            _stream.SaveEventToDisk(fullName);
        }

        /// <summary>
        /// The CRC-32 of the bytes from the start of the file up to CrcBounds is compared with the
        /// CRC stored in the first VKEY form. If the VKEY data starts at offset 5000, the CRC
        /// covers 5000 minus FormHeader.Length bytes.
        /// </summary>
        public FileVerificationStatusType VerifyFile()
        {
            if (_fileVerificationStatusType == FileVerificationStatusType.NotVerified)
            {
                if (_formHeaders.Contains("VKEY"))
                {
                    var vkeyForm = new VkeyForm(_formHeaders["VKEY"].First());
                    vkeyForm.Initialize(_stream);

                    var fileData = new byte[vkeyForm.CrcBounds];
                    _stream.Seek(0, SeekOrigin.Begin);
                    _stream.Read(fileData, 0, fileData.Length);
                    // Crc32 returns an int, and the cast back to uint keeps the same bits, so a
                    // CRC with its top bit set still equals the stored value.
                    _fileVerificationStatusType = (uint) Crc.Crc32(fileData, 0, fileData.Length) == vkeyForm.Crc
                        ? FileVerificationStatusType.Ok : FileVerificationStatusType.Failed;
                }
                else
                {
                    // This result is cached like Ok and Failed, so later calls do not look for
                    // VKEY again.
                    _fileVerificationStatusType = FileVerificationStatusType.MissingVkey;
                }
            }
            return _fileVerificationStatusType;
        }

        #endregion

        #region Data no legacy form holds

        /// <summary>
        /// The members from here to the end return fixed empty answers. The one exception is
        /// GetGForceData, which reads GFWG.
        /// </summary>
        public bool ContainsWarnings() { return false; }
        /// <summary>
        /// A new list is made on each call, so changes a caller makes to it do not show up in later
        /// calls.
        /// </summary>
        public List<ErLog> GetWarningsList() { return new List<ErLog>(); }
        public string GetWarningText() { return null; }
        public bool IsGDatErLogFile() { return false; }
        public DateTime GetEventTime() { return DateTime.MinValue; }
        public DateTime GetUTCEventTime() { return DateTime.MinValue; }
        public EventType GetEventType() { return EventType.None; }
        public string GetEvtCFormXml() { return null; }
        public string GetEvtEFormXml() { return null; }
        public string GetSiteId() { return null; }
        public string GetRFIDSerialNumber() { return null; }
        public int GetRPResultNode() { return 0; }
        public string GetRPVersion() { return null; }
        public string GetTimeZoneTag() { return null; }
        public int GetFirmwareBuild() { return 0; }
        public decimal GetFirmwareVersion() { return 0; }
        public long GetSoftwareFeatures() { return 0; }
        public bool IsAuxiliaryVideoEnabled(AuxiliaryVideoOption auxiliaryVideoOption) { return false; }
        public Size GetFrameSize() { return Size.Empty; }
        public int GetFramePeriod() { return 0; }
        public int GetFirstFrameTime() { return 0; }
        public int GetTriggerFrame() { return 0; }
        public DateTime GetTriggerFrameTimeStamp() { return DateTime.MinValue; }
        public int GetVideoPlaybackLength() { return 0; }
        public int GetVideoTriggerOffset() { return 0; }

        public void GetFirstLastFrameTime(string targetName, out DateTime firstFrameTime, out DateTime lastFrameTime)
        {
            firstFrameTime = DateTime.MinValue;
            lastFrameTime = DateTime.MinValue;
        }

        public Forces GetForces(int frameNumber) { return null; }
        /// <summary>
        /// The raw GFWG payload bytes, joined as ReadFormContents does, or null when there is no
        /// GFWG form. The parsed force series below stay empty whether or not GFWG is present.
        /// </summary>
        public byte[] GetGForceData() { return ReadFormContents(FormNames.GFWG); }
        public double[] GetForwardGForceData(bool includeAllData) { return new double[0]; }
        public double[] GetLateralGForceData(bool includeAllData) { return new double[0]; }
        public double[] GetVerticalGForceData(bool includeAllData) { return new double[0]; }
        public double[] GetFilteredForwardGForceData(int sampleSize) { return new double[0]; }
        public double[] GetFilteredLateralGForceData(int sampleSize) { return new double[0]; }
        public double[] GetTForceData(bool includeAllData) { return new double[0]; }
        public int GetForwardPeak(int sampleSize) { return 0; }
        public int GetLateralPeak(int sampleSize) { return 0; }
        public int GetTForcePeak() { return 0; }
        public decimal GetForwardThreshold() { return 0; }
        public decimal GetLateralThreshold() { return 0; }
        public decimal GetShockThreshold() { return 0; }
        public decimal GetMaxForwardForce() { return 0; }
        public decimal GetMaxLateralForce() { return 0; }
        public int GetGForcePeriod() { return 0; }

        /// <summary>
        /// Returns false for no data, and gives empty arrays rather than null so callers can
        /// iterate over the results without checks.
        /// </summary>
        public bool GetAllGForceData(out DateTime[] sampleTime, out double[] fwdSamples, out double[] latSamples, out double[] zSamples)
        {
            sampleTime = new DateTime[0];
            // All three double outputs get the same zero-length array. It holds nothing to modify,
            // so sharing it has no effect.
            fwdSamples = latSamples = zSamples = new double[0];
            return false;
        }

        /// <summary>
        /// Returns false with zero maxima and Normal types, whatever the frame number.
        /// </summary>
        public bool GetGForceInfo(int frameNumber, out decimal forwardMax, out GForceType forwardType, out decimal lateralMax, out GForceType lateralType)
        {
            forwardMax = lateralMax = 0;
            forwardType = lateralType = GForceType.Normal;
            return false;
        }

        public string GetGpsXml() { return null; }
        public string GetGpsTrailXml() { return null; }
        public bool HasTelematicsData() { return false; }
        public bool HasVnetTelematicsData() { return false; }
        public bool HasTelemetricsTypes(DataSourceDataType dataType) { return false; }
        public bool HasVnetTelemetricsTypes(VnetDataSourceDataType dataType) { return false; }
        /// <summary>
        /// The single-frame overloads return null, while the list overloads below return new empty
        /// lists.
        /// </summary>
        public TelematicPoint GetTelemetrics(DataSourceDataType dataType, int frameNumber, TimeSpan timeError) { return null; }
        public List<TelematicPoint> GetTelemetrics(DataSourceDataType dataType, TimeSpan timeError) { return new List<TelematicPoint>(); }
        public TelematicVnetPoint GetVnetTelemetrics(VnetDataSourceDataType dataType, int frameNumber, TimeSpan timeError) { return null; }
        public List<TelematicVnetPoint> GetVnetTelemetrics(VnetDataSourceDataType dataType, TimeSpan timeError) { return new List<TelematicVnetPoint>(); }
        public IList<UdvrGpsEntryType0X02> GetUGpsPoints() { return new List<UdvrGpsEntryType0X02>(); }
        public SmoothDriving GetSmoothDrivingData() { return null; }
        public bool ContainsCloudPublicKey() { return false; }
        public bool ContainsSdCardKey() { return false; }
        public string ExtractCloudPublicKey() { return null; }
        public string ExtractSdCardKey() { return null; }
        public string ExtractSdCardKeySerialNumber() { return null; }
        public string ExtractSdCardKeySiteName() { return null; }

        #endregion
    }
}
