using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace NordaTro.CustomControls
{
	public class ScrollControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.RichTextBox txt;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.TextBox txtBox;
		private int scrollStep = 1;
		private int timerInterval;
		private int timerDelay;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The default constructor builds a 150 by 150 area with empty RTF, a 50 ms base tick and a
		/// 100 ms extra delay.
		/// </summary>
		public ScrollControl()
		{
			// This call is required by the Windows.Forms UserControl Designer.
			InitializeComponent();
			
			Init(2,7,150,150,150,"",50,100);
		}

		public ScrollControl(int xOffset, int yOffset, int inWidth, int inHeight, int txtHeight, string rtf, int interval, int delay)
		{
			InitializeComponent();
			
			Init(xOffset,yOffset,inWidth,inHeight,txtHeight,rtf,interval,delay);

		}

		/// <summary>
		/// Creates the rich text child and the timer. The timer is enabled here, so scrolling
		/// starts as soon as the control is constructed.
		/// </summary>
		private void Init(int xOffset, int yOffset, int inWidth, int inHeight, int txtHeight, string rtf, int interval, int delay)
		{
			timerInterval = interval;
			timerDelay = delay;


			txt = new RichTextBox();

			this.SuspendLayout();

			// this
			this.Location = new System.Drawing.Point(xOffset, yOffset);
			this.Size = new System.Drawing.Size(inWidth,inHeight);

			//
			// txt
			//
			txt.Name = "txt";
			txt.AutoSize = true;
			txt.TabIndex = 2;
			txt.BorderStyle = BorderStyle.None; 
			txt.Multiline = true;  
			txt.ScrollBars = RichTextBoxScrollBars.None;

			// Set Scroll location
			int x = 0; 
			// Starting at the control's own height puts the text just below the visible area, so
			// it scrolls in from the bottom.
			int y =  this.Height; 
			txt.Location = new System.Drawing.Point(x,y);
			txt.Width = this.Width;
			txt.Height = txtHeight;

			// Add text
			txt.Rtf = rtf;
			txt.ReadOnly = true;

			// Add Timer
			timer = new System.Windows.Forms.Timer();
			timer.Interval = interval;
			timer.Enabled = true;
			timer.Tick += new System.EventHandler(this.Animate);

			//Hidden textbox to catch focus event
			txtBox = new System.Windows.Forms.TextBox();
			// This zero-sized box is the focus target that txt_GotFocus moves focus to.
			txtBox.Location = new System.Drawing.Point(0,0);
			txtBox.Size = new System.Drawing.Size(0,0);


			ControlCollection cc = this.Controls;
			cc.Add(this.txt);

			this.Name = "ScrollControl";
			this.ResumeLayout(false);

			// Pressing the mouse on the text pauses scrolling and releasing it resumes, because
			// the handlers switch scrollStep between 0 and 1.
			txt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txt_MouseDown);
			txt.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txt_MouseUp);

			// These paint styles turn on double buffering, which cuts flicker while the text moves
			// on every tick.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);




		}

		/// <summary>
		/// Each tick moves the text up by scrollStep pixels and then changes the interval the timer
		/// waits before the next tick.
		/// </summary>
		private void Animate(object sender, System.EventArgs e)
		{
			int x = txt.Location.X; 
			int y = txt.Location.Y - scrollStep; 

			// The text is fully above the top when y equals minus its height. With both heights at
			// 150, it starts at 150, reaches -150 after 300 moving ticks, then jumps back to 150.
			// An exact match is reached because y changes by 0 or 1 per tick.
			if(txt.Height == ( -1 * y))
			{
				y =  this.Height;
			}

			txt.Location = new System.Drawing.Point(x, y);	

			// The tick length alternates. With the defaults the gaps run 50, 150, 50, 150 ms.
			if(timer.Interval == timerInterval)
			{
				timer.Interval = timerInterval + timerDelay;
			}
			else
			{
				timer.Interval = timerInterval;
			}
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The timer is not held in components, so it is stopped and disposed here to keep
				// Animate from running after disposal.
				if(timer != null)
				{
					timer.Stop();
					timer.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// ScrollControl
			// 
			this.Name = "ScrollControl";
			this.Load += new System.EventHandler(this.ScrollControl_Load);

		}
		#endregion
		private void txt_GotFocus(object sender, EventArgs e)
		{
			txtBox.Focus();
		}

		private void txt_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			scrollStep = 0;
		}

		private void txt_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			scrollStep = 1;
		}

		/// <summary>
		/// This runs on Load, so the control must have a parent by then because the parent's colour
		/// is read.
		/// </summary>
		private void ScrollControl_Load(object sender, System.EventArgs e)
		{
			// Set colours from parent
			txt.BackColor = txt.Parent.BackColor;
			this.BackColor = this.Parent.BackColor;
		}
	}
}
