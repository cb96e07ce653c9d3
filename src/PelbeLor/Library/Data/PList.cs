/*
 * Reads property-list XML into a string-keyed dictionary of plain objects. Load finds the root
 * dict, and Parse walks its children as key/value pairs. ParseValue turns string, integer, real,
 * true, false, dict and array elements into string, int, float, bool, PList and List<object>, and
 * throws on any other tag. Nested dicts and arrays recurse through the same methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace PelbeLor.Library.Data
{
    //Unofficial plist Parser
    public class PList : Dictionary<string, object>
    {
        public PList() { }
        public PList(string file)
        {
            this.Load(file);
        }
        public PList(XmlReader reader)
        {
            this.Load(reader);
        }

        public void Load(string file)
        {
            // Only this overload clears; loading from a reader merges into the existing keys and
            // overwrites them.
            this.Clear();

            using (var reader = XmlReader.Create(file, new XmlReaderSettings { ProhibitDtd = false }))
                this.Load(reader);
        }
        public void Load(XmlReader reader)
        {
            var doc = XDocument.Load(reader);
            var plist = doc.Element("plist");
            var dict = plist.Element("dict");
            var elements = dict.Elements();

            Parse(this, elements);
        }
        private void Parse(PList dict, IEnumerable<XElement> elements)
        {
            // Children must alternate key then value; an odd count makes ElementAt(i + 1) throw.
            for (int i = 0; i < elements.Count(); i += 2)
            {
                var key = elements.ElementAt(i);
                var val = elements.ElementAt(i + 1);

                // Uses the key element's text, so a repeated key keeps its last value.
                dict[key.Value] = ParseValue(val);
            }
        }
        private List<object> ParseArray(IEnumerable<XElement> elements)
        {
            var array = new List<object>();

            foreach (var el in elements)
                array.Add(ParseValue(el));

            return array;
        }
        private object ParseValue(XElement val)
        {
            switch (val.Name.ToString())
            {
                case "string":
                    return val.Value;
                case "integer":
                    return int.Parse(val.Value);
                case "real":
                    // Invariant culture makes "1.5" parse the same on devices whose locale uses a
                    // comma decimal.
                    return float.Parse(val.Value, CultureInfo.InvariantCulture);
                case "true":
                    return true;
                case "false":
                    return false;
                case "dict":
                    var dict = new PList();
                    this.Parse(dict, val.Elements());
                    return dict;
                case "array":
                    return ParseArray(val.Elements());
                default:
                    throw new System.ArgumentException("Unsupported");
            }
        }
    }
}
