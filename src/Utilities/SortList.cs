/*
 * Keeps a List ordered ascending by CompareTo as items arrive through Add: an item sorting after
 * the last is appended, anything else goes to a binary-searched position. Only this Add keeps the
 * order; Insert, or Add through a List<T> reference, bypasses it.
 */
using System;
using System.Collections.Generic;

namespace MightyBox.Utilities
{
	public class SortList<T>:List<T> where T:IComparable<T>

	{
		public new void Add(T Item)
		{
			if (Count == 0) {
				base.Add(Item);
				return;
			}
			// An item equal to the last is not appended here; it goes through the search.
			if (Item.CompareTo(this[Count - 1]) > 0) {
				base.Add(Item);
				return;
			}
			int Min = 0;
			int Max = Count - 1;
			// Halves the range until Min and Max are adjacent, then places the item just before or
			// after this[Min]; e.g. adding 4 to [1,3,5] ends with Min 1 and inserts at index 2.
			while (Max - Min > 1) {
				int Mid = Min + ((Max - Min) / 2);
				int Compare = Item.CompareTo(this[Mid]);
				if (Compare == 0) {
					// An equal element ends the search, and the item goes before it.
					base.Insert(Mid, Item);
					return;
				} else if (Compare < 0) {
					Max = Mid;
				} else {
					Min = Mid;
				}
			}
			if (Item.CompareTo(this[Min]) <= 0) {
				base.Insert(Min, Item);
			} else {
				base.Insert(Min + 1, Item);
			}
		}
	}
}
