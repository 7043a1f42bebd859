/*
 * Reads an event recording made of named forms from one shared stream and answers questions about
 * it: frame timing, acceleration samples, audio, telematics points, warnings, keys and raw form
 * bytes. Each form is parsed lazily by a property on its first read, found through the FormHeaders
 * index given to the constructor, and most properties keep the parsed form for later reads. When
 * an older form type is absent, several properties rebuild it in memory from newer forms (UAUI,
 * UFVI, UIVI, UGPS with UVNT, UACC with UACL). Timing methods build on each other:
 * GetVideoFrameRate and GetTriggerFrameRaw feed the frame/time conversions, GetFirstFrameTime, the
 * frame counts and the g-force windows, and every parse or raw read seeks the same Stream that
 * Dispose closes.
 */
using BradeNix.EventFile.Domain;
using Point = BradeNix.EventFile.Domain.Point;
using BradeNix.EventFile.EnumTypes;
using BradeNix.EventFile.ExtensionMethods;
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
using BradeNix.EventFile.InternalForms.TFCE;
using BradeNix.EventFile.InternalForms.UACC;
using BradeNix.EventFile.InternalForms.UACL;
using BradeNix.EventFile.InternalForms.UAUD;
using BradeNix.EventFile.InternalForms.UAUI;
using BradeNix.EventFile.InternalForms.UFVI;
using BradeNix.EventFile.InternalForms.UGPS;
using BradeNix.EventFile.InternalForms.UIVI;
using BradeNix.EventFile.InternalForms.UVNT;
using BradeNix.EventFile.InternalForms.VFWE;
using BradeNix.EventFile.InternalForms.VKEY;
using BradeNix.EventFile.InternalForms.VRWE;
using BradeNix.EventFile.InternalForms.WARN;
using BradeNix.EventFile.Transforms;
using BradeNix.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BradeNix.EventFile
{
    /// <summary>
    /// Takes ownership of the stream passed in: Dispose closes it, so the caller must not keep
    /// using that stream after disposing this object.
    /// </summary>
    internal class EventFileProcessor : IEventFile, IDisposable
    {
        /// <summary>
        /// Maps a four-character form name to the headers of every instance of that form in the
        /// file; the properties mostly use [name].First(), while the list-building ones walk all
        /// instances in order.
        /// </summary>
        protected InternalForms.FormHeaders FormHeaders;
        /// <summary>
        /// Whole event file; each lazy Initialize call and each raw read seeks it to an absolute
        /// offset, so nothing depends on where a previous call left its position.
        /// </summary>
        protected Stream Stream;
        /// <summary>
        /// Copied from FVER once in the constructor and passed to the index form constructors
        /// (ANDX, FNDX, RNDX) so they can pick their layout.
        /// </summary>
        private readonly int _fileVersion;
        private readonly FverForm _fverForm;
        /// <summary>
        /// True for file version 400 and above; handed to every payload form constructor, which
        /// uses it to decide how the form's data starts.
        /// </summary>
        protected readonly bool _hasDataHeader;
        private AndxForm _andxForm;
        private UauiForm _uauiForm;
        private AudeForm _audeForm;
        private UaudForm _uaudForm;
        private EvtcForm _evtcForm;
        private EvteForm _evteForm;
        /// <summary>
        /// Cached verification result; starts as NotVerified and VerifyFile only does the CRC work
        /// while it still holds that value, so later calls return the stored outcome.
        /// </summary>
        protected FileVerificationStatusType _fileVerificationStatusType;
        private FndxForm _fndxForm;
        /// <summary>
        /// Every GDAT instance in file order; stays null until GdatForms is first read, and stays
        /// null when the file has no GDAT form.
        /// </summary>
        private List<GdatForm> _gdatForms;
        private RndxForm _rndxForm;
        private TeleForm _teleForm;
        private TfceForm _tfceForm;
        private VfweForm _vfweForm;
        /// <summary>
        /// First instances of the auxiliary video forms VAF1 to VAF4, parsed with the same VfweForm
        /// type as the front video under their own tag.
        /// </summary>
        private VfweForm _auxFormVaf1;
        private VfweForm _auxFormVaf2;
        private VfweForm _auxFormVaf3;
        private VfweForm _auxFormVaf4;
        private VrweForm _vrweForm;
        /// <summary>
        /// First instances of VA1E to VA4E, parsed on demand; IsAuxiliaryVideoEnabled checks only
        /// the headers and never loads these.
        /// </summary>
        private AuxVaeForm _va1eForm;
        private AuxVaeForm _va2eForm;
        private AuxVaeForm _va3eForm;
        private AuxVaeForm _va4eForm;
        /// <summary>
        /// Every WARN instance, built the same way as _gdatForms when WarnForms is first read.
        /// </summary>
        private List<WarnForm> _warnForms;
        /// <summary>
        /// First instances of the auxiliary index forms 1NDX to 4NDX; unlike ANDX, FNDX and RNDX
        /// they have no rebuild path, so they are null when the header is absent.
        /// </summary>
        private AuxNdxForm _a1ndxForm;
        private AuxNdxForm _a2ndxForm;
        private AuxNdxForm _a3ndxForm;
        private AuxNdxForm _a4ndxForm;
        /// <summary>
        /// First instance of each VAI form; the matching vaiNFormList holds all instances and is
        /// filled in the same step.
        /// </summary>
        private UfviForm _vaiForm1;
        private UfviForm _vaiForm2;
        private UfviForm _vaiForm3;
        private UfviForm _vaiForm4;
        private UfviForm _ufviForm;
        private UiviForm _uiviForm;
        private UgpsForm _uGpsForm;
        private UvntForm _uvntForm;
        /// <summary>
        /// Set at the end of Dispose so repeated calls return early and the stream is disposed
        /// once.
        /// </summary>
        protected bool _disposed;
        /// <summary>
        /// Raised when null is assigned to AudeForm or UaudForm; both getters then hand back null
        /// in place of the parsed audio forms, and nothing in this class lowers it again.
        /// </summary>
        private bool AudioDeleted;
        /// <summary>
        /// Raised when null is assigned to VrweForm; the getter then yields null even though the
        /// VRWE header is still present.
        /// </summary>
        private bool RearVideoDeleted;
        /// <summary>
        /// These lists stay null until the matching first-instance property (VaiFormData1..4,
        /// UfviFormData, UiviFormData, UgpsFormData) is read, because that getter creates them;
        /// GetFirstLastFrameTime reads the property before touching its list for this reason.
        /// </summary>
        protected List<UfviForm> vai1FormList;
        protected List<UfviForm> vai2FormList;
        protected List<UfviForm> vai3FormList;
        protected List<UfviForm> vai4FormList;
        protected List<UfviForm> ufviFormList;
        protected List<UiviForm> uiviFormList;
        protected List<UgpsForm> uGpsFormList;
        /// <summary>
        /// Int32.MinValue means not yet computed; GetFirstFrameTime fills it once and then only
        /// re-snaps it to the frame period.
        /// </summary>
        protected int _firstFrameTime = Int32.MinValue;

        /// <summary>
        /// Only FVER is parsed here, because its version decides _hasDataHeader, which every other
        /// form constructor needs; all remaining forms wait until a property is read.
        /// </summary>
        public EventFileProcessor(Stream stream, InternalForms.FormHeaders formHeaders)
        {
            Stream = stream;
            FormHeaders = formHeaders;

            // The first FVER instance is read straight from the shared stream; any other FVER
            // instances are ignored.
            _fverForm = new FverForm(formHeaders["FVER"].First());
            _fverForm.Initialize(stream);

            _fileVersion = _fverForm.FileVersion;

            // Example: a version of 400 or 512 gives true, 399 gives false.
            _hasDataHeader = _fverForm.FileVersion >= 400;
            _fileVerificationStatusType = FileVerificationStatusType.NotVerified;
        }

        #region IDisposable
        /// <summary>
        /// Standard dispose pattern; the disposing flag guards the managed stream, and _disposed
        /// makes the method idempotent.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) { return; }

            if (disposing)
            {
                // Closes the shared stream, after which every lazy property that has not yet
                // parsed its form can no longer read it.
                Stream.Dispose();
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region Form Properties
        /// <summary>
        /// Returns the audio index form: the cached one, else the ANDX form from the file, else one
        /// rebuilt from UAUI; null when none of these exist.
        /// </summary>
        protected InternalForms.ANDX.AndxForm AndxForm
        {
            get
            {
                // Once set, the cached form is returned without touching the stream again.
                if (_andxForm != null) { return _andxForm; }

                // No ANDX form in the file, so build its bytes from the UAUI form, which also
                // needs the UFVI and UIVI data to produce the index.
                if (!FormHeaders.Contains("ANDX"))
                {
                    var uauiForm = UauiForm;
                    
                    // Reading UfviFormData and UiviFormData here also fills ufviFormList and
                    // uiviFormList as a side effect.
                    var reassembleStream = uauiForm != null ? uauiForm.TransformUauiToAndxStream(UfviFormData, UiviFormData) : null;
                    // A null rebuild is not cached, so every later read of AndxForm tries the
                    // reassembly again.
                    if (reassembleStream == null) { return _andxForm; }

                    // A synthetic header is sized to the rebuilt stream so AndxForm can treat the
                    // in-memory bytes as if they were a stored ANDX form.
                    var formheader = new InternalForms.FormHeader("ANDX", (uint) reassembleStream.Length);
                    
                    _andxForm = new AndxForm(formheader, _fileVersion, _hasDataHeader);
                    // Initialized from the rebuilt stream, not from the shared file stream.
                    _andxForm.Initialize(reassembleStream);

                    return _andxForm;
                }

                _andxForm = new AndxForm(FormHeaders["ANDX"].First(), _fileVersion, _hasDataHeader);
                _andxForm.Initialize(Stream);

                return _andxForm;
            }
        }

        /// <summary>
        /// Parses the first UAUI instance on first use; stays null when the file has none.
        /// </summary>
        protected InternalForms.UAUI.UauiForm UauiForm 
        {
            get
            {
                if (_uauiForm == null && FormHeaders.Contains("UAUI"))
                {
                    _uauiForm = new UauiForm(FormHeaders["UAUI"].First(), _hasDataHeader);
                    _uauiForm.Initialize(Stream);
                }
                
                return _uauiForm; 
            }
        }

        public int FileVersion
        {
            get { return _fileVersion; }
        }

        /// <summary>
        /// Returns the audio data form: the AUDE form from the file, or one rebuilt from UAUD when
        /// AUDE is absent; the setter lets callers drop the audio.
        /// </summary>
        protected AudeForm AudeForm
        {
            get
            {
                // Without AUDE, the audio is rebuilt from UAUD; UaudForm already yields null after
                // audio was deleted, so no rebuild happens then.
                if (!FormHeaders.Contains("AUDE"))
                {
                    var uaudForm = UaudForm;
                   
                    var reassembleStream = uaudForm != null ? uaudForm.TransformUaudToAudeStream() : null;
                    // When there is nothing to rebuild, whatever was last stored through the
                    // setter is returned, which is null after a delete.
                    if (reassembleStream == null) { return _audeForm; }

                    var formheader = new InternalForms.FormHeader("AUDE", (uint)reassembleStream.Length);

                    _audeForm = new AudeForm(formheader, _hasDataHeader);
                    
                    _audeForm.Initialize(reassembleStream);

                    return _audeForm;
                }
                // This branch has no cache check, so each read of AudeForm while AUDE exists
                // parses it again from the stream; GetAudioData reads the property several times
                // per call.
                _audeForm = new AudeForm(FormHeaders["AUDE"].First(), _hasDataHeader);
                _audeForm.Initialize(Stream);

                // A previous delete hides the freshly parsed form so the file's audio stays
                // removed for callers.
                _audeForm = AudioDeleted ? null : _audeForm;

                return _audeForm;
            }
            // Assigning null marks the audio as deleted for both AUDE and UAUD; a non-null value
            // is stored but does not clear that mark.
            set
            {
                if (value == null)
                {
                    AudioDeleted = true;
                }
                _audeForm = value;
            }
        }

        /// <summary>
        /// Parses the first UAUD instance on first use unless audio was deleted; shares the
        /// AudioDeleted flag with AudeForm.
        /// </summary>
        protected UaudForm UaudForm
        {
            get
            {
                if (_uaudForm == null && FormHeaders.Contains("UAUD") && !AudioDeleted)
                {
                    _uaudForm = new UaudForm(FormHeaders["UAUD"].First(), _hasDataHeader);
                    _uaudForm.Initialize(Stream);
                }

                // Clears any form parsed before the delete, so a delete after first use still
                // takes effect.
                _uaudForm = AudioDeleted ? null : _uaudForm;
                return _uaudForm;
            }
            // Setting null deletes audio for both audio properties, the same as AudeForm's setter.
            set
            {
                if(value == null)
                {
                    AudioDeleted = true;
                }
                _uaudForm = value;
            }
        }

        /// <summary>
        /// Parses the event configuration form on first use; most settings getters below return
        /// zero, null or a default when this is null.
        /// </summary>
        protected EvtcForm EvtcForm
        {
            get
            {
                if (_evtcForm == null && FormHeaders.Contains("EVTC"))
                {
                    _evtcForm = new EvtcForm(FormHeaders["EVTC"].First(), _hasDataHeader);
                    _evtcForm.Initialize(Stream);
                }

                return _evtcForm;
            }
        }

        /// <summary>
        /// Parses the event information form on first use; trigger time, event type and RFID data
        /// come from its Payload.
        /// </summary>
        protected EvteForm EvteForm
        {
            get
            {
                if (_evteForm == null && FormHeaders.Contains("EVTE"))
                {
                    _evteForm = new EvteForm(FormHeaders["EVTE"].First(),_hasDataHeader);
                    _evteForm.Initialize(Stream);
                }
                return _evteForm;
            }
        }

        /// <summary>
        /// Returns the front video index: the cached form, else FNDX from the file, else one
        /// rebuilt from the UFVI form; null when none exist.
        /// </summary>
        protected InternalForms.FNDX.FndxForm FndxForm
        {
            get
            {
                if (_fndxForm != null) { return _fndxForm; }

                if (!FormHeaders.Contains("FNDX"))
                {
                    // Only the first UFVI instance is passed to the rebuild, though reading the
                    // property also builds ufviFormList.
                    var ufviForm = UfviFormData;
                    var reassembleStream = ufviForm != null ? ufviForm.TransformUfviToFndxStream() : null;

                    // A null rebuild is not cached, so the reassembly is retried on the next read.
                    if (reassembleStream == null) { return _fndxForm; }

                    var formheader = new InternalForms.FormHeader("FNDX", (uint)reassembleStream.Length);

                    _fndxForm = new FndxForm(formheader, _fileVersion, _hasDataHeader);
                    _fndxForm.Initialize(reassembleStream);

                    return _fndxForm;
                }
                
                _fndxForm = new FndxForm(FormHeaders["FNDX"].First(), _fileVersion, _hasDataHeader);
                _fndxForm.Initialize(Stream);

                return _fndxForm;
            }
        }

        /// <summary>
        /// Parses every GDAT instance on first use and keeps them in file order; FirstOrDefault
        /// lookups below therefore pick the earliest matching instance.
        /// </summary>
        protected List<GdatForm> GdatForms
        {
            get
            {
                if (_gdatForms == null && FormHeaders.Contains("GDAT"))
                {
                    _gdatForms = new List<GdatForm>();
                    foreach (var formHeader in FormHeaders["GDAT"])
                    {
                        var g = new GdatForm(formHeader, _hasDataHeader);
                        g.Initialize(Stream);
                        _gdatForms.Add(g);
                    }
                }

                return _gdatForms;
            }
        }

        /// <summary>
        /// Returns the rear video index: cached, else RNDX from the file, else one rebuilt from the
        /// first UIVI instance; null when none exist.
        /// </summary>
        protected RndxForm RndxForm
        {
            get
            {
                if (_rndxForm != null) { return _rndxForm; }

                if (!FormHeaders.Contains("RNDX"))
                {
                    var uiviForm = UiviFormData;
                    var reassembleStream = uiviForm != null ? uiviForm.TransformUiviToRndxStream() : null;
                    if (reassembleStream == null) { return _rndxForm; }

                    var formheader = new InternalForms.FormHeader("RNDX", (uint)reassembleStream.Length);
                    
                    _rndxForm = new RndxForm(formheader, _fileVersion, _hasDataHeader);
                    _rndxForm.Initialize(reassembleStream);

                    return _rndxForm;
                }

                _rndxForm = new RndxForm(FormHeaders["RNDX"].First(), _fileVersion, _hasDataHeader);
                _rndxForm.Initialize(Stream);

                return _rndxForm;
            }
        }

        /// <summary>
        /// Loads the 1NDX auxiliary index on first use; the constructor receives the tag so one
        /// AuxNdxForm type serves all four auxiliary indexes.
        /// </summary>
        private AuxNdxForm A1ndxForm
        {
            get
            {
                if (_a1ndxForm == null && FormHeaders.Contains("1NDX"))
                {
                    _a1ndxForm = new AuxNdxForm(FormHeaders["1NDX"].First(), "1NDX", _hasDataHeader);
                    _a1ndxForm.Initialize(Stream);
                }
                return _a1ndxForm;
            }
        }

        /// <summary>
        /// Same pattern as A1ndxForm for the 2NDX tag.
        /// </summary>
        private AuxNdxForm A2ndxForm
        {
            get
            {
                if (_a2ndxForm == null && FormHeaders.Contains("2NDX"))
                {
                    _a2ndxForm = new AuxNdxForm(FormHeaders["2NDX"].First(), "2NDX", _hasDataHeader);
                    _a2ndxForm.Initialize(Stream);
                }
                return _a2ndxForm;
            }
        }

        /// <summary>
        /// Same pattern as A1ndxForm for the 3NDX tag.
        /// </summary>
        private AuxNdxForm A3ndxForm
        {
            get
            {
                if (_a3ndxForm == null && FormHeaders.Contains("3NDX"))
                {
                    _a3ndxForm = new AuxNdxForm(FormHeaders["3NDX"].First(), "3NDX", _hasDataHeader);
                    _a3ndxForm.Initialize(Stream);
                }
                return _a3ndxForm;
            }
        }

        /// <summary>
        /// Same pattern as A1ndxForm for the 4NDX tag.
        /// </summary>
        private AuxNdxForm A4ndxForm
        {
            get
            {
                if (_a4ndxForm == null && FormHeaders.Contains("4NDX"))
                {
                    _a4ndxForm = new AuxNdxForm(FormHeaders["4NDX"].First(), "4NDX", _hasDataHeader);
                    _a4ndxForm.Initialize(Stream);
                }
                return _a4ndxForm;
            }
        }

        /// <summary>
        /// Returns the telematics form: cached, else TELE from the file, else one rebuilt from the
        /// UGPS and UVNT forms; null when no rebuild is produced.
        /// </summary>
        protected TeleForm TeleForm
        {
            get
            {
                if (_teleForm != null) { return _teleForm; }

                if (!FormHeaders.Contains("TELE"))
                {
                    // GPS entries come from the first UGPS instance and vehicle network data from
                    // the UVNT form; reading UgpsFormData also fills uGpsFormList.
                    var reassembleStream = UgpsFormData.TransformUgpsUvntToTeleStream(UvntForm);
                    // A null rebuild is not cached, so HasTelematicsData and the other telemetry
                    // methods retry it on each call.
                    if (reassembleStream == null) { return _teleForm; }

                    var formheader = new InternalForms.FormHeader("TELE", (uint)reassembleStream.Length);

                    _teleForm = new TeleForm(formheader, _hasDataHeader);
                    _teleForm.Initialize(reassembleStream);

                    return _teleForm;
                }

                _teleForm = new TeleForm(FormHeaders["TELE"].First(), _hasDataHeader);
                _teleForm.Initialize(Stream);

                return _teleForm;
            }
        }

        /// <summary>
        /// Returns the acceleration form: cached, else one rebuilt from UACC and UACL, else TFCE
        /// from the file; null when neither source exists.
        /// </summary>
        protected TfceForm TfceForm
        {
            get
            {
                if (_tfceForm != null) { return _tfceForm; }

                // The rebuild runs only when both UACC and UACL exist and TFCE does not; the two
                // source forms are parsed into locals and not kept.
                if (FormHeaders.Contains("UACC") && FormHeaders.Contains("UACL") && !FormHeaders.Contains("TFCE"))
                {
                    var uaccForm = new UaccForm(FormHeaders["UACC"].First(), _hasDataHeader);
                    uaccForm.Initialize(Stream);
                    var uaclForm = new UaclForm(FormHeaders["UACL"].First(), _hasDataHeader);
                    uaclForm.Initialize(Stream);
                    // The UACC form converts itself into TFCE bytes, using the UACL form as its
                    // second input.
                    var reassembleStream = uaccForm.TransformToTfceStream(uaclForm);

                    var formheader = new InternalForms.FormHeader("TFCE", (uint)reassembleStream.Length);

                    _tfceForm = new TfceForm(formheader, _hasDataHeader);
                    _tfceForm.Initialize(reassembleStream);
                }
                else if (FormHeaders.Contains("TFCE"))
                {
                    // A stored TFCE form is used whenever it exists, even if UACC and UACL are
                    // present too.
                    _tfceForm = new TfceForm(FormHeaders["TFCE"].First(), _hasDataHeader);
                    _tfceForm.Initialize(Stream);
                }

                // With no source the null result is not cached, so the header checks run again on
                // each read.
                return _tfceForm;
            }
        }

        /// <summary>
        /// Parses the first VAF1 instance with the front-video form type, passing the tag so it
        /// reads as VAF1.
        /// </summary>
        protected VfweForm VafForm1
        {
            get
            {
                if (_auxFormVaf1 == null && FormHeaders.Contains("VAF1"))
                {
                    _auxFormVaf1 = new VfweForm(FormHeaders["VAF1"].First(), _hasDataHeader, "VAF1");
                    _auxFormVaf1.Initialize(Stream);
                }

                return _auxFormVaf1;
            }
        }

        /// <summary>
        /// Same pattern as VafForm1 for the VAF2 tag.
        /// </summary>
        protected VfweForm VafForm2
        {
            get
            {
                if (_auxFormVaf2 == null && FormHeaders.Contains("VAF2"))
                {
                    _auxFormVaf2 = new VfweForm(FormHeaders["VAF2"].First(), _hasDataHeader, "VAF2");
                    _auxFormVaf2.Initialize(Stream);
                }

                return _auxFormVaf2;
            }
        }

        /// <summary>
        /// Same pattern as VafForm1 for the VAF3 tag.
        /// </summary>
        protected VfweForm VafForm3
        {
            get
            {
                if (_auxFormVaf3 == null && FormHeaders.Contains("VAF3"))
                {
                    _auxFormVaf3 = new VfweForm(FormHeaders["VAF3"].First(), _hasDataHeader, "VAF3");
                    _auxFormVaf3.Initialize(Stream);
                }

                return _auxFormVaf3;
            }
        }

        /// <summary>
        /// Same pattern as VafForm1 for the VAF4 tag.
        /// </summary>
        protected VfweForm VafForm4
        {
            get
            {
                if (_auxFormVaf4 == null && FormHeaders.Contains("VAF4"))
                {
                    _auxFormVaf4 = new VfweForm(FormHeaders["VAF4"].First(), _hasDataHeader, "VAF4");
                    _auxFormVaf4.Initialize(Stream);
                }

                return _auxFormVaf4;
            }
        }

        /// <summary>
        /// Parses the first VFWE instance on first use; used with FndxForm to decide whether front
        /// video is present when EVTC is missing.
        /// </summary>
        protected VfweForm VfweForm
        {
            get
            {
                if (_vfweForm == null && FormHeaders.Contains("VFWE"))
                {
                    _vfweForm = new VfweForm(FormHeaders["VFWE"].First(), _hasDataHeader);
                    _vfweForm.Initialize(Stream);
                }

                return _vfweForm;
            }
        }

        /// <summary>
        /// Parses the first VRWE instance unless rear video was deleted; the setter works like
        /// AudeForm's, but with RearVideoDeleted.
        /// </summary>
        protected VrweForm VrweForm
        {
            get
            {
                if (_vrweForm == null && FormHeaders.Contains("VRWE") && !RearVideoDeleted)
                {
                    _vrweForm = new VrweForm(FormHeaders["VRWE"].First(), _hasDataHeader);
                    _vrweForm.Initialize(Stream);
                }

                // Drops a form parsed before a delete so the delete takes effect even after first
                // use.
                _vrweForm = RearVideoDeleted ? null : _vrweForm;
                return _vrweForm;
            }
            // Assigning null marks the rear video as deleted for good; any other value is simply
            // stored.
            set
            {
                if (value == null)
                {
                    RearVideoDeleted = true;
                }
                _vrweForm = value;
            }
        }

        /// <summary>
        /// Parses the first VA1E instance on first use, tagged so one AuxVaeForm type serves all
        /// four auxiliary video streams.
        /// </summary>
        protected AuxVaeForm Va1eForm
        {
            get
            {
                if (_va1eForm == null && FormHeaders.Contains("VA1E"))
                {
                    _va1eForm = new AuxVaeForm(FormHeaders["VA1E"].First(), "VA1E", _hasDataHeader);
                    _va1eForm.Initialize(Stream);
                }
                return _va1eForm;
            }
        }

        /// <summary>
        /// Same pattern as Va1eForm for the VA2E tag.
        /// </summary>
        protected AuxVaeForm Va2eForm
        {
            get
            {
                if (_va2eForm == null && FormHeaders.Contains("VA2E"))
                {
                    _va2eForm = new AuxVaeForm(FormHeaders["VA2E"].First(), "VA2E", _hasDataHeader);
                    _va2eForm.Initialize(Stream);
                }
                return _va2eForm;
            }
        }

        /// <summary>
        /// Same pattern as Va1eForm for the VA3E tag.
        /// </summary>
        protected AuxVaeForm Va3eForm
        {
            get
            {
                if (_va3eForm == null && FormHeaders.Contains("VA3E"))
                {
                    _va3eForm = new AuxVaeForm(FormHeaders["VA3E"].First(), "VA3E", _hasDataHeader);
                    _va3eForm.Initialize(Stream);
                }
                return _va3eForm;
            }
        }

        /// <summary>
        /// Same pattern as Va1eForm for the VA4E tag.
        /// </summary>
        protected AuxVaeForm Va4eForm
        {
            get
            {
                if (_va4eForm == null && FormHeaders.Contains("VA4E"))
                {
                    _va4eForm = new AuxVaeForm(FormHeaders["VA4E"].First(), "VA4E", _hasDataHeader);
                    _va4eForm.Initialize(Stream);
                }
                return _va4eForm;
            }
        }

        /// <summary>
        /// Returns the first VAI1 instance and, on first use, also builds vai1FormList with every
        /// VAI1 instance so time ranges can span all of them.
        /// </summary>
        protected UfviForm VaiFormData1
        {
            get
            {
                if (_vaiForm1 == null && FormHeaders.Contains("VAI1"))
                {
                    _vaiForm1 = new UfviForm(FormHeaders["VAI1"].First(), "VAI1", _hasDataHeader);
                    _vaiForm1.Initialize(Stream);
                    // The list holds every instance including the first one again, parsed as a
                    // separate object, so it never depends on _vaiForm1.
                    vai1FormList = new List<UfviForm>();
                    if(FormHeaders["VAI1"].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders["VAI1"].Count; i++)
                        {
                            var iForm = new UfviForm(FormHeaders["VAI1"][i], "VAI1", _hasDataHeader);
                            iForm.Initialize(Stream);
                            vai1FormList.Add(iForm);
                        }
                    }
                }
                return _vaiForm1;
            }
        }

        /// <summary>
        /// Same pattern as VaiFormData1 for VAI2, filling vai2FormList.
        /// </summary>
        protected UfviForm VaiFormData2
        {
            get
            {
                if (_vaiForm2 == null && FormHeaders.Contains("VAI2"))
                {
                    _vaiForm2 = new UfviForm(FormHeaders["VAI2"].First(), "VAI2", _hasDataHeader);
                    _vaiForm2.Initialize(Stream);
                    vai2FormList = new List<UfviForm>();
                    if(FormHeaders["VAI2"].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders["VAI2"].Count; i++)
                        {
                            var iForm = new UfviForm(FormHeaders["VAI2"][i], "VAI2", _hasDataHeader);
                            iForm.Initialize(Stream);
                            vai2FormList.Add(iForm);
                        }
                    }
                }
                return _vaiForm2;
            }
        }

        /// <summary>
        /// Same pattern as VaiFormData1 for VAI3, filling vai3FormList.
        /// </summary>
        protected UfviForm VaiFormData3
        {
            get
            {
                if (_vaiForm3 == null && FormHeaders.Contains("VAI3"))
                {
                    _vaiForm3 = new UfviForm(FormHeaders["VAI3"].First(), "VAI3", _hasDataHeader);
                    _vaiForm3.Initialize(Stream);
                    vai3FormList = new List<UfviForm>();
                    if(FormHeaders["VAI3"].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders["VAI3"].Count; i++)
                        {
                            var iForm = new UfviForm(FormHeaders["VAI3"][i], "VAI3", _hasDataHeader);
                            iForm.Initialize(Stream);
                            vai3FormList.Add(iForm);
                        }
                    }
                }
                return _vaiForm3;
            }
        }

        /// <summary>
        /// Same pattern as VaiFormData1 for VAI4, filling vai4FormList.
        /// </summary>
        protected UfviForm VaiFormData4
        {
            get
            {
                if (_vaiForm4 == null && FormHeaders.Contains("VAI4"))
                {
                    _vaiForm4 = new UfviForm(FormHeaders["VAI4"].First(), "VAI4", _hasDataHeader);
                    _vaiForm4.Initialize(Stream);
                    vai4FormList = new List<UfviForm>();
                    if(FormHeaders["VAI4"].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders["VAI4"].Count; i++)
                        {
                            var iForm = new UfviForm(FormHeaders["VAI4"][i], "VAI4", _hasDataHeader);
                            iForm.Initialize(Stream);
                            vai4FormList.Add(iForm);
                        }
                    }
                }
                return _vaiForm4;
            }
        }

        /// <summary>
        /// Returns the first UFVI instance and fills ufviFormList with all of them; its presence
        /// also switches GetVideoFrameRate to the fixed rate of 1000.
        /// </summary>
        protected InternalForms.UFVI.UfviForm UfviFormData
        {
            get
            {
                if (_ufviForm == null && FormHeaders.Contains("UFVI"))
                {
                    _ufviForm = new UfviForm(FormHeaders["UFVI"].First(), "UFVI", _hasDataHeader);
                    _ufviForm.Initialize(Stream);
                    ufviFormList = new List<UfviForm>();
                    if(FormHeaders["UFVI"].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders["UFVI"].Count; i++)
                        {
                            var iForm = new UfviForm(FormHeaders["UFVI"][i], "UFVI", _hasDataHeader);
                            iForm.Initialize(Stream);
                            ufviFormList.Add(iForm);
                        }
                    }
                }

                return _ufviForm;
            }
        }

        /// <summary>
        /// Returns the first UIVI instance and fills uiviFormList with all of them; used to rebuild
        /// RNDX and, with UFVI, ANDX.
        /// </summary>
        protected InternalForms.UIVI.UiviForm UiviFormData
        {
            get
            {
                if (_uiviForm == null && FormHeaders.Contains("UIVI"))
                {
                    _uiviForm = new UiviForm(FormHeaders["UIVI"].First(), _hasDataHeader);
                    _uiviForm.Initialize(Stream);
                    uiviFormList = new List<UiviForm>();
                    if(FormHeaders["UIVI"].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders["UIVI"].Count; i++)
                        {
                            var iForm = new UiviForm(FormHeaders["UIVI"][i], _hasDataHeader);
                            iForm.Initialize(Stream);
                            uiviFormList.Add(iForm);
                        }
                    }
                }

                return _uiviForm;
            }
        }

        /// <summary>
        /// Returns the first UGPS instance and fills uGpsFormList with all of them; GetUGpsPoints
        /// does not use this cache and parses the instances again.
        /// </summary>
        protected UgpsForm UgpsFormData
        {
            get
            {
                if (_uGpsForm == null && FormHeaders.Contains("UGPS"))
                {
                    _uGpsForm = new UgpsForm(FormHeaders["UGPS"].First(), "UGPS", _hasDataHeader);
                    _uGpsForm.Initialize(Stream);
                    uGpsFormList = new List<UgpsForm>();
                    if(FormHeaders["UGPS"].Count >= 1)
                    {
                        for (int i = 0; i < FormHeaders["UGPS"].Count; i++)
                        {
                            var iForm = new UgpsForm(FormHeaders["UGPS"][i], "UGPS", _hasDataHeader);
                            iForm.Initialize(Stream);
                            uGpsFormList.Add(iForm);
                        }
                    }
                }
                return _uGpsForm;
            }
        }

        /// <summary>
        /// Parses the first UVNT instance on first use; TeleForm passes it to the UGPS rebuild for
        /// vehicle network points.
        /// </summary>
        protected UvntForm UvntForm
        {
            get
            {
                if (_uvntForm == null && FormHeaders.Contains("UVNT"))
                {
                    _uvntForm = new UvntForm(FormHeaders["UVNT"].First(), _hasDataHeader);
                    _uvntForm.Initialize(Stream);
                }
                return _uvntForm;
            }
        }

        /// <summary>
        /// Parses every WARN instance on first use; GetWarningsList merges their ErLogs with those
        /// of an ERL GDAT form.
        /// </summary>
        protected List<WarnForm> WarnForms
        {
            get
            {
                if (_warnForms == null && FormHeaders.Contains("WARN"))
                {
                    _warnForms = new List<WarnForm>();
                    foreach (var formHeader in FormHeaders["WARN"])
                    {
                        var w = new WarnForm(formHeader, _hasDataHeader);
                        w.Initialize(Stream);
                        _warnForms.Add(w);
                    }
                }
                
                return _warnForms;
            }
        }

        #endregion
        #region Interface Implementation

        /// <summary>
        /// True only when at least one WARN form exists; reading WarnForms parses them if needed.
        /// </summary>
        public bool ContainsWarnings()
        {
            return WarnForms != null && WarnForms.Count > 0;
        }

        /// <summary>
        /// Converts a frame number to milliseconds relative to the trigger frame; frames before the
        /// trigger give negative times, and a non-positive rate gives 0.
        /// </summary>
        public long FrameNumberToTime(int frameNumber)
        {
            long retVal = 0;
            var videoFrameRate = GetVideoFrameRate();
            var triggerFrame = GetTriggerFrameRaw();

            if (videoFrameRate > 0)
            {
                // Frame rates are stored in hundredths of frames per second, so rate/100 is fps
                // and 1000/fps the integer frame period; e.g. rate 3000 gives 33 ms, and frame 20
                // with trigger frame 10 gives 330.
                retVal = (frameNumber - triggerFrame) * (1000 / (videoFrameRate / 100));
            }

            return retVal;
        }

        /// <summary>
        /// Inverse of FrameNumberToTime: converts a millisecond offset from the trigger back to a
        /// frame index, clamped to the valid range.
        /// </summary>
        public int FrameTimeToNumber(long frameTime)
        {
            // Milliseconds times rate, divided by 100000, gives frames; adding 50000 rounds to
            // nearest, e.g. 100 ms at rate 3000 with trigger frame 10 gives (300000 + 1000000 +
            // 50000) / 100000 = 13.
            var frame = (int) ((frameTime * GetVideoFrameRate() + ((long) GetTriggerFrameRaw() * 100000) + 50000) / 100000);
            // Times past the end are pulled back to the last frame, GetNumberOfFrames() - 1, and
            // negative results fall to 0 below.
            if (frame >= GetNumberOfFrames()) { frame = GetNumberOfFrames() - 1; }
            if (frame >= 0) 
            {
                return frame; 
            }
            return 0;
        }

        /// <summary>
        /// Adds the offset to the trigger frame timestamp; GetTriggerFrameTimeStamp throws when no
        /// trigger frame can be found.
        /// </summary>
        public DateTime FrameTimeToTimeStamp(int frameTimeInMilliseconds)
        {
            return GetTriggerFrameTimeStamp().AddMilliseconds(frameTimeInMilliseconds);
        }

        /// <summary>
        /// Reinterprets the AUDE data bytes as 16-bit samples with Buffer.BlockCopy, in the
        /// machine's byte order; an odd trailing byte is left out, e.g. 4801 bytes give 2400
        /// samples.
        /// </summary>
        public short[] GetAudioData()
        {
            if (AudeForm == null)
            {
                return null;
            }

            var numberOfShorts = AudeForm.Data.Length / 2;
            var longSamples = new short[numberOfShorts];
            Buffer.BlockCopy(AudeForm.Data, 0, longSamples, 0, numberOfShorts * 2);

            return longSamples;
        }

        /// <summary>
        /// Cuts the full sample array into equal slices, one per frame, and returns the slice for
        /// frameNumber.
        /// </summary>
        public short[] GetAudioData(int frameNumber)
        {
            var longSamples = GetAudioData();
            if (longSamples == null)
            {
                return null;
            }
            // Integer division sets the slice size, e.g. 48000 samples over 301 frames give 159
            // samples per frame, so frame 10 starts at offset 1590.
            var samplesPerFrame = longSamples.Length / GetNumberOfFrames();
            var audioFrameData = new short[samplesPerFrame];
            var offset = frameNumber * samplesPerFrame;
            for (var i = 0; i < samplesPerFrame; i++)
            {
                audioFrameData[i] = longSamples[offset + i];
            }

            return audioFrameData;
        }

        /// <summary>
        /// The sample rate comes only from EVTC; without it the rate is 0.
        /// </summary>
        public int GetAudioRate()
        {
            return EvtcForm == null ? 0 : EvtcForm.AudioSampleRate;
        }

        /// <summary>
        /// EVTC's flag decides when present; otherwise rear video counts as enabled only if both
        /// the RNDX index and the VRWE data form can be obtained.
        /// </summary>
        public bool IsRearVideoEnabled()
        {
            return EvtcForm == null ? RndxForm != null && VrweForm != null : EvtcForm.RearCameraEnabled;
        }

        /// <summary>
        /// Same rule as IsRearVideoEnabled for the front camera, using FNDX and VFWE.
        /// </summary>
        public bool IsFrontVideoEnabled()
        {
            return EvtcForm == null ? FndxForm != null && VfweForm != null : EvtcForm.FrontCameraEnabled;
        }

        /// <summary>
        /// Checks only that the matching VA*E header exists; the form is not parsed.
        /// </summary>
        public bool IsAuxiliaryVideoEnabled(AuxiliaryVideoOption auxiliaryVideoOption)
        {
            switch (auxiliaryVideoOption)
            {
                case AuxiliaryVideoOption.AuxiliaryVideo1:
                    return FormHeaders.Contains("VA1E");
                case AuxiliaryVideoOption.AuxiliaryVideo2:
                    return FormHeaders.Contains("VA2E");
                case AuxiliaryVideoOption.AuxiliaryVideo3:
                    return FormHeaders.Contains("VA3E");
                case AuxiliaryVideoOption.AuxiliaryVideo4:
                    return FormHeaders.Contains("VA4E");
                default:
                    return false;
            }
        }
        
        /// <summary>
        /// Without EVTC, audio counts as enabled when either UAUI with UAUD or AUDE with ANDX can
        /// be obtained; &amp;&amp; binds tighter than ||, giving those two pairs.
        /// </summary>
        public bool IsAudioEnabled()
        {
            return EvtcForm == null 
                        ? (UauiForm != null && UaudForm != null || AudeForm != null && AndxForm != null) 
                        : EvtcForm.AudioEnabled; 
        }

        /// <summary>
        /// Reports which cameras recorded, from EVTC flags if present, otherwise from which index
        /// and video forms exist; GDAT error-log files are always Invalid.
        /// </summary>
        public CameraConfigType GetCameraConfigType()
        {
            if (IsGDatErLogFile())
            {
                return CameraConfigType.Invalid;
            }

            // With EVTC present but both camera flags false, no branch matches and the result
            // falls through to Invalid.
            if (EvtcForm != null)
            {
                if (EvtcForm.FrontCameraEnabled && !EvtcForm.RearCameraEnabled)
                {
                    return CameraConfigType.FrontActive;
                }
                if (!EvtcForm.FrontCameraEnabled && EvtcForm.RearCameraEnabled)
                {
                    return CameraConfigType.RearActive;
                }
                if (EvtcForm.FrontCameraEnabled && EvtcForm.RearCameraEnabled)
                {
                    return CameraConfigType.BothActive;
                }
            }
            else
            {
                // Without EVTC, each camera counts only when its index form and its video form
                // both exist; a mixed set, such as FNDX without VFWE, gives Invalid.
                if (FndxForm != null && VfweForm != null && RndxForm == null && VrweForm == null)
                {
                    return CameraConfigType.FrontActive;
                }

                if (FndxForm == null && VfweForm == null && RndxForm != null && VrweForm != null)
                {
                    return CameraConfigType.RearActive;
                }

                if (FndxForm != null && VfweForm != null && RndxForm != null && VrweForm != null)
                {
                    return CameraConfigType.BothActive;
                }
            }

            return CameraConfigType.Invalid;
        }

        public decimal GetErraticTForceThreshold()
        {
            return EvtcForm == null ? 0 : EvtcForm.ErraticTForceThreshold;
        }

        /// <summary>
        /// Falls back to the current clock, so the result for a file without EVTE changes from call
        /// to call.
        /// </summary>
        public DateTime GetEventTime()
        {
            return EvteForm != null && EvteForm.Payload != null ? EvteForm.Payload.LocalTriggerTimeStamp : DateTime.Now; 
        }

        public EventType GetEventType()
        {
            // Missing EVTE maps to EventType.Fail.
            return EvteForm == null ? EventType.Fail : EvteForm.Payload.EventType;
        }

        public string GetEvtCFormXml()
        {
            return EvtcForm == null ? null : EvtcForm.FormXml;
        }

        public string GetEvtEFormXml()
        {
            return EvteForm == null ? null : EvteForm.FormXml;
        }

        /// <summary>
        /// Checks that the forms each file type depends on are present: EVTC for event files and at
        /// least one GDAT for data files; any exception gives Unknown.
        /// </summary>
        public FileInitializationStatusType GetFileInitializationStatus()
        {
            try
            {
                var type = GetFileType();
                // GetFileType may parse GDAT and WARN forms to decide the type.
                if (type == FileType.EventFile && !FormHeaders.Contains("EVTC"))
                {
                    HSLog.Log(string.Format("Failed to initialize file status: This DCE file doesn't contains EVTC form."));

                    return FileInitializationStatusType.MissingData;
                }
                if (type == FileType.DataFile)
                {
                    // A DataFile is typed by having GDAT, so this mainly guards against an empty
                    // GDAT list.
                    if (GdatForms == null || GdatForms.Count == 0)
                    {
                        HSLog.Log(string.Format("Failed to initialize file status: This DCE file doesn't contains GDAT forms ."));
                        return FileInitializationStatusType.MissingData;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from form parsing are reported through HSLog along with the inner
                // message, and the status becomes Unknown instead of being thrown.
                HSLog.Log(string.Format("Failed to initialize file status with exception {0}.", ex.Message));
                if(ex.InnerException != null)
                    HSLog.Log(string.Format("Inner exception is {0}", ex.InnerException.Message));
                return FileInitializationStatusType.Unknown;
            }


            return FileInitializationStatusType.NoError;
        }

        /// <summary>
        /// Classifies the file by checks in a fixed order, so a SAVE form wins over warnings, and
        /// warnings win over the data-file test.
        /// </summary>
        public FileType GetFileType()
        {
            if (FormHeaders.Contains("SAVE"))
            {
                return FileType.ResearchFile;
            }

            // True when any WARN form exists or a GDAT form of type Erl0001 exists; both checks
            // parse their forms on first use.
            if (IsGDatErLogFile() || ContainsWarnings())
            {
                return FileType.WarningLogFile;
            }

            // check for data file
            if (FormHeaders.Contains("GDAT") && !FormHeaders.Contains("EVTC"))
            {
                // GDAT without EVTC is a data file; anything not caught by the earlier checks is
                // treated as an event file.
                return FileType.DataFile;
            }

            return FileType.EventFile;
        }

        public int GetFileVersion()
        {
            return _fverForm.FileVersion;
        }

        /// <summary>
        /// Returns forward samples from the clip start onward, smoothed in place by FilterData;
        /// sampleSize 1 or more is a rolling average, below 1 selects SpecialFilter.
        /// </summary>
        public double[] GetFilteredForwardGForceData(int sampleSize)
        {
            var forwardGsList = GetForwardGForceData(false);

            if (forwardGsList != null)
            {
                FilterData(forwardGsList, sampleSize);
            }

            return forwardGsList;
        }

        /// <summary>
        /// Same as GetFilteredForwardGForceData but for the lateral (Y) axis.
        /// </summary>
        public double[] GetFilteredLateralGForceData(int sampleSize)
        {        
            var lateralGsList = GetLateralGForceData(false);

            if (lateralGsList != null)
            {
                FilterData(lateralGsList, sampleSize);
            }

            return lateralGsList;
        }

        public int GetFirmwareBuild()
        {
            return EvtcForm == null ? 0 : EvtcForm.FirmwareBuild;
        }

        /// <summary>
        /// Turns EVTC's firmware string into a decimal: "1.2" stays as is, "123" becomes 1.23, "5"
        /// becomes 5.0, and no EVTC gives 0.0.
        /// </summary>
        public decimal GetFirmwareVersion()
        {
            var strFirmwareVersion = "0.0";
            if (EvtcForm != null)
            {
                if (EvtcForm.FirmwareVersion.Contains("."))
                {
                    strFirmwareVersion = EvtcForm.FirmwareVersion;
                }
                else
                {
                    if (EvtcForm.FirmwareVersion.Length > 1)
                    {
                        // A digit string without a dot gets a dot after its first character, so
                        // "45" reads as 4.5.
                        strFirmwareVersion = EvtcForm.FirmwareVersion.Substring(0, 1) + "." + EvtcForm.FirmwareVersion.Substring(1);
                    }
                    else
                    {
                        strFirmwareVersion = string.Format("{0}.0", EvtcForm.FirmwareVersion);
                    }
                }
            }

            // Invariant culture keeps the dot as the decimal separator regardless of the machine's
            // locale.
            return Convert.ToDecimal(strFirmwareVersion, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the clip start in milliseconds relative to the trigger frame (usually negative),
        /// computed once and then snapped to a whole frame period on each call.
        /// </summary>
        public int GetFirstFrameTime()
        {
            // Without EVTC the pre-trigger time is 0, so the requested start equals the trigger.
            var preTriggerSeconds = EvtcForm != null ? EvtcForm.PreTriggerSeconds : 0;

            if (_firstFrameTime == Int32.MinValue)
            {
                // Requested start of the clip, e.g. 5 pre-trigger seconds give -5000 ms.
                var preTriggerClipPeriod = -preTriggerSeconds*1000;
                var triggerFrameTimeStamp = GetTriggerFrameTimeStamp();
                var requestedFirstFrame = triggerFrameTimeStamp.Add(new TimeSpan(0, 0, 0, 0, preTriggerClipPeriod));
                // Latest of the first timestamps of audio, front video, rear video and
                // acceleration data, the point from which all recorded data is present.
                var firstVideo = GetFirstTimeForAllData();

                // If recording began after the requested start, the clip starts at the data
                // instead, e.g. data starting 3.2 s before the trigger gives -3200.
                if (firstVideo > requestedFirstFrame)
                {
                    _firstFrameTime = (int)(firstVideo.Subtract(triggerFrameTimeStamp)).TotalMilliseconds;
                }
                else
                {
                    // When data reaches back far enough, a standard (non-extended) event uses the
                    // configured pre-trigger time exactly.
                    if (EvteForm != null && !EvteForm.Payload.IsExtended)
                    {
                        _firstFrameTime = -preTriggerSeconds * 1000;
                    }
                    else
                    {
                        // Extended events, or files without EVTE, start at the first common data
                        // time even when that is earlier than requested.
                        _firstFrameTime = (int) (firstVideo.Subtract(triggerFrameTimeStamp)).TotalMilliseconds;
                    }
                }
            }

            // Remainder of the start against the frame period; C# % keeps the sign, so the
            // absolute value is used, e.g. -5010 with a 33 ms period gives 27.
            var firstTimeMod = Math.Abs(_firstFrameTime%GetFramePeriod());
            if (firstTimeMod != 0)
            {
                // if over half a frame away the snap to end of the frame
                if (firstTimeMod >= (GetFramePeriod()/2))
                {
                    if (_firstFrameTime < 0)
                    {
                        // Moves a negative start further from zero to the next frame boundary,
                        // e.g. -5010 becomes -5010 - (33 - 27) = -5016, which is -152 frames.
                        _firstFrameTime -= GetFramePeriod() - firstTimeMod;
                    }
                    else
                    {
                        // A positive start moves up to the next boundary, e.g. 40 with period 33
                        // gives remainder 7, which is below half, so it takes the branch below
                        // instead and becomes 33.
                        _firstFrameTime += GetFramePeriod() - firstTimeMod;
                    }
                }
                else
                {
                    // snap back to beginning of frame
                    if (_firstFrameTime < 0)
                    {
                        // Below half a frame, a negative start moves toward zero by the remainder,
                        // e.g. -5000 with period 33 (remainder 17, above 16) rounds away, while
                        // -4990 (remainder 7) becomes -4983.
                        _firstFrameTime += firstTimeMod;
                    }
                    else
                    {
                        _firstFrameTime -= firstTimeMod;
                    }

                }
            }

            // The snapped value is written back to the field, so later calls find a remainder of 0
            // and return it unchanged.
            return _firstFrameTime;
        }

        /// <summary>
        /// Gives the earliest and latest timestamp of the named form's payloads, across all its
        /// instances where a list exists; unknown names or missing forms give DateTime.MinValue for
        /// both.
        /// </summary>
        public void GetFirstLastFrameTime(string tagName, out DateTime firstFrameTime, out DateTime endFrameTime)
        {
            // only returns form times for specific key form types, otherwise default range required
            switch (tagName)
            {
                #region UGPS
                case "UGPS":
                    if (UgpsFormData != null)
                    {
                        // Payloads are sorted by timestamp on each call rather than assumed to be
                        // in order; First and Last need at least one payload.
                        var gpsEntry = UgpsFormData.Payloads.OrderBy(p => p.GetGpsTimestamp()).First();
                        firstFrameTime = gpsEntry.GetGpsTimestamp();
                        gpsEntry = UgpsFormData.Payloads.OrderBy(p => p.GetGpsTimestamp()).Last();
                        endFrameTime = gpsEntry.GetGpsTimestamp();
                        // uGpsFormList exists here because reading UgpsFormData above created it;
                        // it already includes the first instance, so the loop revisits it
                        // harmlessly.
                        if (uGpsFormList.Count > 1)
                        {
                            foreach (var uGpsForm in uGpsFormList)
                            {
                                gpsEntry = uGpsForm.Payloads.OrderBy(p => p.GetGpsTimestamp()).First();
                                DateTime firstTime = gpsEntry.GetGpsTimestamp();
                                // Each instance can only widen the range: an earlier start or a
                                // later end replaces the current bound.
                                if (firstTime < firstFrameTime)
                                {
                                    firstFrameTime = firstTime;
                                }
                                gpsEntry = uGpsForm.Payloads.OrderBy(p => p.GetGpsTimestamp()).Last();
                                DateTime lastTime = gpsEntry.GetGpsTimestamp();
                                if (lastTime > endFrameTime)
                                {
                                    endFrameTime = lastTime;
                                }
                            }
                        }
                        return;
                    }
                    else
                        break;
                #endregion
                #region UFVI
                // Same widening over all UFVI instances, using each payload's TimeStamp.
                case "UFVI":
                    if (UfviFormData != null)
                    {
                        firstFrameTime = UfviFormData.Payloads.OrderBy(p => p.TimeStamp).First().TimeStamp;
                        endFrameTime = UfviFormData.Payloads.OrderBy(p => p.TimeStamp).Last().TimeStamp;
                        if (ufviFormList.Count > 1)
                        {
                            foreach (var ufviForm in ufviFormList)
                            {
                                DateTime firstTime = ufviForm.Payloads.OrderBy(p => p.TimeStamp).First().TimeStamp;
                                if (firstTime < firstFrameTime)
                                {
                                    firstFrameTime = firstTime;
                                }
                                DateTime lastTime = ufviForm.Payloads.OrderBy(p => p.TimeStamp).Last().TimeStamp;
                                if (lastTime > endFrameTime)
                                {
                                    endFrameTime = lastTime;
                                }
                            }
                        }
                        return;
                    }
                    else
                        break;
                #endregion
                #region UIVI
                // Same widening over all UIVI instances.
                case "UIVI":
                    if (UiviFormData != null)
                    {
                        firstFrameTime = UiviFormData.Payloads.OrderBy(p => p.TimeStamp).First().TimeStamp;
                        endFrameTime = UiviFormData.Payloads.OrderBy(p => p.TimeStamp).Last().TimeStamp;
                        if (uiviFormList.Count > 1)
                        {
                            foreach (var uiviForm in uiviFormList)
                            {
                                DateTime firstTime = uiviForm.Payloads.OrderBy(p => p.TimeStamp).First().TimeStamp;
                                if (firstTime < firstFrameTime)
                                {
                                    firstFrameTime = firstTime;
                                }
                                DateTime lastTime = uiviForm.Payloads.OrderBy(p => p.TimeStamp).Last().TimeStamp;
                                if (lastTime > endFrameTime)
                                {
                                    endFrameTime = lastTime;
                                }
                            }
                        }
                        return;
                    }
                    else
                        break;
                #endregion
                #region VAI1
                // Same widening over all VAI1 instances; the VAI2 to VAI4 cases below repeat it
                // for their own lists.
                case "VAI1":
                    if (VaiFormData1 != null)
                    {
                        firstFrameTime = VaiFormData1.Payloads.OrderBy(p => p.TimeStamp).First().TimeStamp;
                        endFrameTime = VaiFormData1.Payloads.OrderBy(p => p.TimeStamp).Last().TimeStamp;
                        if (vai1FormList.Count > 1)
                        {
                            foreach (var vai1Form in vai1FormList)
                            {
                                DateTime firstTime = vai1Form.Payloads.OrderBy(p => p.TimeStamp).First().TimeStamp;
                                if (firstTime < firstFrameTime)
                                {
                                    firstFrameTime = firstTime;
                                }
                                DateTime lastTime = vai1Form.Payloads.OrderBy(p => p.TimeStamp).Last().TimeStamp;
                                if (lastTime > endFrameTime)
                                {
                                    endFrameTime = lastTime;
                                }
                            }
                        }
                        return;
                    }
                    else
                        break;
                #endregion
                #region VAI2
                case "VAI2":
                    if (VaiFormData2 != null)
                    {
                        firstFrameTime = VaiFormData2.Payloads.OrderBy(p => p.TimeStamp).First().TimeStamp;
                        endFrameTime = VaiFormData2.Payloads.OrderBy(p => p.TimeStamp).Last().TimeStamp;
                        if (vai2FormList.Count > 1)
                        {
                            foreach (var vai2Form in vai2FormList)
                            {
                                DateTime firstTime = vai2Form.Payloads.OrderBy(p => p.TimeStamp).First().TimeStamp;
                                if (firstTime < firstFrameTime)
                                {
                                    firstFrameTime = firstTime;
                                }
                                DateTime lastTime = vai2Form.Payloads.OrderBy(p => p.TimeStamp).Last().TimeStamp;
                                if (lastTime > endFrameTime)
                                {
                                    endFrameTime = lastTime;
                                }
                            }
                        }
                        return;
                    }
                    else
                        break;
                #endregion
                #region VAI3
                case "VAI3":
                    if (VaiFormData3 != null)
                    {
                        firstFrameTime = VaiFormData3.Payloads.OrderBy(p => p.TimeStamp).First().TimeStamp;
                        endFrameTime = VaiFormData3.Payloads.OrderBy(p => p.TimeStamp).Last().TimeStamp;
                        if (vai3FormList.Count > 1)
                        {
                            foreach (var vai3Form in vai3FormList)
                            {
                                DateTime firstTime = vai3Form.Payloads.OrderBy(p => p.TimeStamp).First().TimeStamp;
                                if (firstTime < firstFrameTime)
                                {
                                    firstFrameTime = firstTime;
                                }
                                DateTime lastTime = vai3Form.Payloads.OrderBy(p => p.TimeStamp).Last().TimeStamp;
                                if (lastTime > endFrameTime)
                                {
                                    endFrameTime = lastTime;
                                }
                            }
                        }
                        return;
                    }
                    else
                        break;
                #endregion
                #region VAI4
                case "VAI4":
                    if (VaiFormData4 != null)
                    {
                        firstFrameTime = VaiFormData4.Payloads.OrderBy(p => p.TimeStamp).First().TimeStamp;
                        endFrameTime = VaiFormData4.Payloads.OrderBy(p => p.TimeStamp).Last().TimeStamp;
                        if (vai4FormList.Count > 1)
                        {
                            foreach (var vai4Form in vai4FormList)
                            {
                                DateTime firstTime = vai4Form.Payloads.OrderBy(p => p.TimeStamp).First().TimeStamp;
                                if (firstTime < firstFrameTime)
                                {
                                    firstFrameTime = firstTime;
                                }
                                DateTime lastTime = vai4Form.Payloads.OrderBy(p => p.TimeStamp).Last().TimeStamp;
                                if (lastTime > endFrameTime)
                                {
                                    endFrameTime = lastTime;
                                }
                            }
                        }
                        return;
                    }
                    else
                        break;
                #endregion
                #region ANDX
                // ANDX, FNDX and RNDX have a single form each, so only its own payloads are
                // scanned.
                case "ANDX":
                    if (AndxForm != null)
                    {
                        firstFrameTime = AndxForm.Payloads.OrderBy(p => p.Timestamp).First().Timestamp;
                        endFrameTime = AndxForm.Payloads.OrderBy(p => p.Timestamp).Last().Timestamp;
                        return;
                    }
                    else
                        break;
                #endregion
                #region FNDX
                case "FNDX":
                    if (FndxForm != null)
                    {
                        firstFrameTime = FndxForm.Payloads.OrderBy(p => p.Timestamp).First().Timestamp;
                        endFrameTime = FndxForm.Payloads.OrderBy(p => p.Timestamp).Last().Timestamp;
                        return;
                    }
                    else
                        break;
                #endregion
                #region RNDX
                case "RNDX":
                    if (RndxForm != null)
                    {
                        firstFrameTime = RndxForm.Payloads.OrderBy(p => p.Timestamp).First().Timestamp;
                        endFrameTime = RndxForm.Payloads.OrderBy(p => p.Timestamp).Last().Timestamp;
                        return;
                    }
                    else
                        break;
                #endregion
                #region 1NDX
                // The auxiliary indexes use FirstOrDefault and LastOrDefault, but the Timestamp is
                // still read from the result.
                case "1NDX":
                    if (A1ndxForm != null)
                    {
                        firstFrameTime = A1ndxForm.Payloads.OrderBy(p => p.Timestamp).FirstOrDefault().Timestamp;
                        endFrameTime = A1ndxForm.Payloads.OrderBy(p => p.Timestamp).LastOrDefault().Timestamp;
                        return;
                    }
                    else
                        break;
                #endregion
                #region 2NDX
                case "2NDX":
                    if (A2ndxForm != null)
                    {
                        firstFrameTime = A2ndxForm.Payloads.OrderBy(p => p.Timestamp).FirstOrDefault().Timestamp;
                        endFrameTime = A2ndxForm.Payloads.OrderBy(p => p.Timestamp).LastOrDefault().Timestamp;
                        return;
                    }
                    else
                        break;
                #endregion
                #region 3NDX
                case "3NDX":
                    if (A3ndxForm != null)
                    {
                        firstFrameTime = A3ndxForm.Payloads.OrderBy(p => p.Timestamp).FirstOrDefault().Timestamp;
                        endFrameTime = A3ndxForm.Payloads.OrderBy(p => p.Timestamp).LastOrDefault().Timestamp;
                        return;
                    }
                    else
                        break;
                #endregion
                #region 4NDX
                case "4NDX":
                    if (A4ndxForm != null)
                    {
                        firstFrameTime = A4ndxForm.Payloads.OrderBy(p => p.Timestamp).FirstOrDefault().Timestamp;
                        endFrameTime = A4ndxForm.Payloads.OrderBy(p => p.Timestamp).LastOrDefault().Timestamp;
                        return;
                    }
                    else
                        break;
                #endregion
            }
            // Reached by unknown tags and by known tags whose form is absent; callers treat
            // MinValue as no range.
            endFrameTime = DateTime.MinValue;
            firstFrameTime = DateTime.MinValue;
        }

        /// <summary>
        /// Returns the peak acceleration on each axis within one frame period centered on the given
        /// frame, in g; null when there is no acceleration form.
        /// </summary>
        public Forces GetForces(int frameNumber)
        {
            if (TfceForm != null && TfceForm.Payloads != null)
            {
                var forces = new Forces();
                // Shifts the frame index past counted video frames recorded before the first
                // common data time, so it lines up with the index forms' own numbering.
                var videoOffset = GetVideoOffsetFv1(frameNumber);
                var initVideoOffset = GetVideoOffsetFv1(0);
                // Frame index of the clip start, e.g. a first frame time of -5016 ms at rate 3000
                // with trigger frame 160 gives about frame 9.
                var firstVideoIndex = FrameTimeToNumber(GetFirstFrameTime());
                var diffVideoOffset = firstVideoIndex - initVideoOffset;
                // The valid range begins at the clip start shifted by the frame-0 offset and spans
                // GetNumberOfFrames() frames.
                var lastVideoOffset = GetNumberOfFrames() + firstVideoIndex - initVideoOffset;

                // Frames outside the clip give a Forces object with its default values instead of
                // null.
                if (frameNumber < diffVideoOffset || frameNumber >= lastVideoOffset) return forces;

                // Window runs from half a frame period before the frame's timestamp to half a
                // period after it, e.g. 33 ms gives -16 ms to +17 ms.
                var startTimeStamp = FrameToTimeStamp(videoOffset).Subtract(new TimeSpan(0, 0, 0, 0, GetFramePeriod() / 2));
                var endTimeStamp = startTimeStamp.Add(new TimeSpan(0, 0, 0, 0, GetFramePeriod()));
                var tforceV0Items = TfceForm.Payloads
                    .Where(tffs => tffs.Timestamp >= startTimeStamp && tffs.Timestamp <= endTimeStamp);

                foreach (var tforceV0Item in tforceV0Items)
                {
                    // Raw axis values are in hundredths of g, so 125 becomes 1.25.
                    var x =  tforceV0Item.XAxis / 100.0m;
                    var y =  tforceV0Item.YAxis / 100.0m;
                    var z =  tforceV0Item.ZAxis / 100.0m;
                    // Keeps the value with the largest magnitude and its sign, so -1.4 beats 1.2.
                    if (Math.Abs(x) > Math.Abs(forces.X)) forces.X = x;
                    if (Math.Abs(y) > Math.Abs(forces.Y)) forces.Y = y;
                    if (Math.Abs(z) > Math.Abs(forces.Z)) forces.Z = z;
                }

                return forces;
            }

            return null;
        }

        /// <summary>
        /// Returns the payload version of a form, with -1 when the form is absent; forms without a
        /// version of their own but present give 0.
        /// </summary>
        public int GetFormPayloadVersion(string formName)
        {
            switch (formName)
            {
                case "AUDE":
                    if (AudeForm != null) { return AudeForm.PayloadVersion; }
                    break;
                case "VFWE":
                    if (VfweForm != null) { return VfweForm.PayloadVersion; }
                    break;
                case "VRWE":
                    if (VrweForm != null) { return VrweForm.PayloadVersion; }
                    break;
                case "VA1E":
                    if (Va1eForm != null) { return Va1eForm.PayloadVersion; }
                    break;
                case "VA2E":
                    if (Va2eForm != null) { return Va2eForm.PayloadVersion; }
                    break;
                case "VA3E":
                    if (Va3eForm != null) { return Va3eForm.PayloadVersion; }
                    break;
                case "VA4E":
                    if (Va4eForm != null) { return Va4eForm.PayloadVersion; }
                    break;
                // Event Video - Audio File
                case "ANDX":
                    if (AndxForm != null)
                    {
                        // Index forms take the version from their first payload; an empty index
                        // falls through to -1.
                        var andxFormPayload = AndxForm.Payloads.FirstOrDefault();
                        if (andxFormPayload != null) { return andxFormPayload.PayloadVersion; }
                    }
                    break;
                // Event Video - front event file
                case "FNDX":
                    if (FndxForm != null)
                    {
                        var fndxFormPayload = FndxForm.Payloads.FirstOrDefault();
                        if (fndxFormPayload != null) { return fndxFormPayload.PayloadVersion; }
                    }
                    break;
                // Event Video - rear event file
                case "RNDX":
                    if (RndxForm != null)
                    {
                        var rndxFormPayload = RndxForm.Payloads.FirstOrDefault();
                        if (rndxFormPayload != null) { return rndxFormPayload.PayloadVersion; }
                    }
                    break;
                // Video information file
                case "EVTC":
                    if (EvtcForm != null) { return EvtcForm.PayloadVersion; }
                    break;
                // Event information file
                case "EVTE":
                    // EVTE carries its version inside the Payload, not on the form.
                    if (EvteForm != null) { return EvteForm.Payload.PayloadVersion; }
                    break;
                // Accel data file
                case "TFCE":
                    if (TfceForm != null)
                    {
                        var tfceFormPayload = TfceForm.Payloads.FirstOrDefault();
                        if (tfceFormPayload != null) { return tfceFormPayload.PayloadVersion; }
                    }
                    break;
                case "1NDX":
                    if (A1ndxForm != null)
                    {
                        var a1ndxFormPayload = A1ndxForm.Payloads.FirstOrDefault();
                        if (a1ndxFormPayload != null) { return a1ndxFormPayload.PayloadVersion; }
                    }
                    break;
                case "2NDX":
                    if (A2ndxForm != null)
                    {
                        var a2ndxFormPayload = A2ndxForm.Payloads.FirstOrDefault();
                        if (a2ndxFormPayload != null) { return a2ndxFormPayload.PayloadVersion; }
                    }
                    break;
                case "3NDX":
                    if (A3ndxForm != null)
                    {
                        var a3ndxFormPayload = A3ndxForm.Payloads.FirstOrDefault();
                        if (a3ndxFormPayload != null) { return a3ndxFormPayload.PayloadVersion; }
                    }
                    break;
                case "4NDX":
                    if (A4ndxForm != null)
                    {
                        var a4ndxFormPayload = A4ndxForm.Payloads.FirstOrDefault();
                        if (a4ndxFormPayload != null) { return a4ndxFormPayload.PayloadVersion; }
                    }
                    break;
                // UFVI and UGPS have no version to report, so any present instance gives 0.
                case "UFVI":
                    if (UfviFormData != null) { return 0; }
                    break;
                case "UGPS":
                    if (UgpsFormData != null) { return 0; }
                    break;
                case "VAF1":
                    if (VafForm1 != null) { return VafForm1.PayloadVersion; }
                    break;
                case "VAF2":
                    if (VafForm2 != null) { return VafForm2.PayloadVersion; }
                    break;
                case "VAF3":
                    if (VafForm3 != null) { return VafForm3.PayloadVersion; }
                    break;
                case "VAF4":
                    if (VafForm4 != null) { return VafForm4.PayloadVersion; }
                    break;
                default:
                    // Any other present form counts as version 0; only a name missing from the
                    // headers gives -1.
                    if (FormHeaders.Contains(formName)) { return 0; }
                    break;
            }

            return -1;
        }

        /// <summary>
        /// Forward (X axis) acceleration in g for samples at or after the clip start, or all
        /// samples when includeAllData is true; an empty array when there is no data.
        /// </summary>
        public double[] GetForwardGForceData(bool includeAllData)
        {
            var forwardGsList = new List<double>();
            if (TfceForm != null && TfceForm.Payloads.Count > 0)
            {
                // Despite its name this is the clip start: the trigger frame timestamp plus
                // GetFirstFrameTime's usually negative offset.
                var triggerTime = FrameTimeToTimeStamp(GetFirstFrameTime());
                var tforceUnitsTfcePayloads = TfceForm.Payloads.Where(tfs => includeAllData || tfs.Timestamp >= triggerTime);
                forwardGsList.AddRange(tforceUnitsTfcePayloads.Select(tfs => (double)tfs.XAxis / 100));
            }

            return forwardGsList.ToArray();
        }

        /// <summary>
        /// Copies every acceleration sample into parallel arrays of times and X, Y, Z values in g;
        /// returns false with empty arrays when there is no acceleration form.
        /// </summary>
        public bool GetAllGForceData(out DateTime[] sampleTime, out double[] fwdSamples, out double[] latSamples, out double[] zSamples)
        {
            var allFwdGForceData = new List<Double>();
            var allLatGForceData = new List<Double>();
            var allZGForceData = new List<Double>();
            var allTimeData = new List<DateTime>();

            if (TfceForm == null)
            {
                sampleTime = new DateTime[0];
                fwdSamples = new double[0];
                latSamples = new double[0];
                zSamples = new double[0];

                return false;
            }
            
            for (var i = 0; i < TfceForm.Payloads.Count; i++)
            {
                allFwdGForceData.Add((double)TfceForm.Payloads[i].XAxis / 100);
                allLatGForceData.Add((double)TfceForm.Payloads[i].YAxis / 100);
                allZGForceData.Add((double)TfceForm.Payloads[i].ZAxis / 100);
                allTimeData.Add(TfceForm.Payloads[i].Timestamp);
            }

            fwdSamples = allFwdGForceData.ToArray();
            latSamples = allLatGForceData.ToArray();
            zSamples = allZGForceData.ToArray();
            sampleTime = allTimeData.ToArray();

            // True only when there is at least one sample; the arrays are built in step, so their
            // lengths always match here.
            return (fwdSamples.Length == sampleTime.Length) && (sampleTime.Length > 0);
        }

        /// <summary>
        /// Index of the largest-magnitude forward sample from the clip start onward; -1 when there
        /// are no samples or all are zero.
        /// </summary>
        public int GetForwardPeak(int sampleSize)
        {
            var gForceData = GetForwardGForceData(false);
            var length = gForceData.GetLength(0);
            var peakIndex = -1;
            double forwardMax = 0;
            for (var i = 0; i < length; i++)
            {
                // Strict greater-than keeps the first of several equal peaks.
                if (!(Math.Abs(gForceData[i]) > forwardMax)) continue;
                forwardMax = Math.Abs(gForceData[i]);
                peakIndex = i;
            }

            return peakIndex;
        }

        public decimal GetForwardThreshold()
        {
            return EvtcForm == null ? 0 : EvtcForm.FwdErraticThreshold;
        }

        /// <summary>
        /// Integer frame period in milliseconds, e.g. rate 3000 gives 1000/30 = 33, rate 1000 gives
        /// 100, and rate 100 gives 1000.
        /// </summary>
        public int GetFramePeriod()
        {
            return 1000/(GetVideoFrameRate()/100);
        }

        /// <summary>
        /// Without EVTC a 1 by 1 size is returned instead of zero, so callers can still divide by
        /// it.
        /// </summary>
        public Size GetFrameSize()
        {
            return EvtcForm == null ? new Size(1,1) : new Size(EvtcForm.VideoWidth, EvtcForm.VideoHeight);
        }

        public byte[] GetGForceData()
        {
            return TfceForm == null ? null : TfceForm.RawData;
        }

        /// <summary>
        /// Reports the peak forward and lateral g for a frame and classifies each as Normal,
        /// Erratic or Crash against EVTC thresholds; returns false, with zeros and Normal, when
        /// there is nothing to classify.
        /// </summary>
        public bool GetGForceInfo(int frameNumber, out decimal forwardMax, out GForceType forwardType, out decimal lateralMax, out GForceType lateralType)
        {
            forwardType = GForceType.Normal;
            forwardMax = 0.0m;
            lateralType = GForceType.Normal;
            lateralMax = 0.0m;

            var forces = GetForces(frameNumber);
            // Door events are excluded, and so are frames with no acceleration form,
            // default-valued Forces (outside the clip) or no EVTC to supply thresholds.
            if (!(GetEventType() == EventType.DoorOpen || GetEventType() == EventType.DoorClose) && (forces != null) && !forces.Equals(new Forces()) && EvtcForm != null)
            {
                forwardType = GForceType.Normal;
                forwardMax = forces.X;

                lateralType = GForceType.Normal;
                lateralMax = forces.Y;

                decimal maxForwardAbs = Math.Abs(forwardMax);
                decimal maxLateralAbs = Math.Abs(lateralMax);

                // A threshold of 0 or less disables that check, so missing settings never mark a
                // value.
                if (EvtcForm.FwdErraticThreshold > 0 && (maxForwardAbs >= EvtcForm.FwdErraticThreshold))
                {
                    forwardType = GForceType.Erratic;
                }

                // The shock check runs after the erratic one, so a value above both becomes Crash,
                // e.g. 2.5 g with thresholds 1.0 and 2.0.
                if (EvtcForm.ShockThreshold > 0 && (maxForwardAbs >= EvtcForm.ShockThreshold))
                {
                    forwardType = GForceType.Crash;
                }

                if (EvtcForm.LaterialErraticThreshold > 0 && (maxLateralAbs >= EvtcForm.LaterialErraticThreshold))
                {
                    lateralType = GForceType.Erratic;
                }

                if (EvtcForm.ShockThreshold > 0 && (maxLateralAbs >= EvtcForm.ShockThreshold))
                {
                    lateralType = GForceType.Crash;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Milliseconds between acceleration samples, e.g. 100 samples per second give 10; without
        /// EVTC one sample per second gives 1000.
        /// </summary>
        public int GetGForcePeriod()
        {
            var samplesPerSecond = EvtcForm!=null ? EvtcForm.AccelerometerSamplesPerSecond : 1;
            return 1000/samplesPerSecond;
        }

        /// <summary>
        /// GPS trail text from the first GDAT form of type Gps0200, or null.
        /// </summary>
        public string GetGpsTrailXml()
        {
            if (GdatForms != null)
            {
                var gpsGdatForm = GdatForms.FirstOrDefault(g => g.FormType == GdatFormType.Gps0200);
                if (gpsGdatForm != null)
                {
                    return gpsGdatForm.Data;
                }
            }

            return null;
        }

        public string GetGpsXml()
        {
            return TeleForm == null ? null : TeleForm.GpsXml;
        }

        /// <summary>
        /// Same as GetForwardGForceData for the lateral (Y) axis.
        /// </summary>
        public double[] GetLateralGForceData(bool includeAllData)
        {
            var lateralGsList = new List<double>();
            if (TfceForm != null && TfceForm.Payloads.Count > 0)
            {
                var triggerTime = FrameTimeToTimeStamp(GetFirstFrameTime());
                var tforceUnitsTfcePayloads = TfceForm.Payloads.Where(tfs => includeAllData || tfs.Timestamp >= triggerTime);
                lateralGsList.AddRange(tforceUnitsTfcePayloads.Select(tfs => (double)tfs.YAxis / 100));
            }
            
            return lateralGsList.ToArray();
        }

        /// <summary>
        /// Same as GetForwardPeak for lateral samples.
        /// </summary>
        public int GetLateralPeak(int sampleSize)
        {
            var gForceData = GetLateralGForceData(false);
            var length = gForceData.GetLength(0);
            var peakIndex = -1;
            double lateralMax = 0;
            for (var i = 0; i < length; i++)
            {
                if (!(Math.Abs(gForceData[i]) > lateralMax)) continue;
                lateralMax = Math.Abs(gForceData[i]);
                peakIndex = i;
            }

            return peakIndex;
        }

        public decimal GetLateralThreshold()
        {
            return EvtcForm == null ? 0 : EvtcForm.LaterialErraticThreshold;
        }

        /// <summary>
        /// GetMaxGForce works in raw hundredths of g, so the result is scaled here, e.g. -230
        /// becomes -2.30.
        /// </summary>
        public decimal GetMaxForwardForce()
        {
            decimal forwardMax = 0.0m;
            decimal lateralMax = 0.0m;
            GetMaxGForce(ref forwardMax, ref lateralMax);

            return forwardMax/100.0m;
        }

        /// <summary>
        /// Scans all acceleration samples for the largest-magnitude X and Y values, keeping their
        /// signs; the ref values act as starting maxima, so callers pass zeros.
        /// </summary>
        public void GetMaxGForce(ref decimal forwardMax, ref decimal lateralMax)
        {
            if (TfceForm != null)
            {
                foreach (var tfceFormPayload in TfceForm.Payloads)
                {
                    if (Math.Abs(tfceFormPayload.XAxis) > Math.Abs(forwardMax)) { forwardMax = tfceFormPayload.XAxis; }
                    if (Math.Abs(tfceFormPayload.YAxis) > Math.Abs(lateralMax)) { lateralMax = tfceFormPayload.YAxis; }
                }
            }
        }

        public decimal GetMaxLateralForce()
        {
            decimal forwardMax = 0.0m;
            decimal lateralMax = 0.0m;
            GetMaxGForce(ref forwardMax, ref lateralMax);

            return lateralMax/100.0m;
        }

        /// <summary>
        /// Number of frames counting both ends, one more than GetNumberOfFrames2.
        /// </summary>
        public int GetNumberOfFrames()
        {
            return GetNumberOfFrames2() + 1;
        }

        /// <summary>
        /// Counts frame intervals in the clip: from the clip start to the post-trigger end when
        /// EVTC gives pre- or post-trigger times, otherwise from the span of the front or rear
        /// index.
        /// </summary>
        public int GetNumberOfFrames2()
        {
            var postTriggerSeconds = EvtcForm != null ? EvtcForm.PostTriggerSeconds : 0;
            var frames = 0;

            // extended time calc
            if (EvtcForm != null && (EvtcForm.PreTriggerSeconds != 0 || EvtcForm.PostTriggerSeconds != 0))
            {
                // Example: first frame time -5016 ms, 10 post-trigger seconds and rate 3000 give
                // (5.016 + 10) × 30 = 450.48, truncated to 450.
                frames = (int) ((Math.Abs(GetFirstFrameTime()/1000.0d) + postTriggerSeconds)*(GetVideoFrameRate()/100.0d));
            }
            else
                // standard time calc
            {
                var fronVideoTime = new TimeSpan(0);
                var rearVideoTime = new TimeSpan(0);

                if (FndxForm != null)
                {
                    DateTime firstFrameTime;
                    DateTime endFrameTime;
                    // Span of the front index from its earliest to latest timestamp.
                    GetFirstLastFrameTime("FNDX", out firstFrameTime, out endFrameTime);
                    fronVideoTime = endFrameTime - firstFrameTime;
                }

                if (RndxForm != null)
                {
                    DateTime firstFrameTime;
                    DateTime endFrameTime;
                    GetFirstLastFrameTime("RNDX", out firstFrameTime, out endFrameTime);
                    rearVideoTime = endFrameTime - firstFrameTime;
                }


                // The longer of the two spans is used, so one camera recording longer sets the
                // count.
                TimeSpan recordedTime = fronVideoTime > rearVideoTime ? fronVideoTime : rearVideoTime;

                // Example: a 10 s span with a 33 ms period gives 10000 / 33 = 303 intervals.
                frames = (int)recordedTime.TotalMilliseconds/GetFramePeriod();
            }

            return frames;
        }

        /// <summary>
        /// Raw AUDE bytes without reinterpretation; null when there is no audio form or audio was
        /// deleted.
        /// </summary>
        public byte[] GetRawAudioData()
        {
            return AudeForm == null ? null : AudeForm.Data;
        }

        /// <summary>
        /// Never null: a missing EVTE or missing RFID value gives an empty string.
        /// </summary>
        public string GetRFIDSerialNumber()
        {
            if (EvteForm != null && EvteForm.Payload != null)
            {
                return EvteForm.Payload.RfidSerialNumber ?? string.Empty;
            }

            return string.Empty;
        }

        public int GetRPResultNode()
        {
            if (EvteForm != null)
            {
                return EvteForm.Payload.RPResultNode;
            }

            return 0;
        }

        public string GetRPVersion()
        {
            if (EvteForm != null)
            {
                return EvteForm.Payload.RPVersion ?? string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Prefers EVTC's serial number, then the first GDAT form with a non-empty serial, else
        /// null.
        /// </summary>
        public string GetSerialNumber()
        {
            if (EvtcForm != null && EvtcForm.SerialNumber != null)
            {
                return EvtcForm.SerialNumber;
            }

            if (GdatForms != null && GdatForms.Count > 0)
            {
                var gForm = GdatForms.FirstOrDefault(g => string.IsNullOrEmpty(g.EventRecorderSerialNumber) == false);
                if (gForm != null)
                {
                    return gForm.EventRecorderSerialNumber;
                }
            }

            return null;
        }

        public decimal GetShockTForceThreshold()
        {
            return EvtcForm == null ? 0 : EvtcForm.ShockTForceThreshold;
        }

        public decimal GetShockThreshold()
        {
            return EvtcForm == null ? 0 : EvtcForm.ShockThreshold;
        }

        /// <summary>
        /// Error-log files have no site; otherwise EVTC's site id is preferred and the first GDAT
        /// form with a non-empty site id is the fallback.
        /// </summary>
        public string GetSiteId()
        {
            if (IsGDatErLogFile())
            {
                return null;
            }

            //retrieve site id from default location
            if (EvtcForm != null && !string.IsNullOrEmpty(EvtcForm.SiteId))
            {
                return EvtcForm.SiteId;
            }

            //fall back to retrieve it from GDAT
            if (GdatForms != null && GdatForms.Count > 0)
            {
                var gFirstNonEmptyForm = GdatForms.FirstOrDefault(g => string.IsNullOrEmpty(g.SiteId) == false);
                if (gFirstNonEmptyForm != null)
                {
                    return gFirstNonEmptyForm.SiteId;
                }
            }

            return null;
        }

        /// <summary>
        /// Smooth-driving data from the first GDAT form of that type, or null.
        /// </summary>
        public SmoothDriving GetSmoothDrivingData()
        {
            if (GdatForms != null)
            {
                var gSmoothDriving = GdatForms.FirstOrDefault(g => g.FormType == GdatFormType.SmoothDriving);
                if (gSmoothDriving != null)
                {
                    return gSmoothDriving.Payload.SmoothDriving;
                }
            }

            return null;
        }

        public long GetSoftwareFeatures()
        {
            return EvtcForm == null ? 0 : EvtcForm.SoftwareFeatures;
        }

        /// <summary>
        /// Picks the telematics point of the given kind that is nearest in time to a frame, within
        /// timeError; null when there is no telematics data or no point close enough.
        /// </summary>
        public TelematicPoint GetTelemetrics(DataSourceDataType dataType, int frameNumber, TimeSpan timeError)
        {
            if (!HasTelematicsData()) { return null; }

            var telematicPoints = new List<Point>(GetTelemetrics(dataType, timeError));
            // The list holds TelematicPoint items, so the nearest Point can be cast back safely.
            return (TelematicPoint)GetTelemetricPoint(telematicPoints, frameNumber, timeError);
        }
        /// <summary>
        /// Vehicle network version of GetTelemetrics for one frame, working the same way with
        /// TelematicVnetPoint.
        /// </summary>
        public TelematicVnetPoint GetVnetTelemetrics(VnetDataSourceDataType dataType, int frameNumber, TimeSpan timeError)
        {
            if (!HasVnetTelematicsData()) { return null; }

            var telematicPoints = new List<Point>(GetVnetTelemetrics(dataType, timeError));
            return (TelematicVnetPoint)GetTelemetricPoint(telematicPoints, frameNumber, timeError);
        }

        /// <summary>
        /// Returns the point whose system UTC time is closest to the frame's timestamp, accepting
        /// only points strictly closer than timeError.
        /// </summary>
        private Point GetTelemetricPoint(IList<Point> dataPoints, int frameNumber, TimeSpan timeError)
        {
            if (dataPoints.Count <= 0) { return null; }

            var frameTimeStamp = FrameToTimeStamp(frameNumber);
            // The tolerance doubles as the best distance so far, so each accepted point narrows
            // it; with a 2 s tolerance, points 1.5 s and 0.4 s away lead to the 0.4 s one.
            var dataPointsTimeError = timeError.Ticks;
            Point bestPoint = null;
            foreach (var dataPoint in dataPoints)
            {
                if ((Math.Abs(dataPoint.SystemUtcTimestamp.Ticks - frameTimeStamp.Ticks) < dataPointsTimeError))
                {
                    dataPointsTimeError = Math.Abs(dataPoint.SystemUtcTimestamp.Ticks - frameTimeStamp.Ticks);
                    bestPoint = dataPoint;
                }
            }
            return bestPoint;
        }

        /// <summary>
        /// Lists telematics points of the given kind that fall within the clip, widened by
        /// timeError on both ends; an empty list when there is no telematics data.
        /// </summary>
        public List<TelematicPoint> GetTelemetrics(DataSourceDataType dataType, TimeSpan timeError)
        {
            var points = new List<TelematicPoint>();
            if (TeleForm == null || !HasTelematicsData()) { return points; }

            var startDate = FrameToTimeStamp(0) - timeError;
            // The window ends at the timestamp of frame GetNumberOfFrames(), one frame past the
            // last frame index.
            var endDate = FrameToTimeStamp(GetNumberOfFrames()) + timeError;
            switch (dataType)
            {
                case DataSourceDataType.GpsSpeed:
                    points = TeleForm.Payload.TelematicPoints.Where(t => (t.SystemUtcTimestamp >= startDate) && (t.SystemUtcTimestamp <= endDate) && (t.GpsSpeed != null)).ToList();
                    break;
                case DataSourceDataType.Speed:
                    points = TeleForm.Payload.TelematicPoints.Where(t => (t.SystemUtcTimestamp >= startDate) && (t.SystemUtcTimestamp <= endDate) && (t.Speed != null)).ToList();
                    break;
                case DataSourceDataType.Position:
                    points = TeleForm.Payload.TelematicPoints.Where(t => (t.SystemUtcTimestamp >= startDate) && (t.SystemUtcTimestamp <= endDate) && (t.Position != null)).ToList();
                    break;
                case DataSourceDataType.Direction:
                    // Direction needs a position whose heading is 0 or more; a negative heading is
                    // treated as not available.
                    points = TeleForm.Payload.TelematicPoints.Where(t => (t.SystemUtcTimestamp >= startDate) && (t.SystemUtcTimestamp <= endDate) && (t.Position != null) && (t.Position.Heading >= 0)).ToList();
                    break;

                default:
                    // Unknown data types throw rather than return an empty list.
                    throw new ArgumentOutOfRangeException("dataType", dataType, null);
            }
            return points;
        }

        /// <summary>
        /// Same windowing as GetTelemetrics, applied to vehicle network points and filtered on the
        /// field each kind needs.
        /// </summary>
        public List<TelematicVnetPoint> GetVnetTelemetrics(VnetDataSourceDataType dataType, TimeSpan timeError)
        {
            var points = new List<TelematicVnetPoint>();
            if (TeleForm == null || !HasVnetTelematicsData()) { return points; }

            var startDate = FrameToTimeStamp(0) - timeError;
            var endDate = FrameToTimeStamp(GetNumberOfFrames()) + timeError;
            switch (dataType)
            {
                case VnetDataSourceDataType.VnetSpeed:
                    points = TeleForm.Payload.TelematicVnetPoints.Where(t => (t.SystemUtcTimestamp >= startDate) && (t.SystemUtcTimestamp <= endDate) && (t.VnetSpeed != null)).ToList();
                    break;
                case VnetDataSourceDataType.VnetBrakingPosition:
                    points = TeleForm.Payload.TelematicVnetPoints.Where(t => (t.SystemUtcTimestamp >= startDate) && (t.SystemUtcTimestamp <= endDate) && (t.VnetBrakePositionPercentage != null)).ToList();
                    break;
                case VnetDataSourceDataType.VnetEngineSpeed:
                    points = TeleForm.Payload.TelematicVnetPoints.Where(t => (t.SystemUtcTimestamp >= startDate) && (t.SystemUtcTimestamp <= endDate) && (t.VnetEngineSpeed != null)).ToList();
                    break;
                case VnetDataSourceDataType.VnetThrottle:
                    points = TeleForm.Payload.TelematicVnetPoints.Where(t => (t.SystemUtcTimestamp >= startDate) && (t.SystemUtcTimestamp <= endDate) && (t.VnetThrottlePositionPercentage != null)).ToList();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("dataType", dataType, null);
            }
            return points;
        }

        /// <summary>
        /// Total acceleration in g for samples from the clip start on; only a TFCE form with
        /// payload version 0 supplies it, otherwise the array is empty.
        /// </summary>
        public double[] GetTForceData(bool includeAllData)
        {
            var tforceList = new List<Double>();
            if (TfceForm != null && TfceForm.PayloadVersion == 0 && TfceForm.Payloads.Count > 0)
            {
                var triggerTime = FrameTimeToTimeStamp(GetFirstFrameTime());
                var tforceyUnitsTfcePayloads = TfceForm.Payloads.Where(tfs => includeAllData || tfs.Timestamp >= triggerTime);
                tforceList.AddRange(tforceyUnitsTfcePayloads.Select(tfs => (double)tfs.Tforce / 100));
            }

            return tforceList.ToArray();
        }

        /// <summary>
        /// Index of the largest positive total-acceleration sample; 0 when there are no samples or
        /// none is above zero.
        /// </summary>
        public int GetTForcePeak()
        {
            var gForceData = GetTForceData(false);
            var length = gForceData.GetLength(0);
            var peakIndex = -1;
            double gForceMax = 0;
            for (var i = 0; i < length; i++)
            {
                if (!(gForceData[i] > gForceMax)) continue;
                gForceMax = gForceData[i];
                peakIndex = i;
            }

            return peakIndex != -1 ? peakIndex : 0;
        }

        public string GetTimeZoneTag()
        {
            return EvtcForm == null ? null : EvtcForm.TimeZone;
        }

        /// <summary>
        /// Turns the raw trigger index into a frame index of the clip, limited to 0 through
        /// GetNumberOfFrames2() - 1.
        /// </summary>
        public int GetTriggerFrame()
        {
            var triggerFrameNumber = GetTriggerFrameRaw() - GetVideoOffsetFv1(0); // FN1 fires erroneously before EV2 for firmware v0 trigger recordings
            if (triggerFrameNumber < 0)
            {
                // A trigger that falls before the clip start is shown as its first frame.
                triggerFrameNumber = 0;
            }
            else
            {
                var frameNumber = GetNumberOfFrames2();
                if (triggerFrameNumber >= frameNumber)
                {
                    triggerFrameNumber = frameNumber - 1;
                }
            }

            return triggerFrameNumber;
        }

        /// <summary>
        /// Returns the index timestamp nearest the event's UTC trigger time, from the front index
        /// for front or dual cameras, otherwise from the rear index; throws when none is found.
        /// </summary>
        public DateTime GetTriggerFrameTimeStamp()
        {
            var triggerFrameTimeStamp = DateTime.MinValue;
            var tempDiffTime = long.MaxValue;
            var cameraConfigType = GetCameraConfigType();
            var utcTriggerTime = GetUTCEventTime();

            // Door events skip the front index, so with both cameras active they fall to the rear
            // branch.
            if ((cameraConfigType == CameraConfigType.BothActive || cameraConfigType == CameraConfigType.FrontActive)
                && GetEventType() != EventType.DoorClose && GetEventType() != EventType.DoorOpen)
            {
                if (FndxForm != null)
                {
                    // The scan stops as soon as the difference stops shrinking, which relies on
                    // index payloads being in time order.
                    foreach (var frameInfo in FndxForm.Payloads)
                    {
                        var span = frameInfo.Timestamp.Subtract(utcTriggerTime);
                        var absoluteDifference = Math.Abs(span.Ticks);
                        if (absoluteDifference < tempDiffTime)
                        {
                            triggerFrameTimeStamp = frameInfo.Timestamp;
                            tempDiffTime = absoluteDifference;
                        }
                        else if (absoluteDifference >= tempDiffTime)
                        {
                            break;
                        }
                    }
                }
            }
            else if (cameraConfigType == CameraConfigType.RearActive || cameraConfigType == CameraConfigType.BothActive)
            {
                // Same nearest-timestamp scan over the rear index.
                if (RndxForm != null)
                {
                    foreach (var frameInfo in RndxForm.Payloads)
                    {
                        var span = frameInfo.Timestamp.Subtract(utcTriggerTime);
                        var absoluteDifference = Math.Abs(span.Ticks);
                        if (absoluteDifference < tempDiffTime)
                        {
                            triggerFrameTimeStamp = frameInfo.Timestamp;
                            tempDiffTime = absoluteDifference;
                        }
                        else if (absoluteDifference >= tempDiffTime)
                        {
                            break;
                        }
                    }
                }
            }

            // MinValue here means no usable index or camera configuration, which callers of the
            // timing methods receive as an exception.
            if (triggerFrameTimeStamp == DateTime.MinValue)
            {
                throw new ApplicationException("No trigger frame timestamp has been found in DCE file.");
            }
            return triggerFrameTimeStamp;
        }

        /// <summary>
        /// UTC trigger time from EVTE, or MinValue when EVTE or its Payload is missing.
        /// </summary>
        public DateTime GetUTCEventTime()
        {
            if (EvteForm != null && EvteForm.Payload != null)
            {
                return EvteForm.Payload.UtcTriggerTimeStamp;
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Same as GetForwardGForceData for the vertical (Z) axis.
        /// </summary>
        public double[] GetVerticalGForceData(bool includeAllData)
        {
            var verticalGsList = new List<double>();
            if (TfceForm != null && TfceForm.Payloads.Count > 0)
            {
                var triggerTime = FrameTimeToTimeStamp(GetFirstFrameTime());
                var tforceUnitsTfcePayloads = TfceForm.Payloads.Where(tfs => includeAllData || tfs.Timestamp >= triggerTime);
                verticalGsList.AddRange(tforceUnitsTfcePayloads.Select(tfs => (double)tfs.ZAxis / 100));
            }

            return verticalGsList.ToArray();
        }

        /// <summary>
        /// Length in milliseconds from the first to the last frame, e.g. 451 frames at 33 ms give
        /// 450 × 33 = 14850.
        /// </summary>
        public int GetVideoPlaybackLength()
        {
            return ((GetNumberOfFrames() - 1) * GetFramePeriod());
        }

        /// <summary>
        /// Trigger position in milliseconds from the clip start, e.g. trigger frame 152 at 33 ms
        /// gives 5016.
        /// </summary>
        public int GetVideoTriggerOffset()
        {
            return GetTriggerFrame() * GetFramePeriod();
        }

        public bool GetVIMDataExists()
        {
            return FormHeaders.Contains("VIMD");
        }

        /// <summary>
        /// Gathers warning entries from every WARN form, then from the first Erl0001 GDAT form,
        /// skipping any null lists.
        /// </summary>
        public List<ErLog> GetWarningsList()
        {
            var warningList = new List<ErLog>();

            if (WarnForms != null)
            {
                foreach (var warnForm in WarnForms)
                {
                    if (warnForm.ErLogs != null)
                    {
                        warningList.AddRange(warnForm.ErLogs);
                    }
                }
            }

            if (GdatForms != null && GdatForms.Count > 0)
            {
                var erlGdatForm = GdatForms.FirstOrDefault(g => g.FormType == GdatFormType.Erl0001);
                if (erlGdatForm != null)
                {
                    if (erlGdatForm.Payload != null)
                    {
                        if (erlGdatForm.Payload.ErLogs != null)
                        {
                            warningList.AddRange(erlGdatForm.Payload.ErLogs);
                        }
                    }
                }
            }
            
            return warningList;
        }

        /// <summary>
        /// This implementation has no warning text and throws on every call.
        /// </summary>
        public string GetWarningText()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Checks the headers only, so audio deleted through AudeForm or UaudForm still counts
        /// here.
        /// </summary>
        public bool HasAudioData()
        {
            return FormHeaders.Contains("UAUD") || FormHeaders.Contains("AUDE");
        }

        /// <summary>
        /// Needs a TELE or UGPS header and a parsed telematics form with at least one point;
        /// reading TeleForm may run the UGPS rebuild.
        /// </summary>
        public bool HasTelematicsData()
        {
            return (FormHeaders.Contains("TELE") || FormHeaders.Contains("UGPS")) && (TeleForm != null) && 
                (TeleForm.Payload != null) && (TeleForm.Payload.TelematicPoints.Count > 0);
        }

        /// <summary>
        /// Same as HasTelematicsData for vehicle network points, with UVNT as the alternative
        /// source header.
        /// </summary>
        public bool HasVnetTelematicsData()
        {
            return (FormHeaders.Contains("TELE") || FormHeaders.Contains("UVNT")) && (TeleForm != null) &&
                (TeleForm.Payload != null) && (TeleForm.Payload.TelematicVnetPoints.Count > 0);
        }

        /// <summary>
        /// True when any telematics point carries the field the kind needs, with no time window
        /// applied.
        /// </summary>
        public bool HasTelemetricsTypes(DataSourceDataType dataType)
        {
            if (TeleForm == null || !HasTelematicsData()) { return false; }

            switch (dataType)
            {
                case DataSourceDataType.GpsSpeed:
                    return (TeleForm.Payload.TelematicPoints.Any(t => (t.GpsSpeed != null)));
                case DataSourceDataType.Speed:
                    return (TeleForm.Payload.TelematicPoints.Any(t => (t.Speed != null)));
                case DataSourceDataType.Position:
                    return (TeleForm.Payload.TelematicPoints.Any(t => (t.Position != null)));
                case DataSourceDataType.Direction:
                    return (TeleForm.Payload.TelematicPoints.Any(t => (t.Position != null) && (t.Position.Heading >= 0)));
                default:
                    return false;
            }
        }

        /// <summary>
        /// Vehicle network version of HasTelemetricsTypes.
        /// </summary>
        public bool HasVnetTelemetricsTypes(VnetDataSourceDataType dataType)
        {
            if (TeleForm == null || !HasVnetTelematicsData()) { return false; }

            switch (dataType)
            {
                case VnetDataSourceDataType.VnetSpeed:
                    return (TeleForm.Payload.TelematicVnetPoints.Any(t => (t.VnetSpeed != null)));
                case VnetDataSourceDataType.VnetBrakingPosition:
                    return (TeleForm.Payload.TelematicVnetPoints.Any(t => (t.VnetBrakePositionPercentage != null)));
                case VnetDataSourceDataType.VnetEngineSpeed:
                    return (TeleForm.Payload.TelematicVnetPoints.Any(t => (t.VnetEngineSpeed != null)));
                case VnetDataSourceDataType.VnetThrottle:
                    return (TeleForm.Payload.TelematicVnetPoints.Any(t => (t.VnetThrottlePositionPercentage != null)));
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when any GDAT form is of type Erl0001; parses GDAT forms on first use.
        /// </summary>
        public bool IsGDatErLogFile()
        {
            if (GdatForms != null)
            {
                return (GdatForms.Exists(g => g.FormType == GdatFormType.Erl0001));
            }

            return false;
        }

        /// <summary>
        /// Header check only; neither form is parsed.
        /// </summary>
        public bool IsInfoAvailable()
        {
            return FormHeaders.Contains("EVTE") && FormHeaders.Contains("EVTC");
        }

        /// <summary>
        /// Same rule as IsAudioEnabled, written with the branches in the opposite order.
        /// </summary>
        public bool AudioIsEnabled()
        {
            return EvtcForm != null ? EvtcForm.AudioEnabled : 
                UauiForm != null && UaudForm != null || AudeForm != null && AndxForm != null;
        }

        public bool IsShockFilterOn()
        {
            return EvtcForm != null && EvtcForm.ShockTriggerEnabled;
        }

        public bool IsResearchFile()
        {
            return FormHeaders.Contains("SAVE");
        }

        /// <summary>
        /// Returns the raw bytes of a form: a single instance is read as is, several instances are
        /// joined with only the first one's leading header kept.
        /// </summary>
        public byte[] ReadForm(string name)
        {
            if (FormHeaders.GetNames().Contains(name) && FormHeaders[name] != null)
            {
                // A single instance reads DataLength bytes from DataOffset, including any leading
                // header bytes.
                if (FormHeaders[name].Count == 1)
                {
                    var formHeader = FormHeaders[name].FirstOrDefault();
                    if (formHeader != null)
                    {
                        // Passing 0 checks only that the form ends inside the stream.
                        EnsureFormWithinStream(formHeader, 0);
                        var buffer = new byte[formHeader.DataLength];
                        Stream.Seek(formHeader.DataOffset, SeekOrigin.Begin);
                        Stream.Read(buffer, 0, buffer.Length);
                        return buffer;
                    }
                }
                else
                {
                    var bytesList = ReadAllFormContent(name, includeHeader: true);
                    return CombineByteList(bytesList);
                }
            }

            return null;
        }

        /// <summary>
        /// Joins the data of all instances of a form with every instance's leading header removed;
        /// null when the name is unknown.
        /// </summary>
        public byte[] ReadFormContents(string formName)
        {
            if (FormHeaders.GetNames().Contains(formName))
            {
                var bytesList = ReadAllFormContent(formName, includeHeader: false);
                return CombineByteList(bytesList);
            }

            return null;
        }

        /// <summary>
        /// Reads each instance of a form into its own buffer, cutting the per-form header from each
        /// one except, when includeHeader is true, the first.
        /// </summary>
        private List<byte[]> ReadAllFormContent(string formName, bool includeHeader)
        {
            var bytesList = new List<byte[]>();
            var totalFormCount = FormHeaders[formName].Count;
            var formHeaderSize = FormHeaderSize(formName);
            for (var formInstanceCount = 0; formInstanceCount < totalFormCount; formInstanceCount++)
            {
                var formHeader = FormHeaders[formName][formInstanceCount];
                var adjFormHeaderSize = includeHeader && (formInstanceCount == 0) ? 0 : formHeaderSize;  // retain starting header only on first form
                EnsureFormWithinStream(formHeader, adjFormHeaderSize);
                // Example: a UFVI instance with DataLength 1003 and a 3-byte header yields 1000
                // bytes starting 3 bytes after DataOffset.
                var buffer = new byte[formHeader.DataLength - adjFormHeaderSize];
                var dataOffset = formHeader.DataOffset + adjFormHeaderSize;
                Stream.Seek(dataOffset, SeekOrigin.Begin);
                Stream.Read(buffer, 0, buffer.Length);
                bytesList.Add(buffer);
            }
            return bytesList;
        }

        /// <summary>
        /// Rejects a header whose length is shorter than the part to skip or whose data runs past
        /// the end of the stream.
        /// </summary>
        private void EnsureFormWithinStream(InternalForms.FormHeader formHeader, uint skippedHeaderSize)
        {
            // The cast to long keeps offset plus length from wrapping around as a uint sum, e.g.
            // 4,000,000,000 + 500,000,000 still compares as a large value.
            if (formHeader.DataLength < skippedHeaderSize ||
                (long)formHeader.DataOffset + formHeader.DataLength > Stream.Length)
            {
                throw new InvalidDataException("Form data lies outside the bounds of the DCE file.");
            }
        }

        /// <summary>
        /// Size of the leading header inside each instance of the listed forms, matched without
        /// regard to case; every other form has none.
        /// </summary>
        private uint FormHeaderSize(string formName)
        {
            var formNameLc = formName.ToLower();
            if (formNameLc == "ugps" || formNameLc == "ufvi" || formNameLc == "vfwe" ||
                formNameLc == "vaf1" || formNameLc == "vaf2" || formNameLc == "vaf3" ||
                formNameLc == "vaf4" || formNameLc == "vrwe")
            {
                return 3;
            }
            return 0;
        }

        /// <summary>
        /// Concatenates the buffers in list order into one array sized to their total length.
        /// </summary>
        private byte[] CombineByteList(List<byte[]> byteList)
        {
            var bytes = new byte[byteList.Sum(arr => arr.Length)];
            var offset = 0;
            foreach (var array in byteList)
            {
                array.CopyTo(bytes, offset);
                offset += array.Length;
            }
            return bytes;
        }

        /// <summary>
        /// Copies the shared stream to the given path through the extension helper.
        /// </summary>
        public void SaveEventToDisk(string fullName)
        {
            EventFileProcessorExtensionMethods.SaveEventToDisk(Stream, fullName);
        }

        /// <summary>
        /// Checks the file's CRC against the VKEY form and caches the outcome as Ok, Failed or
        /// MissingVkey; any exception gives Failed.
        /// </summary>
        public FileVerificationStatusType VerifyFile()
        {
            try
            {
                if (_fileVerificationStatusType == FileVerificationStatusType.NotVerified)
                {
                    if (FormHeaders.Contains("VKEY"))
                    {
                        var vkeyForm = new VkeyForm(FormHeaders["VKEY"].First());
                        vkeyForm.Initialize(Stream);

                        // VerifyCrc
                        var fileData = new byte[Stream.Length];
                        // The whole file is read into memory, since the CRC covers it from the
                        // start.
                        Stream.Seek(0, SeekOrigin.Begin);
                        Stream.Read(fileData, 0, fileData.Length);

                        uint vkeyStreamCrc;
                        using (var br = new BinaryReader(new MemoryStream(fileData)))
                        {
                            br.BaseStream.Position = 0;
                            var fileLength = (int) br.BaseStream.Length;
                            var fileDataBytes = br.ReadBytes(fileLength);
                            // CRC-32 with seed 0 over bytes 0 up to CrcBounds, which keeps the
                            // VKEY bytes past that bound out of the sum.
                            vkeyStreamCrc = (uint) Crc.Crc32(fileDataBytes, 0, (int) vkeyForm.CrcBounds, 0);
                        }
                        // Any mismatch gives Failed; a match gives Ok.
                        _fileVerificationStatusType = vkeyStreamCrc == vkeyForm.Crc ? FileVerificationStatusType.Ok : FileVerificationStatusType.Failed;

                        if(_fileVerificationStatusType == FileVerificationStatusType.Failed)
                        {
                            HSLog.Log(string.Format("Failed to verify file: streamCrc({0}) not equals to vkey.Crc({1}).", vkeyStreamCrc, vkeyForm.Crc));
                        }
                    }
                    else
                    {
                        // Files without a VKEY form cannot be checked and are marked MissingVkey.
                        _fileVerificationStatusType = FileVerificationStatusType.MissingVkey;
                        HSLog.Log(string.Format("Failed to verify file: This DCE file don't contains VKEY form."));
                    }
                }
            }
            catch (Exception ex)
            {
                HSLog.Log(string.Format("Failed to verify file with exception {0}.", ex.Message));
                if (ex.InnerException != null)
                    HSLog.Log(string.Format("Inner exception is {0}", ex.InnerException.Message));
                // A failure while reading becomes Failed and is cached like a mismatch.
                _fileVerificationStatusType = FileVerificationStatusType.Failed;
            }

            return _fileVerificationStatusType;
        }

        /// <summary>
        /// True when any GDAT form holds a cloud public key.
        /// </summary>
        public bool ContainsCloudPublicKey()
        {
            if (GdatForms == null) return false;
            return GdatForms.Any(x => x.FormType == GdatFormType.CloudPublicKey);
        }

        /// <summary>
        /// True when any GDAT form holds an SD card key.
        /// </summary>
        public bool ContainsSdCardKey()
        {
            if (GdatForms == null) return false;
            return GdatForms.Any(x => x.FormType == GdatFormType.SdCardKey);
        }

        /// <summary>
        /// Data of the first cloud-public-key GDAT form, or null.
        /// </summary>
        public string ExtractCloudPublicKey()
        {
            if (GdatForms == null) return null;
            var cloudPublicKey = GdatForms.FirstOrDefault(x => x.FormType == GdatFormType.CloudPublicKey);
            if (cloudPublicKey == null) return null;
            return cloudPublicKey.Data;
        }

        /// <summary>
        /// The SD card key and its serial number and site, below, all come from the first SdCardKey
        /// GDAT form.
        /// </summary>
        public string ExtractSdCardKey()
        {
            if (GdatForms == null) return null;
            var sdCardKey = GdatForms.FirstOrDefault(x => x.FormType == GdatFormType.SdCardKey);
            if (sdCardKey == null) return null;
            return sdCardKey.Data;
        }

        public string ExtractSdCardKeySerialNumber()
        {
            if (GdatForms == null) return null;
            var sdCardKey = GdatForms.FirstOrDefault(x => x.FormType == GdatFormType.SdCardKey);
            if (sdCardKey == null) return null;
            return sdCardKey.EventRecorderSerialNumber;
        }

        public string ExtractSdCardKeySiteName()
        {
            if (GdatForms == null) return null;
            var sdCardKey = GdatForms.FirstOrDefault(x => x.FormType == GdatFormType.SdCardKey);
            if (sdCardKey == null) return null;
            return sdCardKey.SiteId;
        }

        /// <summary>
        /// Parses every UGPS instance again on each call and flattens their payloads into one list,
        /// in form order; an empty list without UGPS.
        /// </summary>
        public IList<UdvrGpsEntryType0X02> GetUGpsPoints()
        {
            var uGpsForms = new List<UgpsForm>();
            if (FormHeaders.Contains("UGPS"))
            {
                for (int i = 0; i < FormHeaders["UGPS"].Count; i++)
                {
                    var iForm = new UgpsForm(FormHeaders["UGPS"][i], "UGPS", _hasDataHeader);
                    iForm.Initialize(Stream);
                    uGpsForms.Add(iForm);
                }
            }

            return uGpsForms.SelectMany(u => u.Payloads).ToList();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Payload version 1 marks a flex device here; any other version does not.
        /// </summary>
        private static bool IsFlexDevice(int payloadVersion)
        {
            return payloadVersion == 1;
        }

        /// <summary>
        /// Applies a rolling average to the data
        /// </summary>
        /// <param name="data">array of data to be filtered</param>
        /// <param name="sampleSize">rolling average sample size
        /// If sampleSize is less than one a special filter is activated</param>
        private void FilterData(Array data, int sampleSize)
        {
            // if sample size < 1 then its is designated by special filter
            if (sampleSize < 1)
            {
                SpecialFilter(data, sampleSize);
                return;
            }

            // Forward-looking rolling average: each value becomes the mean of itself and the next
            // sampleSize - 1 values, always divided by sampleSize, e.g. [1, 2, 3] with size 2
            // gives [1.5, 2.5, 1.5].
            var dataLen = data.GetLength(0);
            var buffer = new double[dataLen];
            // Results go to a copy so that later windows still read the original, unfiltered
            // values.
            data.CopyTo(buffer, 0);

            // apply filter
            for (var i = 0; i < dataLen; i++)
            {
                double sum = 0;
                for (var j = 0; j < sampleSize; j++)
                {
                    var index = i + j;
                    // avoid out of range exception
                    if (index >= dataLen) continue;
                    // The array must hold doubles, since each element is unboxed as double.
                    sum += (double)data.GetValue(index);
                }

                // calculate average for current sample set
                var filtered = sum / sampleSize;

                // set current
                buffer.SetValue(filtered, i);
            }

            // copy buffer back to original
            buffer.CopyTo(data, 0);
        }

        /// <summary>
        /// Converts a frame number to an absolute timestamp by adding its millisecond offset to the
        /// trigger frame timestamp.
        /// </summary>
        private DateTime FrameToTimeStamp(int frame)
        {
            return FrameTimeToTimeStamp((int)FrameNumberToTime(frame));
        }

        /// <summary>
        /// Returns the latest of the first timestamps of audio, front video, rear video and
        /// acceleration data; door events leave out front video and acceleration.
        /// </summary>
        private DateTime GetFirstTimeForAllData()
        {
            var firstAudioTimeStamp = GetFirstTimeStamp(TimeStampedDataType.AudioData);

            var firstFrontVideoTimeStamp = DateTime.MinValue;

            if (GetEventType() != EventType.DoorClose && GetEventType() != EventType.DoorOpen)
                firstFrontVideoTimeStamp = GetFirstTimeStamp(TimeStampedDataType.FrontView);

            var firstRearVideoTimeStamp = GetFirstTimeStamp(TimeStampedDataType.RearView);

            var firstTforceTimeStamp = DateTime.MinValue;

            if (GetEventType() != EventType.DoorClose && GetEventType() != EventType.DoorOpen)
                firstTforceTimeStamp = GetFirstTimeStamp(TimeStampedDataType.Tforces);

            // Each test needs a strict win over all three others, so when two sources tie for
            // latest, no branch matches and MinValue is returned.
            if (firstAudioTimeStamp > firstFrontVideoTimeStamp && firstAudioTimeStamp > firstRearVideoTimeStamp && firstAudioTimeStamp > firstTforceTimeStamp)
            {
                return firstAudioTimeStamp;
            }
            if (firstFrontVideoTimeStamp > firstRearVideoTimeStamp && firstFrontVideoTimeStamp > firstTforceTimeStamp && firstFrontVideoTimeStamp > firstAudioTimeStamp)
            {
                return firstFrontVideoTimeStamp;
            }
            if (firstRearVideoTimeStamp > firstFrontVideoTimeStamp && firstRearVideoTimeStamp > firstTforceTimeStamp && firstRearVideoTimeStamp > firstAudioTimeStamp)
            {
                return firstRearVideoTimeStamp;
            }
            if (firstTforceTimeStamp > firstRearVideoTimeStamp && firstTforceTimeStamp > firstFrontVideoTimeStamp && firstTforceTimeStamp > firstAudioTimeStamp)
            {
                return firstTforceTimeStamp;
            }
             
            return DateTime.MinValue;
        }

        /// <summary>
        /// First timestamp of the chosen source in stored order, not sorted; missing forms, empty
        /// payloads or other errors give MinValue.
        /// </summary>
        private DateTime GetFirstTimeStamp(TimeStampedDataType timeStampedDataType)
        {
            var firstTimeStamp = DateTime.MinValue;
            try
            {
                switch (timeStampedDataType)
                {

                    case TimeStampedDataType.AudioData:
                        return AndxForm != null ? AndxForm.Payloads.First().Timestamp : firstTimeStamp;
                    case TimeStampedDataType.FrontView:
                        return FndxForm != null ? FndxForm.Payloads.First().Timestamp : firstTimeStamp;
                    case TimeStampedDataType.RearView:
                        return RndxForm != null ? RndxForm.Payloads.First().Timestamp : firstTimeStamp;
                    case TimeStampedDataType.Tforces:
                        return TfceForm != null ? TfceForm.Payloads.First().Timestamp : firstTimeStamp;
                    default:
                        return DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported through HSLog and turned into MinValue so
                // GetFirstTimeForAllData can still compare the other sources.
                HSLog.Log(ex.ToString());
                return DateTime.MinValue;
            }
            
        }

        /// <summary>
        /// Finds the zero-based index, among index frames marked Delete or Keep, of the frame
        /// nearest the UTC trigger time; front index first, rear as fallback, 0 without EVTC or
        /// EVTE.
        /// </summary>
        private int GetTriggerFrameRaw()
        {
            var tempDiffTime = long.MaxValue;

            // default
            var triggerFrameNumber = 0;
            if (EvtcForm == null || EvteForm == null)
            {
                return triggerFrameNumber;
            }

            // find frame with trigger timestamp
            if (EvtcForm.FrontCameraEnabled)
            {
                if (FndxForm != null)
                {
                    foreach (var frameInfo in FndxForm.Payloads)
                    {
                        // Only frames marked Delete or Keep are counted, so other frames do not
                        // shift the index.
                        if (frameInfo.PostProcess == PostProcessType.Delete || frameInfo.PostProcess == PostProcessType.Keep)
                        {
                            var span = frameInfo.Timestamp.Subtract(EvteForm.Payload.UtcTriggerTimeStamp);
                            var timeDifference = Math.Abs(span.Ticks);
                            // Counting stops once the distance to the trigger stops shrinking,
                            // e.g. distances 300, 200, 100, 50, 60 count four frames and stop at
                            // the fifth.
                            if (timeDifference < tempDiffTime)
                            {
                                tempDiffTime = timeDifference;
                            }
                            else if (timeDifference >= tempDiffTime)
                            {
                                break;
                            }

                            triggerFrameNumber++;

                        }
                    }
                }
            }

            // The rear index is used when the front search counted nothing, the front camera is
            // off or there is no front index; tempDiffTime carries over from any front scan.
            if (triggerFrameNumber == 0 || EvtcForm.FrontCameraEnabled == false || FndxForm == null)
            {
                if (RndxForm != null)
                {
                    foreach (var frameInfo in RndxForm.Payloads)
                    {
                        if (frameInfo.PostProcess == PostProcessType.Delete || frameInfo.PostProcess == PostProcessType.Keep)
                        {
                            var span = frameInfo.Timestamp.Subtract(EvteForm.Payload.UtcTriggerTimeStamp);
                            var timeDifference = Math.Abs(span.Ticks);
                            if (timeDifference < tempDiffTime)
                            {
                                tempDiffTime = timeDifference;
                            }
                            else if (timeDifference >= tempDiffTime)
                            {
                                break;
                            }

                            triggerFrameNumber++;
                        }
                    }
                }
            }


            // The count is one-based, so it is reduced by one, e.g. 4 counted frames give index 3.
            if (triggerFrameNumber > 0)
            {
                triggerFrameNumber--;
            }

            return triggerFrameNumber;
        }

        /// <summary>
        /// Returns the frame rate in hundredths of frames per second: 1000 when UFVI or UIVI
        /// exists, 100 without EVTE or EVTC, else EVTC's PTM or event video rate.
        /// </summary>
        private int GetVideoFrameRate()
        {
            if (UfviFormData != null || UiviFormData != null)
                return 1000;

            // default calc
            if (EvteForm == null || EvtcForm == null)
            {
                return 100;
            }


            // Door open and door close events use the separate PTM frame rate from EVTC.
            if (EvteForm.Payload.EventTypeId == (int) EventType.DoorClose || EvteForm.Payload.EventTypeId == (int) EventType.DoorOpen) // 6 is PTM trigger
            {
                return EvtcForm.PtmVideoFrameRate;
            }
            else
            {
                return EvtcForm.EventVideoFrameRate;
            }
        }

        /// <summary>
        /// Adds to a frame index the number of counted front or rear index frames recorded before
        /// the first common data time, e.g. 12 such frames turn frame 0 into 12.
        /// </summary>
        private int GetVideoOffsetFv1(int frame)
        {
            var adjFrame = frame;

            var firstVideoTs = GetFirstTimeForAllData();

            // get camera config
            var status = GetCameraConfigType();
            var evType = GetEventType();

            // check front event file
            if (status == CameraConfigType.BothActive || status == CameraConfigType.FrontActive)
            {
                if (evType != EventType.DoorClose && evType != EventType.DoorOpen)
                {
                    if (FndxForm != null)
                    {
                        // Front frames count for front or dual camera setups except on door
                        // events.
                        adjFrame += FndxForm.Payloads.Where(frameInfo => frameInfo.PostProcess == PostProcessType.Delete || frameInfo.PostProcess == PostProcessType.Keep).Count(frameInfo => frameInfo.Timestamp.Ticks < firstVideoTs.Ticks);
                    }
                }
            }

            // check rear event file
            if (status == CameraConfigType.RearActive || evType == EventType.DoorClose || evType == EventType.DoorOpen)
            {
                // Rear frames count for rear-only setups and for every door event.
                if (RndxForm != null)
                {
                    adjFrame += RndxForm.Payloads.Where(frameInfo => frameInfo.PostProcess == PostProcessType.Delete || frameInfo.PostProcess == PostProcessType.Keep).Count(frameInfo => frameInfo.Timestamp.Ticks < firstVideoTs.Ticks);
                }
            }

            return adjFrame;
        }

        /// <summary>
        /// Special filter used by Graph.cs for specific calculation on acceleration data
        /// </summary>
        /// <param name="data">data array to filter</param>
        /// <param name="sampleSize">current sample size setting
        /// if sample size less than 0
        /// -1 special filter is applied for X axis graph updates
        /// </param>
        private void SpecialFilter(Array data, int sampleSize)
        {
            // Only -1 has an effect; 0 and other negative sizes leave the data unchanged.
            if (sampleSize < 0)
            {
                // Special smoothing for X Graph Only
                if (sampleSize == -1)
                {
                    var numberOfPts = data.GetLength(0);
                    var buffer1 = new double[numberOfPts];
                    var buffer2 = new double[numberOfPts];

                    data.CopyTo(buffer1, 0);
                    data.CopyTo(buffer2, 0);

                    // Subtracts a 50-sample average from a 16-sample average, which keeps short
                    // swings and removes the slower trend from the X-axis data.
                    FilterData(buffer1, 16);
                    FilterData(buffer2, 50);

                    // Written back element by element, so the caller's array holds the result.
                    for (var i = 0; i < numberOfPts; i++)
                    {
                        data.SetValue(buffer1[i] - buffer2[i], i);
                    }
                }
            }
        }

        #endregion
    }
}
