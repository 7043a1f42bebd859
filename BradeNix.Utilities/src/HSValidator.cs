/*
 * Static checks that accept or reject user-entered text and numbers, each returning a bool and
 * changing no state. The only shared data are two read-only character sets and the fixed value
 * tables in the nested recorder class. Most checks are a regular expression, a length window or a
 * lookup in a fixed list; the serial number check instead recomputes a SHA-1 based check code and
 * compares it with digits held in the serial. Most methods dereference their string at once, so
 * null throws unless a null test or catch is shown.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace BradeNix.Utilities
{
    public class HSValidator
    {
        private static readonly char[] forbiddenChars = new char[] { '\'', '"' };
        /// <summary>
        /// Group names may not contain any of these anywhere; letters, digits, spaces, hyphens and
        /// apostrophes are not in the set.
        /// </summary>
        private static readonly char[] bannedGroupChars = new char[] { ',', '/', '\\', ':', ';', '[', ']', '"', '|', '=', '.', '?', '@', '!', '<', '>', '#', '$', '%', '^', '&', '*', '(', ')', '+', '~', '`', '{', '}', '_' };

        public HSValidator()
        {
        }

        public static bool IsValidEmailAddress(string addr)
        {
            // The local part allows word characters, hyphens and dots; the domain is a bracketed
            // IP prefix or dot-ended labels, then a 2–6 letter suffix or 1–3 digits and an
            // optional closing bracket.
            return Regex.IsMatch(addr, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,6}|[0-9]{1,3})(\]?)$");
        }

        public static bool IsValidAreaCode(string code)
        {
            // Three digits with a non-zero first digit, so 100 through 999 pass and 012 fails.
            return Regex.IsMatch(code, @"^[1-9][0-9][0-9]$");
        }

        public static bool IsValidExchange(string code)
        {
            // The length test makes the unanchored pattern cover the whole string, so exactly
            // three digits pass.
            if (code.Length != 3)
            {
                return false;
            }
            return Regex.IsMatch(code, @"[0-9][0-9][0-9]");
        }

        public static bool IsValidPhoneNumber(string code)
        {
            // As in IsValidExchange, the length test turns the unanchored pattern into a check for
            // exactly four digits.
            if (code.Length != 4)
            {
                return false;
            }
            return Regex.IsMatch(code, @"[0-9][0-9][0-9][0-9]");
        }

		public static bool IsValidZipCode(string code)
		{
			if( code == null )
				return false;

			// More than five characters selects the ZIP+4 form such as 12345-6789; five or fewer
			// must be exactly five digits.
			string regex = code.Length > 5 ? @"^[0-9]{5}-[0-9]{4}$" : @"^[0-9]{5}$";

			return Regex.IsMatch(code, regex);
		}

        public static bool IsFieldEmpty(string fieldValue)
        {
            if (String.IsNullOrEmpty(fieldValue))
            {
                return true;
            }
            return false;
        }
	    
        public static bool IsValidSerialNumber(string serialNumber)
        {
            try
            {
                // Only the four-character groups at offsets 5, 10 and 15 are read; the first five
                // characters and those at offsets 9 and 14 are not checked.
                if (serialNumber.Length != 19)
                {
                    return false;
                }

                // The twelve hex digits become one number written in decimal; a bad hex digit
                // throws and the catch returns false. Values below 10^13 give fewer than 14
                // decimal digits, so the later Substring throws and also yields false.
                string convertedSerial = Convert.ToInt64(serialNumber.Substring(5, 4) + serialNumber.Substring(10, 4) + serialNumber.Substring(15, 4), 16).ToString();
                // Only the first ten decimal digits are hashed, as UTF-16 bytes.
                Byte[] data = System.Text.Encoding.Unicode.GetBytes(convertedSerial.Substring(0, 10));
                SHA1 sha = new SHA1CryptoServiceProvider();
                Byte[] temp = sha.ComputeHash(data);
                string hash = "";
                // Each hash byte is appended as its unpadded decimal value (0–255), so the digit
                // string's length varies with the bytes.
                foreach (byte item in temp)
                {
                    hash += item;
                }
                // The last four digits of that string must equal decimal digits 10–13 of the
                // serial, which serve as its check code.
                if (hash.Substring(hash.Length - 4) != convertedSerial.Substring(10, 4))
                {
                    return false;
                }

                return !Regex.IsMatch(convertedSerial, @"[^0-9]");
            }
            catch (Exception)
            {
                return false;
            }

        }
        
        /// <summary>
        /// Returns false only when both dates are set (not DateTime.MinValue) and the second is not
        /// later than the first; equal dates fail, and if either is MinValue the pair passes.
        /// </summary>
        public static bool CompareDate(DateTime firstDate, DateTime secondDate)
        {
            bool isValid = true;
            if (!Object.Equals(firstDate, DateTime.MinValue) && !Object.Equals(secondDate, DateTime.MinValue))
            {
                if (secondDate <= firstDate)
                {
                    isValid = false;
                }
            }
            return isValid;
        }

        public static bool IsValidPassword(string pwd, int bitStrength, out int currentStrength)
        {
            bool passwordIsAcceptable = false;
            currentStrength = 0;
            // Trimming first keeps surrounding spaces out of both the 25-character limit and the
            // strength score; a null password throws here.
            pwd = pwd.Trim();

            // Passwords longer than 25 characters are rejected without scoring, leaving
            // currentStrength at 0.
            if (pwd.Length <= 25)
            {
                currentStrength = PasswordValidation.checkEffectiveBitSize(pwd);
                if ( currentStrength >= bitStrength)
                {
                    passwordIsAcceptable = true;
                }
            }
            return passwordIsAcceptable;
        }

        public static bool IsValidSite(string site)
        {
            // Twelve or more characters pass; the format is not checked.
            return (site.Length > 11);
        }       	

        public static bool IsValidUserName(string uname)
        {
            // Whitespace-only names fail, but the 255 limit below is measured on the untrimmed
            // name, so surrounding spaces count toward it.
            if (uname.Trim().Length == 0)
            {
                return false;
            }
            else if (uname.Length < 1 || uname.Length > 255)
            {
                return false;
            }
            
            
            return true;
        }

        public static bool IsValidTextLength(string field, int minCnt, int maxCnt)
        {
            // Null fails; both bounds are inclusive.
            if (field == null || field.Length < minCnt || field.Length > maxCnt)
            {
                return false;
            }
            return true;
        }

        public static bool IsValidNumber(int field, int minVal, int maxVal)
        {
            return (field >= minVal) && (field <= maxVal);
        }

        public static bool IsValidSMTPAddress(string address)
        {
            string tempString = address;
            // A.B.C.D
            string[] ar1 = tempString.Split('.');
            bool bNumeric = true;
            // Check for IP
            try
            {
                // Every dot-separated part must parse as an Int32 for the address to be treated as
                // an IP; an empty part, as in 1..2, throws and sends it to the host-name pattern.
                for (int j = 0; j < ar1.Length; j++)
                {
                    Convert.ToInt32(ar1[j]);
                }
            }
            catch
            {
                bNumeric = false;
            }

            if (bNumeric)
            {
                // Requires exactly four parts of 0–255, so 1.2.3 is numeric yet fails here.
                return Regex.IsMatch(address, @"^((\d|[01]?\d\d|2[0-4]\d|25[0-5])\.){3}(\d|[01]?\d\d|2[0-4]\d|25[0-5])$");
            }
            else
            {
                // Host names need dot-ended labels and a 2–4 letter suffix, or a bracketed IP
                // prefix.
                return Regex.IsMatch(address, @"^((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
            }
        }

        public static string CalculateRegistrationString(string siteName, string password, string serialNumber, string companyName)
        {
            char sn;
            char pwd;
            char sno;
            char cn;
            string result;

            // Each input becomes the sum of its UTF-16 code units, e.g. "AB" gives 65 + 66 = 131;
            // a null input throws in its loop.
            int siteNameHex = 0;
            foreach (char s in siteName)
            {
                sn = s;
                siteNameHex += (int)sn;
            }
            int pwdHex = 0;
            foreach (char p in password)
            {
                pwd = p;
                pwdHex += (int)pwd;
            }

            int sNoHex = 0;
            foreach (char sno_tmp in serialNumber)
            {
                sno = sno_tmp;
                sNoHex += (int)sno;
            }
            int companyNameHex = 0;
            foreach (char cn_tmp in companyName)
            {
                cn = cn_tmp;
                companyNameHex += (int)cn;
            }

            // Each sum is zero-padded to at least four digits, so 131 prints as 0131 while 12345
            // keeps all five digits.
            result = siteNameHex.ToString("0000") + "-" + pwdHex.ToString("0000") + "-" + sNoHex.ToString("0000") + "-" + companyNameHex.ToString("0000");
            return result;
        }

        // Check string length, if it is not between minCnt amd maxCnt - Invalid
        // Check if the string contains forbidden chars - Invalid
        // Everything else is valid
        public static bool IsValidTextField(string field, int minCnt, int maxCnt)
        {
            if (field.Length < minCnt || field.Length > maxCnt)
            {
                return false;
            }

            // forbiddenChars holds only the two quote characters, so all other punctuation passes.
            if (field.IndexOfAny(forbiddenChars) != -1)
            {
                return false;
            }

            return true;
        }


        public static bool IsValidAlphaNumberic(string setting, int minLength, int maxLength)
        {
            // \w also matches underscore and non-ASCII letters and digits, so my_setting passes;
            // an empty string fails the pattern even when minLength is 0.
            return (setting.Length >= minLength) && (setting.Length <= maxLength) && Regex.IsMatch(setting, @"^\w+$");
        }


        public static bool IsValidNoteField(string field, int minLength, int maxLength)
        {
            // Only length is checked, so unlike IsValidTextField, quotes are allowed.
            if (field.Length < minLength || field.Length > maxLength)
            {
                return false;
            }
            return true;
        }


        // Check string length, if it is not between minCnt amd maxCnt - Invalid
        // Check if the string contains any banned chars - Invalid
        // Everything else is valid
        public static bool IsValidGroupString(string field, int minCnt, int maxCnt)
        {
            if (field.Length < minCnt || field.Length > maxCnt)
            {
                return false;
            }

            if (field.IndexOfAny(bannedGroupChars) != -1)
            {
                return false;
            }
            return true;
        }
        public static bool IsValidIpAddress(string ipAddress)
        {
            if (!Regex.IsMatch(ipAddress, @"\A(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\Z"))
            {
                return false;
            }

            return true;

        }
        public static bool IsValidIpAddressWithPort(string ipAddress)
        {
          // The pattern fixes the shape, four dot-separated digit runs and a 1–5 digit port; only
          // the port is then range-checked numerically.
          if(Regex.IsMatch(ipAddress, (@"^\d+\.\d+\.\d+\.\d+:[0-9]{1,5}$")))
            {
                int index=ipAddress.IndexOf(":");
                int port=Convert.ToInt32(ipAddress.Substring(index+1,ipAddress.Length-(index+1)));
                // Port 0 and values from 65536 to 99999 fit the pattern but are rejected here.
                if (port >= 1 && port <= 65535)
                    return true;
            }   
            return false; 
          }

        public static bool IsValidComputerName(string computerName)
        {
            // Accepts 1–15 characters drawn only from ASCII letters, digits and hyphens.
            if ((computerName.Length <= 0) ||
                (computerName.Length > 15) ||
                (!Regex.IsMatch(computerName, "^[-a-zA-Z0-9]+$")))
            {
                return false;
            }
            return true;
        }

        public static bool IsValidAssemblyVersion(string version)
        {
            return Regex.IsMatch(version, @"^\d+\.\d+\.\d+\.\d+$");
        }

        public class UserValidation
        {
            public static bool IsValidLoginData(bool CanLogin, string EmployeeNumber, string UserName, out string ValidationError)
            {
                // Stays empty on success and holds one message on failure.
                ValidationError = string.Empty;

                // Only null is tested, so an empty user name still passes.
                if (CanLogin && UserName == null)
                {
                    ValidationError = "A user name is required when users are allowed to login.";
                    return false;
                }

                // Likewise only null fails here; an empty employee number passes.
                if (!CanLogin && EmployeeNumber == null)
                {
                    ValidationError = "An employee number is required when users are not allowed to login.";
                    return false;
                }

                return true;
            }
        }

        public class EventRecorderValidation
        {
            /// <summary>
            /// Each table lists the only accepted values for its setting, and lookups compare
            /// doubles exactly, so a computed 0.1 + 0.2 (0.30000000000000004) does not match 0.3.
            /// </summary>
            private static readonly double[] erraticValues = new double[] { 0.0, 0.2, 0.25, 0.3, 0.35, 0.4, 0.45, 0.5, 0.55, 0.6, 0.65, 0.7, 0.75, 0.8, 0.85, 0.9, 0.95, 1.0 };
            private static readonly double[] CrashValues = new double[] { 0.0, 1.0, 1.25, 1.5, 1.75, 2.0, 2.25, 2.5, 2.75, 3.0, 3.25, 3.5 };
            /// <summary>
            /// Integer values accepted by IsValidInitialContact, matched exactly.
            /// </summary>
            private static readonly Int32[] initialContacts = new Int32[] { 15, 60, 600, 3600, 7200 };
            private static readonly double[] MotionsLevels = new double[] { 0.0, 0.01, 0.02, 0.03, 0.04, 0.05, 0.06, 0.07, 0.08, 0.09, 0.1, 0.11, 0.12, 0.13, 0.14, 0.15, 0.16, 0.17, 0.18, 0.19, 0.2, 0.21, 0.22, 0.23, 0.24, 0.25, 0.26, 0.27, 0.28, 0.29, 0.30 };

            public static bool IsValidErraticTrigger(double setting)
            {
                foreach (double erraticValue in erraticValues)
                {
                    if (erraticValue == setting)
                    {                        
                        return true;
                    }
                }
                return false;
            }

            public static bool IsValidCrashTrigger(double setting)
            {
                foreach (double CrashValue in CrashValues)
                {
                    if (CrashValue == setting)
                    {                        
                        return true;
                    }
                }
                return false;
            }

            public static bool IsValidPreTriggerTime(int setting)
            {
                switch (setting)
                {
                    case 25:
                    case 50:
                    case 60:
                    case 75:
                        {
                            return true;
                        }
                    default:
                        return false;
                }
            }

            public static bool IsValidCamera(string setting)
            {
                // Comparison is case-sensitive, so "front" or an empty string fails; null also
                // fails without throwing.
                if ((setting == "None") || (setting == "Front") || (setting == "Rear") || (setting == "Both"))
                {
                    return true;
                }
                return false;
            }

            public static bool IsValidInitialContact(Int32 setting)
            {
                foreach (int m in initialContacts)
                {
                    if (m == setting)
                    {
                        return true;
                    }
                }
                return false;
            }

            public static bool IsValidMotionsLevels(double setting)
            {
                foreach (double motionLevel in MotionsLevels)
                {
                    if (motionLevel == setting)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
