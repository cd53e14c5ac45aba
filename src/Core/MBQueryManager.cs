using System;
using System.Windows;
using System.Windows.Input;

namespace MightyBox.Core
{
	/// <summary>
	/// Lazily created singleton that builds the search query from text typed through
	/// MBInputManager.
	/// </summary>
	public class MBQueryManager
	{
		public delegate void queryChangedEventHander(String queryStr);
		
		public event queryChangedEventHander QueryChanged;
		
		private const float QUERY_WAIT = 1.1f; //s
		
		private static MBQueryManager instance;
		
		private String currentQuery;
		
		private long lastKeystrokeTime;
		
		
		private MBQueryManager()
		{
			MBInputManager.getInstance().TextComposition += onTextComposition;
		}
		
		public String getCurrentQuery()
		{
			return currentQuery;
		}
		
		public void resetQuery()
		{
			currentQuery = "";
			// Raises QueryChanged directly, so calling this before any handler is attached throws.
			QueryChanged(currentQuery);
		}
		
		public static void init()
		{
			if (instance == null)
			{
				instance = new MBQueryManager();
			}
		}
		
		public static MBQueryManager getInstance()
		{
			init();
			return instance;
		}
		
		
		private void onTextComposition(object sender, TextCompositionEventArgs e)
		{
			if(e.Text.Length == 0)
			{
				return;
			}
			
			char t = e.Text[0];
			
			if (MBSelectionManager.Instance.IsTextMode())
			{
				return;
			}
			// Only letters, digits, space, colon and backspace (char 8) reach the query; anything
			// else leaves both the query and the timer untouched.
			if (!char.IsLetterOrDigit(t) && t != ' ' && t != (char) 8 && t != ':')
			{
				return;
			}

			
			// A gap longer than QUERY_WAIT (1.1 s, compared as 1100 ms) since the last accepted
			// key starts a fresh query; forceNewQuery sets the last time to 0 so the next key
			// always does. The tick count turns negative after about 25 days of uptime, so its
			// sign bit is masked off.
			if ((Environment.TickCount & int.MaxValue) - lastKeystrokeTime > QUERY_WAIT * 1000)
			{
				currentQuery = "";
			}
			
			lastKeystrokeTime = Environment.TickCount & int.MaxValue;
	
			if (t == (char) 8)	//backspace
			{
				// Backspace clears the whole query rather than one character, and raises no event
				// when it is already empty.
				if (currentQuery.Length > 0)
				{
					currentQuery = "";
				}
				else
				{
					return;
				}
			}
			else
			{
				currentQuery += t;
			}
			QueryChanged(currentQuery);
		}

		public void forceNewQuery()
		{
			lastKeystrokeTime = 0;
		}
	}
}
