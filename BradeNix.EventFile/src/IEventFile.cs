/*
 * Declares what a caller can read from one opened event file. This covers clip and device
 * metadata, frame count, timing and size, audio, g-force series with peaks and thresholds, GPS and
 * vehicle-bus telematics, warning logs, keys and raw forms. Instances come from
 * IEventFileProcessorFactoryV2.Open, and IEventFileWriter derives from this contract, so every
 * writer can also be read through it. Telemetry members take the DataSourceDataType or
 * VnetDataSourceDataType selectors and return TelematicPoint or TelematicVnetPoint values that
 * compare by value. Warnings come back as ErLog entries, and form-level members take form name
 * strings of the kind held in FormNames.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BradeNix.EventFile.Domain;
using BradeNix.EventFile.EnumTypes;
using BradeNix.EventFile.InternalForms.GDAT;
using BradeNix.EventFile.InternalForms.UGPS;

namespace BradeNix.EventFile
{
    /// <summary>
    /// Derives from IDisposable, so an opened file should be released with Dispose or a using block
    /// when reading is done. Frame-based members share an int frame index: GetAudioData, GetForces,
    /// GetGForceInfo and the single-point telemetry queries all take one, and GetTriggerFrame
    /// returns one. GetNumberOfFrames carries the Obsolete attribute, so calls to it compile with a
    /// warning. Per its message, a clip for which GetNumberOfFrames2 returns 300 gives 301 from the
    /// old method.
    /// </summary>
    public interface IEventFile : IDisposable
    {
        /// <summary>
        /// This API is for checking if the file contains any warnings in the featurelist field in the VFWE form
        /// </summary>
        /// <returns>True if contains warnings, False if otherwise</returns>
        bool ContainsWarnings();

        /// <summary>
        /// This API returns an array of Int16 bytes that is meant for readers and players of the clip
        /// </summary>
        /// <returns>Returns an array of bytes containing audio data or null when not available</returns>
        short[] GetAudioData();

        /// <summary>
        /// This API returns an array of Int16 bytes that is meant for readers and players of the clip
        /// </summary>
        /// <param name="frameNumber"></param>
        /// <returns>Returns an array of bytes containing audio data or null when not available</returns>
        short[] GetAudioData(int frameNumber);

        /// <summary>
        /// This API is meant to return audio rate
        /// </summary>
        /// <returns>Returns the audio rate as an integer</returns>
        int GetAudioRate();

        /// <summary>
        /// This method returns the Camera Config Type
        /// </summary>
        /// <returns></returns>
        CameraConfigType GetCameraConfigType();

        /// <summary>
        /// This API returns the event time
        /// </summary>
        /// <returns>Returns the event time</returns>
        DateTime GetEventTime();

        /// <summary>
        /// This method returns the type of event as seen in a limited listing within this file
        /// </summary>
        /// <returns>Returns an EventType</returns>
        EventType GetEventType();

        /// <summary>
        /// This method returns the XML content of the EvtCFrom
        /// </summary>
        /// <returns></returns>
        string GetEvtCFormXml();

        /// <summary>
        /// This method returns the XML content of the EvtEFrom
        /// </summary>
        /// <returns></returns>
        string GetEvtEFormXml();

        /// <summary>
        /// This API returns the file initialization status
        /// </summary>
        /// <returns>Returns an initialization status</returns>
        FileInitializationStatusType GetFileInitializationStatus();

        /// <summary>
        /// This API returns the file type
        /// </summary>
        /// <returns>Returns a file type</returns>
        FileType GetFileType();

        /// <summary>
        /// This method returns the file version number
        /// </summary>
        /// <returns>File version</returns>
        int GetFileVersion();

        /// <summary>
        /// This API returns the foward G force data filtered to remove digital noise.
        /// </summary>
        /// <returns>Returns forward G force in units of G</returns>
        double[] GetFilteredForwardGForceData(int sampleSize);

        /// <summary>
        /// This API returns the lateral G force data filtered to remove digital noise.
        /// </summary>
        /// <param name="sampleSize">Desired number of points to return</param>
        /// <returns>Returns lateral G force in units of G</returns>
        double[] GetFilteredLateralGForceData(int sampleSize);

        /// <summary>
        /// This API returns the firmware build number as an integer value of the
        /// primary imager module
        /// </summary>
        /// <returns>Returns an integer build number</returns>
        int GetFirmwareBuild();

        /// <summary>
        /// This API returns the firmware version number as a decimal value
        /// for the primary imager module
        /// </summary>
        /// <returns>returns a decimal firmware number</returns>
        decimal GetFirmwareVersion();

        /// <summary>
        /// This API is meant to returnt he time that the first frame of video occurred relative to the trigger time in milliseconds
        /// </summary>
        /// <returns>Returns the time that the first frame of video occurred relative to the trigger time in milliseconds</returns>
        int GetFirstFrameTime();

        /// <summary>
        /// Reports two DateTime values through out parameters for the target named by targetName,
        /// which is a free string rather than an enum such as AuxiliaryVideoOption. Being void, it
        /// can signal trouble only by throwing or through the values it writes, since C# requires
        /// both out parameters to be assigned before a normal return. It differs from
        /// GetFirstFrameTime, which returns an int in milliseconds relative to the trigger, and
        /// from GetTriggerFrameTimeStamp, which gives a single instant.
        /// </summary>
        void GetFirstLastFrameTime(string targetName, out DateTime firstFrameTime, out DateTime lastFrameTime);

        /// <summary>
        /// This API returns the forward, lateral, and vertical forces for a given timestamped
        /// video frame in the clip.
        /// </summary>
        /// <param name="frameNumber">Video Frame index</param>
        /// <returns>Returns a set of forward, lateral, and vertical forces</returns>
        Forces GetForces(int frameNumber);

        /// <summary>
        /// Gets the form payload version
        /// </summary>
        /// <param name="formName"></param>
        /// <returns>-1 if form does not exist or a valid payload version</returns>

        int GetFormPayloadVersion(string formName);

        /// <summary>
        /// This API returns the forward foces encoded in the event
        /// </summary>
        /// <returns>This API returns the forward foces encoded in the event in units of G</returns>
        double[] GetForwardGForceData(bool includeAllData);

        /// <summary>
        /// Returns a success flag and hands back four arrays through out parameters: sample times
        /// plus forward, lateral and vertical values. These are the same three axes that
        /// GetForwardGForceData, GetLateralGForceData and GetVerticalGForceData return one at a
        /// time. C# forces every out parameter to be assigned even when the result is false, so on
        /// failure the arrays hold something, possibly null; test the result before reading them.
        /// Code that indexes the time array alongside the value arrays should check that their
        /// lengths match.
        /// </summary>
        bool GetAllGForceData(out DateTime[] sampleTime, out double[] fwdSamples, out double[] latSamples, out double[] zSamples);

        /// <summary>
        /// This API returns the peak of all the samples in the file
        /// </summary>
        /// <returns>This API returns the peak foward foce as integer</returns>
        int GetForwardPeak(int sampleSize);

        /// <summary>
        /// If the Shock Threshold is enabled for crash sensing, this API
        /// has the threshold value in units of G
        /// </summary>
        /// <returns>This API has the threshold value in units of G</returns>
        decimal GetForwardThreshold();

        /// <summary>
        /// This API returns the read image rate as an integer representing frames per second
        /// </summary>
        /// <returns>Returns the read image rate as an integer representing frames per second</returns>
        int GetFramePeriod();

        /// <summary>
        /// This API returns a size containing width and height in pixels.
        /// </summary>
        /// <returns>Returns a size containing width and height in pixels</returns>
        Size GetFrameSize();

        /// <summary>
        /// This API returns raw G force data contained in the GFWG form
        /// This data is used for descrambling the G force data for itself as well as Tforce data
        /// </summary>
        /// <returns>The raw force data from the device as scrambled data - use GetForces to retrieve G Forces from this event</returns>
        byte[] GetGForceData();

        /// <summary>
        /// This API is used to retrieve forward and lateral force information from a given time index in millisecond precision
        /// </summary>
        /// <param name="frameNumber">Frame number in integer to retrieve the force information at that video frame</param>
        /// <param name="forwardMax">This parameter holds the current forward force value at that time</param>
        /// <param name="forwardType">This parameter holds the type of foward force - crash, erratic, etc.</param>
        /// <param name="lateralMax">This parameter holds the current lateral force value at that time</param>
        /// <param name="lateralType">This parameter holds the type of lateral force - crash, erratic, etc.</param>
        /// <returns>True when successful, false when not</returns>
        bool GetGForceInfo(int frameNumber, out decimal forwardMax, out GForceType forwardType, out decimal lateralMax, out GForceType lateralType);

        /// <summary>
        /// This API returns the time increment in which the force data sensor readings are captured.
        /// </summary>
        /// <returns>Returns the time increment in which the force data sensor readings are captured.</returns>
        int GetGForcePeriod();

        /// <summary>
        /// This API returns the GPS trail XML in a string format
        /// </summary>
        /// <returns>Returns the GPS trail XML as a string</returns>
        string GetGpsTrailXml();

        /// <summary>
        /// This API returns the GPS XML as a string
        /// </summary>
        /// <returns>Returns the GPS content as a string</returns>
        string GetGpsXml();

        /// <summary>
        /// Gets the lateral G-Force data in an array of doubles.
        /// </summary>
        /// <param name="includeAllData">bool value to include impertinent data in G-Force data.</param>
        /// <returns>Returns an array of lateral G-Forces</returns>
        double[] GetLateralGForceData(bool includeAllData);

        /// <summary>
        /// Lateral counterpart of GetForwardPeak, taking the same sampleSize argument as
        /// GetFilteredLateralGForceData and returning an int. GetMaxLateralForce returns a decimal
        /// instead, so code comparing the two must convert one of them, and an int result cannot
        /// carry a fractional part. Together with GetLateralThreshold, GetLateralGForceData and
        /// GetFilteredLateralGForceData, it completes a lateral set in which each member mirrors a
        /// forward one with the same parameter list.
        /// </summary>
        int GetLateralPeak(int sampleSize);

        /// <summary>
        /// Lateral counterpart of GetForwardThreshold, returning a decimal like
        /// GetForwardThreshold, GetShockThreshold and GetMaxLateralForce, so these compare without
        /// conversion. The sample series are double arrays, so comparing a threshold with a sample
        /// needs an explicit cast between decimal and double.
        /// </summary>
        decimal GetLateralThreshold();

        /// <summary>
        /// This API returns a maximum foward G foroce recorded.
        /// </summary>
        /// <returns>Returns a foward G foroce recorded.</returns>
        decimal GetMaxForwardForce();

        /// <summary>
        /// This API returns a maximum lateral G force recorded.
        /// </summary>
        /// <returns>Returns a lateral G force recorded.</returns>
        decimal GetMaxLateralForce();

        /// <summary>
        /// Determines the number of video frames available
        /// </summary>
        /// <returns>Returns the number of frames available</returns>
        [Obsolete(
            "This method requires that you subtract 1 (ex: var frameCount = GetNumberOfFrames() - 1;). GetNumberOfFrames2() should be used for the correct frame count."
            )]
        int GetNumberOfFrames();

        /// <summary>
        /// Determines the number of video frames available
        /// </summary>
        /// <returns>Returns the number of frames available</returns>
        int GetNumberOfFrames2();

        /// <summary>
        /// Same as GetAudio without song processing
        /// </summary>
        /// <returns>byte[] of audio data</returns>
        byte[] GetRawAudioData();

        /// <summary>
        /// This API returns the SD Card RFID string
        /// </summary>
        /// <returns>Returns an RFID string</returns>
        string GetRFIDSerialNumber();

        /// <summary>
        /// This method returns the recognise pass node
        /// </summary>
        /// <returns></returns>
        int GetRPResultNode();

        /// <summary>
        /// This method returns the recognize pass version
        /// </summary>
        /// <returns></returns>
        string GetRPVersion();

        /// <summary>
        /// This API returns the serial number of the event recorder
        /// </summary>
        /// <returns>Returns the event recorder serial number as a string</returns>
        string GetSerialNumber();

        /// <summary>
        /// This API returns the shock threshold for accelerometer readings.
        /// This threshold indicates the detection trigger limit
        /// </summary>
        /// <returns>Returns the shock threshold in a decimal format</returns>
        decimal GetShockThreshold();

        /// <summary>
        /// This API returns the site GUID that this event is attached to
        /// </summary>
        /// <returns>Returns the site GUID that this event is attached to</returns>
        string GetSiteId();

        /// <summary>
        /// Returns the smooth driving form's content at once
        /// </summary>
        /// <returns></returns>
        SmoothDriving GetSmoothDrivingData();

        /// <summary>
        /// This API returns the software feature flags as a long value
        /// </summary>
        /// <returns>Returns the software feature flags as a long value</returns>
        long GetSoftwareFeatures();

        /// <summary>
        /// Returns the encoded Telemetric Data
        /// </summary>
        /// <param name="dataType">The type of Telemetric Data to return</param>
        /// <param name="frameNumber">The frame number</param>
        /// <param name="timeError">Allowed millisecond error. Default: 1000ms </param>
        /// <returns>Returns TelematicPoint, a struct of encoded Telemetric Data</returns>
        TelematicPoint GetTelemetrics(DataSourceDataType dataType, int frameNumber, TimeSpan timeError);

        /// <summary>
        /// Returns the encoded Telemetric Data
        /// </summary>
        /// <param name="dataType">The type of Telemetrics Data to return</param>
        /// <param name="timeError">Allowed millisecond error. Default: 1000ms </param>
        /// <returns></returns>
        List<TelematicPoint> GetTelemetrics(DataSourceDataType dataType, TimeSpan timeError);

        /// <summary>
        /// Returns the encoded Vnet Telemetric Data
        /// </summary>
        /// <param name="dataType">The type of Vnet Telemetric Data to return</param>
        /// <param name="frameNumber">The frame number</param>
        /// <param name="timeError">Allowed millisecond error. Default: 1000ms </param>
        /// <returns>Returns TelemetricVnetPoint, a struct of encoded Telemetric Data</returns>
        TelematicVnetPoint GetVnetTelemetrics(VnetDataSourceDataType dataType, int frameNumber, TimeSpan timeError);

        /// <summary>
        /// Returns the encoded Vnet Telemetric Data
        /// </summary>
        /// <param name="dataType">The type of Vnet Telemetrics Data to return</param>
        /// <param name="timeError">Allowed millisecond error. Default: 1000ms </param>
        /// <returns></returns>
        List<TelematicVnetPoint> GetVnetTelemetrics(VnetDataSourceDataType dataType, TimeSpan timeError);

        /// <summary>
        /// This API returns the tforces data of the event
        /// </summary>
        /// <param name="includeAllData">boolean True: Returns the whole FVWG Form, False: Returns only the samples from the event</param>
        /// <returns>an array of tforce samples</returns>
        double[] GetTForceData(bool includeAllData);

        /// <summary>
        /// Finds the Tforce.
        /// </summary>
        /// <returns>Returns the highest Tforce value</returns>
        int GetTForcePeak();

        /// <summary>
        /// This API returns the time zone bias as a string by searching for TIMEZONE Tag in the SAVE form
        /// </summary>
        /// <returns>Returns the time zone bias as a string by searching for TIMEZONE Tag in the SAVE form</returns>
        string GetTimeZoneTag();

        /// <summary>
        /// This API returns the trigger frame number
        /// </summary>
        /// <returns>Returns the trigger frame number</returns>
        int GetTriggerFrame();

        /// <summary>
        /// This API returns the UTC timestamp for the trigger frame
        /// </summary>
        /// <returns>Returns the UTC timestamp for the trigger frame</returns>
        DateTime GetTriggerFrameTimeStamp();

        /// <summary>
        /// This API returns the UTC eventtime
        /// </summary>
        /// <returns>Returns the timetamp in UTC format</returns>
        DateTime GetUTCEventTime();

        /// <summary>
        /// This method returns verticle forces
        /// </summary>
        /// <param name="includeAllData"></param>
        /// <returns></returns>
        double[] GetVerticalGForceData(bool includeAllData);

        /// <summary>
        /// This API returns the length of time the video should play in milliseconds
        /// </summary>
        /// <returns>Returns the timing to play the clip in milliseconds</returns>
        int GetVideoPlaybackLength();

        /// <summary>
        /// This API provides the timestamp offset in seconds
        /// </summary>
        /// <returns>This API returns the timestamp offset</returns>
        int GetVideoTriggerOffset();

        /// <summary>
        /// This method for retrieving all the warnings in the EVTE and VFWE
        /// </summary>
        /// <returns>A List of Event Recorder Logs</returns>
        List<ErLog> GetWarningsList();

        /// <summary>
        /// This API is for retrieving the warning text
        /// </summary>
        /// <returns>Warning Text</returns>
        string GetWarningText();

        /// <summary>
        /// This API is for checking if the file contains any audio data
        /// </summary>
        /// <returns>True if contains audio data, False if otherwise</returns>
        bool HasAudioData();

        /// <summary>
        /// This API is for checking if the device that captured this file contains a second Papa imager
        /// This is to let GDati know which aspect ratio to use for the clip
        /// </summary>
        /// <returns>True if contains a second Papa, False if otherwise</returns>
        bool IsRearVideoEnabled();

        /// <summary>
        /// This API is for checking if the device that captured this file contains a first Papa imager
        /// This is to let GDati know which aspect ratio to use for the clip
        /// </summary>
        /// <returns>True if contains a first Papa, False if otherwise</returns>
        bool IsFrontVideoEnabled();

        /// <summary>
        /// This API is for checking if the device that captured this file contains auxiliary video
        /// </summary>
        /// <returns>True if contains auxiliary video, False if otherwise</returns>
        bool IsAuxiliaryVideoEnabled(AuxiliaryVideoOption auxiliaryVideoOption);

        /// <summary>
        /// This API returns back the information regarding audio enabled or disabled
        /// </summary>
        /// <returns>If audio is supported it will return true if it is turned on in the device</returns>
        bool IsAudioEnabled();

        /// <summary>
        /// This API is for checking if the file contains Telematicss data
        /// </summary>
        /// <returns></returns>
        bool HasTelematicsData();

        /// <summary>
        /// This API is for checking if the file contains Vnet Telematicss data
        /// </summary>
        /// <returns></returns>
        bool HasVnetTelematicsData();

        /// <summary>
        /// This API is for checking if the event type of this file is GPS, ERL, SAVE or LTK 
        /// </summary>
        /// <returns>True if GPS, ERL, SAVE or LTK, otherwise False</returns>
        bool IsGDatErLogFile();

        /// <summary>
        /// This method is reading the specific form given the Name.
        /// </summary>
        /// <param name="name">Name of format to read</param>
        /// <returns>Returns the value of a form given a form name</returns>
        byte[] ReadForm(string name);

        /// <summary>
        /// This method saves the event file to disk
        /// </summary>
        /// <param name="fullName">Directory and name of the file (e.g. C:\gdevents\12345678-1234-1234-1234-12345678.gdati)</param>
        void SaveEventToDisk(string fullName);

        /// <summary>
        /// This API is used to validate the files to determine if any forms are damaged or corrupted
        /// It takes a look at the SACE form and does a V key authentication
        /// </summary>
        /// <returns>Returns one of the VerificationTypeEnum</returns>
        FileVerificationStatusType VerifyFile();

        /// <summary>
        /// The API determines if this file contains a cloud public key.
        /// </summary>
        /// <returns>A boolean stating whether this file contains cloud public key</returns>
        bool ContainsCloudPublicKey();

        /// <summary>
        /// The API determines if this file contains a sd card key.
        /// </summary>
        /// <returns>A boolean stating whether this file contains an sd card key</returns>
        bool ContainsSdCardKey();

        /// <summary>
        /// The API extracts the cloud public key from the file.
        /// Ensure that ContainsCloudPublicKey returns true before calling this method.
        /// </summary>
        /// <returns>The cloud public key</returns>
        string ExtractCloudPublicKey();

        /// <summary>
        /// The API extracts the sd card key from the file.
        /// Ensure that ContainsSdCardKey returns true before calling this method.
        /// </summary>
        /// <returns>The sd card key</returns>
        string ExtractSdCardKey();

        /// <summary>
        /// The API extracts the sd card serial from the file.
        /// Ensure that ContainsSdCardKey returns true before calling this method.
        /// </summary>
        /// <returns>The sd card key serial</returns>
        string ExtractSdCardKeySerialNumber();

        /// <summary>
        /// The API extracts the sd card key site name from the file.
        /// Ensure that ContainsSdCardKey returns true before calling this method.
        /// </summary>
        /// <returns>The sd card key site name</returns>
        string ExtractSdCardKeySiteName();

        /// <summary>
        /// Returns all UGPS points in the file.
        /// </summary>
        /// <returns></returns>
        IList<UdvrGpsEntryType0X02> GetUGpsPoints();

        /// <summary>
        /// This method returns the contents of a form within the clip
        /// </summary>
        /// <param name="formName">Name of form</param>
        /// <returns>Byte array containing form contents</returns>
        byte[] ReadFormContents(string formName);

        /// <summary>
        /// Takes the same DataSourceDataType selector as both GetTelemetrics overloads, so a caller
        /// can test one kind of data, for example Position, before asking for it; HasTelematicsData
        /// takes no selector. The query overloads have no default for timeError even though their
        /// docs mention one, so a caller wanting a one-second window must pass
        /// TimeSpan.FromMilliseconds(1000) explicitly. One overload returns a single TelematicPoint
        /// for a frame index, the other a List for the whole file.
        /// </summary>
        bool HasTelemetricsTypes(DataSourceDataType dataType);

        /// <summary>
        /// Vehicle-bus counterpart of HasTelemetricsTypes, taking the VnetDataSourceDataType
        /// selector used by both GetVnetTelemetrics overloads. That enum has the fixed numbers 84,
        /// 190, 51 and 521, so a value cast from 0 or any other integer names no member. The points
        /// returned by the matching query hold brake and throttle as nullable doubles, so their
        /// type allows null percentages even for a data type reported as present.
        /// </summary>
        bool HasVnetTelemetricsTypes(VnetDataSourceDataType dataType);
    }
}
