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
			// Always Fixed3D on leave, whatever border the label started with.
			BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			base.OnMouseLeave (e);
		}
	}
}
