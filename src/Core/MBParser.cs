using System.Collections.Generic;
using MightyBox.Utilities;

namespace MightyBox.Core
{
	/// <summary>
	/// Turns a path into catalog items, as told by an entry's settings.
	/// </summary>
	public interface MBParser
	{
		List<MBItem> itemsFromPath(string path, MBDictionary settings);

		bool isValidParserForPath(string path, MBDictionary settings);
	}
}
