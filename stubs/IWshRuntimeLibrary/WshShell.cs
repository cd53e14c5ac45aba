// Stand-in for the Windows Script Host COM library (IWshRuntimeLibrary), which no package registry
// serves. CreateShortcut reads a .lnk file in the Shell Link binary format (header, optional
// LinkTargetIDList, LinkInfo) and gives its target path: LocalBasePath followed by CommonPathSuffix.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
	public interface IWshShortcut
	{
		string TargetPath { get; }
	}

	public class WshShellClass
	{
		public object CreateShortcut(string path)
		{
			// A missing file throws here, while WshShell's CreateShortcut gives a new, empty
			// shortcut for that path.
			return new WshShortcut(File.ReadAllBytes(path));
		}

		class WshShortcut : IWshShortcut
		{
			const int HeaderSize = 0x4C;
			const uint HasLinkTargetIDList = 0x1, HasLinkInfo = 0x2, VolumeIDAndLocalBasePath = 0x1;

			public string TargetPath { get; private set; }

			public WshShortcut(byte[] data)
			{
				TargetPath = "";
				if (data.Length < HeaderSize || BitConverter.ToUInt32(data, 0) != HeaderSize)
					return;
				uint linkFlags = BitConverter.ToUInt32(data, 0x14);
				int offset = HeaderSize;
				if ((linkFlags & HasLinkTargetIDList) != 0)
					offset += 2 + BitConverter.ToUInt16(data, offset);
				if ((linkFlags & HasLinkInfo) == 0)
					return;

				uint headerSize = BitConverter.ToUInt32(data, offset + 4);
				uint infoFlags = BitConverter.ToUInt32(data, offset + 8);
				if ((infoFlags & VolumeIDAndLocalBasePath) == 0)
					return;
				if (headerSize >= 0x24)
					TargetPath = readString(data, offset + (int) BitConverter.ToUInt32(data, offset + 0x1C), Encoding.Unicode)
						+ readString(data, offset + (int) BitConverter.ToUInt32(data, offset + 0x20), Encoding.Unicode);
				else
					TargetPath = readString(data, offset + (int) BitConverter.ToUInt32(data, offset + 0x10), Encoding.Default)
						+ readString(data, offset + (int) BitConverter.ToUInt32(data, offset + 0x18), Encoding.Default);
			}

			static string readString(byte[] data, int start, Encoding encoding)
			{
				int width = encoding == Encoding.Unicode ? 2 : 1;
				int end = start;
				while (end + width <= data.Length && (data[end] != 0 || (width == 2 && data[end + 1] != 0)))
					end += width;
				return encoding.GetString(data, start, end - start);
			}
		}
	}
}
