using System;
using System.Windows.Forms;

//Class to create a label whose border responds to mouse movements
namespace MELBEREN
{
	public class SlimLabel : System.Windows.Forms.Label
	{
		public SlimLabel()
		{
		}

		protected override void OnMouseEnter(System.EventArgs e)
		{
			BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			base.OnMouseEnter (e);
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			// Fixed3D once the mouse has left, whatever border the label started with. A new border
			// recreates the window under Mono, which raises a leave while the mouse is still on it.
			if (!ClientRectangle.Contains(PointToClient(Control.MousePosition)))
				BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			base.OnMouseLeave (e);
		}
	}
}
