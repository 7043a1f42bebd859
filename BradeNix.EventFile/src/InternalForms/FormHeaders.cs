/*
 * The headers of every form in an event file, walked once from the start of the stream. Forms
 * follow each other without padding, so each header is found right after the data of the one
 * before. The headers of each name are kept in file order.
 */
using System.Collections.Generic;
using System.IO;

namespace BradeNix.EventFile.InternalForms
{
    public class FormHeaders
    {
        private readonly Dictionary<string, List<FormHeader>> _headers = new Dictionary<string, List<FormHeader>>();
        private readonly List<string> _names = new List<string>();

        public FormHeaders(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            while (stream.Position < stream.Length)
            {
                var header = new FormHeader(stream);
                List<FormHeader> list;
                if (!_headers.TryGetValue(header.Name, out list))
                {
                    list = new List<FormHeader>();
                    _headers.Add(header.Name, list);
                    _names.Add(header.Name);
                }
                list.Add(header);
                stream.Seek((long) header.DataOffset + header.DataLength, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// The headers of the forms of this name in file order, or null when the file has none.
        /// </summary>
        public List<FormHeader> this[string name]
        {
            get
            {
                List<FormHeader> list;
                return _headers.TryGetValue(name, out list) ? list : null;
            }
        }

        public bool Contains(string name)
        {
            return _headers.ContainsKey(name);
        }

        /// <summary>
        /// The names of the forms in the file, each once, in the order they first appear.
        /// </summary>
        public List<string> GetNames()
        {
            return new List<string>(_names);
        }
    }
}
