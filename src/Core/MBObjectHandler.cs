using System.Collections.Generic;

namespace MightyBox.Core
{
	/// <summary>
	/// Answers the tree questions (children and parent) for the items it is set on.
	/// </summary>
	public interface MBObjectHandler
	{
		bool objectHasChildren(MBItem item);

		bool loadChildrenForObject(MBItem item);

		List<MBItem> childrenForObject(MBItem item);

		MBItem parentOfObject(MBItem item);
	}
}
