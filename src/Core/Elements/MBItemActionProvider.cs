/*
 * Declares an empty class with only a do-nothing constructor.
 */
using MightyBox;
using MightyBox.Core;
using MightyBox.Core.Plugins.FileSystem;

namespace MightyBox.Core.Elements
{
	class MBItemActionProvider
	{
		public MBItemActionProvider()
		{
			
		}
	}
}
