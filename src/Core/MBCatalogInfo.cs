/*
 * A catalog entry stored as a string-keyed dictionary, where each typed property reads and writes
 * one InfoKeys key. Children nests further entries, which forms the preset trees that the preset
 * providers return.
 */
using System.Collections.Generic;
using MightyBox.Utilities;

namespace MightyBox.Core
{
    public class MBCatalogInfo : MBDictionary
    {
        #region catalog keys

        public sealed class InfoKeys
        {
            public const string Identifier = "id";
            public const string Enabled = "enabled";
            public const string Name = "name";
            public const string Icon = "icon";
            public const string ItemSource = "source";
            public const string Settings = "settings";
            public const string Children = "children";
            public const string CatalogPath = "catalogPath";
        }

        #endregion

        #region constructors

        public MBCatalogInfo()
        {}

        /// <summary>
        /// Builds an entry from an existing map that uses the same keys, by passing it to the
        /// MBDictionary constructor.
        /// </summary>
        public MBCatalogInfo(IDictionary<string, object> dict) : base(dict) { }

        #endregion

        #region general info

        public string Identifier
        {
            // Getters that index and cast, like this one, need the stored value to be of the cast
            // type; a value of another type throws InvalidCastException.
            get { return (string)this[InfoKeys.Identifier]; }
            set
            {
                this[InfoKeys.Identifier] = value;
            }
        }

        public bool Enabled
        {
            get
            {
                // An entry with no enabled key counts as enabled.
                return get<bool>(InfoKeys.Enabled, true);
            }
            set
            {
                this[InfoKeys.Enabled] = value;
            }
        }

        public string Name
        {
            get { return (string)this[InfoKeys.Name]; }
            set { this[InfoKeys.Name] = value; }
        }

        public string Icon
        {
            get { return (string)this[InfoKeys.Icon]; }
            set { this[InfoKeys.Icon] = value; }
        }

        public string ItemSource
        {
            get { return (string)this[InfoKeys.ItemSource]; }
            set { this[InfoKeys.ItemSource] = value; }
        }

        public MBDictionary Settings
        {
            // Settings must be stored as an MBDictionary, as FileSystemPresets does, for this cast
            // to succeed.
            get { return (MBDictionary)this[InfoKeys.Settings]; }
            set { this[InfoKeys.Settings] = value; }
        }

        public List<MBCatalogInfo> Children
        {
            get { return (List<MBCatalogInfo>)this[InfoKeys.Children]; }
            set { this[InfoKeys.Children] = value; }
        }

        public string CatalogPath
        {
            // An entry with no catalog path sits at the root, "/".
            get { return get<string>(InfoKeys.CatalogPath, "/"); }
            set { this[InfoKeys.CatalogPath] = value; }
        }

        #endregion
    }

}
