/*
 * Makes a file name usable by replacing each invalid path or file-name character, and each brace,
 * with its index wrapped in braces, then appending the given extension.
 */
using System.Collections;
using System.IO;

namespace BradeNix.Utilities
{
	public class ValidImageName
	{
		public const string ImagesExtension = ".zip";
		public const string ImagesSubDirectory = "DriverImages";

		public struct FilenameTags
		{
			public const char BeginTag = '{';
			public const char EndTag = '}';
		}
		
		/// <summary>
		/// Indexes follow insertion order: invalid path characters first, then { and }, then any
		/// file-name characters not yet present, so each character gets a distinct number.
		/// </summary>
		private static Hashtable CreateInvalidCharHash()
		{
			Hashtable reg = new Hashtable();

			foreach( char c in Path.GetInvalidPathChars() )
				reg[c] = reg.Count;
			reg['{']= reg.Count;
			reg['}'] = reg.Count;
			foreach( char c in Path.GetInvalidFileNameChars() )
				if( !reg.ContainsKey(c) )
					reg[c] = reg.Count;
			return reg;
		}

		public static string GetValidFileName( string rawFileName, string extension )
		{
			string validName = string.Empty;

			// Null or empty input returns an empty string, with no extension added.
			if( rawFileName != null && rawFileName.Length > 0 )
			{
				//  Set up the invalid char to index hash
				Hashtable invalidCharReg = CreateInvalidCharHash();
     
				foreach( char c in rawFileName )
				{
					if( invalidCharReg.ContainsKey(c) )
					{
						// Because braces are in the map, every brace in the result comes from a
						// tag like this.
						validName = validName + FilenameTags.BeginTag + invalidCharReg[c] + FilenameTags.EndTag;
					}
					else
						validName = validName + c;
				}

				validName = validName + extension;
			}

			return validName;
		}
	}
}
