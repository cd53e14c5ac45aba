/*
 * An icon provider built from a manifest stream, which its constructor reads as a property list
 * into a string-keyed dictionary.
 */
using System.Collections.Generic;
using System.IO;
using MightyBox.Configuration;

namespace MightyBox.Core
{
    internal class ManifestFileIconProvider : IconProvider
    {
        public ManifestFileIconProvider(StreamReader stream)
        {
            var manifest = PListSerializer.deserialize<IDictionary<string, object>>(stream);
        }
    }
}
