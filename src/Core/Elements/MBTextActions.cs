/*
 * Supplies actions for text items and shell-command items. The constructor builds four MBAction
 * objects once, and validActionsForSubject chooses which ones are offered for a given subject.
 * Text gets two Google searches and a run action; a shell command gets an open action that
 * launches its program.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Web;
using System.Diagnostics;
using MightyBox.Utilities;
using log4net;
using Mono.Addins;

namespace MightyBox.Core.Elements
{
	public class MBTextActions : MBActionProvider
	{
		MBAction luckyGoogleAction;
		MBAction googleAction;
		MBAction runAction;
		MBAction commandExecuteAction;

		public MBTextActions() : base()
		{
			ValidSubjectTypes = new Type[] {
				typeof(TextItem),
				typeof(IShellCommand),
			};
			luckyGoogleAction = new MBAction() {
				Identifier = "TextLuckyGoogleAction",
				Title = "I'm feeling lucky!",
				Description = "Search Google for the given text",
				Action = doLuckyGoogleAction,
				Icon = IconManager.iconForTag("core/text/search"),
				Rank = 1,
			};
			googleAction = new MBAction() {
				Identifier = "TextGoogleAction",
				Title = "Search Google",
				Description = "Search Google for the given text",
				Action = doGoogleAction,
				Icon = IconManager.iconForTag("core/text/search"),
				Rank = 2,
			};
			runAction = new MBAction() {
				Identifier = "runAction",
				Title = "Run",
				Description = "Execute the selected command line",
				Action = doRunAction,
				Icon = IconManager.iconForTag("core/text/run"),
				Rank = 3,
			};
			commandExecuteAction = new MBAction() {
				Identifier = "commandExecuteAction",
				Title = "Open",
				Description = "Open the selected subject",
				Action = doCommandExecuteAction,
				Icon = IconManager.iconForTag("core/defaultActionIcon"),
				Rank = 1,
			};
			Actions = new List<MBAction>() {
				googleAction,
				luckyGoogleAction,
				commandExecuteAction,
				runAction,
			};
		}

		override public List<MBAction> validActionsForSubject(MBItem subject) {
			// TextItem is tested first, so an item that is also an IShellCommand gets the text
			// actions. Any other subject gets null rather than an empty list.
			if ((subject as TextItem) != null) {
				return new List<MBAction>() { googleAction,
						luckyGoogleAction, runAction  };
			} else if ((subject as IShellCommand) != null) {
				return new List<MBAction>() { commandExecuteAction };
			}
			return null;
		}

		private MBItem doLuckyGoogleAction(MBItem subject,MBItem param) {
			string searchText = (subject as ITextItem).Text;
			// The text is URL-encoded. The lucky search differs from the plain one only by the
			// extra btnI parameter.
			string url = "http://www.google.com/search?q=" + HttpUtility.UrlEncode(searchText)
				+ "&btnI=3564";
			Process.Start(url);
			return null;
		}
	
		private MBItem doGoogleAction(MBItem subject,MBItem param) {
			string searchText = (subject as ITextItem).Text;
			string url = "http://www.google.com/search?q=" + HttpUtility.UrlEncode(searchText);
			Process.Start(url);
			return null;
		}
	
		private MBItem doCommandExecuteAction(MBItem subject,MBItem param) {
			string command = (subject as IShellCommand).Command;
			// Environment variables are expanded before the command is split at its first space.
			// Example: "notepad %TEMP%\a.txt" runs notepad with the expanded path as its argument.
			// With no space, or a leading one, the whole command is taken as the program.
			command = MBPaths.resolveEnvVars(command);
			string exe = command;
			string arguments = "";
			int splitIndex = command.IndexOf(' ');
			if (splitIndex > 0) {
				exe = command.Substring(0, splitIndex);
				arguments = command.Substring(splitIndex+1);
			}
			exe = MBPaths.normalizePath(exe);
			try
			{
				Process.Start(exe, arguments);
			}
			catch(Exception e)
			{
				Dialogs.ShowError(e.Message);

			}
			return null;
		}
	
		private MBItem doRunAction(MBItem subject,MBItem param) {
			string text = (subject as ITextItem).Text;
			MBUtils.ExecuteCommandSync(text, true);
			return null;
		}
	}
}
