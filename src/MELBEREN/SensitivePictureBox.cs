/*
 * Picture box with the same hover highlight: entering sets the background to the enter colour and
 * leaving sets the leave colour, by default orange and the active caption colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace MELBEREN
{
	public class SensitivePictureBox : System.Windows.Forms.PictureBox
	{
		public SensitivePictureBox()
		{
		}

		protected override void OnMouseEnter(System.EventArgs e)
		{
			this.BackColor = _mouseEnterBackColor;
			base.OnMouseEnter (e);
		}

		/// <summary>
		/// Unlike the label there is no active state, so leaving always restores the leave colour.
		/// </summary>
		protected override void OnMouseLeave(System.EventArgs e)
		{
			this.BackColor = _mouseLeaveBackColor;
			base.OnMouseLeave (e);
		}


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

		private System.Drawing.Color _mouseEnterBackColor=System.Drawing.Color.Orange;
		private System.Drawing.Color _mouseLeaveBackColor=System.Drawing.SystemColors.ActiveCaption;		
	}
}
