using System;

namespace MightyBox.Core
{
	/// <summary>
	/// A named unit of background work. Progress runs from 0 to 1, or is -1 when indeterminate.
	/// </summary>
	public class MBTask
	{
		private string identifier;
		
		private string name;
		private string status; // this would be the line of info under the name in MBFloater
		
		private double progress; // progress = -1 indicates indeterminable, most often indicative of animation

		private Uri icon;
		
		private Action cancelAction;
		
		public string Identifier { get { return identifier; } set { identifier = value; } }
		public string Name { get { return name; } set { name = value; } }
		public string Status { get { return status; } set { status = value; } }
		public double Progress { get { return progress; } set { progress = value; } }
		public Uri Icon { get { return icon; } set { icon = value; } }
		public Action CancelAction { get { return cancelAction; } set { cancelAction = value; } }
		
		public MBTask()
		{
			
		}
		
		public void startTask()
		{
		}
		
		public void stopTask()
		{
		}
		
		/// <summary>
		/// Check canBeCancelled first; with no CancelAction this throws NullReferenceException.
		/// </summary>
		public void cancel()
		{
			cancelAction();
		}
		
		public bool canBeCancelled()
		{
			return cancelAction != null;
		}
			
	}
}
