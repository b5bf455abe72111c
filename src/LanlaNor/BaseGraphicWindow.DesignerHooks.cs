using System;

namespace LanlaNor
{
	public partial class BaseGraphicWindow
	{
		/// <summary>The modeler of the designer's graphic window; null for other windows.</summary>
		public AnimationDesign.ModelDesigner modelDesigner
		{
			get
			{
				AnimationDesign.AnimationDesignGraphicWindow window = this as AnimationDesign.AnimationDesignGraphicWindow;
				return window != null ? window.modelDesigner : null;
			}
		}

		/// <summary>Sets the number of time scaler units; false when the window rejects the number.</summary>
		public virtual bool SetTimeScalerMaxNumber(int num)
		{
			return num > 0;
		}

		/// <summary>Whether the form may move the keyboard focus to the viewport: the window is running and not closing.</summary>
		public virtual bool CanShiftFocusToViewport()
		{
			return this.ready && !this.isClosing && !this.terminated;
		}

		/// <summary>Applies the form's light setting box; the designer's window turns its light tool on or off.</summary>
		public virtual void SetLighting()
		{
			this.UpdateView();
		}

		/// <summary>Handles a click on one of the form's sound controls; the designer's window does the work.</summary>
		public virtual void OnSoundControlClick(object sender, EventArgs e)
		{
		}

		/// <summary>Asks whether the application may close now; true when nothing holds it open.</summary>
		public virtual bool CloseApplication()
		{
			return !this.isClosing;
		}

		/// <summary>Saves the scene; the designer's window does the work.</summary>
		public virtual void SaveScene()
		{
		}

		/// <summary>Loads a scene; the designer's window does the work.</summary>
		public virtual void LoadScene()
		{
		}

		/// <summary>Called when the manipulator orientation style changes on the bottom bar.</summary>
		public virtual void OnManipulatorOrientationStyleChanged()
		{
			this.UpdateAllViews();
		}
	}
}
