/*
 * The string-to-object SafeDictionary used for catalog entries and their Settings.
 */
using System.Collections.Generic;

namespace MightyBox.Utilities
{

    public class MBDictionary : SafeDictionary<string, object>
    {
        public MBDictionary() {}

        public MBDictionary(IDictionary<string, object> dict) : base(dict) {}
    }
}
