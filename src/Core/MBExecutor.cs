using System.Collections.Generic;
using System.Linq;

namespace MightyBox.Core
{
	/// <summary>
	/// Finds the actions that the registered action providers offer for a subject.
	/// </summary>
	public class MBExecutor
	{
		static MBExecutor instance;

		private MBExecutor()
		{
		}

		public static void init()
		{
			if (instance == null)
				instance = new MBExecutor();
		}

		public static MBExecutor Instance
		{
			get
			{
				init();
				return instance;
			}
		}

		/// <summary>
		/// The actions of every provider whose ValidSubjectTypes accept the subject, each with its
		/// Provider set, lowest Rank first; equal ranks keep the providers' order.
		/// </summary>
		public List<MBAction> rankedActionsForSubject(MBItem subject)
		{
			var actions = new List<MBAction>();
			foreach (var provider in MBReg.Instance.getActionProviders())
			{
				if (!provider.ValidSubjectTypes.Any(type => type.IsInstanceOfType(subject)))
					continue;
				var offered = provider.validActionsForSubject(subject);
				if (offered == null)
					continue;
				foreach (var action in offered)
				{
					action.Provider = provider;
					actions.Add(action);
				}
			}
			return actions.OrderBy(action => action.Rank).ToList();
		}
	}
}
