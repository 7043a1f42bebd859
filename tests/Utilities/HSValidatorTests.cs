/*
 * Tests of HSValidator: what a user typed is accepted or refused by the rule of each field.
 */
using System;
using BradeNix.Utilities;
using Xunit;

namespace VelrelorDCEPlayer.Tests.BradeNixUtilities
{
    /// <summary>
    /// Feeds fixed inputs to HSValidator's static checks and asserts only the accept or refuse
    /// result, plus the strength that IsValidPassword reports through its out parameter. The tests
    /// share no state, so they can run in any order. In the text, note, group, alphanumeric, number
    /// and length checks, the two trailing numbers act as lower and upper bounds. The refusal cases
    /// pick inputs just outside those bounds or just outside a fixed format, such as an exchange
    /// with two digits instead of three.
    /// </summary>
    public class HSValidatorTests
    {
        [Fact]
        public void ValidatesWhatAUserTyped()
        {
            Assert.True(HSValidator.IsValidEmailAddress("driver.one@fleet-example.com"));
            Assert.True(HSValidator.IsValidSMTPAddress("mail.example.com"));
            // An IPv4 address is accepted where a mail host name is expected.
            Assert.True(HSValidator.IsValidSMTPAddress("192.168.10.5"));
            Assert.True(HSValidator.IsValidAreaCode("858"));
            Assert.True(HSValidator.IsValidExchange("555"));
            // Four digits are accepted as a phone number, while 012 is refused below.
            Assert.True(HSValidator.IsValidPhoneNumber("0123"));
            Assert.True(HSValidator.IsValidZipCode("92121"));
            // A ZIP code may carry a four-digit extension after a hyphen, but two digits after it
            // are refused below.
            Assert.True(HSValidator.IsValidZipCode("92121-1234"));
            Assert.True(HSValidator.IsValidSite("Fleet Site North"));
            Assert.True(HSValidator.IsValidUserName("jdoe"));
            Assert.True(HSValidator.IsValidIpAddress("10.0.0.1"));
            Assert.True(HSValidator.IsValidIpAddressWithPort("10.0.0.1:8080"));
            Assert.True(HSValidator.IsValidComputerName("DEPOT-PC1"));
            // Four dot-separated numbers pass, and two are refused below.
            Assert.True(HSValidator.IsValidAssemblyVersion("1.2.3.4"));
            Assert.True(HSValidator.IsValidTextField("plain text", 1, 20));
            Assert.True(HSValidator.IsValidNoteField("a note", 0, 10));
            Assert.True(HSValidator.IsValidGroupString("North Depot", 1, 20));
            Assert.True(HSValidator.IsValidAlphaNumberic("abc123", 1, 10));
            Assert.True(HSValidator.IsValidNumber(5, 1, 10));
            // Length 3 with an upper bound of 3 passes, so the upper bound is inclusive.
            Assert.True(HSValidator.IsValidTextLength("abc", 1, 3));
            // True when the first date lies before the second.
            Assert.True(HSValidator.CompareDate(new DateTime(2020, 1, 1), new DateTime(2020, 1, 2)));
            int strength;
            // Twelve characters mixing cases, digits and symbols meet a required strength of 60,
            // and the reported strength itself is not checked here.
            Assert.True(HSValidator.IsValidPassword("Tr0ub4dor&3x", 60, out strength));
            Assert.False(HSValidator.IsFieldEmpty("x"));
        }

