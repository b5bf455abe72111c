using System;
using System.Drawing;
using SlimDX.DirectInput;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationPlay
{
	public partial class AnimationPlayGraphicWindow
	{
		/// <summary>
		/// Builds what the player's rendering, mouse handling and character loading use: the view
		/// and light managers, the floor, the sound manager, the debug font, the on-screen panels
		/// and the keyboard and mouse input devices with the letter keys that play animations.
		/// InitializeDeviceObjects acquires the devices and sets up the floor and the font once the
		/// 3D device exists.
		/// </summary>
		private void CreatePlayerObjects()
		{
			this.viewControlManager = new ViewControlManager(this);
			this.lightManager = new LightManager(this);
			this.floor = new Floor(this);
			this.soundManager = new SoundManager(this.mainForm, this);
			this.drawingFont = new GraphicsFont(My3DUtil.defaultFontFamilyName, FontStyle.Bold, 8);

			this.objectManipulateManager = new ObjectManipulateManager(this);
			this.animationControlManager = new AnimationControlManager(this);
			this.miscControlPanelV = new MiscControlPanelV(this);
			this.miscControlPanelH = new MiscControlPanelH(this);
			this.objectListBox = new ObjectListBox(this);
			// Panels render and receive the mouse in this order; the list box is last so its
			// drop-down is drawn over the others.
			this.controlPanels.Add(this.objectManipulateManager);
			this.controlPanels.Add(this.animationControlManager);
			this.controlPanels.Add(this.miscControlPanelV);
			this.controlPanels.Add(this.miscControlPanelH);
			this.controlPanels.Add(this.objectListBox);

			DirectInput directInput = new DirectInput();
			this.keyBoardInputDevice = new Keyboard(directInput);
			this.keyBoardInputDevice.SetCooperativeLevel(this.mainForm, CooperativeLevel.Foreground | CooperativeLevel.Nonexclusive);
			this.mouseInputDevice = new Mouse(directInput);
			this.mouseInputDevice.SetCooperativeLevel(this.mainForm, CooperativeLevel.Foreground | CooperativeLevel.Nonexclusive);
			this.SetAnimationKeys();
		}

		/// <summary>
		/// One frame of play: the player's clock advances by the app time passed since the last
		/// frame (frozen while the interface is disabled), the pause, resume and key change
		/// requests are applied, and the characters are moved and updated.
		/// </summary>
		private void PlayFrame()
		{
			if (this.interfaceDisabled)
			{
				return;
			}
			this.localAppTime += this.appTimeModifier * (this.appTime - this.appTimeSave);
			this.appTimeSave = this.appTime;

			this.PauseAnimation();
			this.ResumeAnimation();
			if (this.changingAnimation)
			{
				this.ChangeAnimation();
				this.changingAnimation = false;
			}
			this.UpdateCharacters();
		}
	}
}
