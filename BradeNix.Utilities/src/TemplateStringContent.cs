/*
 * Fills a template by replacing each {name} placeholder with the dictionary's value for that name.
 * Names match case-insensitively, and keys are applied one after another to the running result.
 */
using System;
using System.Collections.Generic;
using BradeNix.Utilities.Interfaces;
using System.Text.RegularExpressions;

namespace BradeNix.Utilities
{
    public class TemplateStringContent : ITemplateStringContent
    {
        #region ITemplateStringContent implementation
        public string GetMergedContent(string templateContent, System.Collections.Generic.IDictionary<string, string> values)
        {
            if (string.IsNullOrEmpty(templateContent))
            {
                return templateContent;
            }

            if (values == null || values.Count == 0)
            {
                return templateContent;
            }

            string mergedContent = templateContent;

            foreach (string name in values.Keys)
            {
                // A null value removes its placeholder.
                string val = values[name] ?? "";
                // The key is placed in the regex pattern as written, with whitespace in it
                // ignored; the evaluator returns val as is, so a $ in a value is not a
                // substitution.
                mergedContent = Regex.Replace(mergedContent, @"{" + name + "}", match => val, RegexOptions.IgnoreCase |  RegexOptions.IgnorePatternWhitespace);
            }


            return mergedContent;
        }
        #endregion
    }
}
