/*
 * A List<T> that raises ItemsAdded or ItemsRemoved with the affected items before each Add,
 * Remove, AddRange or Clear takes effect. These methods hide the base methods rather than override
 * them, so calls made through a List<T> or IList<T> reference raise no event.
 */
using System.Collections.Generic;

namespace MightyBox.Utilities
{
	class EventList<T> : List<T>
	{
		public delegate void ItemsEventHandler(IEnumerable<T> items);
		public event ItemsEventHandler ItemsAdded;
		public event ItemsEventHandler ItemsRemoved;

		public EventList() : base()
		{
		}

		public new void Add(T item) {
			if (ItemsAdded!=null) ItemsAdded(MBUtils.listOf(item));
			base.Add(item);
		}

		public new void Remove(T item) {
			if (ItemsRemoved!=null) ItemsRemoved(MBUtils.listOf(item));
			base.Remove(item);
		}

		public new void AddRange(IEnumerable<T> items) {
			if (ItemsAdded != null) ItemsAdded(items);
			base.AddRange(items);
		}

		public new void Clear() {
			// Handlers receive the list itself, which is emptied as soon as they return.
			if (ItemsRemoved != null) ItemsRemoved(this);
			base.Clear();
		}

	}
}
