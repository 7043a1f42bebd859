using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Xml.Linq;

namespace EvveVan
{
    /// <summary>
    /// Root node, filled from XML document
    /// </summary>
    [XmlRoot("update")]
    public class VelrelorUpdateInfo
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public VelrelorUpdateInfo()
        {
            this.CurrentVersionString = "1.0.0.0";
            this.DescriptionData = new DescriptionInfo();
        }

        /// <summary>
        /// The ID of the application that should be updated from this data
        /// </summary>
        [XmlAttribute("applicationID")]
        public string ApplicationID { get; set; }

        /// <summary>
        /// Recursive reference to newer information
        /// </summary>
        [XmlElement("applicationUpdateUrl")]
        public string ApplicationUpdateUrl {get; set;}

        /// <summary>
        /// Backing storage for current version
        /// </summary>
        [XmlElement("latestVersion")]
        public string CurrentVersionString { get; set; }

        /// <summary>
        /// Current version of this update. CurrentVersionString is the 
        /// real data backing
        /// </summary>
        [XmlIgnore]
        public Version CurrentVersion 
        {
            get { return new Version(this.CurrentVersionString); }
            set { this.CurrentVersionString = value.ToString(); } 
        }

        /// <summary>
        /// Backing storage for string installer location
        /// </summary>
        [XmlElement("latestVersionUrl")]
        public string InstallerUriString { get; set; }

        /// <summary>
        /// URL of the installer to download to patch this application
        /// </summary>
        [XmlIgnore]
        public Uri InstallerUri
        {
            get { return new Uri(this.InstallerUriString); } 
            set { this.InstallerUriString = value.AbsoluteUri; }
        }

        /// <summary>
        /// File name of the installer
        /// </summary>
        [XmlElement("filename")]
        public string Filename { get; set; }

        /// <summary>
        /// Message Digest #5 - Checksum for the install file
        /// </summary>
        [XmlElement("md5")]
        public string MD5 {get; set; }

        /// <summary>
        /// Store the description inside of a CDATA section
        /// </summary>
        [XmlElement("description")]
        public DescriptionInfo DescriptionData { get; set; }

        /// <summary>
        /// Description - brief info about this version
        /// </summary>
        [XmlIgnore]
        public string Description
        {
            get { return this.DescriptionData.Description; }
            set { this.DescriptionData.Description = value; }
        }

        /// <summary>
        /// Optional 
        /// </summary>
        [XmlElement("arguments")]
        public string Arguments { get; set; }

        /// <summary>
        /// Is this version newer than the incoming version
        /// </summary>
        /// <param name="versionIn">Incoming version</param>
        /// <returns></returns>
        public bool IsVersionNewerThan(Version versionIn)
        {
            // Yep -- ITS really as simple as that.
            // Versions sort themselves
            return this.CurrentVersion > versionIn;
        }

        /// <summary>
        /// Validate the website can be contacted
        /// </summary>
        /// <param name="locationIn">Location to contact</param>
        /// <returns>True if the URI can be reached</returns>
        public static bool DoesFileExistsOnServer(Uri locationIn)
        {
            var exists = false;
            HttpWebResponse response = null;

            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(locationIn.AbsoluteUri);
                response = (HttpWebResponse)request.GetResponse();
                exists = (response.StatusCode == HttpStatusCode.OK);
            }
            catch (Exception innerException)
            {
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }

            return exists;
        }

        /// <summary>
        /// Retrieve data from web site
        /// </summary>
        /// <param name="locationIn">Location to check</param>
        /// <param name="applicationID">Application data to find</param>
        /// <param name="versionIn">Optional specific version to use</param>
        /// <returns></returns>
        public static VelrelorUpdateInfo GetLatestInfo(Uri locationIn,
                                                   string applicationID,
                                                   string versionIn = null)
        {
            VelrelorUpdateInfo finalSource = null;
            try
            {
                // Generic Download Client
                WebClient webClient = new WebClient();

                // Download
                string xmlData = webClient.DownloadString(locationIn.AbsoluteUri);
                
                // Parse
                finalSource = VelrelorUpdateInfo.ParseData(xmlData, applicationID, versionIn);
            }
            catch (Exception innerException)
            {
                finalSource = null;
            }

            return finalSource;
        }

        /// <summary>
        /// Format in the form "1.2.3 Build 4"
        /// </summary>
        /// <param name="verisionIn"></param>
        /// <returns></returns>
        public static string FormatVersionWithBuild(Version verisionIn)
        {
            int buildValue = verisionIn.Build < 0 ? 0 : verisionIn.Build;
            int lastValue = verisionIn.Revision < 0 ? 0 : verisionIn.Revision;
            return new Version(verisionIn.Major, verisionIn.Minor, buildValue).ToString() + @" Build " + lastValue.ToString();
        }

        /// <summary>
        /// Parse 
        /// </summary>
        /// <param name="dataIn"></param>
        public static VelrelorUpdateInfo ParseData(string dataIn, 
                                               string applicationID,
                                               string versionIn = null)
        {
            VelrelorUpdateInfo finalData = null;
            // Make sure these are de-constructed properly
            Stream myStream = null;
            try
            {
                // Place into XML Document
                XElement xmlRoot;
                var readerSettings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Prohibit,
                    XmlResolver = null,
                    IgnoreWhitespace = true
                };
                using (XmlReader reader = XmlReader.Create(new StringReader(dataIn), readerSettings))
                {
                    xmlRoot = XElement.Load(reader);
                }

                // Get all updates for this application
                List<XElement> elementList = xmlRoot.Elements("update").Where(update => update.Attribute("applicationID").Value == applicationID).ToList();

                // If there are no records, throw an exception
                if (elementList.Count == 0)
                {
                    // We cannot update the file since we can't find the application
                    throw new Exception(@"Application not found in information file!");
                }

                // Select the first record for this application
                XElement element = elementList[0];

                // Select the specific version if needed
                if (string.IsNullOrEmpty(versionIn) == false)
                {
                    element = elementList.Where(update => update.Element("latestVersion").Value == versionIn).FirstOrDefault();

                    // Make sure a version was found
                    if (element == null)
                    {
                        // We cannot update the file since we can't find the application
                        throw new Exception(@"Application and Version not found in information file!");
                    }
                }

                //Converting last string to stream
                myStream = new MemoryStream(Encoding.UTF8.GetBytes(element.ToString()));

                // Serialize to the object -
                // This will go through the structure of the response.xml file and auto-fill
                // the [x] objects in this class.
                XmlSerializer xs = new XmlSerializer(typeof(VelrelorUpdateInfo));
                finalData = (VelrelorUpdateInfo)xs.Deserialize(myStream);

                // Now -- peek at the Updater - if we have optionally specified a webpage
                // to get the final information from, then open up that webpage and pull down
                // the update.xml (or whatever its called when you redirect the web)
                if(string.IsNullOrEmpty(finalData.ApplicationUpdateUrl) == false)
                {
                    // Recursively Call and re-set the data source variable
                    VelrelorUpdateInfo finalSource = VelrelorUpdateInfo.GetLatestInfo(new Uri(finalData.ApplicationUpdateUrl),
                                                                              applicationID,
                                                                              finalData.CurrentVersionString);

                    // If we have a valid data source, switch to the new data
                    if (finalSource != null)
                    {
                        finalData = finalSource;
                    }
                }
                        
            }
            catch (Exception innerException)
            {
                finalData = null;
            }
            finally
            {
                if (myStream != null)
                {
                    myStream.Close();
                }
            }

            return (finalData);
        }
    }
}
