using System.Collections.Generic;

namespace MightyBox.Core
{
	/// <summary>
	/// Gives the catalog entries that the engine registers at start.
	/// </summary>
	public interface MBPresetsProvider
	{
		List<MBCatalogInfo> getPresets();
	}
}
