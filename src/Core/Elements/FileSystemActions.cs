/*
 * Offers file-system actions (open, open with an app, reveal in Explorer, rename, create file or
 * directory, copy, copy to, delete, move) on file and text items. The constructor builds every
 * action once and groups them into per-kind lists. validActionsForSubject chooses a list for text,
 * .exe, directory or plain-file subjects. validParamsForAction supplies default parameters, and
 * isValidParamItem filters the parameters the user picks. Each handler reads paths from subject
 * and param, does its work through System.IO or Process, beeps and returns null on an exception,
 * and otherwise returns an item for the resulting path or null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Windows;
using MightyBox.Core;
using MightyBox.Core.Plugins.FileSystem;
using Clipboard = System.Windows.Clipboard;
using DataFormats = System.Windows.DataFormats;

namespace MightyBox.Core.Elements
{
	internal class FileSystemActions : MBActionProvider
	{
		private MBAction openAction;
		private MBAction openFileAction;
		private MBAction revealAction;
		private MBAction renameAction;
		private MBAction copyToClipboardAction;
		private MBAction copyToAction;
		private MBAction deleteAction;
		private MBAction moveToAction;
						
		private MBAction openWithAction;
		
		private MBAction newFileAction;
		private MBAction newDirAction;
		private MBAction createFileAction;		
		
		
		
		
		/// <summary>
		/// Actions offered for .exe subjects: openFileAction first, then a copy of all of
		/// fileActions.
		/// </summary>
		private List<MBAction> appActions;
		
		private List<MBAction> textActions;
		
		/// <summary>
		/// Base set for any file or directory. It is appended to appActions and dirActions in the
		/// constructor, so it must be filled before those AddRange calls run.
		/// </summary>
		private List<MBAction> fileActions;

		/// <summary>
		/// Actions for existing directories: the two creation actions, followed by every file
		/// action.
		/// </summary>
		private List<MBAction> dirActions;
		
		
		public FileSystemActions()
		{
			// One shared array serves as both the subject types and the parameter types, so either
			// role accepts a FileItem or a TextItem.
			Type[] validParams = {typeof(FileItem), typeof(TextItem)};
			ValidParamTypes = validParams;
			ValidSubjectTypes = validParams;
			
			//describes the action of opening a file (e.g, open text for .txt files)
			openAction = new MBAction() 
			{
				Identifier = "FSOpenAction",  
				Title = "Open", 
				Description = "Open the selected file", 
				Action = doOpenAction,
				Icon = IconManager.iconForTag("fs/open"),
				Rank = 1
			};
			
			openWithAction = new MBAction()
			{
				Identifier = "FSOpenWithAction",
				Title = "Open With...",
				Description = "Open the subject file with selected app",
				Action = doOpenWithAction,
				IsParamRequired = true,
				Icon = IconManager.iconForTag("fs/openwith"),
				Rank = 4
			};
			
			//describes the action  of using some app to open the file
			// (e.g., use gedit to open .txt files)
			openFileAction = new MBAction() 
			{
				Identifier = "FSOpenFileAction",  
				Title = "Open File...", 
				Description = "Use subject app to open the selected file", 
				Action = doOpenWithAction,
				ReveseArgs = true,
				IsParamRequired = true,
				Icon = IconManager.iconForTag("fs/openfile"),
				Rank = 10
			};
			
			//describes the action of reveling the file in the os' default file manager
			revealAction = new MBAction() 
			{
				Identifier = "FSRevealAction",  
				Title = "Reveal", 
				Description = "Select the file on Windows Explorer", 
				Action = doRevealAction,
				Icon = IconManager.iconForTag("fs/reveal"),
				Rank = 2
			};
						
			renameAction = new MBAction() 
			{
				Identifier = "FSRenameAction",  
				Title = "Rename...", 
				Description = "Rename the selected file", 
				Action = doRenameAction,
				IsParamRequired = true,
				Icon = IconManager.iconForTag("fs/rename"),
				Rank = 5
			};
			
			createFileAction = new MBAction()
			{
				Identifier = "FSCreateFileAction",
				Title = "Create File...",
				Description = "Create file in the selected directory",
				Action = doCreateFileAction,
				IsParamRequired = true,
				DisplaysResult = true,
				Icon = IconManager.iconForTag("fs/createfile"),
				Rank = 6
			};
			
			// Shares doCreateFileAction with createFileAction. That handler reads the name from
			// subject and the directory from param, and this action, offered on directory
			// subjects, sets ReveseArgs.
			newFileAction = new MBAction() 
			{
				Identifier = "FSNewFileAction",  
				Title = "New File...", 
				Description = "Create a file in the selected directory", 
				Action = doCreateFileAction,
				IsParamRequired = true,
				DisplaysResult = true,
				ReveseArgs = true,
				Icon = IconManager.iconForTag("fs/newfile"),
				Rank = 7
			};
			
			// Offered on directory subjects with ReveseArgs set. doCreateDirAction reads the name
			// from subject and the parent directory from param.
			newDirAction = new MBAction() 
			{
				Identifier = "FSNewFolderAction",  
				Title = "New Directory...", 
				Description = "Create a directory in the selected directory", 
				Action = doCreateDirAction,
				IsParamRequired = true,
				DisplaysResult = true,
				ReveseArgs = true,
				Icon = IconManager.iconForTag("fs/newFolder"),
				Rank = 7
			};			
			
			copyToClipboardAction = new MBAction() 
			{
				Identifier = "FSCopyToCBAction",  
				Title = "Copy", 
				Description = "Copies the selected file to the clipboard", 
				Action = doCopyAction,
				Icon = IconManager.iconForTag("fs/copy"),
				Rank = 8
			};
			
			copyToAction = new MBAction() 
			{
				Identifier = "FSCopyToAction",  
				Title = "Copy To...", 
				Description = "Copies the selected file to the specified dir", 
				Action = doCopyToAction,
				IsParamRequired = true,
				Icon = IconManager.iconForTag("fs/copyto"),
				Rank = 9
			};
			
			deleteAction = new MBAction() 
			{
				Identifier = "FSDeleteAction",  
				Title = "Delete", 
				Description = "Deletes the selected file", 
				Action = doDeleteAction,
				Icon = IconManager.iconForTag("fs/delete"),
				Rank = 10
			};		

			moveToAction = new MBAction() 
			{
				Identifier = "FSMoveToAction",  
				Title = "Move To ...", 
				Description = "Relocate the selected file", 
				Action = doMoveToAction,
				Icon = IconManager.iconForTag("fs/cut"),
				IsParamRequired = true,
				Rank = 8
			};				

			Actions = new List<MBAction>()
			{
				openAction,
				openWithAction,
				openFileAction,
				revealAction,
				renameAction,
				newFileAction,
				newDirAction,
				createFileAction,
				copyToClipboardAction,
				copyToAction,
				deleteAction,
				moveToAction
			};
			
			// Order matters only for display. These same objects also sit in Actions, so a change
			// made through either list shows in both.
			fileActions = new List<MBAction>()
			{
				openAction,
				openWithAction,
				revealAction,
				renameAction,
				copyToClipboardAction,
				copyToAction,
				deleteAction,	
				moveToAction
			};
			
			appActions = new List<MBAction>()
			{
				openFileAction
			};
			
			textActions = new List<MBAction>() 
			{
				createFileAction
			};
			
			appActions.AddRange(fileActions);
			
			dirActions = new List<MBAction>() 
			{
				newFileAction,		
				newDirAction
			};
			
			dirActions.AddRange(fileActions);
		}
		

		/// <summary>
		/// Text subjects are checked first, so that they get the text actions.
		/// </summary>
		public override List<MBAction> validActionsForSubject(MBItem subject)
		{
			if (subject is TextItem) 
			{
				return textActions;
			}
			// The .exe check runs before the directory check, so a directory whose path ends in
			// .exe gets appActions. Each branch returns the shared field itself, not a copy.
			if (isApp (subject))
			{
				return appActions;
			} 
			else if (isDir (subject))
			{
				return dirActions;
			}
	
			return fileActions;
		}
		
		private bool isDir(MBItem subject)
		{
			return subject is IFileItem && Directory.Exists(((IFileItem) subject).Path);
		}
		
		public override List<MBItem> validParamsForAction(MBItem subject, MBAction action)
		{
			if (action == newFileAction || action == newDirAction)
			{
				// "New Name" is only a placeholder; isValidParamItem accepts any text for
				// newFileAction.
				return new List<MBItem>() {new TextItem("New Name")};
			}
			else if (action == renameAction)
			{
				// Suggests the current name, taken from the subject's Description. For example,
				// "C:\docs\a.txt" gives "a.txt".
				return new List<MBItem>() {new TextItem(Path.GetFileName(subject.Description))};
			}
			else if (action == copyToAction)
			{
				// Defaults the Copy To target to the desktop folder. isValidParamItem still
				// requires an existing directory there.
				return new List<MBItem>() {FileItem.ItemForPath(MBPaths.Desktop)};
			}
			return null;
		}
		
		public override bool isValidParamItem(MBItem subject, MBAction action, MBItem param)
		{
			if (action == openWithAction)
			{
				return isApp(param);
			}
			else if (action == newFileAction || action == renameAction)
			{
				return param is ITextItem;
			}
			else if (action == copyToAction)
			{
				return isDir(param);
			}
			
			// Any other action, newDirAction and moveToAction included, accepts every parameter
			// here.
			return true;
		}
		
		private bool isApp(MBItem fileItem)
		{
			// The extension test is case-insensitive: "C:\Tools\App.EXE" lowercases to
			// "...app.exe" and passes. The file is not checked for existence.
			return fileItem is IFileItem && ((IFileItem) fileItem).Path.ToLower().EndsWith(".exe");
		}

		
		private MBItem doOpenAction(MBItem subject, MBItem param)
		{
			return doOpenWithAction(subject, null);
		}
		
		private MBItem doOpenWithAction(MBItem subject, MBItem param)
		{
			// A text subject is treated as a path or command to launch. Any subject that is
			// neither IFileItem nor ITextItem makes this line throw.
			string subjectPath = (subject is IFileItem) ? (subject as IFileItem).Path : (subject as ITextItem).Text;
			{
				Process proc = new Process();
				// With no app, shell execution opens the path with its associated program. With an
				// app, the app runs with the quoted path as its argument: subject "C:\a b.txt" and
				// param "C:\ed.exe" run ed.exe with "\"C:\a b.txt\"", so spaces survive.
				if (param == null)
				{
					proc.StartInfo = new ProcessStartInfo(subjectPath);
				}
				else
				{
					proc.StartInfo = new ProcessStartInfo((param as FileItem).Path, "\"" + subjectPath + "\"");
				}
				proc.StartInfo.UseShellExecute = true;
				proc.Start();
			}
			return null;
		}
		
		private MBItem doRevealAction(MBItem subject, MBItem param)
		{
			string path = (subject as FileItem).Path;
			// The "/select," switch opens Explorer on the parent folder with this item
			// highlighted.
			Process.Start("explorer.exe", "/select," + path);
			return null;
		}
		
		private MBItem doRenameAction(MBItem subject, MBItem param)
		{
			string path = (subject as FileItem).Path;
			string name = (param as TextItem).Text;
			// The new name stays in the same folder: "C:\docs\a.txt" renamed to "b.txt" gives
			// "C:\docs\b.txt".
			string newPath = Path.Combine(Path.GetDirectoryName(path), name);
			
			try
			{
				// A path that is not an existing file is treated as a directory. If neither
				// exists, Directory.Move throws and the catch below beeps.
				if (File.Exists(path))
				{
					File.Move(path, newPath);
				}
				else
				{
					Directory.Move(path, newPath);
				}
			}
			catch (Exception e)
			{
				Console.Beep();
				return null;
			}
			
			return FileItem.ItemForPath(newPath);
		}
		
		private MBItem doCreateFileAction(MBItem subject, MBItem param)
		{
			string basePath = ((IFileItem) param).Path;
			string name = ((ITextItem) subject).Text;
			string path = Path.Combine(basePath, name);
			try
			{
				// File.Create returns an open stream, and Close releases the handle at once.
				// Creation overwrites any existing file of that name with an empty one.
				File.Create(path).Close();
			}
			catch (Exception e)
			{
				Console.Beep();
				return null;
			}

			return FileItem.ItemForPath(path);
		}
		
		private MBItem doCreateDirAction(MBItem subject, MBItem param)
		{
			string basePath = ((IFileItem) param).Path;
			string name = ((ITextItem) subject).Text;
			string path = Path.Combine(basePath, name);
			try
			{
				// CreateDirectory also creates missing parent folders and does not fail if the
				// directory already exists.
				Directory.CreateDirectory(path);
			}
			catch (Exception e)
			{
				Console.Beep();
				return null;
			}

			return FileItem.ItemForPath(path);
		}
		
		private MBItem doCopyAction(MBItem subject, MBItem param)
		{
			string path = ((IFileItem) subject).Path;
			StringCollection pathList = new StringCollection();
			pathList.Add(path);
			// Places a one-entry file drop list on the clipboard, so a paste in Explorer copies
			// the file itself rather than its path text.
			Clipboard.SetFileDropList(pathList);
			return null;
		}
		
		private MBItem doCopyToAction(MBItem subject, MBItem param)
		{
			string path = ((IFileItem) subject).Path;
			// The file keeps its name in the target: "C:\a\x.txt" copied to "D:\out" becomes
			// "D:\out\x.txt".
			string destPath = System.IO.Path.Combine(((IFileItem) param).Path, System.IO.Path.GetFileName(path));
			try
			{
				if (File.Exists(path))
				{
					// The true argument overwrites an existing file at the destination.
					// Directories take the else branch and are not copied.
					File.Copy(path, destPath, true);
				}
				else
				{
					Console.Beep();
				}
			}
			catch (Exception e)
			{
				Console.Beep();
				return null;
			}
			
			// Returns the destination item even when the copy was skipped.
			return FileItem.ItemForPath(destPath);
		}
		
		private MBItem doDeleteAction(MBItem subject, MBItem param)
		{
			string path = ((IFileItem) subject).Path;

			try
			{
				if (File.Exists(path))
				{
					File.Delete(path);
				}
				else
				{
					// The recursive flag deletes the directory together with everything inside it.
					Directory.Delete(path, true);
				}
			}
			catch (Exception e)
			{
				Console.Beep();
				return null;
			}
			
			// On success the handler returns the parent folder of the deleted item.
			return FileItem.ItemForPath(Directory.GetParent(path));
		}
		
		private MBItem doMoveToAction(MBItem subject, MBItem param)
		{
			string path = (subject as FileItem).Path;
			string destDir = (param as FileItem).Path;
			// The item keeps its name and moves under destDir, for files and directories alike.
			string newPath = Path.Combine(destDir, Path.GetFileName(path));
			
			try
			{
				if (File.Exists(path))
				{
					File.Move(path, newPath);
				}
				else
				{
					Directory.Move(path, newPath);
				}
			}
			catch (Exception e)
			{
				Console.Beep();
				return null;
			}
			
			return FileItem.ItemForPath(newPath);
		}
	}
}
