/*
 * Tests of the small helpers of BradeNix.Utilities: registry settings, template merging, typed
 * dictionary lookups, valid file names, process and date checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BradeNix.Utilities;
using Xunit;

namespace VelrelorDCEPlayer.Tests.BradeNixUtilities
{
    /// <summary>
    /// Calls several unrelated static helpers and two small classes with fixed inputs, checking
    /// each result against a literal value. The registry test writes under a section name made
    /// unique per run, so values stored by earlier runs cannot satisfy its reads. The other tests
    /// use no state beyond the current process and the values they build. Missing keys and null or
    /// empty inputs are each checked to fall back to a default, an empty string or the unchanged
    /// input.
    /// </summary>
    public class HelperTests
    {
        [Fact]
        public void RegistryKeepsSettings()
        {
            string section = "Tests" + Guid.NewGuid().ToString("N");
            Assert.True(HSRegistry.SetKeyValue(section, "Count", 7));
            Assert.True(HSRegistry.SetKeyValue(section, "Name", "depot"));
            // The int written above comes back as an int, and the last argument is returned when
            // nothing matches, whether the value name or the whole section is missing.
            Assert.Equal(7, HSRegistry.GetKeyValue(section, "Count", 0));
            Assert.Equal("depot", HSRegistry.GetKeyValue(section, "Name", null));
            Assert.Equal("none", HSRegistry.GetKeyValue(section, "Missing", "none"));
            Assert.Equal("none", HSRegistry.GetKeyValue(section + "Missing", "Name", "none"));

            // The local CD path is written outside the unique section and stays set to E after the
            // test.
            HSRegistry.SetLocalCDPath("E");
            Assert.Equal("E", HSRegistry.GetLocalCDPath());
            // Only checks that some path comes back, whatever the machine holds.
            Assert.NotNull(HSRegistry.GetDataBaseInfoPath());
        }

        [Fact]
        public void TemplateMergesValuesIgnoringCase()
        {
            TemplateStringContent template = new TemplateStringContent();
            // Keys match placeholders regardless of case, and a null value merges as an empty
            // string, so {Site} disappears.
            Dictionary<string, string> values = new Dictionary<string, string> { { "Name", "Ann" }, { "site", null } };
            Assert.Equal("Hello Ann at !", template.GetMergedContent("Hello {name} at {Site}!", values));
            // A dollar sign in a value is copied as written.
            Assert.Equal("Price: $0.50", template.GetMergedContent("Price: {price}", new Dictionary<string, string> { { "price", "$0.50" } }));
            // A placeholder with no matching key is left in place.
            Assert.Equal("Hello {name}", template.GetMergedContent("Hello {name}", new Dictionary<string, string>()));
            Assert.Equal("", template.GetMergedContent("", values));
        }

        [Fact]
        public void TypedDictionaryConvertsOrFallsBack()
        {
            // 5000000000 is past Int32.MaxValue, so it is read through GetLongValue.
            TypedDictionary dictionary = new TypedDictionary { { "count", "12" }, { "big", "5000000000" }, { "rate", "2.5" }, { "on", "true" }, { "name", "x" } };
            Assert.Equal(12, dictionary.GetIntValue("count", 0));
            Assert.Equal(5000000000L, dictionary.GetLongValue("big", 0));
            Assert.Equal(2.5, dictionary.GetDoubleValue("rate", 0));
            Assert.True(dictionary.GetBoolValue("on", false));
            Assert.Equal("x", dictionary.GetStringValue("name", "y"));
            Assert.Equal(3, dictionary.GetIntValue("missing", 3));
            // With the third argument true, a missing key throws instead of returning the default,
            // and the message names the key in square brackets.
            HSException error = Assert.Throws<HSException>(() => dictionary.GetStringValue("missing", "y", true));
            Assert.Contains("[missing]", error.Message);
        }

        [Fact]
        public void FileNameEncodesInvalidCharacters()
        {
            // ImagesExtension is expected to be .zip, and a name of valid characters passes
            // through unchanged.
            Assert.Equal("driver1.zip", ValidImageName.GetValidFileName("driver1", ValidImageName.ImagesExtension));
            // The brace is not kept as is: the result begins a{ and ends }b.jpg, and the encoded
            // text between is left unchecked.
            string encoded = ValidImageName.GetValidFileName("a{b", ".jpg");
            Assert.StartsWith("a{", encoded);
            Assert.EndsWith("}b.jpg", encoded);
            // A slash must not survive into a file name.
            Assert.DoesNotContain("/", ValidImageName.GetValidFileName("depot/driver1", ValidImageName.ImagesExtension));
            // A null name yields an empty string, not an exception.
            Assert.Equal(string.Empty, ValidImageName.GetValidFileName(null, ".jpg"));
        }

        [Fact]
        public void ProcessAndDateChecks()
        {
            // The test process's own name must be found running, and a name with a fresh GUID must
            // not.
            Assert.True(HSSystem.IsProcessRunning(Process.GetCurrentProcess().ProcessName));
            Assert.False(HSSystem.IsProcessRunning("no-such-process-" + Guid.NewGuid().ToString("N")));
            Assert.True(HSDateTime.IsMinDateTime(DateTime.MinValue));
            // HSDateTime.MinValue counts as the minimum just as DateTime.MinValue does, but one
            // second later no longer does.
            Assert.True(HSDateTime.IsMinDateTime(HSDateTime.MinValue));
            Assert.False(HSDateTime.IsMinDateTime(HSDateTime.MinValue.AddSeconds(1)));
        }
    }
}
