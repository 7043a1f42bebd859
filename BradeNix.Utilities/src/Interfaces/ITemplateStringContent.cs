/*
 * Contract for merging named values into a template string; TemplateStringContent implements it.
 */
using System.Collections.Generic;

namespace BradeNix.Utilities.Interfaces
{
    public interface ITemplateStringContent
    {
        string GetMergedContent(string templateContent, System.Collections.Generic.IDictionary<string, string> values);
    }
}
