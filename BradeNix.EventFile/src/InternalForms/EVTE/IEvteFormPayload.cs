/*
 * Describes one event record payload. It holds the trigger's type, both as an enum and as a
 * number, and the trigger time, both local and UTC. It also holds an RFID badge serial and
 * playback result and version fields. PayloadVersion lets the reader choose which implementing
 * class to deserialize into, and GetRawData gives the bytes written when the event file is saved.
 * The interface does not tie EventType to EventTypeId or the local timestamp to the UTC one, so
 * implementations must keep each pair consistent.
 */
using System;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.InternalForms.EVTE
{
    ///<summary>
    /// This interface should be used by all creators of Event Record Data specific to Bradenix Files.
    /// The information forged in IEvteFormPayloads dictates the nature of how Bradenix events are stored on the unit
    /// prior to being uploaded to the back-end.
    /// Each implementing class should contain logic to populate the raw byte array data returned via getRawData(), which
    /// should be only called on EventFile.save(). 
    ///FormVersion Defined By: 'None'
    /// </summary>
    public interface IEvteFormPayload
    {

        /// <summary>
        /// The type of the triggered event.
        /// </summary>
        EventType EventType { get; set; }

        /// <summary>
        /// Int: 4 byte integer. The numeric identifier of the event type.
        /// </summary>
        int EventTypeId { get; set; }

        /// <summary>
        /// Read-only flag with no setter, so each implementation decides how it is derived; no
        /// field here sets it.
        /// </summary>
        bool IsExtended { get; }

        /// <summary>
        /// Read-only flag with no setter, so each implementation decides from its own data whether
        /// the record counts as valid.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// DateTime: 8 byte. This value is taken from a transient field named _localTriggerTimestamp because ultimately this
        /// timestamp will be overwritten in the back-end.
        /// </summary>
        DateTime LocalTriggerTimeStamp { get; set; }

        /// <summary>
        /// Int: This field represents the version number of this type.  This is used by the internal deserialization logic 
        /// to decide which object should be deserialized.
        /// </summary>
        int PayloadVersion { get; }

        /// <summary>
        /// String: RFID Sensor accepts a serial number 
        /// (aka badge num) from a proximity card driver ID.
        /// </summary>
        string RfidSerialNumber { get; }

        /// <summary>
        /// RESULT: Passed, or failed result of EVTE playback
        /// </summary>
        int RPResultNode { get; set; }

        /// <summary>
        /// VERSION: String play video function values
        /// </summary>
        string RPVersion { get; set; }

        //8 byte UTC time stamp when the event was triggered
        DateTime UtcTriggerTimeStamp { get; set; }

        /// <summary>
        /// Returns the byte array representation of this serializable data.  This should be called by the EventFile prior to saving.
        /// </summary>
        /// <returns>the byte representation of this payload</returns>
        byte[] GetRawData();
    }
}
