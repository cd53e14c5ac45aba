/*
 * Represents a selectable entry with identifier, title, description, icon and optional children.
 * When a handler is attached, child presence, child loading, the child list and the parent are all
 * asked of that handler instead of the stored fields, so the HasChildren and Children setters only
 * matter for items without one. Equality and hashing use the identifier alone, so distinct objects
 * with one identifier count as the same item in searches such as Contains.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using MightyBox.Utilities;

using MightyBox.Core.Elements;

namespace MightyBox.Core
{
	public class MBItem
	{
		protected string id;
		protected string title;
		protected string description;
		protected Uri icon;
		protected bool hasChildren;
		protected List<MBItem> children;
		protected Match match;
		protected MBObjectHandler handler;

		public MBItem() { }

		public MBItem(string identifier)
		{
			Identifier = identifier;
		}

		public virtual string Identifier
		{
			get { return id; }
			set { id=value; }
		}

		public virtual string Title
		{
			get { return title; }
			set { title = value; }
		}

		public virtual string Description
		{
			get { return description; }
			set { description = value; }
		}

		public virtual Uri Icon
		{
			get { return icon; }
			set { icon = value; }
		}

		/// <summary>
		/// Returns the item itself; MBSelectionManager passes ResolvedItem, not the item, to
		/// actions and when descending into children.
		/// </summary>
		public virtual MBItem ResolvedItem {
			get { return this; }
		}

		public Match Match
		{
			get { return match; }
			set { match = value; }
		}

		public virtual bool HasChildren {
			get {
				if(handler != null)
					return handler.objectHasChildren(this);
				return hasChildren;
			}

			set { hasChildren = value; }
		}

		/// <summary>
		/// Without a handler there is nothing to load, so it reports success.
		/// </summary>
		public virtual bool loadChildren()
		{
			if (handler != null)
				return handler.loadChildrenForObject(this);
			return true;
		}

		public virtual List<MBItem> Children
		{
			get {
				if(handler != null)
					return handler.childrenForObject(this);
				return children;
			}
			set { children = value; }
		}

		public virtual MBItem Parent {
			get {
				if (handler != null)
					return handler.parentOfObject(this);
				return null;
			}
		}

		/// <summary>
		/// Loads the parent's children first so the list is filled; null for an item without a
		/// parent, which without a handler is every item.
		/// </summary>
		public virtual List<MBItem> Siblings {
			get {
				MBItem parent = Parent;
				if (parent != null)
				{
					parent.loadChildren();
					return parent.Children;
				}
				return null;
			}
		}

		public MBObjectHandler Handler {
			get { return handler; }
			set { handler = value; }
		}

		public override bool Equals(object obj)
		{
			// Items of different subclasses that share an identifier are also equal.
			return obj is MBItem && ((MBItem) obj).Identifier == this.Identifier;
		}

		public override int GetHashCode()
		{
			// An item without an id shows an error; its hash is then 0, as Equals makes all such
			// items equal.
			if (id == null) {
				Dialogs.ShowError("Item with no identifier : " + this.Title);
				return 0;
			}
			return id.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("{0} ({1})",Title,Description);
		}
	}
}
