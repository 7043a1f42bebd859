/*
 * Extends the read contract with edits: serial number and site ID updates and removal of audio or
 * rear video, with SaveChanges returning the edited file as a Stream.
 */
using System.IO;

namespace BradeNix.EventFile
{
    /// <summary>
    /// SaveChanges here returns Stream, while IEventFileEditor's returns byte[]. A class
    /// implementing both must implement at least one of them explicitly, since C# cannot overload
    /// by return type alone.
    /// </summary>
    public interface IEventFileWriter : IEventFile
    {
        /// <summary>
        /// Save changes of this file
        /// </summary>
        /// <returns>A stream of edited event</returns>
        Stream SaveChanges();

        /// <summary>
        /// This form is used to identify the device that captured this event file
        /// This method is used to update the device serial number associated with this file
        /// </summary>
        /// <param name="serialNumber">Event Recorder Serial number with a max length of 255 characters</param>
        void UpdateEventRecorderSerialNumber(string serialNumber);

        /// <summary>
        /// This method is to update and change the site ID for the event file
        /// </summary>
        /// <param name="siteId">Valid guid string representation</param>
        void UpdateSiteId(string siteId);

        /// <summary>
        /// Removes audio information from a event/continuous file
        /// </summary>
        void RemoveAudio();

        /// <summary>
        /// Removes a RearPapa stream from the event/continuous file
        /// </summary>
        void RemoveRearVideo();
    }
}