        [Fact]
        public void RefusesHarmlessMistakes()
        {
            Assert.True(HSValidator.IsFieldEmpty(""));
            Assert.True(HSValidator.IsFieldEmpty(null));
            Assert.False(HSValidator.IsValidEmailAddress("driver.one@"));
            // 300 is outside an octet's 0 to 255 range, and a single label such as mail is refused
            // as well.
            Assert.False(HSValidator.IsValidSMTPAddress("300.1.1.1"));
            Assert.False(HSValidator.IsValidSMTPAddress("mail"));
            Assert.False(HSValidator.IsValidExchange("55"));
            Assert.False(HSValidator.IsValidPhoneNumber("012"));
            Assert.False(HSValidator.IsValidZipCode(null));
            Assert.False(HSValidator.IsValidZipCode("9212"));
            Assert.False(HSValidator.IsValidZipCode("92121-12"));
            // Five characters fall short of the site rule, while the 16-character name above
            // passes.
            Assert.False(HSValidator.IsValidSite("Short"));
            // A name made only of spaces counts as no name, and 256 characters is too long.
            Assert.False(HSValidator.IsValidUserName("   "));
            Assert.False(HSValidator.IsValidUserName(new string('u', 256)));
            Assert.False(HSValidator.IsValidIpAddress("256.0.0.1"));
            // 65535, the highest TCP port, is accepted, while a missing port, a non-numeric one
            // and one past even the Int32 range are refused.
            Assert.True(HSValidator.IsValidIpAddressWithPort("10.0.0.1:65535"));
            Assert.False(HSValidator.IsValidIpAddressWithPort("10.0.0.1"));
            Assert.False(HSValidator.IsValidIpAddressWithPort("10.0.0.1:80x"));
            Assert.False(HSValidator.IsValidIpAddressWithPort("10.0.0.1:80808080808"));
            // A 24-character name is too long, an empty one is refused, and a space is not
            // allowed.
            Assert.False(HSValidator.IsValidComputerName("A-COMPUTER-NAME-TOO-LONG"));
            Assert.False(HSValidator.IsValidComputerName(""));
            Assert.False(HSValidator.IsValidComputerName("DEPOT PC1"));
            Assert.False(HSValidator.IsValidAssemblyVersion("1.2"));
            // An apostrophe is refused in a text field.
            Assert.False(HSValidator.IsValidTextField("it's", 1, 20));
            Assert.False(HSValidator.IsValidTextField("too long", 1, 3));
            Assert.False(HSValidator.IsValidNoteField("too long", 0, 3));
            // A slash is refused in a group string, as is an empty one when the lower bound is 1.
            Assert.False(HSValidator.IsValidGroupString("North/Depot", 1, 20));
            Assert.False(HSValidator.IsValidGroupString("", 1, 20));
            Assert.False(HSValidator.IsValidAlphaNumberic("!!!", 1, 10));
            Assert.False(HSValidator.IsValidNumber(11, 1, 10));
            // Null fails even though a lower bound of 0 would allow zero length.
            Assert.False(HSValidator.IsValidTextLength(null, 0, 3));
            Assert.False(HSValidator.CompareDate(new DateTime(2020, 1, 2), new DateTime(2020, 1, 1)));
            // DateTime.MinValue as the first date still counts as before the second.
            Assert.True(HSValidator.CompareDate(DateTime.MinValue, new DateTime(2020, 1, 1)));
        }

        /// <summary>
        /// Strength is length times log2 of the alphabet size with the fraction dropped. For
        /// example, 8 × 4.70 = 37.6 is expected as 37, and 8 × 5.95 = 47.6 as 47, which is under 60
        /// but at least 40.
        /// </summary>
        [Fact]
        public void PasswordStrengthGrowsWithLengthAndCharacterClasses()
        {
            int lowerOnly, mixed, empty;
            Assert.False(HSValidator.IsValidPassword("abcdefgh", 60, out lowerOnly));
            Assert.True(HSValidator.IsValidPassword("abcDEF12", 40, out mixed));
            // Spaces alone are trimmed away, leaving strength 0, and the pass or fail result is
            // not asserted.
            HSValidator.IsValidPassword("   ", 1, out empty);
            Assert.Equal(37, lowerOnly);         // 8 * log2(26)
            Assert.Equal(47, mixed);             // 8 * log2(62)
            Assert.Equal(0, empty);              // trimmed to nothing
            // 20 + 3 + 5 gives 28 characters, past the 25 limit, so the call fails even with a
            // required strength of 1.
            Assert.False(HSValidator.IsValidPassword(new string('a', 20) + "B1!" + new string('c', 5), 1, out mixed));   // over 25 characters
        }

        /// <summary>
        /// Only the first serial is accepted. Changing its last digit from 8 to 9 refuses it, as do
        /// a three-digit last group and non-hex characters in the second group.
        /// </summary>
        [Fact]
        public void SerialNumberMustCarryItsCheckDigits()
        {
            Assert.True(HSValidator.IsValidSerialNumber("ABCD-0B3A-73CE-4378"));
            Assert.False(HSValidator.IsValidSerialNumber("ABCD-0B3A-73CE-4379"));         // check digits off
            Assert.False(HSValidator.IsValidSerialNumber("ABCD-0B3A-73CE-437"));          // wrong length
            Assert.False(HSValidator.IsValidSerialNumber("ABCD-zzzz-73CE-4378"));         // not hex
        }
    }
}
