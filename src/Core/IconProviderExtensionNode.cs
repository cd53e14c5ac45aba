/*
 * Creates an icon provider for an add-in. Without a file attribute the node's declared type is
 * instantiated; with one, a ManifestFileIconProvider is read from that add-in resource.
 */
using System.IO;
using MightyBox.Utilities;
using Mono.Addins;

namespace MightyBox.Core
{
	public class IconProviderExtensionNode : TypeExtensionNode
	{
		[NodeAttribute("file", false)]
		string file;
		
		public override object CreateInstance ()
		{
		    if (file == null) {
			   return base.CreateInstance ();
			}
			ManifestFileIconProvider manifestProperties;
			// The reader is disposed as soon as the constructor returns.
			using (StreamReader stream = new StreamReader(Addin.GetResource(file))) {
			    manifestProperties = new ManifestFileIconProvider(stream);
			}
			return manifestProperties;
		}
	}
}
