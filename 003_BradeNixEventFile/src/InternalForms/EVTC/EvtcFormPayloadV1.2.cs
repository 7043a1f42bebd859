using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace BradeNix.EventFile.InternalForms.EVTC
{
    internal class EvtcFormPayloadV1 : IEvtcFormPayload
    {
        #region Fields

        private int? _accelerometerSamplesPerSecond;
        private int? _audioCompressRate;
        private bool? _audioEnabled;
        private int? _audioSampleRate;
        private readonly XmlDocument _document;
        private decimal? _erraticTForceThreshold;
        private bool? _erraticTriggerEnabled;
        private int? _eventVideoFrameRate;
        private bool? _externalTriggerEnabled;
        private int? _firmwareBuild;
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

        #endregion

        #region Constructors

        public EvtcFormPayloadV1(XmlDocument doc)
        {
            _document = doc;
        }

        #endregion

        #region Properties
        
        public int AccelerometerSamplesPerSecond
        {
            get {
                if (!_accelerometerSamplesPerSecond.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TFORCE/SAMPLE_RATE");
                    if (node != null) {
                        _accelerometerSamplesPerSecond = Convert.ToInt32(node.InnerText);
                    }
                }

                return _accelerometerSamplesPerSecond ?? 0;
            }
            set {
                _accelerometerSamplesPerSecond = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TFORCE/SAMPLE_RATE");
                if (node != null) {
                    node.InnerText = value.ToString();
                }
            }
        }
         
        public int AudioCompressRate
        {
            get {
                if (!_audioCompressRate.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/AUDIO/COMPRESSED_RATE");
                    if (node != null) {
                        _audioCompressRate = Convert.ToInt32(node.InnerText);
                    }
                }

                return _audioCompressRate ?? 0;
            }
            set {
                _audioCompressRate = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/AUDIO/COMPRESSED_RATE");
                if (node != null) {
                    node.InnerText = value.ToString();
                }
            }
        }
               
        public bool AudioEnabled
        {
            get {
                if (!_audioEnabled.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/AUDIO_ENABLE");
                    if (node != null) {
                        _audioEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }

                return _audioEnabled ?? false;
            }
            set {
                _audioEnabled = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/AUDIO_ENABLE");
                if (node != null) {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }
        
        public int AudioSampleRate
        {
            get {
                if (!_audioSampleRate.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/AUDIO/SAMPLE_RATE");
                    if (node != null) {
                        _audioSampleRate = Convert.ToInt32(node.InnerText);
                    }
                }

                return _audioSampleRate ?? 0;
            }
            set {
                _audioSampleRate = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/AUDIO/SAMPLE_RATE");
                if (node != null) {
                    node.InnerText = value.ToString();
                }
            }
        }
        
        public decimal ErraticTForceThreshold
        {
            get {
                if (!_erraticTForceThreshold.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/ERRATIC/TFORCE");
                    if (node != null) {
                        _erraticTForceThreshold = Convert.ToDecimal(node.InnerText);
                    }
                }

                return _erraticTForceThreshold ?? 0m;
            }
            set {
                _erraticTForceThreshold = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/ERRATIC/TFORCE");
                if (node != null) {
                    node.InnerText = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public bool ErraticTriggerEnabled
        {
            get {
                if (!_erraticTriggerEnabled.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/ERRATIC/ENABLE");
                    if (node != null) {
                        _erraticTriggerEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }

                return _erraticTriggerEnabled ?? false;
            }
            set {
                _erraticTriggerEnabled = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/ERRATIC/ENABLE");
                if (node != null) {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }

        public int EventVideoFrameRate
        {
            get {
                if (!_eventVideoFrameRate.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/FRAME_RATE");
                    if (node != null) {
                        _eventVideoFrameRate = Convert.ToInt32(node.InnerText);
                    }
                }

                return _eventVideoFrameRate ?? 0;
            }
            set {
                _eventVideoFrameRate = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/FRAME_RATE");
                if (node != null) {
                    node.InnerText = value.ToString();
                }
            }
        }

        public bool ExternalTriggerEnabled
        {
            get {
                if (!_externalTriggerEnabled.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/EXTERNAL/ENABLE");
                    if (node != null) {
                        _externalTriggerEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }

                return _externalTriggerEnabled ?? false;
            }
            set {
                _externalTriggerEnabled = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/EXTERNAL/ENABLE");
                if (node != null) {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }

        public int FirmwareBuild
        {
            get {
                if (!_firmwareBuild.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/FW_BUILD");
                    if (node != null) {
                        _firmwareBuild = Convert.ToInt32(node.InnerText);
                    }
                }
                return _firmwareBuild ?? 0;
            }
            set
            {
                _firmwareBuild = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/FW_BUILD");
                if (node != null) {
                    node.InnerText = value.ToString();
                }
            }
        }
        
        public string FirmwareVersion
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_firmwareVersion)) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/FW_VER");
                    if (node != null) {
                        _firmwareVersion = node.InnerText;
                    }
                }
                return _firmwareVersion;
            }
            set
            {
                _firmwareVersion = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/FW_VER");
                if (node != null) {
                    node.InnerText = value;
                }
            }
        }
        
        public bool FrontCameraEnabled
        {
            get {
                if (!_frontCameraEnabled.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/FRONT_ENABLE");
                    if (node != null) {
                        _frontCameraEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }

                return _frontCameraEnabled ?? false;
            }
            set {
                _frontCameraEnabled = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/FRONT_ENABLE");
                if (node != null) {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }
        
        public decimal FwdErraticThreshold
        {
            get {
                if (!_fwdErraticThreshold.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/ERRATIC_FWD");
                    if (node != null) {
                        _fwdErraticThreshold = Convert.ToDecimal(node.InnerText);
                    }
                }

                return _fwdErraticThreshold ?? 0m;
            }
            set {
                _fwdErraticThreshold = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/ERRATIC_FWD");
                if (node != null) {
                    node.InnerText = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public string HardwareRevision
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_hardwareRevision)) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/HW_REV");
                    if (node != null) {
                        _hardwareRevision = node.InnerText;
                    }
                }
                return _hardwareRevision;
            }
            set
            {
                _hardwareRevision = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/HW_REV");
                if (node != null) {
                    node.InnerText = value;
                }
            }
        }
        
        public decimal LaterialErraticThreshold
        {
            get
            {
                if (!_lateralErraticThreshold.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/ERRATIC_LAT");
                    if (node != null) {
                        _lateralErraticThreshold = Convert.ToDecimal(node.InnerText);
                    }
                }

                return _lateralErraticThreshold ?? 0m;
            }
            set
            {
                _lateralErraticThreshold = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/ERRATIC_LAT");
                if (node != null) {
                    node.InnerText = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }
        
        public bool ManualTriggerEnabled
        {
            get
            {
                if (!_manualTriggerEnabled.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/MANUAL/ENABLE");
                    if (node != null) {
                        _manualTriggerEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }

                return _manualTriggerEnabled ?? false;
            }
            set
            {
                _manualTriggerEnabled = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/MANUAL/ENABLE");
                if (node != null) {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }
        
        public string Model
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_model)) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/MN");
                    if (node != null) {
                        _model = node.InnerText;
                    }
                }
                return _model;
            }
            set
            {
                _model = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/MN");
                if (node != null) {
                    node.InnerText = value;
                }
            }
        }

        public int PayloadVersion
        {
            get { return 0; }
        }
        
        public int PostTriggerSeconds
        {
            get {
                if (!_postTriggerSeconds.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/POSTTRIGGER");
                    if (node != null) {
                        _postTriggerSeconds = Convert.ToInt32(node.InnerText);
                    }
                }

                return _postTriggerSeconds ?? 0;
            }
            set {
                _postTriggerSeconds = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/POSTTRIGGER");
                if (node != null) {
                    node.InnerText = value.ToString();
                }
            }
        }
        
        public int PreTriggerSeconds
        {
            get {
                if (!_preTriggerSeconds.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/PRETRIGGER");
                    if (node != null) {
                        _preTriggerSeconds = Convert.ToInt32(node.InnerText);
                    }
                }

                return _preTriggerSeconds ?? 0;
            }
            set {
                _preTriggerSeconds = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/PRETRIGGER");
                if (node != null) {
                    node.InnerText = value.ToString();
                }
            }
        }
         
        public bool PtmEnabled
        {
            get {
                if (!_ptmEnabled.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/PTM/ENABLE");
                    if (node != null) {
                        _ptmEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }

                return _ptmEnabled ?? false;
            }
            set {
                _ptmEnabled = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/PTM/ENABLE");
                if (node != null) {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }
   
        public int PtmVideoFrameRate
        {
            get {
                if (!_ptmVideoFrameRate.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/PTM/FRAME_RATE");
                    if (node != null) {
                        _ptmVideoFrameRate = Convert.ToInt32(node.InnerText);
                    }
                }

                return _ptmVideoFrameRate ?? 0;
            }
            set {
                _ptmVideoFrameRate = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/PTM/FRAME_RATE");
                if (node != null) {
                    node.InnerText = value.ToString();
                }
            }
        }
        
        public bool RearCameraEnabled
        {
            get {
                if (!_rearCameraEnabled.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/REAR_ENABLE");
                    if (node != null) {
                        _rearCameraEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }

                return _rearCameraEnabled ?? false;
            }
            set {
                _rearCameraEnabled = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/EVENT/REAR_ENABLE");
                if (node != null) {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }

        public string SerialNumber
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_serialNumber)) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/SN");
                    if (node != null) {
                        _serialNumber = node.InnerText;
                    }
                }
                return _serialNumber;
            }
            set
            {
                _serialNumber = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/SN");
                if (node != null) {
                    node.InnerText = value;
                }
            }
        }
      
        public decimal ShockTForceThreshold
        {
            get {
                if (!_shockTForceThreshold.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/SHOCK");
                    if (node != null) {
                        _shockTForceThreshold = Convert.ToDecimal(node.InnerText);
                    }
                }

                return _shockTForceThreshold ?? 0m;
            }
            set {
                _shockTForceThreshold = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/SHOCK");
                if (node != null) {
                    node.InnerText = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }
       
        public decimal ShockThreshold
        {
            get
            {
                if (!_shockThreshold.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/SHOCK");
                    if (node != null) {
                        _shockThreshold = Convert.ToDecimal(node.InnerText);
                    }
                }

                return _shockThreshold ?? 0m;
            }
            set
            {
                _shockThreshold = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/HS/SHOCK");
                if (node != null) {
                    node.InnerText = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }
        
        public bool ShockTriggerEnabled
        {
            get
            {
                if (!_shockTriggerEnabled.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/SHOCK/ENABLED");
                    if (node != null) {
                        _shockTriggerEnabled = Convert.ToInt32(node.InnerText) == 1;
                    }
                }

                return _shockTriggerEnabled ?? false;
            }
            set
            {
                _shockTriggerEnabled = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TRIGGER/SHOCK/ENABLED");
                if (node != null) {
                    node.InnerText = value ? "1" : "0";
                }
            }
        }

        public string SiteId
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_siteId)) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/SITE/ID");
                    if (node != null) {
                        _siteId = node.InnerText;
                    }
                }
                return _siteId;
            }
            set
            {
                _siteId = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/SITE/ID");
                if (node != null) {
                    node.InnerText = value;
                }
            }
        }
      
        public int SoftwareFeatures
        {
            get {
                if (!_softwareFeatures.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/SW_FEATURES");
                    if (node != null) {
                        _softwareFeatures = Convert.ToInt32(node.InnerText);
                    }
                }
                return _softwareFeatures ?? 0;
            }
            set {
                _softwareFeatures = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/PRODUCT/SW_FEATURES");
                if (node != null) {
                    node.InnerText = value.ToString();
                }
            }
        }

        public string TimeZone
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_timeZone)) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/TZ/TAG");
                    if (node != null) {
                        _timeZone = node.InnerText;
                    }
                }
                return _timeZone;
            }
            set
            {
                _timeZone = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/TZ/TAG");
                if (node != null) {
                    node.InnerText = value;
                }
            }
        }

        public int VideoHeight
        {
            get {
                if (!_videoHeight.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/HEIGHT");
                    if (node != null) {
                        _videoHeight = Convert.ToInt32(node.InnerText);
                    }
                }
                return _videoHeight ?? 0;
            }
            set {
                _videoHeight = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/HEIGHT");
                if (node != null) {
                    node.InnerText = value.ToString();
                }
            }
        }
        
        public int VideoWidth
        {
            get {
                if (!_videoWidth.HasValue) {
                    var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/WIDTH");
                    if (node != null) {
                        _videoWidth = Convert.ToInt32(node.InnerText);
                    }
                }
                return _videoWidth ?? 0;
            }
            set {
                _videoWidth = value;
                var node = _document.SelectSingleNode("//DC_CONFIG/VIDEO/WIDTH");
                if (node != null) {
                    node.InnerText = value.ToString();
                }
            }
        }

        #endregion

        public byte[] GetRawData()
        {
            return Encoding.ASCII.GetBytes(_document.InnerXml);
        }
    }
}
