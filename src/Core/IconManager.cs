/*
 * Builds lookup tables from icon definitions that add-ins contribute at the extension path
 * /MB/Core/IconProvider, then answers icon queries from them. init must run first: it creates both
 * tables and registers the handler, which parses each provider's resource as a property list and
 * passes its "icons" array to addIconDefenitions. Definitions of type "file" are filed under each
 * of their lower-case extensions in lists ordered highest rank first, while "tag" definitions keep
 * one winner per lower-case tag. iconForPath walks the extension's list, then the "*" list, and
 * takes the first definition whose path pattern matches, falling back to the "core/iconNotFound"
 * tag icon.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Text.RegularExpressions;

using Mono.Addins;

using MightyBox.Utilities;
using MightyBox.Configuration;


namespace MightyBox.Core
{
	static class IconManager
	{
		/// <summary>
		/// Keyed by lower-case extension; iconForPath also looks up "directory" for folders and "*"
		/// as a wildcard, and each list holds the highest rank at index 0.
		/// </summary>
		static private IDictionary<string, SortList<IconDef>> extensionsToIconDefs;
		/// <summary>
		/// One definition per lower-cased tag path.
		/// </summary>
		static private IDictionary<string, IconDef> tagsToIconDef;

		public static void init()
		{
			extensionsToIconDefs = new Dictionary<string, SortList<IconDef>>();
			tagsToIconDef = new Dictionary<string, IconDef>();
			AddinManager.AddExtensionNodeHandler("/MB/Core/IconProvider", onIconProviderNodeEvent);

		}

		private static void onIconProviderNodeEvent(object sender, ExtensionNodeEventArgs e)
		{
			var node = e.ExtensionNode as ResourceExtensionNode;
			using (StreamReader sReader = new StreamReader(node.OpenStream()))
			{
				IDictionary<string, object>  iconDefs = PListSerializer.deserialize<IDictionary<string, object>>(sReader);
				// The "icons" entry must deserialize as an array of dictionaries, or the cast
				// throws; the node's assembly name goes to MBUtils.getResource with each icon
				// name.
				addIconDefenitions(node.AssemblyName, (IDictionary<string, object>[]) iconDefs["icons"]);	
			}
		}

		private static void addIconDefenitions(string assemblyName, IDictionary<string, object>[] iconDefs)
		{

			foreach (var dict in iconDefs)
			{
				IconDef iconDef = new IconDef(dict, assemblyName);
				
				if(iconDef.Type == "file")
				{
					foreach (string ext in iconDef.Extensions)
					{
						SortList<IconDef> iconDefList;
						if (!extensionsToIconDefs.TryGetValue(ext, out iconDefList))
						{
							iconDefList = new SortList<IconDef>();
							extensionsToIconDefs[ext] = iconDefList;
						}
						iconDefList.Add(iconDef);
					}
				}
				else if (iconDef.Type == "tag"){
					IconDef oldDef;
					// Only a lower rank is skipped, so an equal rank replaces the old entry and
					// the last one loaded wins; e.g. old rank 2, new rank 1 is ignored.
					if (tagsToIconDef.TryGetValue(iconDef.Path, out oldDef) && iconDef.Rank < oldDef.Rank)
						continue;
					
					tagsToIconDef[iconDef.Path] = iconDef;
				}
				
			}
		}


		public static Uri iconForPath(string path) 
		{
			bool isDir = Directory.Exists(path);
			// A null extension is skipped by the loop below, so only the "*" list is searched
			// then.
			string ext = isDir ? "directory" : MBPaths.GetExtension(path);

			// Checks the extension first, then the wildcard.
			foreach (string e in new List<string> { ext, "*" })
			{
				if (e == null)
					continue;
				SortList<IconDef> iconDefList;
				if (extensionsToIconDefs.TryGetValue(e.ToLower(), out iconDefList))
				{
					foreach (IconDef iconDef in iconDefList)
					{
						// A definition without a path matches anything in its list; otherwise its
						// anchored pattern must match the whole path, ignoring case.
						if (iconDef.Path == null
							|| Regex.IsMatch(path, iconDef.Path, RegexOptions.IgnoreCase))
						{
							return iconDef.IconUri;
						}
					}
				}
			}

			return iconForTag(null);
		}

		public static Uri iconForUrl(string url)
		{
			return null;
		}

		public static Uri iconForTag(string tag)
		{
			IconDef iDef;
			if (tag == null || ! tagsToIconDef.TryGetValue(tag.ToLower(), out iDef)){
				// An unknown or null tag gets the "core/iconNotFound" icon; null is returned only
				// when that tag is missing too.
				if (!tagsToIconDef.TryGetValue("core/iconNotFound".ToLower(), out iDef)) return null;
			}
			return iDef.IconUri;
		}
        
		#region IconDef class
		class IconDef : IComparable<IconDef>
		{
			public IconDef(IDictionary<string, object> iconDef, string assemblyName){
				
				object o;
				// Defaults when keys are missing: type "file", rank 1 (also when the rank text
				// does not parse as a double), no path, no icon, and for files the "*" extension.
				Type = iconDef.TryGetValue("type", out o) ? (string) o : "file";
				double parsedRank;
				if (iconDef.TryGetValue("rank", out o) && double.TryParse(o.ToString(), out parsedRank))
					Rank = parsedRank;
				else
					Rank = 1;
				if (iconDef.TryGetValue("icon", out o))
					IconUri = MBUtils.getResource(assemblyName, (string) o);
				Path = iconDef.TryGetValue("path", out o) ? (string) o : null;
				if (Type == "file")
				{

					if (iconDef.TryGetValue("extension", out o))
					{
						string ext  = (string) o;
						ext = ext.ToLower().Trim(new []{' '});
						// e.g. " JPG, Jpeg " becomes ["jpg", "jpeg"].
						Extensions = Array.ConvertAll(ext.Split(new []{','}), e => e.Trim(new []{' '}));
					}
					else
						Extensions = new [] { "*" };
					if (Path != null)
					{
						Path = MBPaths.resolveEnvVars(Path);
						// Backslashes are doubled so path separators match literally, and the
						// anchors force a whole-path match: C:\Temp\.* becomes ^C:\\Temp\\.*$.
						// Other regex characters keep their meaning.
						Path = "^" + Path.Replace("\\", "\\\\") + "$";
					}
				}
				if (Type == "tag") {
					Path = Path.ToLower();
				}
			}

			public string Type { get; set; }

			public string[] Extensions { get; set; }

			public string Path { get; set; }

			public double Rank { get; set; }

			public Uri IconUri { get; set; }

            public int CompareTo(IconDef other)
            {
                // Positive when other has the higher rank, so rank 3 sorts before rank 1 and a
                // SortList puts the best-ranked definition first.
                return Math.Sign(other.Rank - Rank);
            }

        }


		#endregion
	}
}
