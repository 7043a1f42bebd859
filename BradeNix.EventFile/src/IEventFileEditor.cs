/*
 * Declares a small editing contract: change the recorder serial number or site ID, then call
 * SaveChanges to get the edited file as bytes. It is IDisposable but not an IEventFile, so it
 * offers no reading members.
 */
using System;

namespace BradeNix.EventFile
{
    public interface IEventFileEditor : IDisposable
    {
        /// <summary>
        /// Save changes of edited Event File
        /// </summary>
        /// <returns></returns>
        byte[] SaveChanges();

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
    }
}
