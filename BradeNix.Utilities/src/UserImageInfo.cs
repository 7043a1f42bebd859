/*
 * Holds user names as a string array copied from an ArrayList whose elements must all be strings.
 */
using System.Collections;

namespace BradeNix.Utilities
{
	public class UserImageInfo
	{
		public string[] userNames;
		public UserImageInfo()
		{
			userNames = null;
		}

		public UserImageInfo( ArrayList userNames )
		{
			this.userNames = (string[])userNames.ToArray( typeof(string) );
		}
	}
}
