/*
 * A spin box built from a text box and two buttons that keeps a decimal Value clamped to
 * Minimum..Maximum and shows it with DecimalPlaces digits. Value changes by button clicks, the
 * mouse wheel, a static repeat timer while a button is held, or by parsing the text on focus loss
 * or Enter. onValueChanged fires from the Value setter only while focus is inside the control;
 * txt_LostFocus notifies for edits the setter did not report. All instances share one timer: each
 * subscribes Timer_Tick and unsubscribes in Dispose.
 */
using LanlaNor;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace LanlaNor.AnimationDesign
{
	public class MyNumericUpDown : UserControl
	{
		/// <summary>
		/// Created by the first instance and then reused; every instance adds its handler, so a
		/// tick reaches all live instances, and Start or Stop from one affects all.
		/// </summary>
		private static Timer timer;
		public MyNumericUpDown.OnValueChanged onValueChanged;
		public MyNumericUpDown.Reset reset;
		private decimal valueInternal;
		public decimal Maximum;
		public decimal Minimum;
		public decimal Increment;
		/// <summary>The form's own NumericUpDown that this control stands in for.</summary>
		public NumericUpDown nud;
		/// <summary>The inner control (text box or a button) that has the focus, or null.</summary>
		public Control focusedCtrl
		{
			get
			{
				foreach (Control c in this.Controls)
				{
					if (c.Focused) return c;
				}
				return null;
			}
		}
		private decimal valueOnGotFocus;
		private bool lmbPressed_btnUp;
		/// <summary>
		/// Value of DXUtil.Timer at the last left press; Timer_Tick compares elapsed time against 2
		/// in that call's units.
		/// </summary>
		private float lmbPressedTime;
		private bool lmbPressed_btnDown;
		private IContainer components;
		private Button btnUp;
		private Button btnDown;
		private TextBox txt;
		public decimal Value
		{
			get
			{
				return this.valueInternal;
			}
			set
			{
				// Clamp, with Minimum applied last, so it wins if Minimum > Maximum: Min 5, Max 3,
				// value 4 gives Min(3,4)=3, then Max(5,3)=5.
				value = Math.Max(this.Minimum, Math.Min(this.Maximum, value));
				if (value != this.valueInternal)
				{
					this.valueInternal = value;
					// Sets made while focus is elsewhere update silently.
					if (this.onValueChanged != null && this.ContainsFocus)
					{
						this.onValueChanged();
					}
				}
				// Rewritten even when unchanged, so bad text is restored; DecimalPlaces 2 and 1.5
				// give "1.50".
				this.txt.Text = this.valueInternal.ToString("F" + this.DecimalPlaces.ToString());
			}
		}
		public int DecimalPlaces = 4;
		public MyNumericUpDown(decimal valueIn, decimal maximum, decimal minimum, decimal increment, int decimalPlaces)
		{
			// Must run first, since the Value setter writes txt.Text; DecimalPlaces is set before
			// Value so the first text uses it.
			this.InitializeComponent();
			this.Maximum = maximum;
			this.Minimum = minimum;
			this.Increment = increment;
			this.DecimalPlaces = decimalPlaces;
			this.Value = valueIn;
			this.txt.KeyPress += new KeyPressEventHandler(this.txt_KeyPress);
			this.txt.GotFocus += new EventHandler(this.txt_GotFocus);
			this.txt.LostFocus += new EventHandler(this.txt_LostFocus);
			// Leaving either button also commits the typed text.
			this.btnUp.LostFocus += new EventHandler(this.txt_LostFocus);
			this.btnDown.LostFocus += new EventHandler(this.txt_LostFocus);
			this.txt.KeyDown += new KeyEventHandler(this.txt_KeyDown);
			this.txt.MouseWheel += new MouseEventHandler(this.txt_MouseWheel);
			this.btnDown.KeyDown += new KeyEventHandler(this.txt_KeyDown);
			this.btnUp.KeyDown += new KeyEventHandler(this.txt_KeyDown);
			// Enter on the text box, a button or the control itself commits the text.
			base.KeyDown += new KeyEventHandler(this.txt_KeyDown);
			this.btnUp.MouseDown += new MouseEventHandler(this.btnUp_MouseDown);
			this.btnUp.MouseUp += new MouseEventHandler(this.btnUp_MouseUp);
			this.btnDown.MouseDown += new MouseEventHandler(this.btnDown_MouseDown);
			this.btnDown.MouseUp += new MouseEventHandler(this.btnDown_MouseUp);
			if (MyNumericUpDown.timer == null)
			{
				MyNumericUpDown.timer = new Timer();
				MyNumericUpDown.timer.Interval = 500;
				MyNumericUpDown.timer.Enabled = true;
			}
			MyNumericUpDown.timer.Tick += new EventHandler(this.Timer_Tick);
		}
		
		private void txt_MouseWheel(object sender, MouseEventArgs e)
		{
			if (e.Delta > 0)
			{
				this.Value = this.valueInternal + this.Increment;
				return;
			}
			this.Value = this.valueInternal - this.Increment;
		}
		private void btnUp_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				this.lmbPressed_btnUp = true;
				this.lmbPressed_btnDown = false;
				// One step is applied at once; auto-repeat waits until Timer_Tick sees more than 2
				// elapsed since this time.
				this.lmbPressedTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
				MyNumericUpDown.timer.Start();
				this.Value = this.valueInternal + this.Increment;
			}
		}
		private void btnUp_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				this.lmbPressed_btnUp = false;
				MyNumericUpDown.timer.Stop();
				return;
			}
			if (e.Button == MouseButtons.Right)
			{
				this.ResetValue();
			}
		}
		
		/// <summary>
		/// Every instance gets every tick; only the one containing focus acts, adding or
		/// subtracting one Increment per tick.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e)
		{
			if (LanlaNor.AnimationDesign.MyNumericUpDown.timer != null && this.ContainsFocus)
			{
				if (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - this.lmbPressedTime > 2f)
				{
					if (this.lmbPressed_btnDown)
					{
						this.Value = this.valueInternal - this.Increment;
						return;
					}
					if (this.lmbPressed_btnUp)
					{
						this.Value = this.valueInternal + this.Increment;
					}
				}
			}
		}
		private void btnDown_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				this.lmbPressed_btnDown = true;
				this.lmbPressed_btnUp = false;
				this.lmbPressedTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
				MyNumericUpDown.timer.Start();
				this.Value = this.valueInternal - this.Increment;
			}
		}
		private void btnDown_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				this.lmbPressed_btnDown = false;
				MyNumericUpDown.timer.Stop();
				return;
			}
			if (e.Button == MouseButtons.Right)
			{
				this.ResetValue();
			}
		}
		/// <summary>
		/// A right click calls reset only while no left button is held on either button.
		/// </summary>
		private void ResetValue()
		{
			if (!this.lmbPressed_btnDown && !this.lmbPressed_btnUp && this.reset != null)
			{
				this.reset();
			}
		}
		private void txt_GotFocus(object sender, EventArgs e)
		{
			this.valueOnGotFocus = this.valueInternal;
		}
		private void txt_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
			{
				this.txt_LostFocus(null, null);
			}
		}
		private void txt_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (this.DecimalPlaces > 0)
			{
				// A minus sign is accepted only when Minimum is negative.
				My3DUtil.HandleKeyInputForSingledotDigitTextBox(this.txt, e, 8, 8, this.Minimum < 0m);
				return;
			}
			My3DUtil.HandleKeyInputIntegerDigitTextBox(this.txt, e, 10, this.Minimum < 0m);
		}
		private void txt_LostFocus(object sender, EventArgs e)
		{
			// A null result means the text did not parse, so the current value is written back.
			ReferenceFloat referenceFloat = My3DUtil.ConvertToGenericValue2(this.txt.Text.Trim());
			if (referenceFloat == null)
			{
				this.Value = this.valueInternal;
				return;
			}
			decimal result = (decimal)((float)referenceFloat.f);
			result = Math.Max(this.Minimum, Math.Min(this.Maximum, result));
			// Tells whether the edit differs from the value at focus time.
			bool changedSinceFocus = result != this.valueOnGotFocus;
			// True when the setter below will change the value; if focus is still inside, the
			// setter already notifies, so this method skips the call to avoid a second one.
			bool changedBySetter = result != this.valueInternal;
			// Resets the snapshot so a repeated Enter with no further edit does not notify again.
			this.valueOnGotFocus = (this.Value = result);
			if (changedSinceFocus && this.onValueChanged != null && !(changedBySetter && this.ContainsFocus))
			{
				this.onValueChanged();
			}
		}
		/// <summary>
		/// Height 20 gives buttonHeight 10 and width (int)(15+0.5)=15; the text box takes source's
		/// size minus the buttons, at least 2 wide, and is centred vertically.
		/// </summary>
		internal void RefreshChild(Control source)
		{
			int buttonHeight = base.Height / 2;
			int buttonWidth = (int)(1.5f * (float)buttonHeight + 0.5f);
			int textLeft = (int)(My3DUtil.GUIScale * 2f + 0.5f);
			this.txt.Location = new Point(textLeft, Math.Max(0, (base.Height - source.Height) / 2));
			this.txt.Size = new Size(Math.Max(2, source.Width - buttonWidth - 1 - textLeft), source.Height);
			this.btnUp.Location = new Point(this.txt.Width + 1, 0);
			this.btnUp.Size = new Size(buttonWidth, buttonHeight);
			this.btnDown.Location = new Point(this.txt.Width + 1, buttonHeight);
			this.btnDown.Size = new Size(buttonWidth, buttonHeight);
		}
		protected override void Dispose(bool disposing)
		{
			// Without this the shared timer keeps calling a disposed instance.
			if (disposing && MyNumericUpDown.timer != null)
			{
				MyNumericUpDown.timer.Tick -= new EventHandler(this.Timer_Tick);
			}
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(LanlaNor.AnimationDesign.MyNumericUpDown));
			this.btnDown = new Button();
			this.txt = new TextBox();
			this.btnUp = new Button();
			base.SuspendLayout();
			this.btnDown.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.btnDown.BackgroundImage = (Image)componentResourceManager.GetObject("btnDown.BackgroundImage");
			this.btnDown.BackgroundImageLayout = ImageLayout.Zoom;
			this.btnDown.Location = new Point(49, 7);
			this.btnDown.Name = "btnDown";
			this.btnDown.RightToLeft = RightToLeft.Yes;
			this.btnDown.Size = new Size(15, 10);
			this.btnDown.TabIndex = 1;
			this.txt.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.txt.BorderStyle = BorderStyle.None;
			this.txt.Location = new Point(0, -1);
			this.txt.Name = "txt";
			this.txt.Size = new Size(49, 13);
			this.txt.TabIndex = 2;
			this.btnUp.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.btnUp.BackgroundImage = (Image)componentResourceManager.GetObject("btnUp.BackgroundImage");
			this.btnUp.BackgroundImageLayout = ImageLayout.Stretch;
			this.btnUp.Location = new Point(49, -2);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new Size(15, 10);
			this.btnUp.TabIndex = 0;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BorderStyle = BorderStyle.FixedSingle;
			base.Controls.Add(this.txt);
			base.Controls.Add(this.btnDown);
			base.Controls.Add(this.btnUp);
			base.Name = "MyNumericUpDown";
			base.Size = new Size(64, 18);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public delegate void OnValueChanged();
		public delegate void Reset();
	}
}
