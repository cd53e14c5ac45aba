/*
 * Supplies the single Control Panel catalog entry.
 */
using System.Collections.Generic;
using MightyBox.Utilities;

namespace MightyBox.Core.Plugins.ControlPanel
{
    public class CPAppletsPresets : MBPresetsProvider
    {
        public List<MBCatalogInfo> getPresets()
        {
            // ItemSource is CPAppletsSource's type name, the same string that source passes to its
            // base constructor as its name, so the entry links to that source.
            var cpApplet = new MBCatalogInfo
                               {
                                   Identifier = "CPAppletsPreset",
                                   Name = "Control Panel",
                                   ItemSource = typeof(CPAppletsSource).Name
                               };
            return MBUtils.listOf(cpApplet);
        }
    }
}
