/*
 * Static helpers for startup and for reading details from an opened event file. InitAppOptions
 * copies saved settings into a new options object and places the two cache folders under the
 * user's local application data folder; InitDirectoryStructure needs those paths, so it runs after
 * it. The time-zone helpers form a chain: the zone name stored in the event file's settings is
 * mapped through NodaTime's Windows mapping to a Windows zone id, which is cut to a two-letter
 * label.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using BradeNix.EventFile;
using Velrelor.DCE.Player.XML.EVTC;
using NodaTime.TimeZones.Cldr;
using NodaTime.TimeZones;
using System.Collections.Concurrent;
using System.Globalization;

namespace Velrelor.DCE.Player
{
    public class Utilities
    {
        #region initialization operations 
        public static AppOptions InitAppOptions()
        {
            AppOptions appOptions = new AppOptions();
            appOptions.DceFilesToLoad = new ConcurrentQueue<string>();

            var localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            // Leading backslashes are trimmed because Path.Combine would otherwise treat the
            // setting as rooted and return it alone, dropping the local data folder.
            appOptions.ImageCachePath = Path.Combine(localAppDataPath, Properties.Settings.Default.ImageCachePath.TrimStart('\\'));
            appOptions.VideoCachePath = Path.Combine(localAppDataPath, Properties.Settings.Default.VideoCachePath.TrimStart('\\'));
            appOptions.PurgeCacheFilesOnStartup = Properties.Settings.Default.PurgeCacheFilesOnStartup;
            appOptions.IncludeFrameInTimeCode = Properties.Settings.Default.IncludeFrameInTimeCode;
            appOptions.ForceChartShowXAxis = Properties.Settings.Default.ForceChartShowXAxis;
            appOptions.AudioDbBoost = Properties.Settings.Default.AudioDbBoost;
            appOptions.MapLookupUrlTemplate = Properties.Settings.Default.MapLookupUrlTemplate;
            appOptions.MinForceYScale = Properties.Settings.Default.MinForceYScale;
            appOptions.MinSpeedYScale = Properties.Settings.Default.MinSpeedYScale;

            return appOptions;
        }

        /// <summary>
        /// Initialize the underlying cached file stucture:
        /// - Create a folder for cached images, if it does not yet exist
        /// - Create a folder for cached video files, if it does not yet exist
        /// - If the user has set the PurgeCacheFilesOnStartup flag, purge all the files that exist in these cached storage folders.
        /// Note that the purge only takes place at this time to handle the case that the user switches versions of the app, but that other instances were left operating,
        /// i.e. the current instance will not purge known files in order to not delete a file that is also in use by another instance.
        /// </summary>
        public static void InitDirectoryStructure(AppOptions appOptions)
        {
            // Both entries set Purge to true, so with the purge option on, both folders are
            // emptied; only folders that already exist are purged, and only their top-level files.
            var dirsToCreate = new[]
            {
                new { Path = new DirectoryInfo(appOptions.ImageCachePath), Purge = true },
                new { Path = new DirectoryInfo(appOptions.VideoCachePath), Purge = true },
            };

            foreach (var di in dirsToCreate)
            {
                if (!di.Path.Exists)
                {
                    di.Path.Create();
                }
                else if (appOptions.PurgeCacheFilesOnStartup && di.Purge)
                {
                    foreach (FileInfo fi in di.Path.GetFiles())
                    {
                        // A file that cannot be deleted is skipped silently so the rest of the
                        // purge and startup continue.
                        try
                        {
                            fi.Delete();
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        #endregion

        #region player utilities
        /// <summary>
        /// Returns a short name for the time zone active on the device on which the currently opened event file was recorded, if the timezone setting exists note there is handling
        /// for deprecated windows time zone values. If no setting, returns '??'
        /// </summary>
        public static string ShortTimeZoneFromDce(DCEInfo dceInfo)
        {
            // Returned only when there is no time-zone setting; a zone with no Windows mapping
            // yields an empty string instead. For example "America/Chicago" maps to "Central
            // Standard Time" and becomes "CT".
            string timeZone = "??";
            string ianaZonePhrase = IanaTimeZoneFromDce(dceInfo);
            if (!string.IsNullOrEmpty(ianaZonePhrase))
            {
                timeZone = ShortenWindowsTimezonePhrase(IanaToWindowsTimezonePhrase(ianaZonePhrase));
            }
            return timeZone;
        }

        /// <summary>
        /// Returns the full iana label for the windows timezone on the device, if timezone setting exists
        /// </summary>
        public static string IanaTimeZoneFromDce(DCEInfo dceInfo)
        {
            string ianaTimeZone = string.Empty;
            // Each level is null-checked, so a file without settings data gives an empty string;
            // if several settings share the name, Find takes the first.
            if (dceInfo.EvtcData != null)
            {
                if (dceInfo.EvtcData.Settings != null && dceInfo.EvtcData.Settings.Settings != null)
                {
                    SettingInfo timeZoneSetting = dceInfo.EvtcData.Settings.Settings.Find(x => x.Name== "SYSTEM_TIMEZONE");

                    if (timeZoneSetting != null)
                    {
                        ianaTimeZone = timeZoneSetting.SettingValue;
                    }
                }
            }
            return ianaTimeZone;
        }

        /// <summary>
        /// Transform posix zone id from OCM (System_Timezone) to Windows zone id
        /// </summary>
        /// <param name="ianaTimeZone"></param>
        /// <returns></returns>
        public static string IanaToWindowsTimezonePhrase(string ianaTimeZone)
        {
            // UTC aliases are answered directly without the mapping; "UTC" then shortens to "UT".
            if (new[] { "Etc/UTC", "Etc/UCT", "Etc/GMT" }.Contains(ianaTimeZone, StringComparer.Ordinal))
            {
                return "UTC";
            }
            TzdbDateTimeZoneSource tzdb = TzdbDateTimeZoneSource.Default;
            // Gathers the aliases whose canonical id equals the input, and, when the input is
            // itself a known id, also its canonical id and the input, so both an alias and a
            // canonical name can match.
            var possibleZones = tzdb.CanonicalIdMap.Where(x => x.Value.Equals(ianaTimeZone, StringComparison.Ordinal)).Select(x => x.Key);
            possibleZones = tzdb.CanonicalIdMap.ContainsKey(ianaTimeZone) ? possibleZones.Concat(new[] { tzdb.CanonicalIdMap[ianaTimeZone], ianaTimeZone }) : possibleZones;
            // A Windows zone matches only when its first tzdb id is in that set; the set is
            // re-evaluated lazily for each zone, and the first match in mapping order wins.
            MapZone mapZone = tzdb.WindowsMapping.MapZones.FirstOrDefault(zone => possibleZones.Contains(zone.TzdbIds[0]));
            if (mapZone == null)
            {
                return "";
            }
            return mapZone.WindowsId;
        }


        /// <summary>
        /// Provide a little buckeroo time acronym TZ
        /// </summary>
        /// <param name="timezonePhrase"></param>
        /// <returns></returns>
        public static string ShortenWindowsTimezonePhrase(string timezonePhrase)
        {
            string timeZone = string.Empty;

            if (!String.IsNullOrEmpty(timezonePhrase))
            {  
                // Keeps the first letter and appends T, e.g. "Pacific Standard Time" gives "PT";
                // different Windows zones can share a label.
                timeZone = timezonePhrase[0].ToString() + "T";
            }
            return timeZone;

        }


        /// <summary>
        /// Returns the device model associated with the event file, if any
        /// </summary>
        /// <param name="eventFile"></param>
        /// <returns></returns>
        public static string GetDeviceModel(IEventFile eventFile)
        {
            XmlDocument xmlDoc = new XmlDocument();
            string deviceInfoXml = eventFile?.GetEvtCFormXml();
            // Missing configuration XML (or no event file, as for an .mp4) gives an empty string, XML without the model node gives
            // null, and malformed XML makes LoadXml throw.
            if (string.IsNullOrEmpty(deviceInfoXml))
            {
                return string.Empty;
            }
            xmlDoc.LoadXml(deviceInfoXml);
            // The absolute path requires DC_CONFIG as the root element, with PRODUCT and then MN
            // beneath it.
            var node = xmlDoc?.DocumentElement?.SelectSingleNode("/DC_CONFIG/PRODUCT/MN");
            return node?.InnerText;
        }

        /// <summary>
        /// Check if current region wants to use kilometers
        /// </summary>
        /// <returns></returns>
        public static bool CurrentRegionUsesKph()
        {
            // Metric regions use kph except Great Britain, which is excluded by comparing against
            // the region built from the en-GB culture's LCID.
            return RegionInfo.CurrentRegion.IsMetric && !RegionInfo.CurrentRegion.Equals(new RegionInfo(new CultureInfo("en-GB").LCID));
        }
        #endregion
    }
}
