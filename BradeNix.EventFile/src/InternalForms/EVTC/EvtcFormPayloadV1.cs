/*
 * Wraps a parsed XmlDocument holding a DC_CONFIG settings tree and exposes each setting as a typed
 * property. A getter finds its node by XPath on the first read. It converts the node text to an
 * int, decimal, bool or string and keeps the result in a nullable backing field, so later reads
 * skip the XML. A setter updates that field first and then overwrites the node's text, so edits
 * land in the same document that was passed in. GetRawData serialises the document as it stands,
 * so it reflects every setter call made before it.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace BradeNix.EventFile.InternalForms.EVTC
{
    /// <summary>
    /// One instance serves one document, with one cache field per property. The two Shock threshold
    /// properties read TRIGGER/HS/SHOCK and TRIGGER/SHOCK/TFORCE, each with its own cache.
    /// </summary>
    internal class EvtcFormPayloadV1:IEvtcFormPayload
    {
        /// <summary>
        /// Held by reference and never copied, so setter writes change the caller's XmlDocument
        /// too. Edits made to that document elsewhere after a value is cached are not seen by the
        /// getter.
        /// </summary>
        private readonly XmlDocument _document;
        /// <summary>
        /// Nullable caches: null means no successful read yet or an absent node. Any value,
        /// including 0 or false, marks a finished read, so the XML is not queried again.
        /// </summary>
        private int? _accelerometerSamplesPerSecond;
        private int? _audioCompressRate;
        private bool? _audioEnabled;
        private int? _audioSampleRate;
        /// <summary>
        /// Decimal caches are parsed with the invariant culture, so what they hold does not depend
        /// on the machine's regional settings.
        /// </summary>
        private decimal? _erraticTForceThreshold;
        private bool? _erraticTriggerEnabled;
        private int? _eventVideoFrameRate;
        private bool? _externalTriggerEnabled;
        private int? _firmwareBuild;
        /// <summary>
        /// String caches work differently from the nullable ones: null, empty or whitespace all
        /// count as not yet read, so the getter goes back to the XML each time.
        /// </summary>
        private string _firmwareVersion;
        private bool? _frontCameraEnabled;
        private decimal? _fwdErraticThreshold;
        private string _hardwareRevision;
        private decimal? _lateralErraticThreshold;
        private bool? _manualTriggerEnabled;
        private string _model;
        private int? _postTriggerSeconds;
        private int? _preTriggerSeconds;
        private bool? _ptmEnabled;
        private int? _ptmVideoFrameRate;
        private bool? _rearCameraEnabled;
        private string _serialNumber;
        private decimal? _shockTForceThreshold;
        private decimal? _shockThreshold;
        private bool? _shockTriggerEnabled;
        private string _siteId;
        private int? _softwareFeatures;
        private string _timeZone;
        private int? _videoHeight;
        private int? _videoWidth;

        /// <summary>
        /// There is no null check. A null document only fails later, with a NullReferenceException
        /// on the first property read, property write or GetRawData call.
        /// </summary>
        public EvtcFormPayloadV1(XmlDocument doc)
        {
            _document = doc;
        }

        public int AccelerometerSamplesPerSecond
        {
            get
            {
                // Lazy read: the XPath query runs only while the cache is null. A second read
                // after a successful one returns the cached number even if the node text has since
                // changed.
                if (_accelerometerSamplesPerSecond == null)
                {
                    // The leading "//" searches the whole document for DC_CONFIG. SelectSingleNode
                    // returns the first match in document order, so a duplicate element after it
                    // is ignored.
                    var node = _document.SelectSingleNode("//DC_CONFIG/TFORCE/SAMPLE_RATE");
                    if (node != null)
                    {
                        // Convert.ToInt32 parses with the current culture, so "25" gives 25. Empty
                        // text or "25.0" throws FormatException, which leaves the cache null so
                        // the next read tries again.
                        _accelerometerSamplesPerSecond = Convert.ToInt32(node.InnerText);
                    }
                }
                // When the node is absent this returns 0 and the cache stays null, so every later
                // read repeats the XPath lookup.
                return _accelerometerSamplesPerSecond.GetValueOrDefault();
            }
            set
            {
                // The cache is set before the node lookup. If the node is absent, the getter still
                // returns the new value although the XML, and so GetRawData, does not contain it.
                _accelerometerSamplesPerSecond = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/TFORCE/SAMPLE_RATE");
                if (node != null)
                {
                    // Only an existing node is updated. A missing element is never created, and
                    // the written text uses the current culture's integer format.
                    node.InnerText = value.ToString();
                }
            }
        }

        public int AudioCompressRate
        {
            get
            {
                if (_audioCompressRate == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/AUDIO/COMPRESSED_RATE");
                    if (node != null)
                    {
                        // Same int parsing and error behaviour as the sample-rate getter:
                        // non-numeric text throws and leaves the cache unset.
                        _audioCompressRate = Convert.ToInt32(node.InnerText);
                    }
                }
                return _audioCompressRate.GetValueOrDefault();
            }
            set
            {
                // Any int is accepted. There is no range check, so -1 or 0 is written as "-1" or
                // "0".
                _audioCompressRate = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/AUDIO/COMPRESSED_RATE");
                if (node != null)
                {
                    node.InnerText = value.ToString();
                }
            }
        }

        public bool AudioEnabled
        {
            get
            {
                if (_audioEnabled == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/AUDIO_ENABLE");
                    if (node != null)
                    {
                        // Only a parsed value of exactly 1 counts as true: "0" and "2" both give
                        // false. Text such as "true" fails Convert.ToInt32 with FormatException.
                        _audioEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }
                return _audioEnabled.GetValueOrDefault();
            }
            set
            {
                // Caching false is a real value here. Because the cache is bool?, false is not
                // mistaken for an unread state.
                _audioEnabled = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/AUDIO_ENABLE");
                if (node != null)
                {
                    // Writes back only "1" or "0", so a node that held "2" reads as false and,
                    // after being set to false, holds "0".
                    node.InnerText = value ? "1" : "0";
                }
            }
        }

        public int AudioSampleRate
        {
            get
            {
                if (_audioSampleRate == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/AUDIO/SAMPLE_RATE");
                    if (node != null)
                    {
                        // An absent node yields 0 rather than an exception. A caller cannot tell a
                        // missing setting from a stored zero.
                        _audioSampleRate = Convert.ToInt32(node.InnerText);
                    }
                }
                return _audioSampleRate.GetValueOrDefault();
            }
            set
            {
                _audioSampleRate = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/AUDIO/SAMPLE_RATE");
                if (node != null)
                {
                    node.InnerText = value.ToString();
                }
            }
        }

        public decimal ErraticTForceThreshold
        {
            get
            {
                if (_erraticTForceThreshold == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/ERRATIC/TFORCE");
                    if (node != null)
                    {
                        // InvariantCulture makes "0.75" parse as 0.75 even on a machine whose
                        // locale uses a comma decimal separator. Text with a comma, such as
                        // "0,75", is read differently or throws.
                        _erraticTForceThreshold = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                    }
                }
                return _erraticTForceThreshold.GetValueOrDefault();
            }
            set
            {
                // Caches the decimal exactly as passed, keeping its scale, so a later read returns
                // the same digits that are written to the node.
                _erraticTForceThreshold = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/ERRATIC/TFORCE");
                if (node != null)
                {
                    // Decimal keeps its scale when formatted, so 0.50m is written as "0.50" and
                    // 1.2m as "1.2", always with a dot.
                    node.InnerText = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public bool ErraticTriggerEnabled
        {
            get
            {
                if (_erraticTriggerEnabled == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/ERRATIC/ENABLE");
                    if (node != null)
                    {
                        // Reads the ENABLE flag under TRIGGER/ERRATIC, a separate subtree from the
                        // HS thresholds read by FwdErraticThreshold and LaterialErraticThreshold.
                        _erraticTriggerEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }
                return _erraticTriggerEnabled.GetValueOrDefault();
            }
            set
            {
                _erraticTriggerEnabled = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/ERRATIC/ENABLE");
                if (node != null)
                {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }

        public int EventVideoFrameRate
        {
            get
            {
                if (_eventVideoFrameRate == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/FRAME_RATE");
                    if (node != null)
                    {
                        // Looks in VIDEO/FRAME_RATE. The XPath needs FRAME_RATE as a direct child
                        // of VIDEO, so VIDEO/PTM/FRAME_RATE, used by PtmVideoFrameRate, is not
                        // picked up here.
                        _eventVideoFrameRate = Convert.ToInt32(node.InnerText);
                    }
                }
                return _eventVideoFrameRate.GetValueOrDefault();
            }
            set
            {
                _eventVideoFrameRate = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/FRAME_RATE");
                if (node != null)
                {
                    node.InnerText = value.ToString();
                }
            }
        }

        public bool ExternalTriggerEnabled
        {
            get
            {
                if (_externalTriggerEnabled == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/EXTERNAL/ENABLE");
                    if (node != null)
                    {
                        // Same 1-means-true rule as the other enable flags. A missing node yields
                        // false and is re-queried on every read.
                        _externalTriggerEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }
                return _externalTriggerEnabled.GetValueOrDefault();
            }
            set
            {
                _externalTriggerEnabled = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/EXTERNAL/ENABLE");
                if (node != null)
                {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }

        public int FirmwareBuild
        {
            get
            {
                if (_firmwareBuild == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/FW_BUILD");
                    if (node != null)
                    {
                        // Parsed as a plain int, so build text with separators or a prefix throws
                        // FormatException on read.
                        _firmwareBuild = Convert.ToInt32(node.InnerText);
                    }
                }
                return _firmwareBuild.GetValueOrDefault();
            }
            set
            {
                _firmwareBuild = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/FW_BUILD");
                if (node != null)
                {
                    node.InnerText = value.ToString();
                }
            }
        }

        public string FirmwareVersion
        {
            get
            {
                // Because of the whitespace test, a stored empty or blank version is read from the
                // XML on every call instead of being served from the cache.
                if (string.IsNullOrWhiteSpace(_firmwareVersion))
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/FW_VER");
                    if (node != null)
                    {
                        // InnerText is taken verbatim, with no trimming, so surrounding whitespace
                        // in the node is returned as is.
                        _firmwareVersion = node.InnerText;
                    }
                }
                // Returns null when the node is absent and nothing has been set.
                return _firmwareVersion;
            }
            set
            {
                // The string is cached and written unchanged. Setting "" writes an empty node, and
                // the next read fetches that empty text from the XML again.
                _firmwareVersion = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/FW_VER");
                if (node != null)
                {
                    node.InnerText = value;
                }
            }
        }

        public bool FrontCameraEnabled
        {
            get
            {
                if (_frontCameraEnabled == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/FRONT_ENABLE");
                    if (node != null)
                    {
                        _frontCameraEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }
                return _frontCameraEnabled.GetValueOrDefault();
            }
            set
            {
                _frontCameraEnabled = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/FRONT_ENABLE");
                if (node != null)
                {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }

        public decimal FwdErraticThreshold
        {
            get
            {
                if (_fwdErraticThreshold == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/ERRATIC_FWD");
                    if (node != null)
                    {
                        // Reads TRIGGER/HS/ERRATIC_FWD with invariant-culture parsing, for example
                        // "0.35" gives 0.35m. A missing node gives 0m.
                        _fwdErraticThreshold = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                    }
                }
                return _fwdErraticThreshold.GetValueOrDefault();
            }
            set
            {
                _fwdErraticThreshold = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/ERRATIC_FWD");
                if (node != null)
                {
                    // Written in invariant form, so the text round-trips through the getter's
                    // invariant parse unchanged.
                    node.InnerText = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public string HardwareRevision
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_hardwareRevision))
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/HW_REV");
                    if (node != null)
                    {
                        // Any text, including an empty element, is accepted as the revision. The
                        // cache test only reuses it once it holds non-whitespace text.
                        _hardwareRevision = node.InnerText;
                    }
                }
                return _hardwareRevision;
            }
            set
            {
                _hardwareRevision = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/HW_REV");
                if (node != null)
                {
                    node.InnerText = value;
                }
            }
        }

        public decimal LaterialErraticThreshold
        {
            get
            {
                if (_lateralErraticThreshold == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/ERRATIC_LAT");
                    if (node != null)
                    {
                        // The backing field is _lateralErraticThreshold while the property name is
                        // LaterialErraticThreshold. Both refer to the node TRIGGER/HS/ERRATIC_LAT.
                        _lateralErraticThreshold = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                    }
                }
                return _lateralErraticThreshold.GetValueOrDefault();
            }
            set
            {
                _lateralErraticThreshold = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/ERRATIC_LAT");
                if (node != null)
                {
                    node.InnerText = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public bool ManualTriggerEnabled
        {
            get
            {
                if (_manualTriggerEnabled == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/MANUAL/ENABLE");
                    if (node != null)
                    {
                        // A missing MANUAL/ENABLE node reads as false, the same as an explicit
                        // "0".
                        _manualTriggerEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }
                return _manualTriggerEnabled.GetValueOrDefault();
            }
            set
            {
                _manualTriggerEnabled = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/MANUAL/ENABLE");
                if (node != null)
                {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }

        public string Model
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_model))
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/MN");
                    if (node != null)
                    {
                        // Model is read from PRODUCT/MN as raw text and cached once non-blank.
                        _model = node.InnerText;
                    }
                }
                return _model;
            }
            set
            {
                _model = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/MN");
                if (node != null)
                {
                    node.InnerText = value;
                }
            }
        }

        public int PayloadVersion
        {
            get
            {
                // A constant: nothing is read from the document, and there is no setter.
                return 0;
            }
        }

        public int PostTriggerSeconds
        {
            get
            {
                if (_postTriggerSeconds == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/POSTTRIGGER");
                    if (node != null)
                    {
                        // Seconds recorded after the trigger, as a whole-number int. A value such
                        // as "5.5" throws FormatException.
                        _postTriggerSeconds = Convert.ToInt32(node.InnerText);
                    }
                }
                return _postTriggerSeconds.GetValueOrDefault();
            }
            set
            {
                _postTriggerSeconds = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/POSTTRIGGER");
                if (node != null)
                {
                    // Neither trigger window is checked against the other. Pre and post values are
                    // stored independently as given.
                    node.InnerText = value.ToString();
                }
            }
        }

        public int PreTriggerSeconds
        {
            get
            {
                if (_preTriggerSeconds == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/PRETRIGGER");
                    if (node != null)
                    {
                        // Parsed from EVENT/PRETRIGGER. An absent node returns 0, which a caller
                        // cannot tell apart from a zero-second window.
                        _preTriggerSeconds = Convert.ToInt32(node.InnerText);
                    }
                }
                return _preTriggerSeconds.GetValueOrDefault();
            }
            set
            {
                _preTriggerSeconds = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/PRETRIGGER");
                if (node != null)
                {
                    node.InnerText = value.ToString();
                }
            }
        }

        public bool PtmEnabled
        {
            get
            {
                if (_ptmEnabled == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/PTM/ENABLE");
                    if (node != null)
                    {
                        // PTM/ENABLE follows the shared flag rule: exactly 1 is true, and anything
                        // else numeric is false.
                        _ptmEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }
                return _ptmEnabled.GetValueOrDefault();
            }
            set
            {
                _ptmEnabled = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/PTM/ENABLE");
                if (node != null)
                {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }

        public int PtmVideoFrameRate
        {
            get
            {
                if (_ptmVideoFrameRate == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/PTM/FRAME_RATE");
                    if (node != null)
                    {
                        // The nested VIDEO/PTM/FRAME_RATE path keeps this separate from
                        // EventVideoFrameRate, which reads the direct VIDEO/FRAME_RATE child.
                        _ptmVideoFrameRate = Convert.ToInt32(node.InnerText);
                    }
                }
                return _ptmVideoFrameRate.GetValueOrDefault();
            }
            set
            {
                _ptmVideoFrameRate = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/PTM/FRAME_RATE");
                if (node != null)
                {
                    node.InnerText = value.ToString();
                }
            }
        }

        public bool RearCameraEnabled
        {
            get
            {
                if (_rearCameraEnabled == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/REAR_ENABLE");
                    if (node != null)
                    {
                        // The rear camera flag lives under EVENT alongside FRONT_ENABLE and
                        // AUDIO_ENABLE, and it uses the same 1/0 encoding.
                        _rearCameraEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }
                return _rearCameraEnabled.GetValueOrDefault();
            }
            set
            {
                _rearCameraEnabled = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/REAR_ENABLE");
                if (node != null)
                {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }

        public string SerialNumber
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_serialNumber))
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/SN");
                    if (node != null)
                    {
                        // Serial number text is kept verbatim, with leading zeros intact, because
                        // it is never converted to a number.
                        _serialNumber = node.InnerText;
                    }
                }
                return _serialNumber;
            }
            set
            {
                _serialNumber = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/SN");
                if (node != null)
                {
                    node.InnerText = value;
                }
            }
        }

        public decimal ShockTForceThreshold
        {
            get
            {
                if (_shockTForceThreshold == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/SHOCK/TFORCE");
                    if (node != null)
                    {
                        _shockTForceThreshold = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                    }
                }
                return _shockTForceThreshold.GetValueOrDefault();
            }
            set
            {
                _shockTForceThreshold = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/SHOCK/TFORCE");
                if (node != null)
                {
                    node.InnerText = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public decimal ShockThreshold
        {
            get
            {
                if (_shockThreshold == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/SHOCK");
                    if (node != null)
                    {
                        // Same parsing and formatting as ShockTForceThreshold, which reads
                        // TRIGGER/SHOCK/TFORCE instead.
                        _shockThreshold = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                    }
                }
                return _shockThreshold.GetValueOrDefault();
            }
            set
            {
                _shockThreshold = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/SHOCK");
                if (node != null)
                {
                    node.InnerText = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public bool ShockTriggerEnabled
        {
            get
            {
                if (_shockTriggerEnabled == null)
                {
                    // This flag's element is named ENABLED, unlike the ENABLE element used by the
                    // other trigger flags. The value rule is still exactly 1 for true.
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/SHOCK/ENABLED");
                    if (node != null)
                    {
                        _shockTriggerEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }
                return _shockTriggerEnabled.GetValueOrDefault();
            }
            set
            {
                _shockTriggerEnabled = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/SHOCK/ENABLED");
                if (node != null)
                {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }

        public string SiteId
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_siteId))
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/SITE/ID");
                    if (node != null)
                    {
                        // Site ID is read from SITE/ID and cached only once it is non-blank.
                        _siteId = node.InnerText;
                    }
                }
                return _siteId;
            }
            set
            {
                _siteId = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/SITE/ID");
                if (node != null)
                {
                    node.InnerText = value;
                }
            }
        }

        public int SoftwareFeatures
        {
            get
            {
                if (_softwareFeatures == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/SW_FEATURES");
                    if (node != null)
                    {
                        // Stored as one int. A value too large for Int32 makes Convert.ToInt32
                        // throw OverflowException, and the cache stays unset.
                        _softwareFeatures = Convert.ToInt32(node.InnerText);
                    }
                }
                return _softwareFeatures.GetValueOrDefault();
            }
            set
            {
                _softwareFeatures = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/SW_FEATURES");
                if (node != null)
                {
                    // Written in decimal form through int.ToString, so whatever number is set is
                    // stored as plain digits.
                    node.InnerText = value.ToString();
                }
            }
        }

        public string TimeZone
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_timeZone))
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TZ/TAG");
                    if (node != null)
                    {
                        // The time zone tag is returned exactly as stored and is not validated
                        // against any time zone list.
                        _timeZone = node.InnerText;
                    }
                }
                return _timeZone;
            }
            set
            {
                _timeZone = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TZ/TAG");
                if (node != null)
                {
                    node.InnerText = value;
                }
            }
        }

        public int VideoHeight
        {
            get
            {
                if (_videoHeight == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/HEIGHT");
                    if (node != null)
                    {
                        // Height and width are read separately, so no aspect ratio or pairing is
                        // enforced. Either can be missing and read as 0.
                        _videoHeight = Convert.ToInt32(node.InnerText);
                    }
                }
                return _videoHeight.GetValueOrDefault();
            }
            set
            {
                _videoHeight = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/HEIGHT");
                if (node != null)
                {
                    node.InnerText = value.ToString();
                }
            }
        }

        public int VideoWidth
        {
            get
            {
                if (_videoWidth == null)
                {
                    var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/WIDTH");
                    if (node != null)
                    {
                        // Same parsing and missing-node behaviour as VideoHeight, from the
                        // VIDEO/WIDTH element.
                        _videoWidth = Convert.ToInt32(node.InnerText);
                    }
                }
                return _videoWidth.GetValueOrDefault();
            }
            set
            {
                _videoWidth = value;

                var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/WIDTH");
                if (node != null)
                {
                    node.InnerText = value.ToString();
                }
            }
        }

        /// <summary>
        /// Serialises the document as it is at the time of the call, so call it after all setters.
        /// Values set while their node was missing appear in the properties but not in the bytes.
        /// </summary>
        public byte[] GetRawData()
        {
            // InnerXml gives the whole document's markup. Encoding.ASCII turns any character
            // outside the 7-bit range into '?', and each call returns a new array.
            return Encoding.ASCII.GetBytes(_document.InnerXml);
        }
    }
}
