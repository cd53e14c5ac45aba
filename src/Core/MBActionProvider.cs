/*
 * Base for action providers. Subclasses set Actions and the type arrays and must choose actions
 * per subject. Parameter suggestions default to null, and parameter checks default to accepting
 * anything.
 */
using System;
using System.Collections.Generic;

namespace MightyBox.Core
{

	public abstract class MBActionProvider
	{
		public string Identifier {get; set;}
		public List<MBAction> Actions { get; set; }
		public Type[] ValidSubjectTypes { get; set; }
		public Type[] ValidParamTypes { get; set; }


		public abstract List<MBAction> validActionsForSubject(MBItem subject);

		public virtual List<MBItem> validParamsForAction(MBItem subject, MBAction action)
		{
			return null;
		}

		public virtual bool isValidParamItem(MBItem subject, MBAction action, MBItem param)
		{
			return true;
		}

		protected MBActionProvider()
		{

		}
	}
}
