/*
 * Rates the strength of a password as its effective size in bits: the password's length times the
 * bits of one character drawn from the character classes it uses (lower case, upper case, digits
 * and all other characters). HSValidator.IsValidPassword compares the result with the strength it
 * asks for.
 */
using System;

namespace BradeNix.Utilities
{
    public class PasswordValidation
    {
        private const int LowerCaseCount = 26;
        private const int UpperCaseCount = 26;
        private const int DigitCount = 10;
        private const int OtherCount = 33;  // printable ASCII symbols and the space

        /// <summary>
        /// Returns the effective bit size of the password: length * log2(size of the character classes used).
        /// </summary>
        public static int checkEffectiveBitSize(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return 0;
            }

            bool lower = false, upper = false, digit = false, other = false;
            foreach (char c in password)
            {
                if (c >= 'a' && c <= 'z') lower = true;
                else if (c >= 'A' && c <= 'Z') upper = true;
                else if (c >= '0' && c <= '9') digit = true;
                else other = true;
            }

            int poolSize = (lower ? LowerCaseCount : 0) + (upper ? UpperCaseCount : 0) +
                           (digit ? DigitCount : 0) + (other ? OtherCount : 0);
            return (int)Math.Floor(password.Length * Math.Log(poolSize, 2));
        }
    }
}
