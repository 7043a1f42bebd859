using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BradeNix.EventFile.Domain;
using BradeNix.EventFile.EnumTypes;
using BradeNix.EventFile.ExtensionMethods;
using BradeNix.EventFile.InternalForms;
using BradeNix.EventFile.InternalForms.TFCE;
using BradeNix.EventFile.InternalForms.VFWE;
using BradeNix.EventFile.InternalForms.VRWE;
using BradeNix.EventFile.InternalForms.WARN;
using BradeNix.Utilities;
using Payload = BradeNix.EventFile.InternalForms.ANDX;
using PayloadFndx = BradeNix.EventFile.InternalForms.FNDX;
using PayloadRndx = BradeNix.EventFile.InternalForms.RNDX;
using Point = BradeNix.EventFile.Domain.Point;
using System.Drawing;
using BradeNix.EventFile.InternalForms.ANDX;
using BradeNix.EventFile.InternalForms.AUDE;
using BradeNix.EventFile.InternalForms.AuxNDX;
using BradeNix.EventFile.InternalForms.AuxVAE;
using BradeNix.EventFile.InternalForms.EVTC;
using BradeNix.EventFile.InternalForms.EVTE;
using BradeNix.EventFile.InternalForms.FNDX;
using BradeNix.EventFile.InternalForms.FVER;
using BradeNix.EventFile.InternalForms.GDAT;
using BradeNix.EventFile.InternalForms.RNDX;
using BradeNix.EventFile.InternalForms.TELE;
using BradeNix.EventFile.InternalForms.UFVI;
using BradeNix.EventFile.InternalForms.UGPS;
using BradeNix.EventFile.InternalForms.VKEY;

namespace BradeNix.EventFile
{
    internal class EventFileProcessor : IEventFile
    {
        #region Fields

        protected FormHeaders FormHeaders;
        protected Stream Stream;

        protected int _firstFrameTime = int.MinValue;

        private readonly int _fileVersion;
        private readonly FverForm _fverForm;
        protected readonly bool _hasDataHeader;

        private AndxForm _andxForm;
        private AudeForm _audeForm;
        private EvtcForm _evtcForm;
        private EvteForm _evteForm;
        protected FileVerificationStatusType _fileVerificationStatusType;

        private FndxForm _fndxForm;
        private List<GdatForm> _gdatForms;
        private RndxForm _rndxForm;

        private TeleForm _teleForm;
        private TfceForm _tfceForm;
        private VfweForm _vfweForm;
        private VfweForm _auxFormVaf1;
        private VfweForm _auxFormVaf2;
        private VfweForm _auxFormVaf3;
        private VfweForm _auxFormVaf4;
        private VrweForm _vrweForm;

        private AuxVaeForm _va1eForm;
        private AuxVaeForm _va2eForm;
        private AuxVaeForm _va3eForm;
        private AuxVaeForm _va4eForm;
        private List<WarnForm> _warnForms;

        private AuxNdxForm _a1ndxForm;
        private AuxNdxForm _a2ndxForm;
        private AuxNdxForm _a3ndxForm;
        private AuxNdxForm _a4ndxForm;

        private UfviForm _vaiForm1;
        private UfviForm _vaiForm2;
        private UfviForm _vaiForm3;
        private UfviForm _vaiForm4;
        private UfviForm _ufviForm;
        private UgpsForm _uGpsForm;

        protected bool _disposed;

        private bool AudioDeleted = false;
        private bool RearVideoDeleted = false;


        protected List<UfviForm> vai1FormList;
        protected List<UfviForm> vai2FormList;
        protected List<UfviForm> vai3FormList;
        protected List<UfviForm> vai4FormList;
        protected List<UfviForm> ufviFormList;
        protected List<UgpsForm> uGpsFormList;

        #endregion

        #region Constructor

        public EventFileProcessor(Stream stream, FormHeaders formHeaders)
        {
            Stream = stream;
            FormHeaders = formHeaders;
            _fverForm = new FverForm(FormHeaders["FVER"].First());
            _fverForm.Initialize(stream);
            _fileVersion = _fverForm.FileVersion;

            _hasDataHeader = (_fverForm.FileVersion >= 400);
            _fileVerificationStatusType = FileVerificationStatusType.NotVerified;
        }

        #endregion

        #region Dispose

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                Stream.Dispose();
            }

            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        protected AndxForm AndxForm
        {
            get
            {
                if (_andxForm == null && FormHeaders.Contains(FormName.AndxForm))
                {
                    _andxForm = new AndxForm(FormHeaders[FormName.AndxForm].First(),
                                             _fileVersion, _hasDataHeader);
                    _andxForm.Initialize(Stream);
                }

                return _andxForm;
            }
        }

        #region Properties

        /// <summary>
        /// Gets the file version.
        /// </summary>
        /// <value>The file version.</value>
        public int FileVersion
        {
            get { return _fileVersion; }
        }

        protected AudeForm AudeForm
        {
            get
            {
                if (_audeForm == null && !AudioDeleted && FormHeaders.Contains(FormName.AudeForm))
                {
                    _audeForm = new AudeForm(FormHeaders[FormName.AudeForm].First(), _hasDataHeader);
                    _audeForm.Initialize(Stream);
                }

                // If audio was deleted, return null
                if (_audeForm != null & AudioDeleted)
                    _audeForm = null;

                return _audeForm;
            }

            set
            {
                if (value == null)
                    AudioDeleted = true;
                _audeForm = value;
            }
        }

        protected EvtcForm EvtcForm
        {
            get
            {
                if (_evtcForm == null && FormHeaders.Contains(FormName.EvtcForm))
                {
                    _evtcForm = new EvtcForm(FormHeaders[FormName.EvtcForm].First(), _hasDataHeader);
                    _evtcForm.Initialize(Stream);
                }

                return _evtcForm;
            }
        }

        protected EvteForm EvteForm
        {
            get
            {
                if (_evteForm == null && FormHeaders.Contains(FormName.EvteForm))
                {
                    _evteForm = new EvteForm(FormHeaders[FormName.EvteForm].First(), _hasDataHeader);
                    _evteForm.Initialize(Stream);
                }
                return _evteForm;
            }
        }

        protected FndxForm FndxForm
        {
            get
            {
                if (_fndxForm == null && FormHeaders.Contains(FormName.FndxForm))
                {
                    _fndxForm = new FndxForm(FormHeaders[FormName.FndxForm].First(), _fileVersion, _hasDataHeader);
                    _fndxForm.Initialize(Stream);
                }
                return _fndxForm;
            }
        }

        protected List<GdatForm> GdatForms
        {
            get
            {
                if (_gdatForms == null && FormHeaders.Contains(FormName.GdatForm))
                {
                    _gdatForms = new List<GdatForm>();

                    foreach (FormHeader formHeader in FormHeaders[FormName.GdatForm])
                    {
                        var gdatForm = new GdatForm(formHeader, _hasDataHeader);
                        gdatForm.Initialize(Stream);
                        _gdatForms.Add(gdatForm);
                    }
                }
                return _gdatForms;
            }
        }

        protected RndxForm RndxForm
        {
            get
            {
                if (_rndxForm == null && FormHeaders.Contains(FormName.RndxForm))
                {
                    _rndxForm = new RndxForm(FormHeaders[FormName.RndxForm].First(), _fileVersion, _hasDataHeader);
                    _rndxForm.Initialize(Stream);
                }
                return _rndxForm;
            }
        }

        private AuxNdxForm A1ndxForm
        {
            get
            {
                if (_a1ndxForm == null && FormHeaders.Contains(FormName.A1NdxForm))
                {
                    _a1ndxForm = new AuxNdxForm(FormHeaders[FormName.A1NdxForm].First(), FormName.A1NdxForm, _hasDataHeader);
                    _a1ndxForm.Initialize(Stream);
                }
                return _a1ndxForm;
            }
        }

        private AuxNdxForm A2ndxForm
        {
            get
            {
                if (_a2ndxForm == null && FormHeaders.Contains(FormName.A2NdxForm))
                {
                    _a2ndxForm = new AuxNdxForm(FormHeaders[FormName.A2NdxForm].First(), FormName.A2NdxForm, _hasDataHeader);
                    _a2ndxForm.Initialize(Stream);
                }
                return _a2ndxForm;
            }
        }

        private AuxNdxForm A3ndxForm
        {
            get
            {
                if (_a3ndxForm == null && FormHeaders.Contains(FormName.A3NdxForm))
                {
                    _a3ndxForm = new AuxNdxForm(FormHeaders[FormName.A3NdxForm].First(), FormName.A3NdxForm, _hasDataHeader);
                    _a3ndxForm.Initialize(Stream);
                }
                return _a3ndxForm;
            }
        }

        private AuxNdxForm A4ndxForm
        {
            get
            {
                if (_a4ndxForm == null && FormHeaders.Contains(FormName.A4NdxForm))
                {
                    _a4ndxForm = new AuxNdxForm(FormHeaders[FormName.A4NdxForm].First(), FormName.A4NdxForm, _hasDataHeader);
                    _a4ndxForm.Initialize(Stream);
                }
                return _a4ndxForm;
            }
        }

        protected TeleForm TeleForm
        {
            get
            {
                if (_teleForm == null && FormHeaders.Contains(FormName.TeleForm))
                {
                    _teleForm = new TeleForm(FormHeaders[FormName.TeleForm].First(), _hasDataHeader);
                    _teleForm.Initialize(Stream);
                }
                return _teleForm;
            }
        }

        protected TfceForm TfceForm
        {
            get
            {
                if (_tfceForm == null && FormHeaders.Contains(FormName.TfceForm))
                {
                    _tfceForm = new TfceForm(FormHeaders[FormName.TfceForm].First(), _hasDataHeader);
                    _tfceForm.Initialize(Stream);
                }
                return _tfceForm;
            }
        }

        protected VfweForm VafForm1
        {
            get
            {
                if (_auxFormVaf1 == null && FormHeaders.Contains(FormName.VafForm1))
                {
                    _auxFormVaf1 = new VfweForm(FormHeaders[FormName.VafForm1].First(), _hasDataHeader, FormName.VafForm1);
                    _auxFormVaf1.Initialize(Stream);
                }
                return _auxFormVaf1;
            }
        }

        protected VfweForm VafForm2
        {
            get
            {
                if (_auxFormVaf2 == null && FormHeaders.Contains(FormName.VafForm2))
                {
                    _auxFormVaf2 = new VfweForm(FormHeaders[FormName.VafForm2].First(), _hasDataHeader, FormName.VafForm2);
                    _auxFormVaf2.Initialize(Stream);
                }
                return _auxFormVaf2;
            }
        }

        protected VfweForm VafForm3
        {
            get
            {
                if (_auxFormVaf3 == null && FormHeaders.Contains(FormName.VafForm3))
                {
                    _auxFormVaf3 = new VfweForm(FormHeaders[FormName.VafForm3].First(), _hasDataHeader, FormName.VafForm3);
                    _auxFormVaf3.Initialize(Stream);
                }
                return _auxFormVaf3;
            }
        }

        protected VfweForm VafForm4
        {
            get
            {
                if (_auxFormVaf4 == null && FormHeaders.Contains(FormName.VafForm4))
                {
                    _auxFormVaf4 = new VfweForm(FormHeaders[FormName.VafForm4].First(), _hasDataHeader, FormName.VafForm4);
                    _auxFormVaf4.Initialize(Stream);
                }
                return _auxFormVaf4;
            }
        }

        protected VfweForm VfweForm
        {
            get
            {
                if (_vfweForm == null && FormHeaders.Contains(FormName.VfweForm))
                {
                    _vfweForm = new VfweForm(FormHeaders[FormName.VfweForm].First(), _hasDataHeader);
                    _vfweForm.Initialize(Stream);
                }
                return _vfweForm;
            }
        }

