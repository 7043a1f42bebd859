/*
 * Loads and saves the update configuration as XML whose root element is evveVan, with each update
 * child element mapped to one VelrelorUpdateInfo in Applications. ValidateFile is a static factory
 * that checks the filename and the file's existence before deserializing, and SaveInfo writes the
 * current instance back. Both wrap failures in a plain Exception carrying the filename and the
 * inner message.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace EvveVan
{
   [XmlRoot("evveVan")]
   public class VelrelorUpdateConfig
   {
      public VelrelorUpdateConfig()
      {
         // Starts non-null, so a fresh instance can be filled and saved without a null check.
         Applications = new List<VelrelorUpdateInfo>();
      }

      [XmlElement( "update" )]
      public List<VelrelorUpdateInfo> Applications
      {
         get;
         set;
      }

      public static VelrelorUpdateConfig ValidateFile( string filenameIn )
      {
         VelrelorUpdateConfig config = null;
         if( String.IsNullOrEmpty( filenameIn ) == true )
         {
            throw new Exception( "Configuration filename has not been set!" );
         }
         if( System.IO.File.Exists( filenameIn ) == false )
         {
            throw new Exception( "File (" + filenameIn + ") not found!" );
         }
         System.IO.FileStream fileStream = null;
         try
         {
            XmlSerializer serializer = new XmlSerializer( typeof( VelrelorUpdateConfig ) );
            fileStream = new FileStream(filenameIn, FileMode.Open);
            config = (VelrelorUpdateConfig)serializer.Deserialize(fileStream);
         }
         catch( Exception e )
         {
            // Errors from opening the stream and from parsing both land here, and only the inner
            // exception's message text is kept.
            throw new Exception( "File (" + filenameIn + ") does not contain valid XML: " + e.Message );
         }
         finally
         {
            if( fileStream != null )
            {
               fileStream.Close();
            }
         }
         return config;
      }
      public void SaveInfo( string filenameIn )
      {
         if( String.IsNullOrEmpty( filenameIn ) == true )
         {
            // An empty or null name makes saving a silent no-op rather than an error, unlike
            // ValidateFile, which throws.
            return;
         }
         XmlSerializer serializer = new XmlSerializer( typeof( VelrelorUpdateConfig ) );
         StreamWriter fileWriter = null; ;
         try
         {
            // StreamWriter creates the file or overwrites any existing content.
            fileWriter = new StreamWriter(filenameIn);
            serializer.Serialize(fileWriter, this);
         }
         catch (Exception e)
         {
            throw new Exception("Failed to Save Data to File (" + filenameIn + "): " + e.Message);
         }
         finally
         {
            if (fileWriter != null)
            {
               fileWriter.Close();
            }
         }
      }
   }
}
