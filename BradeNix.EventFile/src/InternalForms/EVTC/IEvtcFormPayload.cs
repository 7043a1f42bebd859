using System;

namespace BradeNix.EventFile.InternalForms.EVTC
{
    ///<summary>
    /// This interface should be used by all creators of Event Specifics Data.
    /// Each implementing class should contain logic to populate the raw byte array data returned via getRawData(), which
    /// should be only called on EventFile.save(). 
    ///FormVersion Defined By: 'None'
    /// </summary>
    public interface IEvtcFormPayload
    {

        /// <summary>
        /// Int: 4 byte integer. 
        /// </summary>
        int AccelerometerSamplesPerSecond { get; set; }

        /// <summary>
        /// Int: 4 byte integer. Audio codec used for audio data.
        /// </summary>
        int AudioCompressRate { get; set; }

        /// <summary>
        /// Instructs the BradeNix Player to play event audio
        /// </summary>
        bool AudioEnabled { get; set; }

        /// <summary>
        /// Int: 4 byte integer. This represents the audio sampling rate of the recorded audio.
        /// </summary>
        int AudioSampleRate { get; set; }

        /// <summary>
        /// Decimal: The TForce magnitude that will trigger an erratic handling event
        /// </summary>
        decimal ErraticTForceThreshold { get; set; }

        /// <summary>
        /// Instructs the BradeNix Player to trigger events when erratic acceleration is detected
        /// </summary>
        bool ErraticTriggerEnabled { get; set; }

        /// <summary>
        /// Int: 4 byte integer. This represents the sampling rate of the event video.
        /// </summary>
        int EventVideoFrameRate { get; set; }

        /// <summary>
        /// Instructs the BradeNix Player to allow trigger events from external sources
        /// </summary>
        bool ExternalTriggerEnabled { get; set; }

        /// <summary>
        /// Firmware build number at time of imaging
        /// </summary>
        int FirmwareBuild { get; set; }

        /// <summary>
        /// Firmware version to be displayed in the player's information dialog
        /// </summary>
        string FirmwareVersion { get; set; }

        /// <summary>
        /// Instructs the BradeNix Player to play video from the driver-facing camera
        /// </summary>
        bool FrontCameraEnabled { get; set; }

        /// <summary>
        /// Decimal: The TForce magnitude that will trigger an erratic handling event in the X axis
        /// </summary>
        decimal FwdErraticThreshold { get; set; }

        /// <summary>
        /// Hardware revision to be displayed in the player's information dialog
        /// </summary>
        string HardwareRevision { get; set; }

        /// <summary>
        /// Decimal: The TForce magnitude that will trigger an erratic handling event in the Y axis
        /// </summary>
        decimal LaterialErraticThreshold { get; set; }

        /// <summary>
        /// Instructs the BradeNix Player to trigger a BradeNix Event on user action
        /// </summary>
        bool ManualTriggerEnabled { get; set; }

        /// <summary>
        /// Camera model to be displayed in the player's information dialog
        /// </summary>
        string Model { get; set; }

        /// <summary>
        /// Int: 4 byte integer, this is used by the internal deserialization logic to decide which object should be deserialized.
        /// </summary>
        int PayloadVersion { get; }

        /// <summary>
        /// Int: 4 byte integer.  This represents the number of seconds to include after the trigger event.
        /// </summary>
        int PostTriggerSeconds { get; set; }

        /// <summary>
        /// Int: 4 byte integer.  This represents the number of seconds to include prior to the trigger event.
        /// </summary>
        int PreTriggerSeconds { get; set; }

        /// <summary>
        /// Instructs the BradeNix Player to trigger events on minimum triggers
        /// </summary>
        bool PtmEnabled { get; set; }

        /// <summary>
        /// Int: 4 byte integer. This represents the sampling rate of the PTM video.
        /// </summary>
        int PtmVideoFrameRate { get; set; }

        ///<summary>
        /// Instructs the BradeNix Player to play video from the forward-facing camera
        /// </summary>
        bool RearCameraEnabled { get; set; }

        /// <summary>
        /// Camera serial number to be displayed in the player's information dialog
        /// </summary>
        string SerialNumber { get; set; }

        /// <summary>
        /// Decimal: The TForce magnitude that will trigger an erratic handling event when shock sensitivity is set
        /// </summary>
        decimal ShockTForceThreshold { get; set; }

        /// <summary>
        /// Decimal: The raw threshold to trigger a shock event.  Uses one decimal point of precision
        /// </summary>
        decimal ShockThreshold { get; set; }

        /// <summary>
        /// Instructs the BradeNix Player to trigger events when sudden acceleration is detected
        /// </summary>
        bool ShockTriggerEnabled { get; set; }

        /// <summary>
        /// String: Site ID of unit
        /// </summary>
        string SiteId { get; set; }

        /// <summary>
        /// Int: 4 byte integer.  Software features
        /// </summary>
        int SoftwareFeatures { get; set; }

        /// <summary>
        /// Geographic timezone used to define local time
        /// </summary>
        string TimeZone { get; set; }

        /// <summary>
        /// Int: 4 byte integer. This represents the height of all video.
        /// </summary>
        int VideoHeight { get; set; }

        /// <summary>
        /// Int: 4 byte integer. This represents the width of all video.
        /// </summary>
        int VideoWidth { get; set; }

        /// <summary>
        /// Returns the byte array representation of this serializable data.  This should be called by the EventFile prior to saving.
        /// </summary>
        /// <returns>the byte representation of this payload</returns>
        byte[] GetRawData();
    }
}
