/*
 * Button that paints its background one colour while the mouse is over it and another after it
 * leaves. Until the first leave, the button keeps whatever BackColor it was given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MELBEREN
{
	//Class to create a "sensitive" button that responds to mouse movements
	public class SensitiveButton : Button
	{
		public SensitiveButton()
		{
		}

		protected override void OnMouseEnter(System.EventArgs e)
		{
			this.BackColor = _mouseEnterBackColor;
			// The colour is set before the base call, which raises MouseEnter, so handlers of that
			// event already see the highlight.
			base.OnMouseEnter (e);
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			this.BackColor = _mouseLeaveBackColor;
			base.OnMouseLeave (e);
		}
		//Properties

		public Color MouseEnterBackColor
		{
			get
			{
				return _mouseEnterBackColor;
			}
			set
			{
				_mouseEnterBackColor = value;
			}
		}

		public Color MouseLeaveBackColor
		{
			get
			{
				return _mouseLeaveBackColor;
			}
			set
			{
				_mouseLeaveBackColor = value;
			}
		}
		private Color _mouseEnterBackColor=Color.Orange;
		private Color _mouseLeaveBackColor=SystemColors.ActiveCaption;
	}
}
