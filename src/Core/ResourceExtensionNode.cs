/*
 * Names an embedded resource that an add-in declares; both attributes are required. OpenStream
 * fetches a new stream from that assembly on each call.
 */
using Mono.Addins;
using System.IO;
using MightyBox.Utilities;

namespace MightyBox.Core
{
	public class ResourceExtensionNode : ExtensionNode
	{
		[NodeAttribute("path", true)] 
		string resourcePath;
		
		[NodeAttribute("assembly", true)] 
		string assemblyName;
		
		public Stream OpenStream () {
			return MBUtils.GetEmbeddedFile(assemblyName, resourcePath);
		}
		
		public string AssemblyName {
			get { return assemblyName; }
		}
	}
}
