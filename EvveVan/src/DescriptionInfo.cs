/*
 * Holds a description either as a single text block or as numbered lines, and the Description
 * property converts between the two forms. Reading prefers the lines whenever any exist and joins
 * them in order. Writing always replaces both forms with freshly numbered lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace EvveVan
{
   public class DescriptionLineInfo
   {
      public DescriptionLineInfo()
      {
      }
      [XmlAttribute("order")]
      public int LineNumber
      {
         get;
         set;
      }
      [XmlText]
      public string Description
      {
         get;
         set;
      }
   }
   public class DescriptionInfo
   {
      public DescriptionInfo()
      {
         DescriptionLines = new List<DescriptionLineInfo>();
      }
      [XmlText]
      public string DescriptionText
      {
         get;
         set;
      }
      [XmlArray("lines")] [XmlArrayItem("line")] public List<DescriptionLineInfo> DescriptionLines
      {
         get;
         set;
      }
      [XmlIgnore]
      public string Description
      {
         // If the list is non-empty, the lines take precedence over DescriptionText. Each line,
         // sorted by LineNumber, gets a trailing \r\n, so lines "a" (order 1) and "b" (order 2)
         // give "a\r\nb\r\n".
         get
         {
            string lineString = DescriptionText ?? "";
            if( DescriptionLines != null && DescriptionLines.Count > 0 )
            {
               lineString = "";
               foreach (DescriptionLineInfo lineInfo in DescriptionLines.OrderBy((a) => a.LineNumber).ToList())
               {
                  lineString += lineInfo.Description + "\r\n";
               }
            }
            // Converts stored two-character sequences of a backslash followed by r or n into real
            // carriage returns and line feeds.
            return lineString.Replace("\\r", "\r").Replace("\\n", "\n"); }
         set
         {
            DescriptionText = "";
            DescriptionLines.Clear();
            string workingString = value.Trim();
            int count = 0;
            if( String.IsNullOrEmpty( workingString ) == true )
            {
               return;
            }
            // Splitting only on \n still handles \r\n input, because trimming each piece strips
            // the leftover \r. Blank interior lines are kept as empty entries, and numbering
            // starts at 1.
            string[] lines = value.Trim().Split("\n".ToCharArray());
            foreach( string line in lines )
            {
               count++;
               DescriptionLines.Add( new DescriptionLineInfo() { Description = line.Trim(), LineNumber = count } );
            }
         }
      }
   }
}