        protected VrweForm VrweForm
        {
            get
            {
                if (_vrweForm == null && !RearVideoDeleted && FormHeaders.Contains(FormName.RearVideoForm))
                {
                    _vrweForm = new VrweForm(FormHeaders[FormName.RearVideoForm].First(), _hasDataHeader);
                    _vrweForm.Initialize(Stream);
                }

                // If rear video is deleted, return null
                if (_vrweForm != null && RearVideoDeleted)
                    _vrweForm = null;

                return _vrweForm;
            }

            set
            {
                if (value == null)
                    RearVideoDeleted = true;
                _vrweForm = value;
            }
        }

        protected AuxVaeForm Va1eForm
        {
            get
            {
                if (_va1eForm == null && FormHeaders.Contains(FormName.Va1eForm))
                {
                    _va1eForm = new AuxVaeForm(FormHeaders[FormName.Va1eForm].First(), FormName.Va1eForm, _hasDataHeader);
                    _va1eForm.Initialize(Stream);
                }
                return _va1eForm;
            }
        }

        protected AuxVaeForm Va2eForm
        {
            get
            {
                if (_va2eForm == null && FormHeaders.Contains(FormName.Va2eForm))
                {
                    _va2eForm = new AuxVaeForm(FormHeaders[FormName.Va2eForm].First(), FormName.Va2eForm, _hasDataHeader);
                    _va2eForm.Initialize(Stream);
                }
                return _va2eForm;
            }
        }

        protected AuxVaeForm Va3eForm
        {
            get
            {
                if (_va3eForm == null && FormHeaders.Contains(FormName.Va3eForm))
                {
                    _va3eForm = new AuxVaeForm(FormHeaders[FormName.Va3eForm].First(), FormName.Va3eForm, _hasDataHeader);
                    _va3eForm.Initialize(Stream);
                }
                return _va3eForm;
            }
        }

        protected AuxVaeForm Va4eForm
        {
            get
            {
                if (_va4eForm == null && FormHeaders.Contains(FormName.Va4eForm))
                {
                    _va4eForm = new AuxVaeForm(FormHeaders[FormName.Va4eForm].First(), FormName.Va4eForm, _hasDataHeader);
                    _va4eForm.Initialize(Stream);
                }
                return _va4eForm;
            }
        }

