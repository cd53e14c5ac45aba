// Stand-in for the ManagedWinapi library's global hotkey (no package registry serves that library).
// On Windows it does the real work: Enabled = true registers the key with user32's RegisterHotKey
// on a message-only window and HotkeyPressed is raised on WM_HOTKEY.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ManagedWinapi
{
	public class Hotkey : IDisposable
	{
		const int WM_HOTKEY = 0x0312;
		const uint MOD_ALT = 0x1, MOD_CONTROL = 0x2;
		static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);
		static int lastId;

		readonly int id = ++lastId;
		HotkeyWindow window;
		bool enabled;

		public bool Ctrl { get; set; }
		public bool Alt { get; set; }
		public Keys KeyCode { get; set; }
		public event EventHandler HotkeyPressed;

		[DllImport("user32.dll", SetLastError = true)]
		static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

		[DllImport("user32.dll")]
		static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (value == enabled)
					return;
				if (value)
				{
					if (window == null)
					{
						window = new HotkeyWindow(this);
						window.CreateHandle(new CreateParams { Parent = HWND_MESSAGE });
					}
					uint modifiers = (Ctrl ? MOD_CONTROL : 0) | (Alt ? MOD_ALT : 0);
					if (!RegisterHotKey(window.Handle, id, modifiers, (uint) KeyCode))
						throw new HotkeyAlreadyInUseException();
				}
				else
				{
					UnregisterHotKey(window.Handle, id);
				}
				enabled = value;
			}
		}

		public void Dispose()
		{
			Enabled = false;
			if (window != null)
				window.DestroyHandle();
			window = null;
		}

		class HotkeyWindow : NativeWindow
		{
			readonly Hotkey owner;

			public HotkeyWindow(Hotkey owner)
			{
				this.owner = owner;
			}

			protected override void WndProc(ref Message m)
			{
				if (m.Msg == WM_HOTKEY && m.WParam.ToInt32() == owner.id && owner.HotkeyPressed != null)
					owner.HotkeyPressed(owner, EventArgs.Empty);
				base.WndProc(ref m);
			}
		}
	}

	public class HotkeyAlreadyInUseException : Exception
	{
	}
}
