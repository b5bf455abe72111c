/*
 * Base form that holds styling state for the whole process: a shared color scheme and two
 * visual-style flags, set once by the static constructor, which also hooks assembly resolution for
 * the AppDomain. Instances load a 16x16 image list for character trees, clear key state whenever
 * they lose activation, and offer virtual no-op hooks plus an onFormLoaded event raised through
 * DoActionsAfterFormLoaded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace LanlaNor
{
	public class GraphicForm_Obselete : Form
	{
		public class FormColorScheme
		{
			public Color controlBackColor = Color.FromArgb(159, 164, 170);

			public Color controlForeColor = Color.FromArgb(27, 27, 27);

			/// <summary>
			/// Swaps in the given colors, applies them across the tree, then puts the scheme's own
			/// colors back, so the shared scheme ends unchanged.
			/// </summary>
			public void TrialApply(Control control, Color controlBackColorIn, Color controlForeColorIn)
			{
				Color color = controlBackColor;
				Color color2 = controlForeColor;
				controlBackColor = controlBackColorIn;
				controlForeColor = controlForeColorIn;
				Apply(control);
				controlBackColor = color;
				controlForeColor = color2;
			}

			public void Apply(Control control)
			{
				// In effect only Form and TabPage controls are recolored, but every child is still
				// visited.
				if (!(control is TextBox) && !(control is NumericUpDown) && !(control is ListView) && (control is Form || control is TabPage))
				{
					control.BackColor = controlBackColor;
					control.ForeColor = controlForeColor;
				}
				foreach (Control control2 in control.Controls)
				{
					Apply(control2);
				}
			}
		}

		public delegate void FormLoadedCallBack();

		public static FormColorScheme formColorScheme;

		public static bool UseVisualStyle;

		public static bool UseVisualStyleBackColor;

		public bool isForeWindow;

		private ImageList characterTreeViewImgList;

		private IContainer components;

		public event FormLoadedCallBack onFormLoaded;

		/// <summary>
		/// Walks the whole control tree. Buttons, and check or radio boxes with button appearance,
		/// get the visual-style background and black text only when both static flags are true and
		/// FlatStyle is neither Flat nor Popup; otherwise the visual-style background is turned
		/// off. Plain check and radio boxes only switch FlatStyle to Standard or Flat according to
		/// UseVisualStyle.
		/// </summary>
		public static void SetButtonToUseVisualStyleBackColor(Control control)
		{
			if (control is Button)
			{
				if (UseVisualStyle && UseVisualStyleBackColor && ((Button)control).FlatStyle != FlatStyle.Flat && ((Button)control).FlatStyle != FlatStyle.Popup)
				{
					((Button)control).UseVisualStyleBackColor = true;
					control.ForeColor = Color.Black;
				}
				else
				{
					((Button)control).UseVisualStyleBackColor = false;
				}
			}
			else if (control is CheckBox)
			{
				if (((CheckBox)control).Appearance == Appearance.Button)
				{
					if (UseVisualStyle && UseVisualStyleBackColor && ((CheckBox)control).FlatStyle != FlatStyle.Flat && ((CheckBox)control).FlatStyle != FlatStyle.Popup)
					{
						((CheckBox)control).UseVisualStyleBackColor = true;
						control.ForeColor = Color.Black;
					}
					else
					{
						((CheckBox)control).UseVisualStyleBackColor = false;
					}
				}
				else if (UseVisualStyle)
				{
					((CheckBox)control).FlatStyle = FlatStyle.Standard;
				}
				else
				{
					((CheckBox)control).FlatStyle = FlatStyle.Flat;
				}
			}
			else if (control is RadioButton)
			{
				if (((RadioButton)control).Appearance == Appearance.Button)
				{
					if (UseVisualStyle && UseVisualStyleBackColor && ((RadioButton)control).FlatStyle != FlatStyle.Flat && ((RadioButton)control).FlatStyle != FlatStyle.Popup)
					{
						((RadioButton)control).UseVisualStyleBackColor = true;
						control.ForeColor = Color.Black;
					}
					else
					{
						((RadioButton)control).UseVisualStyleBackColor = false;
					}
				}
				else if (UseVisualStyle)
				{
					((RadioButton)control).FlatStyle = FlatStyle.Standard;
				}
				else
				{
					((RadioButton)control).FlatStyle = FlatStyle.Flat;
				}
			}
			foreach (Control control2 in control.Controls)
			{
				SetButtonToUseVisualStyleBackColor(control2);
			}
		}

		static GraphicForm_Obselete()
		{
			// A static constructor runs once per AppDomain, so the resolve handler is added once
			// and every form shares one scheme instance.
			UseVisualStyle = true;
			UseVisualStyleBackColor = true;
			AppDomain.CurrentDomain.AssemblyResolve += LanlaNor.AbstractGraphicWindow.CurrentDomain_AssemblyResolve;
			formColorScheme = new FormColorScheme();
		}

		protected ImageList imageListCharacterList
		{
			get
			{
				return characterTreeViewImgList;
			}
		}

		public GraphicForm_Obselete()
		{
			InitializeComponent();
			// ClearKeysStatus is virtual, so a subclass's override runs each time the form loses
			// activation.
			Deactivate += GraphicForm_Deactivate;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanlaNor.GraphicForm_Obselete));
			this.characterTreeViewImgList = new System.Windows.Forms.ImageList(this.components);
			// 
			// characterTreeViewImgList
			// 
			this.characterTreeViewImgList.ImageSize = new System.Drawing.Size(16, 16);
			this.characterTreeViewImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("characterTreeViewImgList.ImageStream")));
			this.characterTreeViewImgList.TransparentColor = System.Drawing.Color.Transparent;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "GraphicForm";
			this.Text = "GraphicForm";
		}

		private void GraphicForm_Deactivate(object sender, EventArgs e)
		{
			ClearKeysStatus();
		}

		public virtual void ClearControls()
		{
		}

		public virtual void RestoreControls()
		{
		}

		public virtual void ClearKeysStatus()
		{
		}

		protected virtual void DoActionsAfterFormLoaded()
		{
			// Raised only when the event has subscribers.
			if (this.onFormLoaded != null)
			{
				this.onFormLoaded();
			}
		}
	}
}