        protected UfviForm VaiFormData1
        {
            get
            {
                if (_vaiForm1 == null && FormHeaders.Contains(FormName.VaiForm1))
                {
                    _vaiForm1 = new UfviForm(FormHeaders[FormName.VaiForm1].First(), FormName.VaiForm1, _hasDataHeader);
                    _vaiForm1.Initialize(Stream);

                    vai1FormList = new List<UfviForm>();
                    if (FormHeaders[FormName.VaiForm1].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders[FormName.VaiForm1].Count; i++)
                        {
                            var vaiForm = new UfviForm(FormHeaders[FormName.VaiForm1][i], FormName.VaiForm1, _hasDataHeader);
                            vaiForm.Initialize(Stream);
                            vai1FormList.Add(vaiForm);
                        }
                    }
                }
                return _vaiForm1;
            }
        }

        protected UfviForm VaiFormData2
        {
            get
            {
                if (_vaiForm2 == null && FormHeaders.Contains(FormName.VaiForm2))
                {
                    _vaiForm2 = new UfviForm(FormHeaders[FormName.VaiForm2].First(), FormName.VaiForm2, _hasDataHeader);
                    _vaiForm2.Initialize(Stream);

                    vai2FormList = new List<UfviForm>();
                    if (FormHeaders[FormName.VaiForm2].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders[FormName.VaiForm2].Count; i++)
                        {
                            var vaiForm = new UfviForm(FormHeaders[FormName.VaiForm2][i], FormName.VaiForm2, _hasDataHeader);
                            vaiForm.Initialize(Stream);
                            vai2FormList.Add(vaiForm);
                        }
                    }
                }
                return _vaiForm2;
            }
        }

        protected UfviForm VaiFormData3
        {
            get
            {
                if (_vaiForm3 == null && FormHeaders.Contains(FormName.VaiForm3))
                {
                    _vaiForm3 = new UfviForm(FormHeaders[FormName.VaiForm3].First(), FormName.VaiForm3, _hasDataHeader);
                    _vaiForm3.Initialize(Stream);

                    vai3FormList = new List<UfviForm>();
                    if (FormHeaders[FormName.VaiForm3].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders[FormName.VaiForm3].Count; i++)
                        {
                            var vaiForm = new UfviForm(FormHeaders[FormName.VaiForm3][i], FormName.VaiForm3, _hasDataHeader);
                            vaiForm.Initialize(Stream);
                            vai3FormList.Add(vaiForm);
                        }
                    }
                }
                return _vaiForm3;
            }
        }

        protected UfviForm VaiFormData4
        {
            get
            {
                if (_vaiForm4 == null && FormHeaders.Contains(FormName.VaiForm4))
                {
                    _vaiForm4 = new UfviForm(FormHeaders[FormName.VaiForm4].First(), FormName.VaiForm4, _hasDataHeader);
                    _vaiForm4.Initialize(Stream);

                    vai4FormList = new List<UfviForm>();
                    if (FormHeaders[FormName.VaiForm4].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders[FormName.VaiForm4].Count; i++)
                        {
                            var vaiForm = new UfviForm(FormHeaders[FormName.VaiForm4][i], FormName.VaiForm4, _hasDataHeader);
                            vaiForm.Initialize(Stream);
                            vai4FormList.Add(vaiForm);
                        }
                    }
                }

                return _vaiForm4;
            }
        }

        protected UfviForm UfviFormData
        {
            get
            {
                if (_ufviForm == null && FormHeaders.Contains(FormName.UfviForm))
                {
                    _ufviForm = new UfviForm(FormHeaders[FormName.UfviForm].First(), FormName.UfviForm, _hasDataHeader);
                    _ufviForm.Initialize(Stream);

                    ufviFormList = new List<UfviForm>();
                    if (FormHeaders[FormName.UfviForm].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders[FormName.UfviForm].Count; i++)
                        {
                            var ufviForm = new UfviForm(FormHeaders[FormName.UfviForm][i], FormName.UfviForm, _hasDataHeader);
                            ufviForm.Initialize(Stream);

                            ufviFormList.Add(ufviForm);
                        }
                    }
                }
                return _ufviForm;
            }
        }

        protected UgpsForm UgpsFormData
        {
            get
            {
                if (_uGpsForm == null)
                {
                    _uGpsForm = new UgpsForm(FormHeaders[FormName.Ugps].First(), FormName.Ugps, _hasDataHeader);
                    _uGpsForm.Initialize(Stream);

                    uGpsFormList = new List<UgpsForm>();
                    if (FormHeaders[FormName.Ugps].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders[FormName.Ugps].Count; i++)
                        {
                            var uGpsForm = new UgpsForm(FormHeaders[FormName.Ugps][i], FormName.Ugps, _hasDataHeader);
                            uGpsForm.Initialize(Stream);

                            uGpsFormList.Add(uGpsForm);
                        }
                    }
                }

                return _uGpsForm;
            }
        }

        protected List<WarnForm> WarnForms
        {
            get
            {
                if (_warnForms == null && FormHeaders.Contains(FormName.WarnForm))
                {
                    _warnForms = new List<WarnForm>();

                    foreach (FormHeader formHeader in FormHeaders[FormName.WarnForm])
                    {
                        var warnForm = new WarnForm(formHeader, _hasDataHeader);
                        warnForm.Initialize(Stream);
                        _warnForms.Add(warnForm);
                    }
                }
                return _warnForms;
            }
        }

        #endregion

        #region IEventFile Members

        /// <summary>
        /// Contains ers.
        /// </summary>
        /// <returns></returns>
        public bool ContainsWarnings()
        {
            return WarnForms != null && WarnForms.Count > 0;
        }

        /// <summary>
        /// Converts the frame number to time.
        /// </summary>
        /// <param name="frameNumber">The frame number.</param>
        /// <returns></returns>
        public long FrameNumberToTime(int frameNumber)
        {
            long time = 0;
            int frameRate = GetVideoFrameRate();
            int rawFrame = GetTriggerFrameRaw();

            if (frameRate > 0)
            {
                time = (frameNumber - rawFrame) * (1000 / (frameRate / 100));
            }

            return time;
        }

        public int FrameTimeToNumber(long frameTime)
        {
            int frameNumber = (int) ((frameTime*GetVideoFrameRate() + (long) GetTriggerFrameRaw()*100*1000 + 500*100)/(100*1000));

            // If after the conversion the frame necessary to replace is out of range, then replace the retrieved
            // frame by the last possible frame.
            if (frameNumber >= GetNumberOfFrames())
                frameNumber = GetNumberOfFrames() - 1;

            return (frameNumber >= 0 ? frameNumber : 0);
        }

        /// <summary>
        /// Converts frame time to timestamp in milliseconds
        /// </summary>
        /// <param name="frameTimeInMilliseconds">frame time expessed in milliseconds</param>
        public DateTime FrameTimeToTimeStamp(int frameTimeInMilliseconds)
        {
            return GetTriggerFrameTimeStamp().AddMilliseconds(frameTimeInMilliseconds);
        }

        /// <summary>
        /// Gets the audio data.
        /// </summary>
        /// <returns></returns>
        public short[] GetAudioData()
        {
            if (AudeForm != null)
            {
                int counter = AudeForm.Data.Length / 2;

                short[] samples = new short[counter];
                Buffer.BlockCopy(AudeForm.Data, 0, samples, 0, counter * 2);

                return samples;
            }

            return null;
        }

        /// <summary>
        /// Gets the audio data in blocks.
        /// </summary>
        /// <param name="frameNumber">The frame number.</param>
        /// <returns></returns>
        public short[] GetAudioData(int frameNumber)
        {
            short[] samples = GetAudioData();
            int section = samples.Length / GetNumberOfFrames();
            short[] flippedSections = new short[section];
            int start = frameNumber * section;

            for (int i = 0; i < section; i++)
            {
                flippedSections[i] = samples[start + i];
            }
            return flippedSections;
        }

        public int GetAudioRate()
        {
            return EvtcForm == null ? 0 : EvtcForm.AudioSampleRate;
        }

        /// <summary>
        /// Determines whether [is rear video enabled].
        /// </summary>
        /// <returns></returns>
        public bool IsRearVideoEnabled()
        {
            return EvtcForm.RearCameraEnabled;
        }

        /// <summary>
        /// Determines whether [is front video enabled].
        /// </summary>
        /// <returns></returns>
        public bool IsFrontVideoEnabled()
        {
            return EvtcForm.FrontCameraEnabled;
        }

        /// <summary>
        /// Determines whether [is auxiliary video enabled] [the specified auxiliary video option].
        /// </summary>
        /// <param name="auxiliaryVideoOption">The auxiliary video option.</param>
        /// <returns>
        /// 	<c>true</c> if [is auxiliary video enabled] [the specified auxiliary video option]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAuxiliaryVideoEnabled(AuxiliaryVideoOption auxiliaryVideoOption)
        {
            switch( auxiliaryVideoOption )
            {
                case AuxiliaryVideoOption.AuxiliaryVideo1:
                    return FormHeaders.Contains(FormName.Va1eForm);

                case AuxiliaryVideoOption.AuxiliaryVideo2:
                    return FormHeaders.Contains(FormName.Va2eForm);

                case AuxiliaryVideoOption.AuxiliaryVideo3:
                    return FormHeaders.Contains(FormName.Va3eForm);

                case AuxiliaryVideoOption.AuxiliaryVideo4:
                    return FormHeaders.Contains(FormName.Va4eForm);

                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets whether or not the Event File was generated with Audio logging enabled or disabled
        /// </summary>
        /// <remarks>
        /// Called by the camera install tool to determine what a site has audio enabled. Files that do not
        /// have an EVTC form will use the ANDX form (or /Form /audio is not false) to determine if AUDE was written
        /// </remarks>
        /// <returns>True if audio is enabled. False if not.</returns>
        public bool IsAudioEnabled()
        {
            if (EvtcForm != null)
                return EvtcForm.AudioEnabled;

            // Since files generated from .18 - .32 Firmware don't contain EVTC form, the audio enabled will be read from the ANDX form
            return (AndxForm != null || AudeForm != null);
        }

        /// <summary>
        /// Gets the type of the camera config.
        /// </summary>
        /// <returns></returns>
        public CameraConfigType GetCameraConfigType()
        {
            if (IsGDatErLogFile())
                return CameraConfigType.Invalid;

            if (EvtcForm != null)
            {
                if (EvtcForm.FrontCameraEnabled && !EvtcForm.RearCameraEnabled)
                    return CameraConfigType.FrontActive;

                if (!EvtcForm.FrontCameraEnabled && EvtcForm.RearCameraEnabled)
                    return CameraConfigType.RearActive;

                if (EvtcForm.FrontCameraEnabled && EvtcForm.RearCameraEnabled)
                    return CameraConfigType.BothActive;
            }

            return CameraConfigType.Invalid;
        }

        /// <summary>
        /// Gets the erratic T force threshold.
        /// </summary>
        /// <returns></returns>
        public decimal GetErraticTForceThreshold()
        {
            return EvtcForm == null ? 0 : EvtcForm.ErraticTForceThreshold;
        }

        /// <summary>
        /// Gets the event time.
        /// </summary>
        /// <returns></returns>
        public DateTime GetEventTime()
        {
            return EvteForm != null && EvteForm.Payload != null && EvteForm.Payload.LocalTriggerTimeStamp != null
                       ? (DateTime)EvteForm.Payload.LocalTriggerTimeStamp
                       : DateTime.Now;
        }

        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        /// <returns></returns>
        public EventType GetEventType()
        {
            return EvteForm != null ? EvteForm.Payload.EventType : EventType.Fail;
        }

        /// <summary>
        /// Gets the EVTC form XML.
        /// </summary>
        /// <returns></returns>
        public string GetEvtCFormXml()
        {
            if (EvtcForm != null)
            {
                return EvtcForm.FormXml;
            }
            return null;
        }

        public string GetEvtEFormXml()
        {
            if (EvteForm != null)
            {
                return EvteForm.FormXml;
            }
            return null;
        }

        public FileInitializationStatusType GetFileInitializationStatus()
        {
            try
            {
                FileType fileType = GetFileType();
                if ((fileType == FileType.EventFile) && (!FormHeaders.Contains(FormName.EvtcForm)))
                {
                    HSLog.Log(@"Failed to initialize file status: This DCE file doesn't contains EVTC form.");
                    return FileInitializationStatusType.MissingData;
                }

                if (fileType == FileType.DataFile)
                {
                    if ((GdatForms == null) || (GdatForms.Count == 0))
                    {
                        HSLog.Log(@"Failed to initialize file status: This DCE file doesn't contains GDAT forms .");
                        return FileInitializationStatusType.MissingData;
                    }
                }
            }
            catch (Exception exception)
            {
                HSLog.Log(@"Failed to initialize file status with exception {0}.", exception.Message);
                if (exception.InnerException != null)
                {
                    HSLog.Log(@"Inner exception is {0}", exception.InnerException.Message);
                }

                return FileInitializationStatusType.Unknown;
            }

            return (FileInitializationStatusType.NoError);
        }

        /// <summary>
        /// Gets the type of the file.
        /// </summary>
        /// <returns></returns>
        public FileType GetFileType()
        {
            if (FormHeaders.Contains(FormName.SaveForm))
            {
                return FileType.ResearchFile;
            }
            if (IsGDatErLogFile() || ContainsWarnings())
            {
                return FileType.WarningLogFile;
            }
            if (FormHeaders.Contains(FormName.GdatForm) && !FormHeaders.Contains(FormName.EvtcForm))
            {
                return FileType.DataFile;
            }
            return FileType.EventFile;
        }

        /// <summary>
        /// Gets the file version.
        /// </summary>
        /// <returns></returns>
        public int GetFileVersion()
        {
            return _fverForm.FileVersion;
        }

        /// <summary>
        /// Gets the filtered forward G force data.
        /// </summary>
        /// <param name="sampleSize">Size of the sample.</param>
        /// <returns></returns>
        public double[] GetFilteredForwardGForceData(int sampleSize)
        {
            double[] data = GetForwardGForceData(false);

            if (data != null)
            {
                FilterData(data, sampleSize);
            }

            return (data);
        }

        /// <summary>
        /// Gets the filtered lateral G force data.
        /// </summary>
        /// <param name="sampleSize">Size of the sample.</param>
        /// <returns></returns>
        public double[] GetFilteredLateralGForceData(int sampleSize)
        {
            double[] data = GetLateralGForceData(false);

            if (data != null)
            {
                FilterData(data, sampleSize);
            }

            return (data);
        }

        /// <summary>
        /// Gets the firmware build.
        /// </summary>
        /// <returns></returns>
        public int GetFirmwareBuild()
        {
            return EvtcForm == null ? 0 : EvtcForm.FirmwareBuild;
        }

        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        /// <returns></returns>
        public decimal GetFirmwareVersion()
        {
            string version = "0.0";

            if (EvtcForm != null)
            {
                if (EvtcForm.FirmwareVersion.Contains("."))
                {
                    version = EvtcForm.FirmwareVersion;
                }
                else
                {
                    if (EvtcForm.FirmwareVersion.Length > 1)
                    {
                        version = EvtcForm.FirmwareVersion.Substring(0, 1) + "." +
                                  EvtcForm.FirmwareVersion.Substring(1);
                    }
                    else
                    {
                        version = string.Format(@"{0}.0", EvtcForm.FirmwareVersion);
                    }
                }
            }

            return Convert.ToDecimal(version);
        }

        /// <summary>
        /// Gets the first frame time.
        /// </summary>
        /// <value>The first frame time.</value>
        public int GetFirstFrameTime()
        {
            int preTriggerSeconds = EvtcForm != null ? EvtcForm.PreTriggerSeconds : 0;

            if (_firstFrameTime == int.MinValue)
            {
                int preTriggerDefinedMs = -preTriggerSeconds * 1000;

                // Additional check to resolve asynchronized TForce data.

                DateTime triggerTime = GetTriggerFrameTimeStamp();
                DateTime preTriggerTime = triggerTime.Add(new TimeSpan(0, 0, 0, 0, preTriggerDefinedMs));
                DateTime eventDataTime = GetFirstTimeForAllData();

                if (eventDataTime > preTriggerTime)
                {
                    _firstFrameTime = (int)eventDataTime.Subtract(triggerTime).TotalMilliseconds;
                }
                else
                {
                    if (EvteForm != null && !EvteForm.Payload.IsExtended)
                    {
                        _firstFrameTime = preTriggerDefinedMs;
                    }
                    else
                    {
                        _firstFrameTime = (int)eventDataTime.Subtract(triggerTime).TotalMilliseconds;
                    }
                }
            }

            int mod = Math.Abs(_firstFrameTime % GetFramePeriod());
            if (mod != 0)
            {
                if (mod >= (GetFramePeriod() / 2))
                {
                    if (_firstFrameTime < 0)
                        _firstFrameTime = _firstFrameTime - (GetFramePeriod() - mod);
                    else
                        _firstFrameTime = _firstFrameTime + (GetFramePeriod() - mod);
                }
                else
                {
                    if (_firstFrameTime < 0)
                        _firstFrameTime = _firstFrameTime + mod;
                    else
                        _firstFrameTime = _firstFrameTime - mod;
                }
            }

            return _firstFrameTime;
        }

        /// <summary>
        /// Gets the first last frame times from a tag type.
        /// </summary>
        /// <param name="tagName">Name of the tag for clarity.</param>
        /// <param name="firstFrameTime">The first frame time.</param>
        /// <param name="endFrameTime">The end frame time.</param>
        public void GetFirstLastFrameTime(String tagName, out DateTime firstFrameTime, out DateTime endFrameTime)
        {
            switch (tagName)
            {
                case FormName.Ugps:
                    if (UgpsFormData != null)
                    {
                        UdvrGpsEntryType0X02 gpsPayload;

                        gpsPayload =
                            UgpsFormData.Payloads.
                                OrderBy(p => p.GetGpsTimestamp()).
                                First();
                        firstFrameTime = gpsPayload.GetGpsTimestamp();

                        gpsPayload =
                            UgpsFormData.Payloads.
                                OrderBy(p => p.GetGpsTimestamp()).
                                Last();
                        endFrameTime = gpsPayload.GetGpsTimestamp();

                        if (uGpsFormList.Count > 1)
                        {
                            foreach (UgpsForm uGpsForm in uGpsFormList)
                            {
                                gpsPayload =
                                    uGpsForm.Payloads.
                                        OrderBy(p => p.GetTimestamp()).
                                        First();
                                DateTime tempStart = gpsPayload.GetGpsTimestamp();

                                if (tempStart < firstFrameTime)
                                {
                                    firstFrameTime = tempStart;

                                }

                                gpsPayload =
                                    uGpsForm.Payloads.
                                        OrderBy(p => p.GetTimestamp()).
                                        Last();
                                DateTime tempEnd = gpsPayload.GetGpsTimestamp();

                                if (tempEnd > endFrameTime)
                                {
                                    endFrameTime = tempEnd;
                                }


                            }
                        }

                        return;
                    }
                    break;

                case FormName.UfviForm:
                    if (UfviFormData != null)
                    {
                        firstFrameTime =
                            UfviFormData.Payloads.OrderBy(p => p.TimeStamp).First().
                                TimeStamp;
                        endFrameTime =
                            UfviFormData.Payloads.OrderBy(p => p.TimeStamp).Last().
                                TimeStamp;

                        if (ufviFormList.Count > 1)
                        {
                            foreach (UfviForm ufviForm in ufviFormList)
                            {
                                DateTime tempStart =
                                    ufviForm.Payloads.OrderBy(p => p.TimeStamp).First().
                                        TimeStamp;

                                if (tempStart < firstFrameTime)
                                {
                                    firstFrameTime = tempStart;
                                }

                                DateTime tempEnd =
                                    ufviForm.Payloads.OrderBy(p => p.TimeStamp).Last().
                                        TimeStamp;

                                if (tempEnd > endFrameTime)
                                {
                                    endFrameTime = tempEnd;
                                }
                            }
                        }

                        return;
                    }
                    break;

                case FormName.VaiForm1:
                    if (VaiFormData1 != null)
                    {
                        firstFrameTime =
                            VaiFormData1.Payloads.OrderBy(p => p.TimeStamp).First().
                                TimeStamp;
                        endFrameTime =
                            VaiFormData1.Payloads.OrderBy(p => p.TimeStamp).
                                Last().TimeStamp;

                        if(vai1FormList.Count > 1)
                        {
                            foreach (UfviForm ufviForm in vai1FormList)
                            {
                                DateTime tempStart =
                                    ufviForm.Payloads.OrderBy(p => p.TimeStamp).First().
                                        TimeStamp;

                                if (tempStart < firstFrameTime)
                                {
                                    firstFrameTime = tempStart;
                                }

                                DateTime tempEnd =
                                    ufviForm.Payloads.OrderBy(p => p.TimeStamp).Last().
                                        TimeStamp;

                                if (tempEnd > endFrameTime)
                                {
                                    endFrameTime = tempEnd;
                                }
                            }

                        }

                        return;
                    }
                    break;

                case FormName.VaiForm2:
                    if (VaiFormData2 != null)
                    {
                        firstFrameTime =
                            VaiFormData2.Payloads.OrderBy(p => p.TimeStamp).First().
                                TimeStamp;
                        endFrameTime =
                            VaiFormData2.Payloads.OrderBy(p => p.TimeStamp).
                                Last().TimeStamp;

                        if (vai2FormList.Count > 1)
                        {
                            foreach (UfviForm ufviForm in vai2FormList)
                            {
                                DateTime tempStart =
                                    ufviForm.Payloads.OrderBy(p => p.TimeStamp).First().
                                        TimeStamp;

                                if (tempStart < firstFrameTime)
                                {
                                    firstFrameTime = tempStart;
                                }

                                DateTime tempEnd =
                                    ufviForm.Payloads.OrderBy(p => p.TimeStamp).Last().
                                        TimeStamp;

                                if (tempEnd > endFrameTime)
                                {
                                    endFrameTime = tempEnd;
                                }
                            }

                        }
                        return;
                    }
                    break;

                case FormName.VaiForm3:
                    if (VaiFormData3 != null)
                    {
                        firstFrameTime =
                            VaiFormData3.Payloads.OrderBy(p => p.TimeStamp).First().
                                TimeStamp;
                        endFrameTime =
                            VaiFormData3.Payloads.OrderBy(p => p.TimeStamp).
                                Last().TimeStamp;

                        if (vai3FormList.Count > 1)
                        {
                            foreach (UfviForm ufviForm in vai3FormList)
                            {
                                DateTime tempStart =
                                    ufviForm.Payloads.OrderBy(p => p.TimeStamp).First().
                                        TimeStamp;

                                if (tempStart < firstFrameTime)
                                {
                                    firstFrameTime = tempStart;
                                }

                                DateTime tempEnd =
                                    ufviForm.Payloads.OrderBy(p => p.TimeStamp).Last().
                                        TimeStamp;

                                if (tempEnd > endFrameTime)
                                {
                                    endFrameTime = tempEnd;
                                }
                            }
                        }
                        return;
                    }
                    break;

                case FormName.VaiForm4:
                    if (VaiFormData4 != null)
                    {
                        firstFrameTime =
                            VaiFormData4.Payloads.OrderBy(p => p.TimeStamp).First().
                                TimeStamp;
                        endFrameTime =
                            VaiFormData4.Payloads.OrderBy(p => p.TimeStamp).
                                Last().TimeStamp;

                        if (vai4FormList.Count > 1)
                        {
                            foreach (UfviForm ufviForm in vai4FormList)
                            {
                                DateTime tempStart =
                                    ufviForm.Payloads.OrderBy(p => p.TimeStamp).First().
                                        TimeStamp;

                                if (tempStart < firstFrameTime)
                                {
                                    firstFrameTime = tempStart;
                                }

                                DateTime tempEnd =
                                    ufviForm.Payloads.OrderBy(p => p.TimeStamp).Last().
                                        TimeStamp;

                                if (tempEnd > endFrameTime)
                                {
                                    endFrameTime = tempEnd;
                                }
                            }
                        }
                        return;
                    }
                    break;

                case FormName.AndxForm:
                    if (AndxForm != null)
                    {
                        firstFrameTime =
                            AndxForm.Payloads.OrderBy(p => p.Timestamp).First().
                                Timestamp;
                        endFrameTime =
                            AndxForm.Payloads.OrderBy(p => p.Timestamp).Last().
                                Timestamp;
                        return;
                    }

                    break;

                case FormName.FndxForm:
                    if (FndxForm != null)
                    {
                        firstFrameTime =
                            FndxForm.Payloads.OrderBy(p => p.Timestamp).First().
                                Timestamp;

                        endFrameTime =
                            FndxForm.Payloads.OrderBy(p => p.Timestamp).Last().
                                Timestamp;
                        return;
                    }

                    break;

                case FormName.RndxForm:
                    if (RndxForm != null)
                    {
                        firstFrameTime =
                            RndxForm.Payloads.OrderBy(p => p.Timestamp).First().
                                Timestamp;

                        endFrameTime =
                            RndxForm.Payloads.OrderBy(p => p.Timestamp).Last().
                                Timestamp;
                        return;
                    }

                    break;

                case FormName.A1NdxForm:

                    if (A1ndxForm != null)
                    {
                        firstFrameTime =
                            A1ndxForm.Payloads.OrderBy(p => p.Timestamp).FirstOrDefault().
                                Timestamp;

                        endFrameTime =
                            A1ndxForm.Payloads.OrderBy(p => p.Timestamp).LastOrDefault().
                                Timestamp;
                        return;

                    }
                    break;

                case FormName.A2NdxForm:

                    if (A2ndxForm != null)
                    {
                        firstFrameTime =
                            A2ndxForm.Payloads.OrderBy(p => p.Timestamp).FirstOrDefault().
                                Timestamp;

                        endFrameTime =
                            A2ndxForm.Payloads.OrderBy(p => p.Timestamp).LastOrDefault().
                                Timestamp;
                        return;

                    }
                    break;

                case FormName.A3NdxForm:

                    if (A3ndxForm != null)
                    {
                        firstFrameTime =
                            A3ndxForm.Payloads.
                                OrderBy(p => p.Timestamp).FirstOrDefault().
                                Timestamp;

                        endFrameTime =
                            A3ndxForm.Payloads.
                                OrderBy(p => p.Timestamp).LastOrDefault().
                                Timestamp;
                        return;

                    }
                    break;

                case FormName.A4NdxForm:

                    if (A4ndxForm != null)
                    {
                        firstFrameTime =
                            A4ndxForm.Payloads.
                                OrderBy(p => p.Timestamp).FirstOrDefault().
                                Timestamp;

                        endFrameTime =
                            A4ndxForm.Payloads.
                                OrderBy(p => p.Timestamp).LastOrDefault().
                                Timestamp;
                        return;

                    }
                    break;
            }

            endFrameTime = DateTime.MinValue;
            firstFrameTime = DateTime.MinValue;


        }

        /// <summary>
        /// Gets the forces.
        /// </summary>
        /// <param name="frameNumber">The frame number.</param>
        /// <returns></returns>
        public Forces GetForces(int frameNumber)
        {
            if (TfceForm != null
                &&
                TfceForm.Payloads != null)
            {
                Forces result = new Forces();

                int currentFrameOffset = GetVideoOffsetFv1(frameNumber);
                int firstVideoOffset = GetVideoOffsetFv1(0);
                int firstFrameIndex = FrameTimeToNumber(GetFirstFrameTime());
                int firstFrameOffset = firstFrameIndex - firstVideoOffset;
                int lastVideoOffset = GetNumberOfFrames() + firstFrameIndex - firstVideoOffset;
                if (frameNumber < firstFrameOffset ||
                    frameNumber >= lastVideoOffset)
                {
                    // N.B. By design a frame number that precedes that of the TFCE form first frame
                    // an a frame that follows that of the last TFCE form frame will be erroneous since
                    // no T-force data is available at that frame.
                    return result;
                }
                // Tolerance for Tforce samples associated with a frame: [[start, end]]
                DateTime startTimeStamp = FrameToTimeStamp(currentFrameOffset).Subtract(new TimeSpan(0, 0, 0, 0, GetFramePeriod() / 2));
                DateTime endTimeStamp = startTimeStamp.Add(new TimeSpan(0, 0, 0, 0, GetFramePeriod()));
                IEnumerable<ITfceFormPayload> payloads = from tffs in TfceForm.Payloads
                                                         where tffs.Timestamp >= startTimeStamp && tffs.Timestamp <= endTimeStamp
                                                         select tffs;
                foreach (ITfceFormPayload payload in payloads)
                {
                    decimal xraw = payload.XAxis / 1000.0m;
                    decimal yraw = payload.YAxis / 1000.0m;
                    decimal zraw = payload.ZAxis / 1000.0m;
                    if (Math.Abs(xraw) > Math.Abs(result.X))
                        result.X = xraw;
                    if (Math.Abs(yraw) > Math.Abs(result.Y))
                        result.Y = yraw;
                    if (Math.Abs(zraw) > Math.Abs(result.Z))
                        result.Z = zraw;
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Gets the payload version of the specified form.
        /// </summary>
        /// <param name="formName">Name of the form.</param>
        /// <returns>The payload version; 0 when the form has no versioned payload; -1 when the form is not present.</returns>
        public int GetFormPayloadVersion(string formName)
        {
            switch (formName)
            {
                case FormName.AudeForm:
                    if (AudeForm != null)
                        return AudeForm.PayloadVersion;
                    break;

                case FormName.VfweForm:
                    if (VfweForm != null)
                        return VfweForm.PayloadVersion;
                    break;

                case FormName.RearVideoForm:
                    if (VrweForm != null)
                        return VrweForm.PayloadVersion;
                    break;

                case FormName.Va1eForm:
                    if (Va1eForm != null)
                        return Va1eForm.PayloadVersion;
                    break;

                case FormName.Va2eForm:
                    if (Va2eForm != null)
                        return Va2eForm.PayloadVersion;
                    break;

                case FormName.Va3eForm:
                    if (Va3eForm != null)
                        return Va3eForm.PayloadVersion;
                    break;

                case FormName.Va4eForm:
                    if (Va4eForm != null)
                        return Va4eForm.PayloadVersion;
                    break;

                case FormName.AndxForm:
                    if (AndxForm != null)
                    {
                        IAndxFormPayload andxPayload = AndxForm.Payloads.FirstOrDefault();
                        if (andxPayload != null)
                            return andxPayload.PayloadVersion;
                    }
                    break;

                case FormName.FndxForm:
                    if (FndxForm != null)
                    {
                        IFndxFormPayload fndxPayload = FndxForm.Payloads.FirstOrDefault();
                        if (fndxPayload != null)
                            return fndxPayload.PayloadVersion;
                    }
                    break;

                case FormName.RndxForm:
                    if (RndxForm != null)
                    {
                        IRndxFormPayload rndxPayload = RndxForm.Payloads.FirstOrDefault();
                        if (rndxPayload != null)
                            return rndxPayload.PayloadVersion;
                    }
                    break;

                case FormName.EvtcForm:
                    if (EvtcForm != null)
                        return EvtcForm.PayloadVersion;
                    break;

                case FormName.EvteForm:
                    if (EvteForm != null)
                        return EvteForm.Payload.PayloadVersion;
                    break;

                case FormName.TfceForm:
                    if (TfceForm != null)
                    {
                        ITfceFormPayload tfcePayload = TfceForm.Payloads.FirstOrDefault();
                        if (tfcePayload != null)
                            return tfcePayload.PayloadVersion;
                    }
                    break;

                case FormName.A1NdxForm:
                    if (A1ndxForm != null)
                    {
                        IAuxndxFormPayload auxPayload = A1ndxForm.Payloads.FirstOrDefault();
                        if (auxPayload != null)
                            return auxPayload.PayloadVersion;
                    }
                    break;

                case FormName.A2NdxForm:
                    if (A2ndxForm != null)
                    {
                        IAuxndxFormPayload auxPayload = A2ndxForm.Payloads.FirstOrDefault();
                        if (auxPayload != null)
                            return auxPayload.PayloadVersion;
                    }
                    break;

                case FormName.A3NdxForm:
                    if (A3ndxForm != null)
                    {
                        IAuxndxFormPayload auxPayload = A3ndxForm.Payloads.FirstOrDefault();
                        if (auxPayload != null)
                            return auxPayload.PayloadVersion;
                    }
                    break;

                case FormName.A4NdxForm:
                    if (A4ndxForm != null)
                    {
                        IAuxndxFormPayload auxPayload = A4ndxForm.Payloads.FirstOrDefault();
                        if (auxPayload != null)
                            return auxPayload.PayloadVersion;
                    }
                    break;

                case FormName.UfviForm:
                    if (UfviFormData != null)
                        return 0;
                    break;

                case FormName.Ugps:
                    if (UgpsFormData != null)
                        return 0;
                    break;

                case FormName.VafForm1:
                    if (VafForm1 != null)
                        return VafForm1.PayloadVersion;
                    break;

                case FormName.VafForm2:
                    if (VafForm2 != null)
                        return VafForm2.PayloadVersion;
                    break;

                case FormName.VafForm3:
                    if (VafForm3 != null)
                        return VafForm3.PayloadVersion;
                    break;

                case FormName.VafForm4:
                    if (VafForm4 != null)
                        return VafForm4.PayloadVersion;
                    break;

                default:
                    if (FormHeaders.Contains(formName))
                        return 0;
                    break;
            }

            return -1;
        }

        /// <summary>
        /// Gets the forward g force data.
        /// </summary>
        /// <param name="includeAllData"> </param>
        /// <returns></returns>
        public double[] GetForwardGForceData(bool includeAllData)
        {
            var forwardGDataList = new List<double>();

            if (TfceForm != null && TfceForm.Payloads.Count > 0)
            {
                DateTime triggerTime = FrameTimeToTimeStamp(GetFirstFrameTime());

                forwardGDataList.AddRange(TfceForm.Payloads.Where(tfs => includeAllData || tfs.Timestamp >= triggerTime).Select(
                        tfs => (double) tfs.XAxis/100.0));
            }
            return forwardGDataList.ToArray();
        }

        /// <summary>
        /// Gets all G-force samples
        /// </summary>
        /// <param name="sampleTime"></param>
        /// <param name="fwdSamples"></param>
        /// <param name="latSamples"></param>
        /// <param name="zSamples"></param>
        /// <returns>if there are some G-force data, return true, else return false</returns>
        public bool GetAllGForceData(out DateTime[] sampleTime, out double[] fwdSamples, out double[] latSamples, out double[] zSamples)
        {
            List<double> fwdSample = new List<double>();
            List<double> latSample = new List<double>();
            List<double> zSample = new List<double>();
            List<DateTime> sampleTimeList = new List<DateTime>();

            if (TfceForm == null)
            {
                sampleTime = new DateTime[0];
                fwdSamples = new double[0];
                latSamples = new double[0];
                zSamples = new double[0];
                return false;
            }

            for (int iCount = 0; iCount < TfceForm.Payloads.Count; iCount++)
            {
                fwdSample.Add((double) TfceForm.Payloads[iCount].XAxis/100.0);
                latSample.Add((double) TfceForm.Payloads[iCount].YAxis/100.0);
                zSample.Add((double) TfceForm.Payloads[iCount].ZAxis/100.0);
                sampleTimeList.Add(TfceForm.Payloads[iCount].Timestamp);
            }

            //convert to arrays
            fwdSamples = fwdSample.ToArray();
            latSamples = latSample.ToArray();
            zSamples = zSample.ToArray();
            sampleTime = sampleTimeList.ToArray();

            return (fwdSamples.Length == sampleTime.Length) && (sampleTime.Length != 0);
        }

        /// <summary>
        /// Gets the index of the forward peak.
        /// </summary>
        /// <param name="sampleSize">Size of the sample.</param>
        /// <returns></returns>
        public int GetForwardPeak(int sampleSize)
        {
            double[] peak = GetForwardGForceData(false);
            int length = peak.GetLength(0);
            int index = -1;
            double max = 0;

            for (int i = 0; i < length; i++)
            {
                double val = Math.Abs(peak[i]);

                if (val > max)
                {
                    max = val;
                    index = i;
                }
            }

            return (index);
        }

        /// <summary>
        /// Gets the forward threshold.
        /// </summary>
        /// <returns></returns>
        public decimal GetForwardThreshold()
        {
            return EvtcForm == null ? 0 : EvtcForm.FwdErraticThreshold;
        }

        /// <summary>
        /// Gets the frame period.
        /// </summary>
        /// <returns></returns>
        public int GetFramePeriod()
        {
            return 1000 / (GetVideoFrameRate() / 100);
        }

        /// <summary>
        /// Gets the size of the frame.
        /// </summary>
        /// <returns></returns>
        public Size GetFrameSize()
        {
            if (EvtcForm != null)
            {
                return new Size(EvtcForm.VideoWidth, EvtcForm.VideoHeight);
            }

            return new Size(1, 1);
        }

        /// <summary>
        /// Gets the G force data.
        /// </summary>
        /// <returns></returns>
        public byte[] GetGForceData()
        {
            return TfceForm == null ? null : TfceForm.RawData;
        }

        /// <summary>
        /// Gets the G force info for a frame
        /// </summary>
        /// <param name="frameNumber">The frame number</param>
        /// <param name="forwardMax">The max forward force (in G's)</param>
        /// <param name="forwardType">The force type (Erratic, Shock, etc.)</param>
        /// <param name="lateralMax">The max lateral force (in G's)</param>
        /// <param name="lateralType">The force type (Erratic, Shock, etc.)</param>
        /// <returns></returns>
        public bool GetGForceInfo(int frameNumber, out decimal forwardMax, out GForceType forwardType,
                                  out decimal lateralMax, out GForceType lateralType)
        {
            forwardType = GForceType.Normal;
            forwardMax = 0.0M;

            lateralType = GForceType.Normal;
            lateralMax = 0.0M;

            Forces forces = GetForces(frameNumber);

            if (GetEventType() != EventType.DoorOpen &&
                GetEventType() != EventType.DoorClose &&
                forces != null &&
                forces.Equals(new Forces()) == false &&
                EvtcForm != null)
            {
                forwardType = GForceType.Normal;
                forwardMax = forces.X;

                lateralType = GForceType.Normal;
                lateralMax = forces.Y;

                decimal forceAbsolute = Math.Abs(forwardMax);
                decimal lateralAbsolute = Math.Abs(lateralMax);

                if (EvtcForm.FwdErraticThreshold > 0 &&
                    forceAbsolute >= EvtcForm.FwdErraticThreshold)
                {
                    forwardType = GForceType.Erratic;
                }

                if (EvtcForm.ShockThreshold > 0 &&
                    forceAbsolute >= EvtcForm.ShockThreshold)
                {
                    forwardType = GForceType.Crash;
                }

                if (EvtcForm.LaterialErraticThreshold > 0 &&
                    lateralAbsolute >= EvtcForm.LaterialErraticThreshold)
                {
                    lateralType = GForceType.Erratic;
                }

                if (EvtcForm.ShockThreshold > 0 &&
                    lateralAbsolute >= EvtcForm.ShockThreshold)
                {
                    lateralType = GForceType.Crash;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the G force period.
        /// </summary>
        /// <returns></returns>
        public int GetGForcePeriod()
        {
            int frequency = EvtcForm != null ? EvtcForm.AccelerometerSamplesPerSecond : 1;

            return 1000 / frequency;
        }

        public string GetGpsTrailXml()
        {
            if (GdatForms != null)
            {
                GdatForm gdatForm = GdatForms.FirstOrDefault(g => g.FormType == GdatFormType.Gps0200);

                if (gdatForm != null)
                {
                    return gdatForm.Data;
                }
            }

            return null;
        }

        public string GetGpsXml()
        {
            return TeleForm == null ? null : TeleForm.GpsXml;
        }

        /// <summary>
        /// Gets the lateral g force data.
        /// </summary>
        /// <param name="includeAllData"> </param>
        /// <returns></returns>
        public double[] GetLateralGForceData(bool includeAllData)
        {
            var lateralGDataList = new List<double>();

            if (TfceForm != null && TfceForm.Payloads.Count > 0)
            {
                DateTime triggerTime = FrameTimeToTimeStamp(GetFirstFrameTime());

                lateralGDataList.AddRange(TfceForm.Payloads.Where(tfs => includeAllData || tfs.Timestamp >= triggerTime).Select(
                        tfs => (double) tfs.YAxis/100.0));
            }
            return lateralGDataList.ToArray();
        }

        /// <summary>
        /// Gets the index of the lateral peak.
        /// </summary>
        /// <param name="sampleSize">Size of the sample.</param>
        /// <returns></returns>
        public int GetLateralPeak(int sampleSize)
        {
            double[] peak = GetLateralGForceData(false);
            int length = peak.GetLength(0);
            int index = -1;
            double max = 0;

            for (int i = 0; i < length; i++)
            {
                double val = Math.Abs(peak[i]);

                if (val > max)
                {
                    max = val;
                    index = i;
                }
            }

            return (index);
        }

        /// <summary>
        /// Gets the lateral threshold.
        /// </summary>
        /// <returns></returns>
        public decimal GetLateralThreshold()
        {
            return EvtcForm == null ? 0 : EvtcForm.LaterialErraticThreshold;
        }

        /// <summary>
        /// Gets the max forward force.
        /// </summary>
        /// <returns></returns>
        public decimal GetMaxForwardForce()
        {
            decimal forwardMax = 0.0M * 1000;
            decimal lateralMax = 0.0M * 1000;

            GetMaxGForce(ref forwardMax, ref lateralMax);

            return forwardMax/1000;
        }

        /// <summary>
        /// Gets the max G force.
        /// </summary>
        /// <param name="forwardMax">The forward max.</param>
        /// <param name="lateralMax">The lateral max.</param>
        public void GetMaxGForce(ref decimal forwardMax, ref decimal lateralMax)
        {
            if (TfceForm != null)
            {
                foreach (ITfceFormPayload payload in TfceForm.Payloads)
                {
                    if (Math.Abs(payload.XAxis) > Math.Abs(forwardMax))
                        forwardMax = payload.XAxis;
                    if (Math.Abs(payload.YAxis) > Math.Abs(lateralMax))
                        lateralMax = payload.YAxis;
                }
            }
        }

        /// <summary>
        /// Gets the max lateral force.
        /// </summary>
        /// <returns></returns>
        public decimal GetMaxLateralForce()
        {
            decimal forwardMax = 0.0M * 1000;
            decimal lateralMax = 0.0M * 1000;

            GetMaxGForce(ref forwardMax, ref lateralMax);

            return lateralMax / 1000;
        }

        /// <summary>
        /// Gets the number of frames.
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfFrames()
        {
            return (GetNumberOfFrames2() + 1);
        }

        /// <summary>
        /// Gets the number of frames.
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfFrames2()
        {
            int postTriggerSeconds = (EvtcForm != null) ? EvtcForm.PostTriggerSeconds : 0;

            return (int) ((Math.Abs(GetFirstFrameTime() / 1000.0) + postTriggerSeconds) *
                    (GetVideoFrameRate() / 100.0));
        }

        /// <summary>
        /// Gets the raw audio data.
        /// </summary>
        /// <returns></returns>
        public byte[] GetRawAudioData()
        {
            return AudeForm != null ? AudeForm.Data : null;
        }

        /// <summary>
        /// Gets the RFID serial number.
        /// </summary>
        /// <returns></returns>
        public string GetRFIDSerialNumber()
        {
            if ((EvteForm != null) && (EvteForm.Payload != null))
            {
                return EvteForm.Payload.RfidSerialNumber ?? string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the RP result node.
        /// </summary>
        /// <returns></returns>
        public int GetRPResultNode()
        {
            if (EvteForm != null)
            {
                return EvteForm.Payload.RPResultNode;
            }

            return 0;
        }

        /// <summary>
        /// Gets the RP version.
        /// </summary>
        /// <returns></returns>
        public string GetRPVersion()
        {
            if (EvteForm != null)
            {
                return EvteForm.Payload.RPVersion ?? string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        /// <returns></returns>
        public string GetSerialNumber()
        {
            if (EvtcForm != null)
            {
                if (EvtcForm.SerialNumber != null)
                {
                    return EvtcForm.SerialNumber;
                }
            }
            if (GdatForms != null && GdatForms.Count > 0)
            {
                GdatForm gdatForm = GdatForms.FirstOrDefault(g => !string.IsNullOrEmpty(g.EventRecorderSerialNumber));

                if (gdatForm != null && gdatForm.EventRecorderSerialNumber != null)
                {
                    return gdatForm.EventRecorderSerialNumber;
                }
            }

            return null;
        }

        public decimal GetShockTForceThreshold()
        {
            return EvtcForm == null ? 0 : EvtcForm.ShockTForceThreshold;
        }

        /// <summary>
        /// Gets the shock threshold.
        /// </summary>
        /// <returns></returns>
        public decimal GetShockThreshold()
        {
            return EvtcForm == null ? 0 : EvtcForm.ShockThreshold;
        }

        /// <summary>
        /// Gets the site id.
        /// </summary>
        /// <returns></returns>
        public string GetSiteId()
        {
            if (IsGDatErLogFile())
            {
                return null;
            }
            if (EvtcForm != null)
            {
                if (!string.IsNullOrEmpty(EvtcForm.SiteId))
                    return EvtcForm.SiteId;
            }
            if (GdatForms != null && GdatForms.Count > 0)
            {
                GdatForm gdatForm = GdatForms.FirstOrDefault(g => !string.IsNullOrEmpty(g.EventRecorderSerialNumber));

                if (gdatForm != null && gdatForm.EventRecorderSerialNumber != null)
                {
                    return gdatForm.EventRecorderSerialNumber;
                }
            }

            return null;
        }

        public SmoothDriving GetSmoothDrivingData()
        {
            if (GdatForms != null)
            {
                GdatForm gdatForm = GdatForms.FirstOrDefault(g => g.FormType == GdatFormType.SmoothDriving);

                if (gdatForm != null)
                {
                    return gdatForm.Payload.SmoothDriving;
                }
            }

            return null;
        }

        public Int64 GetSoftwareFeatures()
        {
            return (EvtcForm != null) ? (Int64) EvtcForm.SoftwareFeatures : 0;
        }

        /// <summary>
        /// Gets the speed.
        /// </summary>
        /// <returns></returns>
        public TelematicPoint GetTelemetrics(DataSourceDataType dataType, int frameNumber, TimeSpan timeError)
        {
            if (!HasTelematicsData()) return null;

            List<Point> dataPoints = new List<Point>(GetTelemetrics(dataType, timeError));
            return (TelematicPoint) GetTelemetricPoint(dataPoints, frameNumber, timeError);
        }

        public TelematicVnetPoint GetVnetTelemetrics(VnetDataSourceDataType dataType, int frameNumber, TimeSpan timeError)
        {
            if (!HasVnetTelematicsData()) return null;

            List<Point> dataPoints = new List<Point>(GetVnetTelemetrics(dataType, timeError));
            return (TelematicVnetPoint)GetTelemetricPoint(dataPoints, frameNumber, timeError);            
        }

        /// <summary>
        /// Gets the telemetric point closest to the frame
        /// </summary>
        /// <returns></returns>
        private Point GetTelemetricPoint(IList<Point> dataPoints, int frameNumber, TimeSpan timeError)
        {
            // if no points for this device
            if (dataPoints.Count <= 0)
                return null;

            DateTime frameTime = FrameToTimeStamp(frameNumber);

            long minDiff = timeError.Ticks;
            Point result = null;

            //Returns the closest result.
            foreach (Point p in dataPoints)
            {
                if (Math.Abs(p.SystemUtcTimestamp.Ticks - frameTime.Ticks) < minDiff)
                {
                    minDiff = Math.Abs(p.SystemUtcTimestamp.Ticks - frameTime.Ticks);
                    result = p;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the tag's information
        /// </summary>
        /// <returns></returns>
        public List<TelematicPoint> GetTelemetrics(DataSourceDataType dataType, TimeSpan timeError)
        {
            List<TelematicPoint> result = new List<TelematicPoint>();

            if ((TeleForm == null) || (!HasTelematicsData()))
                return result;

            DateTime startDate = FrameToTimeStamp(0) - timeError;
            DateTime endDate = FrameToTimeStamp(GetNumberOfFrames()) + timeError;

            switch (dataType)
            {
                case DataSourceDataType.GpsSpeed:
                    result = TeleForm.Payload.TelematicPoints.
                        Where(t => (t.SystemUtcTimestamp >= startDate && t.SystemUtcTimestamp <= endDate && t.GpsSpeed != null)
                        ).
                        ToList();
                    break;
                case DataSourceDataType.Speed:
                    result = TeleForm.Payload.TelematicPoints.
                        Where(t => (t.SystemUtcTimestamp >= startDate && t.SystemUtcTimestamp <= endDate && t.Speed != null)
                        ).
                        ToList();
                    break;
                    case DataSourceDataType.Position:
                    result = TeleForm.Payload.TelematicPoints.
                        Where(t => (t.SystemUtcTimestamp >= startDate && t.SystemUtcTimestamp <= endDate && t.Position != null)
                        ).
                        ToList();
                    break;
                case DataSourceDataType.Direction:
                    result = TeleForm.Payload.TelematicPoints.
                        Where(t => (t.SystemUtcTimestamp >= startDate && t.SystemUtcTimestamp <= endDate && t.Position != null && t.Position.Heading >= 0.0)
                        ).
                        ToList();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(@"dataType", dataType, null);
            }

            return result;
        }

        public List<TelematicVnetPoint> GetVnetTelemetrics(VnetDataSourceDataType dataType, TimeSpan timeError)
        {
            List<TelematicVnetPoint> result = new List<TelematicVnetPoint>();

            if ((TeleForm == null) || (!HasVnetTelematicsData()))
                return result;

            DateTime startDate = FrameToTimeStamp(0) - timeError;
            DateTime endDate = FrameToTimeStamp(GetNumberOfFrames()) + timeError;

            switch (dataType)
            {
                case VnetDataSourceDataType.VnetSpeed:
                    result = TeleForm.Payload.TelematicVnetPoints.
                        Where(t => (t.SystemUtcTimestamp >= startDate && t.SystemUtcTimestamp <= endDate && t.VnetSpeed != null)
                        ).
                        ToList();
                    break;
                case VnetDataSourceDataType.VnetBrakingPosition:
                    result = TeleForm.Payload.TelematicVnetPoints.
                        Where(t => (t.SystemUtcTimestamp >= startDate && t.SystemUtcTimestamp <= endDate && t.VnetBrakePositionPercentage != null)
                        ).
                        ToList();
                    break;
                case VnetDataSourceDataType.VnetEngineSpeed:
                    result = TeleForm.Payload.TelematicVnetPoints.
                        Where(t => (t.SystemUtcTimestamp >= startDate && t.SystemUtcTimestamp <= endDate && t.VnetEngineSpeed != null)
                        ).
                        ToList();
                    break;
                case VnetDataSourceDataType.VnetThrottle:
                    result = TeleForm.Payload.TelematicVnetPoints.
                        Where(t => (t.SystemUtcTimestamp >= startDate && t.SystemUtcTimestamp <= endDate && t.VnetThrottlePositionPercentage != null)
                        ).
                        ToList();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("dataType", dataType, null);
            }

            return result;
        }


        /// <summary>
        /// Gets the T force data.
        /// </summary>
        /// <param name="includeAllData"> </param>
        /// <returns></returns>
        public double[] GetTForceData(bool includeAllData)
        {
            var tForceDataList = new List<double>();
            if (TfceForm != null && TfceForm.PayloadVersion == 0 && TfceForm.Payloads.Count > 0)
            {
                DateTime triggerTime = FrameTimeToTimeStamp(GetFirstFrameTime());

                tForceDataList.AddRange(TfceForm.Payloads.Where(tfs => includeAllData || tfs.Timestamp >= triggerTime).Select(tfs => (double) tfs.Tforce/100.0));
            }
            return (tForceDataList.ToArray());
        }

        /// <summary>
        /// Gets the index of the T force peak.
        /// </summary>
        /// <returns></returns>
        public int GetTForcePeak()
        {
            double[] peak = GetTForceData(false);
            int length = peak.GetLength(0);
            int index = -1;
            double max = 0;

            for (int i = 0; i < length; i++)
            {
                if (peak[i] > max)
                {
                    max = peak[i];
                    index = i;
                }
            }

            return ((index >= 0) ? index : 0);
        }

        /// <summary>
        /// Gets the time zone tag.
        /// </summary>
        /// <returns></returns>
        public string GetTimeZoneTag()
        {
            if (EvtcForm != null)
            {
                return EvtcForm.TimeZone;
            }

            return null;
        }

        /// <summary>
        /// Gets the trigger frame.
        /// </summary>
        /// <returns></returns>
        public int GetTriggerFrame()
        {
            int triggerFrame = GetTriggerFrameRaw() - GetVideoOffsetFv1(0);

            if (triggerFrame < 0)
            {
                triggerFrame = 0;
            }
            else
            {
                int numberOfFrames2 = GetNumberOfFrames2();

                if (triggerFrame >= numberOfFrames2)
                {
                    triggerFrame = numberOfFrames2 - 1;
                }
            }

            return triggerFrame;
        }

        /// <summary>
        /// Gets the time stamp of the frame the trigger took place on
        /// </summary>
        /// <returns>The trigger frame timestamp</returns>
        public DateTime GetTriggerFrameTimeStamp()
        {
            DateTime result = DateTime.MinValue;
            int min = int.MaxValue;
            CameraConfigType cameraConfigType = GetCameraConfigType();
            if ((cameraConfigType == CameraConfigType.BothActive || cameraConfigType == CameraConfigType.FrontActive)
                    && (GetEventType() != EventType.DoorClose && GetEventType() != EventType.DoorOpen))
            {
                if ((FndxForm != null) && (EvteForm != null))
                {
                    foreach (IFndxFormPayload payload in FndxForm.Payloads)
                    {
                        TimeSpan time = payload.Timestamp.Subtract(EvteForm.Payload.UtcTriggerTimeStamp);
                        int dif = (int) Math.Abs(time.Ticks);
                        if (dif < min)
                        {
                            result = payload.Timestamp;
                            min = dif;
                        }
                        else if (dif >= min)
                        {
                            break;
                        }
                    }
                }
            }
            else if (cameraConfigType == CameraConfigType.RearActive
                 //DoorOpenClose events contains Front + Rear video
                 || cameraConfigType == CameraConfigType.BothActive)
            {
                if ((RndxForm != null) && (EvteForm != null))
                {
                    foreach (IRndxFormPayload payload in RndxForm.Payloads)
                    {
                        TimeSpan time = payload.Timestamp.Subtract(EvteForm.Payload.UtcTriggerTimeStamp);
                        int dif = (int) Math.Abs(time.Ticks);
                        if (dif < min)
                        {
                            result = payload.Timestamp;
                            min = dif;
                        }
                        else if (dif >= min)
                        {
                            break;
                        }
                    }
                }
            }
            if (result == DateTime.MinValue)
            {
                throw new ApplicationException("No trigger frame timestamp has been found in DCE file.");
            }
            return result;
        }

        public DateTime GetUTCEventTime()
        {
            return (EvteForm != null && EvteForm.Payload != null) ? (EvteForm.Payload.UtcTriggerTimeStamp) : (DateTime.MinValue);
        }

        /// <summary>
        /// Gets the vertical g force data.
        /// </summary>
        /// <param name="includeAllData"> </param>
        /// <returns></returns>
        public double[] GetVerticalGForceData(bool includeAllData)
        {
            var vGForce = new List<double>();
            if (TfceForm != null && TfceForm.Payloads.Count > 0)
            {
                DateTime triggerTime = FrameTimeToTimeStamp(GetFirstFrameTime());

                vGForce.AddRange(TfceForm.Payloads.Where(tfs => includeAllData || tfs.Timestamp >= triggerTime).Select(tfs => (double) tfs.ZAxis/100));
            }
            return vGForce.ToArray();
        }

        /// <summary>
        /// Gets the video playback length.
        /// </summary>
        /// <returns></returns>
        public int GetVideoPlaybackLength()
        {
            return ((GetNumberOfFrames() - 1) * GetFramePeriod());
        }

        /// <summary>
        /// Gets the video trigger offset.
        /// </summary>
        /// <returns></returns>
        public int GetVideoTriggerOffset()
        {
            return GetTriggerFrame() * GetFramePeriod();
        }

        /// <summary>
        /// Gets whether or not the Event File contains a Vehicle Information Module data form
        /// </summary>
        /// <returns>True if VIMD form exists. False if not.</returns>
        public bool GetVIMDataExists()
        {
            return FormHeaders.Contains(FormName.VimdForm);
        }

        /// <summary>
        /// Gets the list of Warnings available
        /// from WARN forms and GDAT ER Logs.
        /// </summary>
        /// <returns></returns>
        public List<ErLog> GetWarningsList()
        {
            var result = new List<ErLog>();

            if (WarnForms != null)
            {
                foreach (WarnForm warnForm in WarnForms)
                {
                    if (warnForm.ErLogs != null)
                        result.AddRange(warnForm.ErLogs);
                }
            }

            if (GdatForms != null && GdatForms.Count > 0)
            {
                GdatForm gdatWarnForm = GdatForms.FirstOrDefault(g => g.FormType == GdatFormType.Erl0001);
                if (gdatWarnForm != null
                    && gdatWarnForm.Payload != null
                    && gdatWarnForm.Payload.ErLogs != null)
                {
                    result.AddRange(gdatWarnForm.Payload.ErLogs);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the warning information.
        /// </summary>
        /// <returns></returns>
        public string GetWarningText()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns a boolean indicating if the file has audio data.
        /// </summary>
        public bool HasAudioData()
        {
            return FormHeaders.Contains(FormName.AudeForm);
        }

        /// <summary>
        /// Returns a boolean indiciating if the file contains telematics data
        /// </summary>
        public bool HasTelematicsData()
        {
            if (FormHeaders.Contains(FormName.TeleForm))
            {
                if ((TeleForm != null) && 
                    (TeleForm.Payload != null) &&
                    (TeleForm.Payload.TelematicPoints.Count > 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a boolean indiciating if the file contains VNET telematics data
        /// </summary>
        public bool HasVnetTelematicsData()
        {
            if (FormHeaders.Contains(FormName.TeleForm))
            {
                if ((TeleForm != null) &&
                    (TeleForm.Payload != null) &&
                    (TeleForm.Payload.TelematicVnetPoints.Count > 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a boolean indicating if the corresponding telemetric data is available
        /// </summary>
        public bool HasTelemetricsTypes(DataSourceDataType dataType)
        {
            if (TeleForm == null || !HasTelematicsData())
                return false;

            switch (dataType)
            {
                case DataSourceDataType.GpsSpeed:
                    return TeleForm.Payload.TelematicPoints.Any(t => t.GpsSpeed != null);
                case DataSourceDataType.Speed:
                    return TeleForm.Payload.TelematicPoints.Any(t => t.Speed != null);
                case DataSourceDataType.Position:
                    return TeleForm.Payload.TelematicPoints.Any(t => t.Position != null);
                case DataSourceDataType.Direction:
                    return TeleForm.Payload.TelematicPoints.Any(t => t.Position != null && t.Position.Heading >= 0.0);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns a boolean indicating if the corresponding telemetric data is available
        /// </summary>
        public bool HasVnetTelemetricsTypes(VnetDataSourceDataType dataType)
        {
            if (TeleForm == null || !HasVnetTelematicsData())
                return false;

            switch (dataType)
            {
                case VnetDataSourceDataType.VnetSpeed:
                    return TeleForm.Payload.TelematicVnetPoints.Any(t => t.VnetSpeed != null);
                case VnetDataSourceDataType.VnetBrakingPosition:
                    return TeleForm.Payload.TelematicVnetPoints.Any(t => t.VnetBrakePositionPercentage != null);
                case VnetDataSourceDataType.VnetEngineSpeed:
                    return TeleForm.Payload.TelematicVnetPoints.Any(t => t.VnetEngineSpeed != null);
                case VnetDataSourceDataType.VnetThrottle:
                    return TeleForm.Payload.TelematicVnetPoints.Any(t => t.VnetThrottlePositionPercentage != null);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Indicates if the file contains ER Log information.
        /// </summary>
        /// <returns></returns>
        public bool IsGDatErLogFile()
        {
            if (GdatForms != null)
                return GdatForms.Exists(g => g.FormType == GdatFormType.Erl0001);
            return false;
        }

        /// <summary>
        /// Determines whether [is trigger info available].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is trigger info available]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsInfoAvailable()
        {
            if (FormHeaders.Contains(FormName.EvteForm) && FormHeaders.Contains(FormName.EvtcForm))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets whether or not Audio is enabled
        /// </summary>
        /// <remarks>
        /// Called on file download to check whether the site has audio enabled
        /// </remarks>
        /// <returns>True if audio is enabled. False if not.</returns>
        public bool AudioIsEnabled()
        {
            return EvtcForm.AudioEnabled;
        }

        /// <summary>
        /// Determines if the file contains shock filter onoff information.
        /// </summary>
        /// <returns>True, if the file contains it; False, otherwise.</returns>
        public bool IsShockFilterOn()
        {
            if (EvtcForm != null)
            {
                return EvtcForm.ShockTriggerEnabled;
            }

            return false;
        }

        /// <summary>
        /// Determines if the file is a research file.
        /// </summary>
        /// <returns>True, if the file has the SAVE Form; False, otherwise.</returns>
        public bool IsResearchFile()
        {
            return (FormHeaders.Contains(FormName.SaveForm));
        }

        /// <summary>
        /// Reads the form.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public byte[] ReadForm(string name)
        {
            // R3 is the format and current form headers are a list for some tags
            if (FormHeaders.GetNames().Contains(name) && FormHeaders[name] != null)
            {
                if (FormHeaders[name].Count == 1)
                {
                    FormHeader formHeader = FormHeaders[name].FirstOrDefault();
                    if (formHeader != null)
                    {
                        var data = new byte[formHeader.DataLength];

                        Stream.Seek(formHeader.DataOffset, SeekOrigin.Begin);
                        Stream.Read(data, 0, data.Length);

                        return data;
                    }
                }
                else
                {
                    List<byte[]> dataList = ReadAllFormContent(name, true);
                    return CombineByteList(dataList);
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the form contents.
        /// </summary>
        /// <param name="formName">Name of the form.</param>
        /// <returns></returns>
        public byte[] ReadFormContents(string formName)
        {
            if (FormHeaders.GetNames().Contains(formName))
            {
                List<byte[]> dataList = ReadAllFormContent(formName, false);
                return CombineByteList(dataList);
            }

            return null;
        }

        /// <summary>
        /// Reads all form content.
        /// </summary>
        /// <param name="formName">Name of the form.</param>
        /// <param name="includeHeader">if set to <c>true</c> [include header].</param>
        /// <returns></returns>
        private List<byte[]> ReadAllFormContent(string formName, bool includeHeader)
        {
            var dataList = new List<byte[]>();

            int headerListCount = FormHeaders[formName].Count;

            uint formHeaderSize = FormHeaderSize(formName);

            for (int headerIndex = 0; headerIndex < headerListCount; headerIndex++)
            {
                FormHeader formHeader = FormHeaders[formName][headerIndex];

                // Exclude the header from the first header, the include header field indicates if
                // header is required
                uint headerLength = includeHeader && (headerIndex == 0) ? 0 : formHeaderSize;
                int length = (int)(formHeader.DataLength - headerLength);

                var data = new byte[length];

                uint dataOffset = formHeader.DataOffset + headerLength;

                Stream.Seek(dataOffset, SeekOrigin.Begin);
                Stream.Read(data, 0, data.Length);

                dataList.Add(data);
            }

            return dataList;
        }

        private uint FormHeaderSize(string formName)
        {
            string tag = formName.ToLower();
            // Forms having multiple headers
            if (tag == FormName.Ugps.ToLower() ||
                tag == FormName.UfviForm.ToLower() ||
                tag == FormName.VfweForm.ToLower() ||
                tag == FormName.VafForm1.ToLower() ||
                tag == FormName.VafForm2.ToLower() ||
                tag == FormName.VafForm3.ToLower() ||
                tag == FormName.VafForm4.ToLower() ||
                tag == FormName.RearVideoForm.ToLower())
            {
                return 3;
            }

            // Rest of the forms dont have a header
            return 0;
        }

        /// <summary>
        /// Combines the byte list.
        /// </summary>
        /// <param name="byteList">The byte list.</param>
        /// <returns></returns>
        private byte[] CombineByteList(List<byte[]> byteList)
        {
            var result = new byte[byteList.Sum(arr => arr.Length)];
            int offset = 0;

            foreach (byte[] data in byteList)
            {
                data.CopyTo(result, offset);
                offset += data.Length;
            }

            return result;
        }
      
        /// <summary>
        /// Saves the event to disk.
        /// </summary>
        /// <param name="fullName">The full name.</param>
        public void SaveEventToDisk(string fullName)
        {
            Stream.SaveEventToDisk(fullName);
        }

        /// <summary>
        /// Returns the verification status of the file.
        /// </summary>
        public FileVerificationStatusType VerifyFile()
        {
            try
            {
                if (_fileVerificationStatusType == FileVerificationStatusType.NotVerified)
                {
                    if (FormHeaders.Contains(FormName.VkeyForm))
                    {
                        var vkeyForm = new VkeyForm(FormHeaders[FormName.VkeyForm].First());
                        vkeyForm.Initialize(Stream);

                        var streamArray = new byte[Stream.Length];
                        Stream.Seek(0, SeekOrigin.Begin);
                        Stream.Read(streamArray, 0, streamArray.Length);

                        uint streamCrc;
                        using(var br = new BinaryReader(new MemoryStream(streamArray)))
                        {
                            br.BaseStream.Position = 0; //take the whole file
                            var length = (int)br.BaseStream.Length; //take the whole file
                            streamCrc = (uint)Crc.Crc32(br.ReadBytes(length), 0, (int)vkeyForm.CrcBounds);
                        }

                        _fileVerificationStatusType = (streamCrc == vkeyForm.Crc) ? FileVerificationStatusType.Verified : FileVerificationStatusType.Failed;
                        if (_fileVerificationStatusType == FileVerificationStatusType.Failed)
                        {
                            HSLog.Log(@"Failed to verify file: streamCrc({0}) not equals to vkey.Crc({1}).", streamCrc, vkeyForm.Crc);
                        }
                    }
                    else
                    {
                        _fileVerificationStatusType = FileVerificationStatusType.MissingVkey;
                        HSLog.Log(@"Failed to verify file: This DCE file don't contains VKEY form.");
                    }
                }
            }
            catch (Exception exception)
            {
                HSLog.Log(@"Failed to verify file with exception {0}.", exception.Message);
                if (exception.InnerException != null)
                {
                    HSLog.Log(@"Inner exception is {0}", exception.InnerException.Message);
                }
                _fileVerificationStatusType = FileVerificationStatusType.Failed;
            }

            return _fileVerificationStatusType;
        }

        /// <summary>
        /// Indicates if a stream contains a cloud public key GDAT Event Form, 
        /// </summary>
        /// <returns>True or False</returns>
        public bool ContainsCloudPublicKey()
        {
            return GdatForms != null && GdatForms.Any(x => x.FormType == GdatFormType.CloudPublicKey);
        }

        /// <summary>
        /// Indicates if a stream contains a SD Card key GDAT Event Form, 
        /// </summary>
        /// <returns>True or False</returns>
        public bool ContainsSdCardKey()
        {
            return GdatForms != null && GdatForms.Any(x => x.FormType == GdatFormType.SdCardKey);
        }

        /// <summary>
        /// Extracts the cloud public key from the stream 
        /// </summary>
        /// <returns>a string containing the cloud public key or null if it doenst exist</returns>
        public string ExtractCloudPublicKey()
        {
            if (GdatForms == null)
                return null;
            GdatForm gdatForm = GdatForms.FirstOrDefault(x => x.FormType == GdatFormType.CloudPublicKey);
            if (gdatForm == null)
                return null;
            return gdatForm.Data;
        }

        /// <summary>
        /// Extracts the SD Card key from the stream
        /// </summary>
        /// <returns>a string containing the sd card key or null if it doenst exist</returns>
        public string ExtractSdCardKey()
        {
            if (GdatForms == null)
                return null;
            GdatForm gdatForm = GdatForms.FirstOrDefault(x => x.FormType == GdatFormType.SdCardKey);
            if (gdatForm == null)
                return null;
            return gdatForm.Data;
        }

        /// <summary>
        /// Extracts the top level device associated with SD Card Key
        /// </summary>
        /// <returns>Serial number of top level device</returns>
        public string ExtractSdCardKeySerialNumber()
        {
            if (GdatForms == null)
                return null;
            GdatForm gdatForm = GdatForms.FirstOrDefault(x => x.FormType == GdatFormType.SdCardKey);
            if (gdatForm == null)
                return null;
            return gdatForm.EventRecorderSerialNumber;
        }

        /// <summary>
        /// Extracts the top level site associated with SD Card Key
        /// </summary>
        /// <returns>Site id of top level device</returns>
        public string ExtractSdCardKeySiteName()
        {
            if (GdatForms == null)
                return null;
            GdatForm gdatForm = GdatForms.FirstOrDefault(x => x.FormType == GdatFormType.SdCardKey);
            if (gdatForm == null)
                return null;
            return gdatForm.SiteId;
        }

        /// <summary>
        /// LHV media file uses this method to render the location on map
        /// </summary>
        /// <returns></returns>
        public IList<UdvrGpsEntryType0X02> GetUGpsPoints()
        {
            List<UgpsForm> uGpsFormList = new List<UgpsForm>();

            if (FormHeaders.Contains(FormName.Ugps))
            {
                for (int headerIndex = 0; headerIndex < FormHeaders[FormName.Ugps].Count; headerIndex++)
                {
                    UgpsForm uGpsForm = new UgpsForm(FormHeaders[FormName.Ugps][headerIndex], FormName.Ugps, _hasDataHeader);
                    uGpsForm.Initialize(Stream);
                    uGpsFormList.Add(uGpsForm);
                }
            }

            return uGpsFormList.SelectMany(u => u.Payloads).ToList();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a flag indicating if the passed in payload version is the flex device
        /// </summary>
        /// <param name="payloadVersion"></param>
        /// <returns></returns>
        private static bool IsFlexDevice(int payloadVersion)
        {
            return payloadVersion == 1;
        }

        /// <summary>
        /// Filters the data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="sampleSize">Size of the sample.</param>
        private void FilterData(Array data, int sampleSize)
        {
            if (sampleSize < 1)
            {
                SpecialFilter(data, sampleSize);
                return;
            }
            int length = data.GetLength(0);
            double[] result = new double[length];
            data.CopyTo(result, 0);

            double sum;
            int index;
            double val;

            for (int i = 0; i < length; i++)
            {
                sum = 0;

                for (int j = 0; j < sampleSize; j++)
                {
                    index = i + j;

                    if (index < length)
                    {
                        sum += (double) data.GetValue(index);
                    }
                }

                val = sum/sampleSize;

                result.SetValue(val, i);
            }

            result.CopyTo(data, 0);
        }

        /// <summary>
        /// Converts a frame number to its time stamp.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <returns></returns>
        private DateTime FrameToTimeStamp(int frame)
        {
            return FrameTimeToTimeStamp((int)FrameNumberToTime(frame));
        }

        /// <summary>
        /// Gets the minimum time stamp for all videos/events
        /// </summary>
        /// <returns>the time stamp</returns>
        private DateTime GetFirstTimeForAllData()
        {
            DateTime audioStartTime = GetFirstTimeStamp(TimeStampedDataType.AudioData);
            DateTime frontStartTime = DateTime.MinValue;

            // Next Gen: Door events will never have forward looking video
            if (GetEventType() != EventType.DoorClose && GetEventType() != EventType.DoorOpen)
                frontStartTime = GetFirstTimeStamp(TimeStampedDataType.FrontView);

            DateTime rearStartTime = GetFirstTimeStamp(TimeStampedDataType.RearView);
            DateTime tforceStartTime = DateTime.MinValue;

            if (GetEventType() != EventType.DoorClose && GetEventType() != EventType.DoorOpen)
                tforceStartTime = GetFirstTimeStamp(TimeStampedDataType.Tforces);

            if (audioStartTime > frontStartTime && audioStartTime > rearStartTime && audioStartTime > tforceStartTime)
            {
                return audioStartTime;
            }

            if (frontStartTime > rearStartTime && frontStartTime > tforceStartTime && frontStartTime > audioStartTime)
            {
                return frontStartTime;
            }

            if (rearStartTime > frontStartTime && rearStartTime > tforceStartTime && rearStartTime > audioStartTime)
            {
                return rearStartTime;
            }


            if (tforceStartTime > rearStartTime && tforceStartTime > frontStartTime && tforceStartTime > audioStartTime)
            {
                 return tforceStartTime;
            }


            return DateTime.MinValue;
        }

        /// <summary>
        /// Gets the minimum time stamp for the specified tag
        /// </summary>
        /// <returns>the time stamp</returns>
        private DateTime GetFirstTimeStamp(TimeStampedDataType timeStampedDataType)
        {
            DateTime startTime = DateTime.MinValue;
            try
            {
                switch (timeStampedDataType)
                {
                    case TimeStampedDataType.AudioData:
                        return (AndxForm != null) ? (AndxForm.Payloads.First().Timestamp) : (startTime);

                    case TimeStampedDataType.FrontView:
                        return (FndxForm != null) ? (FndxForm.Payloads.First().Timestamp) : (startTime);

                    case TimeStampedDataType.RearView:
                        return (RndxForm != null) ? (RndxForm.Payloads.First().Timestamp) : (startTime);

                    case TimeStampedDataType.Tforces:
                        return TfceForm != null ? (TfceForm.Payloads.First().Timestamp) : (startTime);
                }
            }
            catch (Exception ex)
            {
                HSLog.Log(ex.ToString());
                return DateTime.MinValue;
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Gets the absolutely exact trigger frame number. Not corrected by the amount of video discarded to
        /// the beginning. May not represent the correct frame number if evf or sef files are used
        /// </summary>
        /// <returns></returns>
        private int GetTriggerFrameRaw()
        {
            int msTimeDeviationMin = int.MaxValue;
            int triggerFrame = 0;

            if (EvtcForm == null || EvteForm == null)
                return 0;

            DateTime triggerTimestamp = EvteForm.Payload.UtcTriggerTimeStamp;
            if (EvtcForm.FrontCameraEnabled && FndxForm != null)
            {
                foreach (IFndxFormPayload payload in FndxForm.Payloads)
                {
                    if ((payload.PostProcess == PostProcessType.Discard) ||
                        (payload.PostProcess == PostProcessType.Keep))
                    {
                        TimeSpan timeSpan = payload.Timestamp.Subtract(triggerTimestamp);

                        long numTicks = Math.Abs(timeSpan.Ticks);
                        int msTimeDeviation = (int)numTicks;

                        if (msTimeDeviation < msTimeDeviationMin)
                        {
                            msTimeDeviationMin = msTimeDeviation;
                        }
                        else if (msTimeDeviation >= msTimeDeviationMin)
                        {
                            break;
                        }

                        triggerFrame++;
                    }
                }
            }
            if(triggerFrame == 0 || !EvtcForm.FrontCameraEnabled || FndxForm == null)
            {
                if (RndxForm != null)
                {
                    msTimeDeviationMin = int.MaxValue;
                    triggerFrame = 0;

                    foreach (PayloadRndx.IRndxFormPayload payload in RndxForm.Payloads)
                    {
                        if ((payload.PostProcess == PostProcessType.Discard) ||
                            (payload.PostProcess == PostProcessType.Keep))
                        {
                            TimeSpan timeSpan = payload.Timestamp.Subtract(triggerTimestamp);

                            long numTicks = Math.Abs(timeSpan.Ticks);
                            int msTimeDeviation = (int)numTicks;

                            if (msTimeDeviation < msTimeDeviationMin)
                            {
                                msTimeDeviationMin = msTimeDeviation;
                            }
                            else if (msTimeDeviation >= msTimeDeviationMin)
                            {
                                break;
                            }
                            triggerFrame++;
                        }
                    }
                }
            }
            if (triggerFrame > 0)
                --triggerFrame;

            return triggerFrame;
        }
        /// <summary>
        /// R3 is the format and there are branches for R2 also
        /// Get the frame rate, in hundredths of a frame per second, of the video 
        /// component.  For example, 
        ///
        ///          Rate    Frame (per second)
        ///          ----    -----------------
        ///           100          1.00
        ///            50          0.50
        ///
        /// Handles the case where the file could be a VehicleInfoModule EventLog or a ER log that has only 
        /// warnings and no events
        /// </summary>
        /// <returns></returns>
        private int GetVideoFrameRate()
        {
            if (UfviFormData != null)
            {
                // all events that use the ufvi form get a 1:1 fps for video (i.e. 1 sec per frame)
                return 1000;
            }
            if (EvteForm == null || EvtcForm == null)
            {
                //FndxForm is the frontside video form and it always runs at 100 (1 per second) regardless of the event type
                return 100;
            }
            if (EvteForm.Payload.EventTypeId == (int) EventType.ElogOfflineTrcNoEvent ||
                EvteForm.Payload.EventTypeId == (int) EventType.PtmElog)
            {
                return EvtcForm.PtmVideoFrameRate;
            }
            return EvtcForm.EventVideoFrameRate;
        }

        /// <summary>
        /// Offsets the payloads coming from each video. Due to dual view, it is possible to lose the FV, RV or both
        /// frames going back to the beginning for one of the files.  This method gets a "corrected" frame number
        /// by adding the number of discarded or kept frames that precede the first time stamp of all data.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <returns></returns>
        private int GetVideoOffsetFv1(int frame)
        {
            int offset = 0;
            DateTime firstVideoTs = GetFirstTimeForAllData();
            CameraConfigType cameraConfigType = GetCameraConfigType();
            EventType eventType = GetEventType();

            // Next Gen - Don't see Front Video for door events
            if ((cameraConfigType == CameraConfigType.BothActive || cameraConfigType == CameraConfigType.FrontActive)
                && (eventType != EventType.DoorClose && eventType != EventType.DoorOpen))
            {
                if (FndxForm != null)
                    offset += FndxForm.Payloads.Where(payload => (payload.PostProcess == PostProcessType.Discard)
                        || (payload.PostProcess == PostProcessType.Keep)).
                        Where(frameInfo => frameInfo.Timestamp.Ticks < firstVideoTs.Ticks).Count();
            }

            // Included door events here to count up the number of discarded video frames at the begining. For the door close event
            // there would be no discarded video frames. Only when there is a video around the trigger time, there would be a rear view video available in this event
            // we want to count up the number of the discarded frames hear. This is important because EVTE payload has been calculated based on the frame offset and the time stamp
            // of thevideo frame at trigger.
            if (cameraConfigType == CameraConfigType.RearActive || eventType == EventType.DoorClose || eventType == EventType.DoorOpen)
            {
                if (RndxForm != null)
                    offset += RndxForm.Payloads.Where(payload => (payload.PostProcess == PostProcessType.Discard)
                        || (payload.PostProcess == PostProcessType.Keep)).
                        Where(frameInfo => frameInfo.Timestamp.Ticks < firstVideoTs.Ticks).Count();
            }

            return frame + offset;
        }
        /// <summary>
        /// Secials the filter.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="sampleSize">Size of the sample.</param>
        private void SpecialFilter(Array data, int sampleSize)
        {
            if (sampleSize < 0)
            {
                if (sampleSize == -1)
                {
                    int length = data.GetLength(0);

                    var longRunningAverage = new double[length];
                    var shortRunningAverage = new double[length];

                    data.CopyTo(longRunningAverage, 0);
                    data.CopyTo(shortRunningAverage, 0);

                    FilterData(longRunningAverage, 16);
                    FilterData(shortRunningAverage, 50);

                    for (int i = 0; i < length; i++)
                    {
                        data.SetValue((double) longRunningAverage.GetValue(i)
                                    - (double) shortRunningAverage.GetValue(i),
                                      i);
                    }
                }
            }
        }

        #endregion
    }
}
