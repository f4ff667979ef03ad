// Stand-in for the global keyboard hook, compiled into the add-in. A global hook needs Windows;
// this one sees the keys typed in the process's own windows through a message filter, and raises
// KeyDown with the bare key, as the hook does (the handler reads Control.ModifierKeys itself).
using System.Windows.Forms;

namespace PowerPointer
{
	public class UserActivityHook : IMessageFilter
	{
		private const int WM_KEYDOWN = 0x100;

		public event KeyEventHandler KeyDown;

		public UserActivityHook()
		{
			Application.AddMessageFilter(this);
		}

		public bool PreFilterMessage(ref Message m)
		{
			if (m.Msg == WM_KEYDOWN && KeyDown != null)
			{
				KeyDown(this, new KeyEventArgs((Keys)m.WParam.ToInt32()));
			}
			return false;
		}
	}
}
