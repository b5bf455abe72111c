/*
 * Runs the animation player's Direct3D view: it holds a play set of characters, updates and draws
 * them, and overlays sprite-drawn control panels on the scene. Each mouse event reaches the
 * window, which passes it to every panel in controlPanels before doing its own picking,
 * turning-target and navigation work. Panels answer through shared window fields such as
 * cursorClerk.canAdjustView, isCursorHoveringControlUnits and the pause and resume request flags,
 * which PauseAnimation and ResumeAnimation act on and clear. The grabData timer polls the
 * keyboard, turning a newly pressed letter into a pending animation change. Modal dialogs are
 * wrapped in InterfaceDisabled so time spent in them is taken out of the animation clock.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using SlimDX.DirectInput;
using LanlaNor.AnimationDesign;
using Device = SlimDX.Direct3D9.Device;

using Microsoft.Win32;

namespace LanlaNor.AnimationPlay
{
	/// <summary>
	/// Graphic window that plays and controls character animations.
	/// </summary>
	public partial class AnimationPlayGraphicWindow : BaseGraphicWindow
	{
		#region Fields
		/// <summary>
		/// Half-width, before VolumeScale is applied, of the cube outside which UpdateCharacters
		/// pauses a character.
		/// </summary>
		private float boundarySizeDefault = 3000f;
		private float localAppTime = 0f;
		private float appTimeSave = 0f;
		private float appTimeModifier = 1f;
		/// <summary>
		/// Last speed factor set from the speed track bar; AddCharacter applies it again so newly
		/// loaded characters run at the same speed.
		/// </summary>
		private float appTimeModifierForIndividualObject = 1f;

		/// <summary>
		/// Custom colour slots kept between openings of the background colour dialog; null until
		/// that dialog has returned a non-empty custom colour list.
		/// </summary>
		int[] globalCustomColors = null;

		private ViewControlManager viewControlManager = null;

		private LightManager lightManager = null;

		/// <summary>
		/// Entries must derive from BaseControl, since Render, Dispose, IsCursorOverControls and
		/// the mouse handlers cast each one to it. They receive mouse events in list order and are
		/// drawn after the scene objects, so they appear on top.
		/// </summary>
		private ArrayList controlPanels = new ArrayList();

		/// <summary>
		/// Navigation mode picked with the rotate, pan or zoom button. A plain left press copies it
		/// into viewNavigateType, and None is turned into Rotate on the first such press.
		/// </summary>
		private ViewNavigateType viewNavigateTypeChosen = ViewNavigateType.None;
		private float viewShiftingDurationTime = 1.0f;

		/// <summary>
		/// Cursors chosen by SetCursor and SetViewNavigationCursor from the keys and buttons held
		/// and from what lies under the pointer.
		/// </summary>
		private Cursor arrowCursor;
		private Cursor normalCursor;
		private Cursor mouseUpCursor;
		private Cursor rotateViewCursor;
		private Cursor adVanceRotateViewCursor;
		private Cursor panViewCursor;
		private Cursor zoomViewCursor;
		private Cursor includeCursor;
		private Cursor pickObjectCursor;
		private Cursor setDestPtCursor;
		private Cursor lightAdjCursor;

		private AnimationControlManager animationControlManager = null;
		private ObjectManipulateManager objectManipulateManager = null;
		private MiscControlPanelV miscControlPanelV = null;
		private MiscControlPanelH miscControlPanelH = null;
		private ObjectListBox objectListBox = null;

		/// <summary>
		/// Set by a panel's OnMouseMove when a move with no button held is over one of its units,
		/// and cleared by the window's OnMouseMove just before the panels run, so it describes only
		/// the latest hover.
		/// </summary>
		private bool isCursorHoveringControlUnits = false;
		/// <summary>
		/// Raised when that hover is over the small affect-all corner of the pause or random
		/// button; SetCursor then shows includeCursor.
		/// </summary>
		private bool isCursorHoveringAffectAllSpot = false;

		/// <summary>
		/// Whether the view follows the camera attached to the selected character. When it is switched on,
		/// the current view matrix and eye distance are saved so that the view does not jump.
		/// </summary>
		private bool viewFromAttachingCamera = false;
		/// <summary>
		/// App time at which following the attached camera was last switched on or moved to another
		/// character; InterfaceDisabled shifts it together with the clock.
		/// </summary>
		private float viewFromAttachingCameraEnableTime = 0;
		/// <summary>
		/// View matrix and eye-to-look-at distance captured at that same moment, before any follow
		/// update can move the eye.
		/// </summary>
		private Matrix viewMatrixSave;
		private float lookAtPtToEyeLengthSave;
		/// <summary>
		/// Only a change from false to true acts here. Turning the follow off writes the field
		/// directly, as ResetView and the camera button do, so nothing is captured then.
		/// </summary>
		private bool ViewFromAttachingCamera
		{
			set
			{
				if(value && value != this.viewFromAttachingCamera)
				{
					this.viewFromAttachingCameraEnableTime = this.appTime;
					this.viewMatrixSave = GetViewMatrix(this.vEyePt, this.vEyeLookAtPt, this.vEyeUp);
					this.lookAtPtToEyeLengthSave = (this.vEyeLookAtPt - this.vEyePt).Length();
					this.viewFromAttachingCamera = value;
				}
			}
		}

		/// <summary>
		/// Set when the keyboard poll sees a newly pressed letter key; the key itself is kept in
		/// currentPressedAnimationKey.
		/// </summary>
		private bool changingAnimation = false;
		/// <summary>
		/// One-shot requests set by the pause button. PauseAnimation and ResumeAnimation carry them
		/// out and clear them, checking the single-character request before the all-characters one.
		/// </summary>
		private bool pausingAnimation = false;
		private bool pausingAllAnimations = false;
		private bool resumingAnimation = false;
		private bool resumingAllAnimations = false;
		/// <summary>
		/// Letter key treated as still held. While it stays down the poll returns early, so a long
		/// press asks for only one change; Key.Unknown means no key.
		/// </summary>
		private Key currentPressedAnimationKey;
		/// <summary>
		/// Play style ChangeAnimation passes along with the pressed key.
		/// </summary>
		private AnimationInfo.PlayStyle selectedAnimationPlayStyle = AnimationInfo.PlayStyle.Loop;

		/// <summary>
		/// Per-direction time stamps for the turn and move controls. UpdateCharacters passes the
		/// time since the stamp to RotateAnimation or MoveAnimation and then moves the stamp to
		/// now, so each frame adds only its own slice of held time.
		/// </summary>
		private float turningAnimationCCWTimeSave = 0f;
		private bool turningAnimationCCW = false;
		private float turningAnimationCWTimeSave = 0f;
		private bool turningAnimationCW = false;
		private float moveAnimationUpTimeSave = 0f;
		private bool movingAnimationUp = false;
		/// <summary>
		/// Passed unchanged to MoveAnimation as its screen-direction and world-up-down options.
		/// </summary>
		private bool movingAnimationInScreenDirection = false;
		private bool movingAnimationInWorldUpDownDirection = false;
		private float moveAnimationDownTimeSave = 0f;
		private bool movingAnimationDown = false;
		private float moveAnimationLeftTimeSave = 0f;
		private bool movingAnimationLeft = false;
		private float moveAnimationRightTimeSave = 0f;
		private bool movingAnimationRight = false;

		private bool spaceKeyDown = false;

		/// <summary>
		/// Further character infos updated each frame after the play set; each must be a
		/// MasterCharacterInfo, since UpdateCharacters casts to it.
		/// </summary>
		private ArrayList extraCharacterInfos = new ArrayList();

		#region Play Set
		/// <summary>
		/// This class is used for the setting characters and animations.
		/// </summary>
		public class CharacterPlaySet
		{
			/// <summary>
			/// Passed to AddCharacterForm as the setGuid of the set being edited.
			/// </summary>
			public string animationPlaySetGuid = null;

			/// <summary>
			/// Holds CharacterObject entries only; selection, picking, updating and removal all
			/// cast the items to that type.
			/// </summary>
			public ArrayList characters = new ArrayList();
			/// <summary>
			/// Disposes each character's info but leaves the list itself filled.
			/// </summary>
			public void Dispose()
			{
				if (characters != null)
				{
					foreach (CharacterObject character in characters)
					{
						character.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// This represents the character to be displayed with certain animation informations.
		/// </summary>
		public class CharacterObject
		{
			public MasterCharacterInfo characterInfo = null;
			/// <summary>
			/// When set, UpdateCharacters turns the character step by step toward
			/// vTurningTargetPoint on the ground plane, and clears the flag once it faces the point
			/// with no secondary animation running.
			/// </summary>
			public bool hasTurningTarget = false;
			public Vector3 vTurningTargetPoint = Vector3.Zero;

			public CharacterObject(MasterCharacterInfo characterInfo)
			{
				this.characterInfo = characterInfo;
			}

			public void Dispose()
			{
				if (this.characterInfo != null)
				{
					this.characterInfo.Dispose();
				}
			}

		}

		private CharacterPlaySet playSet = new CharacterPlaySet();
		/// <summary>
		/// Character under the cursor found by the Ctrl pick in OnMouseMove, null otherwise.
		/// RenderObjects draws a glow around it, and a left press selects it.
		/// </summary>
		private CharacterObject highlightedCharacterObject = null;
		#endregion

		private CharacterObject selectedCharacterObject = null;
		/// <summary>
		/// Re-captures the follow-camera start view when following is on and the selection moves
		/// from one character to another, so following restarts from the present view. It then
		/// points the animation panel and the list box at the new character, or clears both for
		/// null.
		/// </summary>
		private CharacterObject SelectedCharacterObject
		{
			set
			{
				if(this.viewFromAttachingCamera && value != null && this.selectedCharacterObject != null && value != this.selectedCharacterObject)
				{
					this.viewFromAttachingCameraEnableTime = this.appTime;
					this.viewMatrixSave = GetViewMatrix(this.vEyePt, this.vEyeLookAtPt, this.vEyeUp);
					this.lookAtPtToEyeLengthSave = (this.vEyeLookAtPt - this.vEyePt).Length();
				}
				// The field must be written before the list box is told: SelectedIndex compares
				// the name with this field, finds it already selected and so does not call back
				// into this setter.
				this.selectedCharacterObject = value;
				if(value != null)
				{
					this.animationControlManager.CharacterInfo = value.characterInfo;
					this.objectListBox.SetSelected(value.characterInfo.characterName);
				}
				else
				{
					this.objectListBox.SetSelected(null);
					this.animationControlManager.CharacterInfo = null;
				}
			}
		}

		/// <summary>
		/// Absolute timer value stored when the interface was disabled.
		/// </summary>
		private float appTimeAtPaused = 0.0f;

		private bool interfaceDisabled = false;
		/// <summary>
		/// Enabling stores the absolute timer. Disabling computes the paused span as a negative
		/// number and adds it to appTimeOffSet: disabled at 10 s and enabled at 14 s gives -4, so
		/// app time goes on as if those 4 s had not passed. Setting the same value twice does
		/// nothing, so a repeated enable cannot overwrite the stored time. Sound is disabled
		/// together with the interface.
		/// </summary>
		private bool InterfaceDisabled
		{
			set
			{
				if(value != this.interfaceDisabled)
				{
					if(value && !this.interfaceDisabled)
					{
						this.appTimeAtPaused = DXUtil.Timer(DirectXTimer.AppAbsolute);
					}
					else
					{
						float pausedSpanOffSet = this.appTimeAtPaused - DXUtil.Timer(DirectXTimer.AppAbsolute);
						this.appTimeOffSet += pausedSpanOffSet;
						// The camera-follow start time is shifted by the same paused span,
						// so it stays consistent with the corrected app time.
						this.viewFromAttachingCameraEnableTime += pausedSpanOffSet;
					}
					this.interfaceDisabled = value;
					this.soundDisabled = value;
					this.UpdateView();
				}
			}
		}

		private bool animationChanged = true;
		/// <summary>
		/// Weight passed to RotateAnimation and MoveAnimation for the manipulator pad.
		/// </summary>
		private float animationManupulateWeight = 1f;

		/// <summary>
		/// Letter keys polled in array order; SetAnimationKeys fills index 0 with A through index
		/// 25 with Z.
		/// </summary>
		private SlimDX.DirectInput.Key[] animationKeys = new SlimDX.DirectInput.Key[26];

		/// <summary>
		/// DirectInput devices acquired in InitializeDeviceObjects and again after the
		/// add-character dialog, with failures ignored; the keyboard is read in GrabData_Tick.
		/// </summary>
		private SlimDX.DirectInput.Device keyBoardInputDevice = null;
		private SlimDX.DirectInput.Device mouseInputDevice = null;
		private System.Windows.Forms.Timer grabData;
		private GraphicsFont drawingFont;
		private Jukebox jukebox;
		#endregion

		#region Constructors
		public AnimationPlayGraphicWindow(BaseAppForm mainForm, Control ourRenderTarget)
			: base((GraphicForm)mainForm, ourRenderTarget)
		{
			CreateCursorsAndTimer();
			CreatePlayerObjects();
		}
		#endregion

		#region Own Methods

		/// <summary>
		/// After the base settings, writes the five tree-node text values held in
		/// AddCharacterForm's static fields under the current user's registryPath key. Nothing is
		/// written when registryPath is null, any failure to create the key or write a value is
		/// swallowed, and the key is closed whenever it was opened.
		/// </summary>
		protected override void SaveCustomSettings()
		{
			base.SaveCustomSettings ();

			if(this.registryPath != null)
			{
				RegistryKey customRegKey = null;
				try
				{
					customRegKey = Registry.CurrentUser.CreateSubKey(this.registryPath);
					try
					{
						customRegKey.SetValue("characterRootNodeTextMod", AddCharacterForm.characterRootNodeTextSave);
						customRegKey.SetValue("characterTypeNodeTextMod", AddCharacterForm.characterTypeNodeTextSave);
						customRegKey.SetValue("characterGroupNodeTextMod", AddCharacterForm.characterGroupNodeTextSave);
						customRegKey.SetValue("characterNodeTextMod", AddCharacterForm.characterNodeTextSave);
						customRegKey.SetValue("characterMeshNodeTextMod", AddCharacterForm.characterMeshNodeTextSave);
					}
					catch{}
				}
				catch{}
				if(customRegKey != null)
				{
					customRegKey.Close();
				}
			}
		}

		/// <summary>
		/// Reads the same five values back into AddCharacterForm only when the key's Initialized
		/// value equals "True", compared ignoring case. When the key is missing, OpenSubKey returns
		/// null, the GetValue call throws and the outer empty catch takes it, leaving the static
		/// fields as they were.
		/// </summary>
		public override void RetrieveCustomSettings()
		{
			base.RetrieveCustomSettings ();

			if(this.registryPath != null)
			{
				RegistryKey customRegKey = null;
				try
				{
					customRegKey = Registry.CurrentUser.OpenSubKey(this.registryPath);
					if(string.Compare("True", (string)customRegKey.GetValue("Initialized"), true) == 0)
					{
						try
						{
							AddCharacterForm.characterRootNodeTextSave = (string)customRegKey.GetValue("characterRootNodeTextMod");
							AddCharacterForm.characterTypeNodeTextSave = (string)customRegKey.GetValue("characterTypeNodeTextMod");
							AddCharacterForm.characterGroupNodeTextSave = (string)customRegKey.GetValue("characterGroupNodeTextMod");
							AddCharacterForm.characterNodeTextSave = (string)customRegKey.GetValue("characterNodeTextMod");
							AddCharacterForm.characterMeshNodeTextSave = (string)customRegKey.GetValue("characterMeshNodeTextMod");

						}
						catch{}
					}
				}
				catch{}
				if(customRegKey != null)
				{
					customRegKey.Close();
				}
			}
		}

		/// <summary>
		/// Turns the environment lighting on or off.
		/// </summary>
		private void SetLighting(bool on)
		{
			if(on)
			{
				this.lightManager.Initialize();
			}
			else
			{
				this.lightManager.Clear();
			}

			this.UpdateView();
		}

		/// <summary>
		/// Array order is the priority order: when several letters are pressed at once,
		/// AnimationKeyBoardControl takes the first one found here.
		/// </summary>
		private void SetAnimationKeys()
		{
			this.animationKeys[0] = Key.A;
			this.animationKeys[1] = Key.B;
			this.animationKeys[2] = Key.C;
			this.animationKeys[3] = Key.D;
			this.animationKeys[4] = Key.E;
			this.animationKeys[5] = Key.F;
			this.animationKeys[6] = Key.G;
			this.animationKeys[7] = Key.H;
			this.animationKeys[8] = Key.I;
			this.animationKeys[9] = Key.J;
			this.animationKeys[10] = Key.K;
			this.animationKeys[11] = Key.L;
			this.animationKeys[12] = Key.M;
			this.animationKeys[13] = Key.N;
			this.animationKeys[14] = Key.O;
			this.animationKeys[15] = Key.P;
			this.animationKeys[16] = Key.Q;
			this.animationKeys[17] = Key.R;
			this.animationKeys[18] = Key.S;
			this.animationKeys[19] = Key.T;
			this.animationKeys[20] = Key.U;
			this.animationKeys[21] = Key.V;
			this.animationKeys[22] = Key.W;
			this.animationKeys[23] = Key.X;
			this.animationKeys[24] = Key.Y;
			this.animationKeys[25] = Key.Z;
		}
		#endregion

		#region Virtual Methods
		/// <summary>
		/// True only for the pack the floor currently uses; a null pack is never reported as in
		/// use.
		/// </summary>
		protected override bool UsingTexturePack(TextureContainerCharacter.TexturePack txPack)
		{
			if(txPack != null)
			{
				if(this.floor.texturePack == txPack)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Accepts every device, vertex processing type and format combination offered.
		/// </summary>
		protected override bool ConfirmDevice(Caps caps, VertexProcessingType vertexProcessingType,
			Format adapterFormat, Format backBufferFormat)
		{
			return true;
		}

		protected override void OneTimeSceneInitialization()
		{

		}

		/// <summary>
		/// Starts keyboard polling and acquires both input devices, ignoring failures, then
		/// prepares the view, floor and font. A failure in that second group is reported as missing
		/// media with a must-close message and rethrown, so device setup stops there.
		/// </summary>
		protected override void InitializeDeviceObjects()
		{
			this.grabData.Enabled = true;

			try
			{
				this.keyBoardInputDevice.Acquire();
				this.mouseInputDevice.Acquire();
			}
			catch{}

			try
			{
				this.viewControlManager.SetBestFitView();//First time draw
				this.floor.InitializeDeviceObjects(this.device);

				this.drawingFont.InitializeDeviceObjects(this.device);
			}
			catch
			{
				SampleException e = new MediaNotFoundException();
				HandleSampleException(e, ApplicationMessage.WindowMustClose);
				throw e;
			}
		}

		protected override void RestoreDeviceObjects(PresentTarget presentTarget)
		{
		}

		/// <summary>
		/// Scales the near and far planes by the ratio of new to old volume scale, keeping the view
		/// angle, before the base handler runs. Going from scale 1 to 2 doubles both planes; the
		/// old scale must not be zero.
		/// </summary>
		protected override void OnVolumeScaleChanged(float vlomeScalePrev, float volumeScaleCurrent)
		{
			this.SetProjectionMatrix(this.nearViewPlanePos * volumeScaleCurrent/vlomeScalePrev,
				this.farViewPlanePos * volumeScaleCurrent/vlomeScalePrev,
				this.eyeViewAngle);

			base.OnVolumeScaleChanged (vlomeScalePrev, volumeScaleCurrent);
		}

		/// <summary>
		/// The floor's dialog is closed before the base closing logic runs.
		/// </summary>
		protected override void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.floor.CloseDialogForm();

			base.OnClosing (sender, e);
		}
		#endregion

		#region For a complete refresh

		/// <summary>
		/// Requests one more rendering pass of the window.
		/// </summary>
		public override void UpdateView()
		{
			((AnimationPlayForm)this.mainForm).canRenderOnce = (true);
		}

		#endregion

		#region Frame Move------------------------------------------------------------
		/// <summary>
		/// Lets callers outside the class run FrameMove, and so PlayFrame, once.
		/// </summary>
		public void AdvanceGraphicFrame()
		{
			this.FrameMove();
		}

		protected override void FrameMove()
		{
			this.PlayFrame();
		}

		/// <summary>
		/// Applies manipulator turns and moves to the selected character, advances every play-set
		/// character and every extra character info, pauses any that have left the boundary cube,
		/// and steps characters toward their turning targets. In that order, a character pushed
		/// outside this frame is paused in the same call and then skips the turning step.
		/// </summary>
		private void UpdateCharacters()
		{
			// The turn and move controls are the manipulator's held buttons. A control not held
			// keeps its time stamp at the present, so a press starts with no built-up time.
			this.turningAnimationCCW = this.objectManipulateManager.RotateCCWBtnDown;
			this.turningAnimationCW = this.objectManipulateManager.RotateCWBtnDown;
			this.movingAnimationUp = this.objectManipulateManager.MoveUpBtnDown;
			this.movingAnimationDown = this.objectManipulateManager.MoveDownBtnDown;
			this.movingAnimationLeft = this.objectManipulateManager.MoveLeftBtnDown;
			this.movingAnimationRight = this.objectManipulateManager.MoveRightBtnDown;
			if(!this.turningAnimationCCW) this.turningAnimationCCWTimeSave = this.appTime;
			if(!this.turningAnimationCW) this.turningAnimationCWTimeSave = this.appTime;
			if(this.selectedCharacterObject != null)
			{
				float localAppTime = this.appTime;
				// If both turn buttons are held only the counter-clockwise turn acts. Example:
				// stamp 5.00 and app time 5.05 give RotateAnimation a time of 0.05, and the stamp
				// moves to 5.05.
				if(this.turningAnimationCCW || this.turningAnimationCW)
				{
					// Turning is skipped while the play set is empty.
					if(this.playSet.characters.Count > 0)
					{
						float time = 0f;
						if(this.turningAnimationCCW)
						{
							time = localAppTime - this.turningAnimationCCWTimeSave;
							this.turningAnimationCCWTimeSave = localAppTime;
						}
						else
						{
							time = localAppTime - this.turningAnimationCWTimeSave;
							this.turningAnimationCWTimeSave = localAppTime;
						}
						this.selectedCharacterObject.characterInfo.RotateAnimation(time, this.turningAnimationCCW, this.animationManupulateWeight);
					}
				}

				// Direction codes for MoveAnimation: 0 up, 1 down, 2 left, 3 right. Each uses and
				// advances its own time stamp the same way as the turns.
				if(this.movingAnimationUp)
				{
					float time = localAppTime - this.moveAnimationUpTimeSave;
					this.moveAnimationUpTimeSave = localAppTime;
					this.selectedCharacterObject.characterInfo.MoveAnimation(time, 0, this.animationManupulateWeight, this.movingAnimationInScreenDirection, this.movingAnimationInWorldUpDownDirection);
				}
				if(this.movingAnimationDown)
				{
					float time = localAppTime - this.moveAnimationDownTimeSave;
					this.moveAnimationDownTimeSave = localAppTime;
					this.selectedCharacterObject.characterInfo.MoveAnimation(time, 1, this.animationManupulateWeight, this.movingAnimationInScreenDirection, this.movingAnimationInWorldUpDownDirection);
				}
				if(this.movingAnimationLeft)
				{
					float time = localAppTime - this.moveAnimationLeftTimeSave;
					this.moveAnimationLeftTimeSave = localAppTime;
					this.selectedCharacterObject.characterInfo.MoveAnimation(time, 2, this.animationManupulateWeight, this.movingAnimationInScreenDirection, this.movingAnimationInWorldUpDownDirection);
				}
				if(this.movingAnimationRight)
				{
					float time = localAppTime - this.moveAnimationRightTimeSave;
					this.moveAnimationRightTimeSave = localAppTime;
					this.selectedCharacterObject.characterInfo.MoveAnimation(time, 3, this.animationManupulateWeight, this.movingAnimationInScreenDirection, this.movingAnimationInWorldUpDownDirection);
				}
			}

			// Update all of the characters
			foreach (CharacterObject characterObj in this.playSet.characters)
			{
				// Characters are updated with the localAppTime field, not with the appTime copy
				// used by the manipulator code above, which shadows that field inside its block.
				characterObj.characterInfo.Update(this.localAppTime, this, false);
			}
			// Extra character infos are updated after the play set with the same time.
			foreach (CharacterInfo characterInfo in this.extraCharacterInfos)
			{
				((MasterCharacterInfo)characterInfo).Update(this.localAppTime, this, false);
			}

			foreach(CharacterObject characterObj in this.playSet.characters)
			{
				Vector3 vPos = characterObj.characterInfo.character.ObjectPosition;
				// With VolumeScale 2 the cube spans -6000 to 6000 on each axis; a single
				// coordinate beyond that pauses the character, and it is paused again on each
				// frame it remains outside.
				float size = boundarySizeDefault*this.VolumeScale;

				if( vPos.X < -size || vPos.X > size ||
					vPos.Y < -size || vPos.Y > size ||
					vPos.Z < -size || vPos.Z > size )
				{
					characterObj.characterInfo.Pause();
				}
			}

			// This part is to turn the character to the direction while turning target is set.
			foreach(CharacterObject characterObj in this.playSet.characters)
			{
				if(characterObj.hasTurningTarget)
				{
					// Characters without a character object, or paused ones, are not turned.
					if (characterObj.characterInfo.character != null && !characterObj.characterInfo.Paused)
					{
						Vector3 objPos = characterObj.characterInfo.character.ObjectPosition;
						// Both directions are flattened onto the XZ plane so only heading is
						// compared; a zero result, such as a target straight above, skips the
						// step.
						Vector3 facingDirFlat = characterObj.characterInfo.character.ObjectFacingDirection;
						facingDirFlat.Y = 0;
						Vector3 targetDirFlat = characterObj.vTurningTargetPoint - objPos;
						targetDirFlat.Y = 0;

						if (targetDirFlat != Vector3.Zero && facingDirFlat != Vector3.Zero)
						{
							targetDirFlat.Normalize();
							facingDirFlat.Normalize();
							float dot = Vector3.Dot(targetDirFlat, facingDirFlat);
							// Normalised vectors can give a dot product slightly beyond ±1 through
							// rounding; clamping keeps the input to DotToAngle between -1 and 1.
							if (Math.Abs(dot) > 1)
							{
								dot = Math.Sign(dot);
							}
							float angle = (float)Geometry.DotToAngle(dot);
							// DotToAngle gives only the size of the angle; the sign comes from the
							// Y component of facing × target, and a negative value means the turn
							// goes the negative way.
							if (Vector3.Dot(new Vector3(0, 1, 0), Vector3.Cross(facingDirFlat, targetDirFlat)) < 0)
							{
								angle = -angle;
							}
							// The step is 2 per unit of elapsed time, scaled by speedModifier, in
							// the angle's sign. Example: angle 0.08, elapsedTime 0.05 and
							// speedModifier 1 give a step of 0.1, which would overshoot, so the
							// step becomes 0.08 and, with no secondary animation, the target is
							// dropped.
							float rotateAmount = 2 * Math.Sign(angle) * this.elapsedTime * this.speedModifier;
							if (Math.Abs(rotateAmount) >= Math.Abs(angle))
							{
								rotateAmount = angle;
								// While a secondary animation runs the target is kept, so the
								// character keeps being re-aimed after it arrives.
								if (characterObj.characterInfo.secondaryAnimationInfo == null)
								{
									characterObj.hasTurningTarget = false;
								}
							}
							characterObj.characterInfo.RotateAnimation(rotateAmount);
						}
					}
				}
			}

		}

		/// <summary>
		/// Stores one factor in three places: the window's remembered value, the speedModifier used
		/// for turning toward targets, and each play-set character's own appTimeModifier.
		/// Characters loaded later get it when AddCharacter calls this again.
		/// </summary>
		private void SetAppTimeModifier(float modifier)
		{
			this.appTimeModifierForIndividualObject = modifier;
			this.speedModifier = modifier;
			if(this.playSet != null)
			{
				foreach(CharacterObject characterObj in this.playSet.characters)
				{
					characterObj.characterInfo.appTimeModifier = modifier;
				}
			}
		}

		/// <summary>
		/// Writes the follow flag directly, because the ViewFromAttachingCamera setter ignores
		/// false, then asks for the best-fit view.
		/// </summary>
		private void ResetView()
		{
			this.viewFromAttachingCamera = false;
			this.viewControlManager.SetBestFitView();
		}
		#endregion

		#region Render
		/// <summary>
		/// Skipped unless rendering is enabled or forced. Between BeginScene and EndScene it clears
		/// colour, depth and stencil, sets shared effect values, draws the floor and characters,
		/// then the panels, optional debug text and the light manager, so later items draw over
		/// earlier ones. Presenting the frame is left to the caller.
		/// </summary>
		protected override void Render()
		{
			if(!this.canDoRendering && !this.forcedRendering)
			{
				return;
			}

			this.device.Clear(ClearFlags.Target | ClearFlags.ZBuffer | ClearFlags.Stencil, (Color4)this.sceneWindowBackColor, 1f, 0);
			this.device.BeginScene();

			// Effect values are set before any character draws, so every character in the frame
			// uses the same values.
			Character.UpdateEffectValues(this);
			this.RenderObjects();

			foreach(BaseControl control in this.controlPanels)
			{
				control.Render();
			}

			if(this.Debuging)
			{
				this.drawingFont.DrawText(42f, 40f, System.Drawing.Color.Black, this.frameStats);
				this.drawingFont.DrawText(42f, 60f, System.Drawing.Color.Black, this.deviceStats);
				this.drawingFont.DrawText(400f, 1f, System.Drawing.Color.Black, "mouseX: " + this.cursorClerk.XCurrent.ToString() + "\r\nmouseY: " + this.cursorClerk.YCurrent.ToString());
				this.drawingFont.DrawText(42f, 100f, System.Drawing.Color.Red, "testA: A" + this.testA.ToString() + "  B " + this.testB.ToString() + "  C " + this.testC.ToString());
				this.drawingFont.DrawText(42f, 120f, System.Drawing.Color.Red, "test str: 77" + this.testStr);
			}

			this.lightManager.Render();

			this.device.EndScene();
		}

		/// <summary>
		/// Floor first, then the objects, then a yellow glow at alpha 50 over the highlighted
		/// character, which is therefore drawn over the already rendered model.
		/// </summary>
		private void RenderObjects()
		{
			this.floor.Render(false);
			this.RenderObjectsInOrder();
			if(this.highlightedCharacterObject != null)
			{
				this.highlightedCharacterObject.characterInfo.character.DrawHighlitedGlow(System.Drawing.Color.FromArgb(50, System.Drawing.Color.Yellow));
			}
		}

		protected override void InvalidateDeviceObjects(object sender, System.EventArgs e)
		{
		}

		protected override void DeleteDeviceObjects(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Releases the floor and every play-set character info before the base class, then each
		/// control panel after it.
		/// </summary>
		public override void Dispose()
		{
			if(this.floor != null)
			{
				this.floor.Dispose();
			}
			if(this.playSet != null)
			{
				this.playSet.Dispose();
			}

			base.Dispose();

			foreach(BaseControl control in this.controlPanels)
			{
				control.Dispose();
			}
		}

		/// <summary>
		/// Builds an orthonormal frame: z points from eye to look-at, x is up × z and y is z × x,
		/// all normalised. The axes fill the first three rows and the look-at point fills the
		/// translation row; the result is not inverted. The up vector must not be parallel to the
		/// view direction, or x is zero before it is normalised.
		/// </summary>
		private Matrix GetViewMatrix(Vector3 vEyePoint, Vector3 vLookAtPoint, Vector3 vEyeUpVector)
		{
			Vector3 zAxis = vLookAtPoint - vEyePoint;
			zAxis.Normalize();
			Vector3 xAxis = Vector3.Cross(vEyeUpVector, zAxis);
			xAxis.Normalize();
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);

			Matrix viewMatrix = Matrix.Translation(vLookAtPoint);
			viewMatrix.M11 = xAxis.X;
			viewMatrix.M12 = xAxis.Y;
			viewMatrix.M13 = xAxis.Z;

			viewMatrix.M21 = yAxis.X;
			viewMatrix.M22 = yAxis.Y;
			viewMatrix.M23 = yAxis.Z;

			viewMatrix.M31 = zAxis.X;
			viewMatrix.M32 = zAxis.Y;
			viewMatrix.M33 = zAxis.Z;

			return viewMatrix;
		}
		#endregion

		#region Controls
		/// <summary>
		/// Camera helpers that read and write the window's eye, look-at and plane fields through
		/// the back reference.
		/// </summary>
		private class ViewControlManager
		{
			#region Fields

			private AnimationPlayGraphicWindow graphicWindow;

			#endregion

			#region Constructors
			public ViewControlManager(AnimationPlayGraphicWindow graphicWindow)
			{
				this.graphicWindow = graphicWindow;
			}
			#endregion

			#region Methods
			public void SetBestFitView()
			{

			}

			/// <summary>
			/// Puts the eye level with the ground at its old distance from the look-at point, and
			/// drops the look-at point to height 0. The vector (up × d) × up equals d minus its
			/// vertical part, so the horizontal heading is kept. Example: eye (0,10,10) and look-at
			/// at the origin give distance about 14.14 and heading (0,0,1), so the eye vector
			/// passed on is about (0,0,14.14). An eye straight above the look-at point is left
			/// where it is.
			/// </summary>
			private void SetToHorizontalView()
			{
				Vector3 viewDir = graphicWindow.vEyePt - graphicWindow.vEyeLookAtPt;
				float eyeToLookatLength = viewDir.Length();
				viewDir.Normalize();
				Vector3 vWSUp = new Vector3(0, 1, 0);
				if(Math.Abs(Vector3.Dot(viewDir, vWSUp) - 1) > 0.00001)
				{
					Vector3 vVerticPlane = Vector3.Cross(Vector3.Cross(new Vector3(0, 1, 0), viewDir), vWSUp);
					vVerticPlane.Normalize();
					vVerticPlane *= eyeToLookatLength;
					Vector3 newLookatPt = graphicWindow.vEyeLookAtPt;
					newLookatPt.Y = 0;
					graphicWindow.vEyeLookAtPt = newLookatPt;
					graphicWindow.SetEyeViewByEyeVector(vVerticPlane, graphicWindow.vEyeLookAtPt, new Vector3(0, 1, 0));
				}
				graphicWindow.UpdateView();
			}

			/// <summary>
			/// Near plane is a tenth of the eye distance. With characters present the far plane is
			/// the eye distance plus twice the combined radius, the radius being raised to at least
			/// 10000; otherwise it is the default far distance times VolumeScale. Example: eye
			/// distance 50 and radius 300 give near 5 and far 50 + 2 × 10000 = 20050.
			/// </summary>
			public void SetViewPlanePosition()
			{
				Vector3 viewDirection = graphicWindow.vEyeLookAtPt - graphicWindow.vEyePt;
				float nearPlanePos = 0.1f * viewDirection.Length();
				float farPlanePos = graphicWindow.farViewPlanePos;

				if(graphicWindow.containedCharacters.Count > 0)
				{
					Vector3 vCombinedCenter;
					float radius;
					CalculateCharactersGeometryCombinedData(out vCombinedCenter, out radius);
					if(radius < 10000f)
					{
						radius = 10000f;
					}
					farPlanePos = viewDirection.Length() + 2*radius;
				}
				else
				{
					farPlanePos = AbstractGraphicWindow.defaultFarViewPlanePos * this.graphicWindow.VolumeScale;
				}
				graphicWindow.SetProjectionMatrix(nearPlanePos, farPlanePos, graphicWindow.eyeViewAngle);
			}

			/// <summary>
			/// Center is the mean of the character centers. Radius is half the largest value, over
			/// every ordered pair including each character with itself, of center distance plus
			/// both radii, so a lone character gets its own radius. Example: centers 10 apart with
			/// radii 2 and 3 give 15 and so radius 7.5. At least one character is required, as the
			/// caller checks, and the work grows with the square of the count.
			/// </summary>
			private void CalculateCharactersGeometryCombinedData(out Vector3 center, out float radius)
			{
				center = Vector3.Zero;
				foreach(Character character in graphicWindow.containedCharacters)
				{
					center += character.ObjectCenter;
				}
				center *= 1.0f/graphicWindow.containedCharacters.Count;
				float maxDistance = float.MinValue;
				for(int i = 0; i < graphicWindow.containedCharacters.Count; i++)
				{
					Character charaCurr = (Character)graphicWindow.containedCharacters[i];
					for(int j = 0; j < graphicWindow.containedCharacters.Count; j++)
					{
						Character charaNext = (Character)graphicWindow.containedCharacters[j];

						// middle length of the bounding sphere of the 2 characters.
						float t = (charaCurr.ObjectCenter - charaNext.ObjectCenter).Length() + charaCurr.ObjectRadius + charaNext.ObjectRadius;
						if(t > maxDistance)
						{
							maxDistance = t;
						}
					}
				}
				radius = maxDistance/2.0f;
			}

			#endregion
		}

		/// <summary>
		/// Base for the sprite-drawn panels: a rectangle given by location and size, its list of
		/// hit-testable units, and drag state (movingPosition plus the last cursor position) for
		/// panels that can be moved.
		/// </summary>
		private class ControlPanel : BaseControl
		{
			#region Fields
			protected System.Drawing.Point location;
			protected System.Drawing.Size size;
			public Sprite sprite = null;
			protected bool movingPosition = false;
			protected int scrXSave = 0;
			protected int scrYSave = 0;
			/// <summary>
			/// Area a dragged panel may move in freely: 10 pixels in from the left, top and right
			/// edges and 40 from the bottom. An 800 × 600 target gives x 10 to 790 and y 10 to 560.
			/// </summary>
			protected Rectangle renderWindowBondaryRectangle
			{
				get
				{
					Control renderWindow = this.graphicWindow.RenderTarget;
					return new Rectangle(10, 10, renderWindow.Width - 20, renderWindow.Height - 50);
				}
			}
			protected ArrayList controls = new ArrayList();
			#endregion


			#region Constructors
			public ControlPanel(AnimationPlayGraphicWindow graphicWindow) : base(graphicWindow)
			{
				this.graphicWindow = graphicWindow;
			}

			#endregion

			public override void InitializeDeviceObjects(Device device)
			{}

			#region Methods
			/// <summary>
			/// Claims only points that are inside the panel rectangle and over one of its units;
			/// gaps between buttons do not count.
			/// </summary>
			public override bool Contains(int x, int y)
			{
				if(this.AreaContains(x, y))
				{
					foreach(BaseControlUnit unit in this.controls)
					{
						if(unit.Contains(x, y))
						{
							return true;
						}
					}
				}
				return false; 
			}

			public bool AreaContains(int x, int y)
			{
				return new System.Drawing.Rectangle(this.location, this.size).Contains(x, y);
			}
			#endregion
			
			public override void Dispose()
			{
				if(this.sprite!=null)
				{
					this.sprite.Dispose();
				}
			}
		}

		/// <summary>
		/// Vertical tool column at the top left: add and remove character, the three
		/// view-navigation buttons, camera follow, view reset, floor, lighting and background
		/// colour. Floor, lighting and camera are toggles whose on state is read back from the
		/// window in each Render.
		/// </summary>
		private class MiscControlPanelV : ControlPanel
		{
			#region Fields
			private AnimationPlayGraphicWindow.BaseButton addCharacterBtn;
			private AnimationPlayGraphicWindow.BaseButton removeCharacterBtn;
			private AnimationPlayGraphicWindow.BaseButton rotationViewBtn;
			private AnimationPlayGraphicWindow.BaseButton panViewBtn;
			private AnimationPlayGraphicWindow.BaseButton zoomViewBtn;
			private AnimationPlayGraphicWindow.BaseButton cameraBtn;
			private AnimationPlayGraphicWindow.BaseButton floorVisibleBtn;
			private AnimationPlayGraphicWindow.BaseButton envirLightingBtn;
			private AnimationPlayGraphicWindow.BaseButton backColorBtn;
			private AnimationPlayGraphicWindow.BaseButton viewResetBtn;

			private AnimationPlayGraphicWindow.BaseButton underCursorBtn = null;

			private bool justTurnOnFloor = false;
			private bool justTurnOnLightManager = false;
			private bool justTurnOnAttachingCamera = false;

			private ArrayList buttons = new ArrayList();
			#endregion

			#region Constructors
			public MiscControlPanelV(AnimationPlayGraphicWindow graphicWindow) : base(graphicWindow)
			{
				int btnSize = 24;

				int temporaryVariable = 0;

				this.location = new System.Drawing.Point(2, 2);
				temporaryVariable = 0;
				// Each button sits one 25-pixel step (24 plus a 1-pixel gap) below the previous
				// one, with extra offsets of 30, 35, 40, 55 and 70 opening gaps between groups.
				// Example: the rotate button, third in line, lands at y = 2 + 2 × 25 + 2 + 30 =
				// 84.
				this.addCharacterBtn = new AnimationPlayGraphicWindow.BaseButton(this, new System.Drawing.Point(this.location.X, this.location.Y + temporaryVariable*(btnSize+1) + 2), "addCharacterPlain.gif", null, "addCharacterSelected.gif", false);
				temporaryVariable++;
				this.removeCharacterBtn = new AnimationPlayGraphicWindow.BaseButton(this, new System.Drawing.Point(this.location.X, this.location.Y + temporaryVariable*(btnSize+1) + 2), "removeObjectPlain.gif", null, "removeObjectSelected.gif", false);
				temporaryVariable++;

				this.rotationViewBtn = new AnimationPlayGraphicWindow.BaseButton(this, new System.Drawing.Point(this.location.X, this.location.Y + temporaryVariable*(btnSize + 1) + 2 + 30), "rotateViewPlain.gif", null, "rotateViewSelected.gif", true);
				temporaryVariable++;
				this.rotationViewBtn.Selected = true;
				this.panViewBtn = new AnimationPlayGraphicWindow.BaseButton(this, new System.Drawing.Point(this.location.X, this.location.Y + temporaryVariable*(btnSize + 1) + 2 + 30), "panViewPlain.gif", null, "panViewSelected.gif", true);
				temporaryVariable++;
				this.zoomViewBtn = new AnimationPlayGraphicWindow.BaseButton(this, new System.Drawing.Point(this.location.X, this.location.Y + temporaryVariable*(btnSize + 1) + 2 + 30), "zoomViewPlain.gif", null, "zoomViewSelected.gif", true);
				temporaryVariable++;
				this.cameraBtn = new AnimationPlayGraphicWindow.BaseButton(this, new System.Drawing.Point(this.location.X, this.location.Y + temporaryVariable*(btnSize + 1) + 2 + 35), "cameraPlain.gif", null, "cameraSelected.gif", true);
				temporaryVariable++;
				this.viewResetBtn = new AnimationPlayGraphicWindow.BaseButton(this, new System.Drawing.Point(this.location.X, this.location.Y + temporaryVariable*(btnSize + 1) + 2 + 40), "viewResetPlain.gif", null, "viewResetPlainSelected.gif", false);
				temporaryVariable++;
				this.floorVisibleBtn = new AnimationPlayGraphicWindow.BaseButton(this, new System.Drawing.Point(this.location.X, this.location.Y + temporaryVariable*(btnSize + 1) + 2 + 55), "floorUnselected.gif", null, "floorSelected.gif", true);
				temporaryVariable++;
				this.envirLightingBtn = new AnimationPlayGraphicWindow.BaseButton(this, new System.Drawing.Point(this.location.X, this.location.Y + temporaryVariable*(btnSize + 1) + 2 + 55), "envirLightPlain.gif", null, "envirLightSelected.gif", true);
				temporaryVariable++;
				this.backColorBtn = new AnimationPlayGraphicWindow.BaseButton(this, new System.Drawing.Point(this.location.X, this.location.Y + temporaryVariable*(btnSize + 1) + 2 + 70), "backColorPlain.gif", null, "backColorSelected.gif", false);
				temporaryVariable++;

				// List order decides which button wins a hit test and is also used to size the
				// panel, so the first entry must be the top button and the last the bottom one.
				this.buttons.Add(this.addCharacterBtn);
				this.buttons.Add(this.removeCharacterBtn);
				this.buttons.Add(this.rotationViewBtn);
				this.buttons.Add(this.panViewBtn);
				this.buttons.Add(this.zoomViewBtn);
				this.buttons.Add(this.cameraBtn);
				this.buttons.Add(this.viewResetBtn);
				this.buttons.Add(this.floorVisibleBtn);
				this.buttons.Add(this.envirLightingBtn);
				this.buttons.Add(this.backColorBtn);

				foreach(BaseControlUnit unit in this.buttons)
				{
					this.controls.Add(unit);
				}
				BaseButton leftTopBtn = (BaseButton)this.buttons[0];//Why this order? Because the direction of positive and negative of X, Y!
				BaseButton rightBottomBtn = (BaseButton)this.buttons[this.buttons.Count-1];
				// Height runs from the top of the first button to the bottom of the last: the
				// background colour button is at y = 2 + 9 × 25 + 2 + 70 = 299, so the height is
				// 299 + 24 − 4 = 319.
				this.size = new Size(btnSize, rightBottomBtn.location.Y + btnSize - leftTopBtn.location.Y);
			}
			#endregion

			#region Methods
			public override void InitializeDeviceObjects(Device device)
			{
				base.InitializeDeviceObjects (device);

				foreach(BaseButton unit in this.buttons)
				{
					unit.InitializeDeviceObjects(device);
				}
			}

			/// <summary>
			/// The three toggles take their selection from window state before drawing, so changes
			/// made elsewhere, such as ResetView ending camera follow, show on the next frame.
			/// </summary>
			public override void Render()
			{
				this.floorVisibleBtn.Selected = this.graphicWindow.ShowFloor;
				this.envirLightingBtn.Selected = !this.graphicWindow.lightManager.Cleared;
				this.cameraBtn.Selected = this.graphicWindow.viewFromAttachingCamera;

				foreach(BaseButton unit in this.buttons)
				{
					unit.Render();
				}
			}

			private BaseButton GetUnderCursorButton(int x, int y)
			{
				foreach(BaseButton button in this.buttons)
				{
					if(button.Contains(x, y))
					{
						return button;
					}
				}
				return null;
			}
			#endregion

			#region Overriding Inherited Methods
			public override void OnMouseEnter(object sender, System.EventArgs e)
			{

			}

			/// <summary>
			/// Completes the press begun in OnMouseDown: an action fires only when the release is
			/// over the same button that was pressed. For floor, lighting and camera the press
			/// switches the feature on and sets a just-turned-on flag; the release switches it off
			/// only when this press did not just switch it on, so one click turns it on and the
			/// next click turns it off.
			/// </summary>
			public override void OnMouseUp(object sender, MouseEventArgs e)
			{
				if(e.Button == MouseButtons.Left)
				{
					// In the case that user pressed on the button and released, but not left from the button
					if(this.floorVisibleBtn.Contains(e.X, e.Y) && this.underCursorBtn == this.floorVisibleBtn)
					{
						if(this.graphicWindow.ShowFloor && !this.justTurnOnFloor)
						{
							this.graphicWindow.ShowFloor = false;
						}
					}

					if(this.envirLightingBtn.Contains(e.X, e.Y) && this.underCursorBtn == this.envirLightingBtn)
					{
						if(!this.graphicWindow.lightManager.Cleared && !this.justTurnOnLightManager)
						{
							this.graphicWindow.SetLighting(false);
						}
					}

					if(this.cameraBtn.Contains(e.X, e.Y) && this.underCursorBtn == this.cameraBtn)
					{
						if(this.graphicWindow.viewFromAttachingCamera && !this.justTurnOnAttachingCamera)
						{
							this.graphicWindow.viewFromAttachingCamera = false;
						}
					}

					if(this.addCharacterBtn.Contains(e.X, e.Y) && this.underCursorBtn == this.addCharacterBtn)
					{
						this.graphicWindow.AddCharacter();
					}

					if(this.removeCharacterBtn.Contains(e.X, e.Y) && this.underCursorBtn == this.removeCharacterBtn)
					{
						this.graphicWindow.RemoveCharacter();
					}

					if(this.backColorBtn.Contains(e.X, e.Y) && this.underCursorBtn == this.backColorBtn)
					{
						// The interface is disabled while the modal colour dialog is open, so its
						// time is kept out of the animation clock.
						this.graphicWindow.InterfaceDisabled = true;
						ColorDialog colorDlg = new ColorDialog();
						colorDlg.FullOpen = true;
						colorDlg.SolidColorOnly = true;
						colorDlg.Color = this.graphicWindow.BackColor1;
						int[] customColors = this.graphicWindow.globalCustomColors;
						// Fallback custom colours used until some have been kept from an earlier
						// opening.
						if(customColors == null)
						{
							customColors = new int[]{10855077, 16760576};
						}
						colorDlg.CustomColors = customColors;
						if(DialogResult.OK == colorDlg.ShowDialog())
						{
							// Both background colours take the picked colour.
							this.graphicWindow.BackColor1 = this.graphicWindow.BackColor2 = colorDlg.Color;
						}
						// Custom colours are kept even when the dialog is cancelled, copied into a
						// new array for the next opening.
						if(colorDlg.CustomColors != null && colorDlg.CustomColors.Length != 0)
						{
							this.graphicWindow.globalCustomColors = new int[colorDlg.CustomColors.Length];
							for(int i = 0; i < colorDlg.CustomColors.Length; i++)
							{
								this.graphicWindow.globalCustomColors[i] = colorDlg.CustomColors[i];
							}
						}
						this.graphicWindow.InterfaceDisabled = false;
					}

					if(this.viewResetBtn.Contains(e.X, e.Y) && this.underCursorBtn == this.viewResetBtn)
					{
						this.graphicWindow.ResetView();
					}

					// Momentary buttons are released here; stuck-style buttons keep their
					// selection.
					foreach(BaseButton button in this.buttons)
					{
						if(!button.isStuckStyle)
						{
							button.Selected = false;
						}
					}
					// The just-turned-on flags last for one press and release only.
					this.justTurnOnFloor = false;
					this.justTurnOnLightManager = false;
					this.justTurnOnAttachingCamera = false;
				}
				else if(e.Button == MouseButtons.Right)
				{
					// In the case that user pressed on the button and released, but not left from the button
					if(this.floorVisibleBtn.Contains(e.X, e.Y) && this.underCursorBtn == this.floorVisibleBtn)
					{
						// A right release on the floor button opens the floor texture choice.
						// Characters that were running are paused first and exactly those are
						// resumed afterwards, so characters the user had paused stay paused.
						ArrayList pausedCharacterObjects = new ArrayList();
						foreach(CharacterObject characterObj in this.graphicWindow.playSet.characters)
						{
							if(!characterObj.characterInfo.Paused)
							{
								pausedCharacterObjects.Add(characterObj.characterInfo);
								characterObj.characterInfo.Pause();
							}
						}
						this.graphicWindow.InterfaceDisabled = true;
						this.graphicWindow.floor.SetTexture();
						this.graphicWindow.InterfaceDisabled = false;
						this.graphicWindow.FullRender();
						foreach(MasterCharacterInfo characterInfo in pausedCharacterObjects)
						{
							characterInfo.Resume();
						}
					}

					if(this.envirLightingBtn.Contains(e.X, e.Y) && this.underCursorBtn == this.envirLightingBtn)
					{
						// A right release on the lighting button opens the lighting settings
						// dialog, with the interface disabled around it.
						this.graphicWindow.InterfaceDisabled = true;

						EnvironmentLightingSettingForm lightSettingDlg = new EnvironmentLightingSettingForm(graphicWindow, null);
						lightSettingDlg.ShowDialog();
						lightSettingDlg.Dispose();

						this.graphicWindow.InterfaceDisabled = false;
					}
				}
			}

			/// <summary>
			/// Left presses only. The pressed button is remembered for OnMouseUp. Floor, lighting
			/// and camera are switched on at press time if they are off; other buttons are marked
			/// selected, and rotate, pan and zoom act as a radio group that also sets the window's
			/// chosen navigation mode. Any left press inside the panel area, over a button or not,
			/// stops that press from moving the view.
			/// </summary>
			public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				if(this.AreaContains(e.X, e.Y))
				{
					if(e.Button == MouseButtons.Left)
					{
						this.underCursorBtn = this.GetUnderCursorButton(e.X, e.Y);
						if(this.underCursorBtn != null)
						{
							if(underCursorBtn == this.floorVisibleBtn)
							{
								if(!this.graphicWindow.ShowFloor)
								{
									this.graphicWindow.ShowFloor = true;
									this.justTurnOnFloor = true;
								}
							}
							else if(underCursorBtn == this.envirLightingBtn)
							{
								if(this.graphicWindow.lightManager.Cleared)
								{
									this.graphicWindow.SetLighting(true);
									this.justTurnOnLightManager = true;
								}
							}
							else if(underCursorBtn == this.cameraBtn)
							{
								if(!this.graphicWindow.viewFromAttachingCamera)
								{
									// Going through the property captures the current view as the
									// follow start.
									this.graphicWindow.ViewFromAttachingCamera = true;
									this.justTurnOnAttachingCamera = true;
								}
							}
							else
							{
								this.underCursorBtn.Selected = true;
								if(this.underCursorBtn == this.rotationViewBtn || this.underCursorBtn == this.panViewBtn || this.underCursorBtn == this.zoomViewBtn)
								{
									// Turn off those buttons which are not underCursorBtn
									foreach(BaseButton btn in this.buttons)
									{
										if(btn == this.rotationViewBtn || btn == this.panViewBtn || btn == this.zoomViewBtn)
										{
											if(btn != this.underCursorBtn)
											{
												btn.Selected = false;
											}
										}
									}

									// Set the view navigating type chosen
									if(this.underCursorBtn == this.rotationViewBtn)
									{
										this.graphicWindow.viewNavigateTypeChosen = ViewNavigateType.Rotate;
									}
									else if(this.underCursorBtn == this.panViewBtn)
									{
										this.graphicWindow.viewNavigateTypeChosen = ViewNavigateType.Pan;
									}
									else if(this.underCursorBtn == this.zoomViewBtn)
									{
										this.graphicWindow.viewNavigateTypeChosen = ViewNavigateType.Zoom;
									}
								}
							}
						}
						this.graphicWindow.cursorClerk.canAdjustView = false;
					}
				}
			}

			/// <summary>
			/// Hover highlighting runs only while no mouse button is held: every highlight is
			/// cleared and the button under the cursor is highlighted again.
			/// </summary>
			public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				if(this.AreaContains(e.X, e.Y))
				{
					if(e.Button == MouseButtons.None)
					{
						foreach(BaseButton button in this.buttons)
						{
							button.Highlighted = false;
						}
						
						this.underCursorBtn = this.GetUnderCursorButton(e.X, e.Y);
						if(this.underCursorBtn != null)
						{
							this.graphicWindow.isCursorHoveringControlUnits = true;
							this.underCursorBtn.Highlighted = true;
						}
					}
				}
			}

			public override void OnMouseLeave(object sender, System.EventArgs e)
			{
			}

			#endregion

			#region Dispose
			public override void Dispose()
			{
				base.Dispose ();

				foreach(BaseButton unit in this.buttons)
				{
					unit.Dispose();
				}
			}
			#endregion
		}

		/// <summary>
		/// Window-level buttons along the top (design, help, minimise, close) and the speed track
		/// bar. Button clicks act on release over the button that was hovered before the press; the
		/// track bar receives every mouse event and sets the play speed.
		/// </summary>
		private class MiscControlPanelH : ControlPanel
		{
			#region Fields
			private WindowButton minimizeButton;
			private WindowButton closeButton;
			private WindowButton helpButton;
			private WindowButton designButton;
			private SpeedTrackBar speedTrackBar;

			private AnimationPlayGraphicWindow.BaseButton underCursorBtn = null;

			private bool helpShowed = false;

			private ArrayList buttons = new ArrayList();
			#endregion

			#region Constructors
			public MiscControlPanelH(AnimationPlayGraphicWindow graphicWindow) : base(graphicWindow)
			{
				this.location = new System.Drawing.Point(2, 2);
				this.size = new System.Drawing.Size(10, 10);
				// Button x positions are fixed: design 300, help 350, minimise 400, close 450, all
				// at y 2.
				this.minimizeButton = new AnimationPlayGraphicWindow.MiscControlPanelH.WindowButton(this, new System.Drawing.Point(400, 2), "minimizeWindowPlain.gif", "minimizeWindowHighlighted.gif", "minimizeWindowSelected.gif", false);
				this.closeButton = new AnimationPlayGraphicWindow.MiscControlPanelH.WindowButton(this, new System.Drawing.Point(450, 2), "closeWindowPlain.gif", "closeWindowHighlighted.gif", "closeWindowSelected.gif", false);
				this.helpButton = new AnimationPlayGraphicWindow.MiscControlPanelH.WindowButton(this, new System.Drawing.Point(350, 2), "helpWindowPlain.gif", "helpWindowHighlighted.gif", "helpWindowSelected.gif", false);
				this.designButton = new AnimationPlayGraphicWindow.MiscControlPanelH.WindowButton(this, new System.Drawing.Point(300, 2), "designBtnPlain.gif", "designBtnHighlighted.gif", "designBtnSelected.gif", false);
				this.speedTrackBar = new MiscControlPanelH.SpeedTrackBar(this, new System.Drawing.Point(350, 2), "speedTbr.gif", "speedIndicator.gif", null, false);

				this.buttons.Add(this.minimizeButton);
				this.buttons.Add(this.closeButton);
				this.buttons.Add(this.helpButton);
				this.buttons.Add(this.designButton);
				this.buttons.Add(this.speedTrackBar);

				foreach(BaseControlUnit unit in this.buttons)
				{
					this.controls.Add(unit);
				}
				this.controls.Add(this.speedTrackBar);
			}
			#endregion

			#region Methods
			public override void InitializeDeviceObjects(Device device)
			{
				base.InitializeDeviceObjects (device);

				foreach(BaseButton button in this.buttons)
				{
					button.InitializeDeviceObjects(device);
				}
			}
			public override void Render()
			{
			}

			private BaseButton GetUnderCursorButton(int x, int y)
			{
				foreach(BaseButton button in this.buttons)
				{
					if(button.Contains(x, y))
					{
						return button;
					}
				}
				return null;
			}
			#endregion

			#region Overriding Inherited Methods
			public override void OnMouseEnter(object sender, System.EventArgs e)
			{

			}

			public override void OnMouseUp(object sender, MouseEventArgs e)
			{
				// The track bar is told first, so a drag ends even when the release is outside the
				// panel.
				this.speedTrackBar.OnMouseUp(sender, e);
				if(e.Button == MouseButtons.Left)
				{
					// In the case that user pressed on the button and released, but not left from the button
					if(this.AreaContains(e.X, e.Y))
					{
						if(this.underCursorBtn != null)
						{
							if(this.underCursorBtn.Contains(e.X, e.Y))
							{
								if(this.underCursorBtn == this.closeButton)
								{
									this.graphicWindow.mainForm.Close();
								}
								else if(this.underCursorBtn == this.minimizeButton)
								{
									this.graphicWindow.mainForm.WindowState = FormWindowState.Minimized;
								}
								else if(this.underCursorBtn == this.helpButton)
								{
									// The help file is looked for in a Help folder under a name
									// built from product name and version. The first help click
									// opens the introduction topic; later clicks open the table of
									// contents.
									string helpFileName = AbstractGraphicWindow.ProdName + " " + AbstractGraphicWindow.Version + " Help.chm";
									string helpFileFullName =  "Help\\" + helpFileName;
									string helpFileTopicFullName = helpFileName + "::/Topics/Animation Player/IntroductionToAnimationPlay.htm";
									if(this.helpShowed)
									{
										Help.ShowHelp(this.graphicWindow.mainForm, helpFileFullName, HelpNavigator.TableOfContents);
									}
									else
									{
										Help.ShowHelp(this.graphicWindow.mainForm, helpFileFullName, HelpNavigator.Topic, helpFileTopicFullName);
									}
									this.helpShowed = true;
								}
								else if(this.underCursorBtn == this.designButton)
								{
									((LanlaNor.AnimationPlay.AnimationPlayForm)this.graphicWindow.mainForm).GotoAnimationDesigner = true;
									this.graphicWindow.mainForm.Close();
								}
							}
						}
					}
					// Every left release clears selection and highlight on all buttons and forgets
					// the hovered one, so the next action needs a fresh hover.
					foreach(BaseButton button in this.buttons)
					{
						button.Selected = false;
						button.Highlighted = false;
					}
					this.underCursorBtn = null;
				}
			}

			/// <summary>
			/// A left press inside the panel selects the button OnMouseMove last found under the
			/// cursor; a press without a prior hover selects nothing.
			/// </summary>
			public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				if(this.AreaContains(e.X, e.Y))
				{
					this.speedTrackBar.OnMouseDown(sender, e);
				}
				if(this.AreaContains(e.X, e.Y))
				{
					if(e.Button == MouseButtons.Left)
					{
						if(this.underCursorBtn != null)
						{
							this.underCursorBtn.Selected = true;
							this.graphicWindow.cursorClerk.canAdjustView = false;
						}
					}
				}
			}

			public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				// The track bar gets every move, so its drag keeps working outside the panel
				// rectangle.
				this.speedTrackBar.OnMouseMove(sender, e);
				if(e.Button == MouseButtons.None)
				{
					foreach(BaseButton button in this.buttons)
					{
						button.Highlighted = false;
					}
					if(this.AreaContains(e.X, e.Y))
					{
						this.underCursorBtn = this.GetUnderCursorButton(e.X, e.Y);
						if(this.underCursorBtn != null)
						{
							this.graphicWindow.isCursorHoveringControlUnits = true;
							this.underCursorBtn.Highlighted = true;
						}
					}
				}
			}

			public override void OnMouseLeave(object sender, System.EventArgs e)
			{
			}
			#endregion

			#region Dispose
			public override void Dispose()
			{
				base.Dispose ();

				foreach(BaseButton unit in this.buttons)
				{
					unit.Dispose();
				}
			}
			#endregion

			/// <summary>
			/// Horizontal slider for play speed. The indicator's offset from the centre maps to a
			/// value from -100 to 100, and each step changes the speed by a compounding 3 percent.
			/// A left drag on the indicator moves it by the mouse delta, a left click elsewhere in
			/// the bar moves it one step toward the click, and a right click resets it to 0.
			/// </summary>
			private class SpeedTrackBar : WindowButton
			{
				#region Fields
				private System.Drawing.Point indicatorLocation;
				private System.Drawing.Size indicatorSize = new Size(16, 16);
				/// <summary>
				/// Clickable strip of the bar, relative to the bar's location.
				/// </summary>
				private System.Drawing.Rectangle containBoxRect = new System.Drawing.Rectangle(19, 2, 217, 17);

				private int maxVal = 100;
				private int minVal = -100;
				private int centerPos;

				/// <summary>
				/// Two triangles covering a downward-pointing indicator inside its 16 × 16 box;
				/// IndicatorContainsPoint tests them so the empty lower corners beside the point do
				/// not grab the indicator.
				/// </summary>
				System.Drawing.Point indicatorTriangleLPoint1 = new Point(0, 0);
				System.Drawing.Point indicatorTriangleLPoint2 = new Point(7, 0);
				System.Drawing.Point indicatorTriangleLPoint3 = new Point(7, 15);
				System.Drawing.Point indicatorTriangleRPoint1 = new Point(8, 0);
				System.Drawing.Point indicatorTriangleRPoint2 = new Point(15, 0);
				System.Drawing.Point indicatorTriangleRPoint3 = new Point(8, 15);

				private bool mouseDownOnIndicator = false;
				private int mouseXSave = 0;

				#endregion
				#region Constructors
				public SpeedTrackBar(AnimationPlayGraphicWindow.ControlPanel miscControlPanel, System.Drawing.Point location, string imageFileNamePlain, string imageFileNameHighlighted, string imageFileNameSelected, bool isStuckStyle) : base(miscControlPanel, location, imageFileNamePlain, imageFileNameHighlighted, imageFileNameSelected, isStuckStyle)
				{
					// The centre is half of the 256-pixel width, 128; the indicator starts at
					// value 0, which also sets a speed factor of 1.
					this.size = new System.Drawing.Size(256, 32);
					this.centerPos = this.size.Width/2;
					this.ResetPosition();
				}
				#endregion

				#region Methods
				public void OnMouseUp(object sender, MouseEventArgs e)
				{
					if(e.Button == MouseButtons.Left)
					{
						this.mouseDownOnIndicator = false;
					}
				}

				public void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
				{
					if(e.Button == MouseButtons.Left)
					{
						if(this.IndicatorContainsPoint(e.X, e.Y))
						{
							this.mouseDownOnIndicator = true;
							this.mouseXSave = e.X;
						}
						else if(this.containeBoxContains(e.X, e.Y))
						{
							// Only the side of the click relative to the indicator centre matters;
							// the indicator moves a single step toward it.
							int mouseAbsPos = e.X - this.location.X - (this.indicatorLocation.X + this.indicatorSize.Width/2);//Not absolute value

							if(mouseAbsPos > 0)
							{
								this.MovePosition(1);
							}
							else if(mouseAbsPos < 0)
							{
								this.MovePosition(-1);
							}
						}
					}
					else if(e.Button == MouseButtons.Right)
					{
						if(this.containeBoxContains(e.X, e.Y))
						{
							this.ResetPosition();
						}
					}
				}

				public void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
				{
					if(e.Button == MouseButtons.Left && this.mouseDownOnIndicator)
					{
						// The delta from the last mouse x moves the indicator, and MovePosition
						// clamps it at the range limits.
						this.MovePosition(e.X - this.mouseXSave);
						this.mouseXSave = e.X;						
					}
				}

				private bool containeBoxContains(int x, int y)
				{
					Rectangle boxRect = new Rectangle(new System.Drawing.Point(this.location.X + this.containBoxRect.X, this.location.Y + this.containBoxRect.Y), this.containBoxRect.Size);
					return boxRect.Contains(x, y);
				}

				private bool IndicatorContainsPoint(int x, int y)
				{
					Rectangle indicatorRect = new Rectangle(new System.Drawing.Point(this.location.X + this.indicatorLocation.X, this.location.Y + this.indicatorLocation.Y), this.indicatorSize);
					
					if(indicatorRect.Contains(x, y))
					{
						if(My3DUtil.IsTriangleContainsPoint(new Vector2(x - this.location.X - this.indicatorLocation.X, y - this.location.Y - this.indicatorLocation.Y),
							new Vector2(this.indicatorTriangleLPoint1.X, this.indicatorTriangleLPoint1.Y), new Vector2(this.indicatorTriangleLPoint2.X, this.indicatorTriangleLPoint2.Y), new Vector2(this.indicatorTriangleLPoint3.X, this.indicatorTriangleLPoint3.Y)))
						{
							return true;
						}
						if(My3DUtil.IsTriangleContainsPoint(new Vector2(x - this.location.X - this.indicatorLocation.X, y - this.location.Y - this.indicatorLocation.Y),
							new Vector2(this.indicatorTriangleRPoint1.X, this.indicatorTriangleRPoint1.Y), new Vector2(this.indicatorTriangleRPoint2.X, this.indicatorTriangleRPoint2.Y), new Vector2(this.indicatorTriangleRPoint3.X, this.indicatorTriangleRPoint3.Y)))
						{
							return true;
						}
					}
					return false;
				}

				/// <summary>
				/// The value is the indicator centre's offset from the bar centre, x + 8 − 128; an
				/// indicator x of 130 gives 10.
				/// </summary>
				private int GetValueFromePosition()
				{
					return this.indicatorLocation.X + this.indicatorSize.Width/2 - this.centerPos;
				}

				/// <summary>
				/// Inverse of the above: value + 120 gives the indicator x, so value 0 places it at
				/// 120.
				/// </summary>
				private int GetPositionFrameValue(int val)
				{
					return val + (this.centerPos - this.indicatorSize.Width/2);
				}

				private void ResetPosition()
				{
					this.SetPosition(this.GetPositionFrameValue(0));
					this.SetModifier();
				}

				/// <summary>
				/// Moves by the amount and, if the value passes ±100, snaps to the limit before the
				/// speed is updated. Example: at 98 a move of 5 reaches 103 and snaps back to 100.
				/// </summary>
				private void MovePosition(int amount)
				{
					this.SetPosition(this.indicatorLocation.X + amount);
					
					int val = this.GetValueFromePosition();
					if(val > maxVal)
					{
						this.SetPosition(this.GetPositionFrameValue(maxVal));
					}
					else if(val< minVal)
					{
						this.SetPosition(this.GetPositionFrameValue(minVal));
					}
					this.SetModifier();
				}

				/// <summary>
				/// Compounds 3 percent per step: the factor is 1.03 raised to the value above zero,
				/// and 0.97 raised to its size below zero. Examples: 10 gives about 1.344, -10
				/// about 0.737, 100 about 19.2 and -100 about 0.048. The result goes to the
				/// window's SetAppTimeModifier.
				/// </summary>
				private void SetModifier()
				{
					float val = this.GetValueFromePosition();
					float round = 0.03f; //increase or decrease by 3%
					float modifier = 1.0f;

					if(val >= 0)//Increasing
					{
						for (int i = 0; i < val; i++)
						{
							modifier += modifier*round;
						}
					}
					else//Decreasing
					{
						for (int i = 0; i < Math.Abs(val); i++)
						{
							modifier -= modifier*round;
						}
					}
					this.controlPanel.graphicWindow.SetAppTimeModifier(modifier);
				}

				private void SetPosition(int x)
				{
					this.indicatorLocation = new System.Drawing.Point(x, 2);
				}

				/// <summary>
				/// The track image is drawn from plainTx at the full 256 × 32 size; the highlighted
				/// texture slot holds the indicator image, drawn 16 × 16 at the indicator's offset.
				/// </summary>
				public override void Render()
				{
					Texture tx = this.plainTx; 
					if(tx != null)
					{
						Sprite sprite = this.controlPanel.sprite;
						sprite.Begin(SpriteFlags.AlphaBlend);
						sprite.Draw(tx, new Rectangle(new System.Drawing.Point(0, 0), this.size), new Vector3(0, 0, 0), new Vector3(this.location.X, this.location.Y, 0), System.Drawing.Color.White);
						sprite.End();
					}

					tx = this.highlightedTx; 
					if(tx != null)
					{
						Sprite sprite = this.controlPanel.sprite;
						sprite.Begin(SpriteFlags.AlphaBlend);
						sprite.Draw(tx, new Rectangle(new System.Drawing.Point(0, 0), this.indicatorSize), new Vector3(0, 0, 0), new Vector3(this.location.X + this.indicatorLocation.X, this.location.Y + this.indicatorLocation.Y, 0), System.Drawing.Color.White);
						sprite.End();
					}
				}
				#endregion
			}

			private class WindowButton : AnimationPlayGraphicWindow.BaseButton
			{
				#region Constructors
				public WindowButton(AnimationPlayGraphicWindow.ControlPanel miscControlPanel, System.Drawing.Point location, string imageFileNamePlain, string imageFileNameHighlighted, string imageFileNameSelected, bool isStuckStyle) : base(miscControlPanel, location, imageFileNamePlain, imageFileNameHighlighted, imageFileNameSelected, isStuckStyle)
				{}
				
				#endregion

				#region Methods
				/// <summary>
				/// The hit area is shrunk by 2 pixels on every side, so a 24 × 24 button reacts
				/// only to its central 20 × 20.
				/// </summary>
				public override bool Contains(int x, int y)
				{
					if(new Rectangle(new System.Drawing.Point(this.location.X + 2, this.location.Y + 2), new System.Drawing.Size(this.size.Width - 4, this.size.Height - 4)).Contains(x, y))
					{
						return true;
					}
					return false;
				}
				#endregion
			}
		}

		/// <summary>
		/// Button with plain, highlighted and selected textures that it releases in Dispose.
		/// Highlighted and Selected are plain flags; isStuckStyle marks toggle-style buttons that
		/// the column's OnMouseUp does not deselect.
		/// </summary>
		private class BaseButton : BaseControlUnit
		{
			#region Fields
			protected AnimationPlayGraphicWindow.ControlPanel controlPanel;

			protected Texture plainTx = null;
			protected Texture highlightedTx = null;
			protected Texture selectedTx = null;

			public bool isStuckStyle = false;

			private bool highlighted = false;
			private bool selected = false;
			public bool Highlighted
			{
				get
				{
					return highlighted;
				}
				set
				{
					this.highlighted = value;
				}
			}
			public bool Selected
			{
				get
				{
					return selected;
				}
				set
				{
					this.selected = value;
				}
			}
			/// <summary>
			/// Placeholder position, replaced by the constructor.
			/// </summary>
			public System.Drawing.Point location = new System.Drawing.Point(500, 500);
			protected System.Drawing.Size size = new System.Drawing.Size(24, 24);

			public string imageFileNamePlain;
			public string imageFileNameHighlighted;
			private string imageFileNameSelected;
			#endregion

			#region Constructors
			public BaseButton(AnimationPlayGraphicWindow.ControlPanel miscControlPanel, System.Drawing.Point location, string imageFileNamePlain, string imageFileNameHighlighted, string imageFileNameSelected, bool isStuckStyle)
			{
				this.controlPanel = miscControlPanel;

				this.location = location;
				this.imageFileNamePlain = imageFileNamePlain;
				this.imageFileNameHighlighted = imageFileNameHighlighted;
				this.imageFileNameSelected = imageFileNameSelected;
				this.isStuckStyle = isStuckStyle;
			}
			#endregion

			#region Methods
			public virtual void InitializeDeviceObjects(Device device)
			{

			}
			public override bool Contains(int x, int y)
			{
				if(new Rectangle(this.location, this.size).Contains(x, y))
				{
					return true;
				}
				return false;
			}
			public void Move(int x, int y)
			{
				this.location = new System.Drawing.Point(this.location.X + x, this.location.Y + y);
			}

			public virtual void Render()
			{}
			
			public void Dispose()
			{
				if(this.plainTx != null)
				{
					this.plainTx.Dispose();
				}
				if(this.highlightedTx != null)
				{
					this.highlightedTx.Dispose();
				}
				if(this.selectedTx != null)
				{
					this.selectedTx.Dispose();
				}
			}
			#endregion
		}

		/// <summary>
		/// Three-by-three pad near the bottom of the view: corner buttons turn the selected
		/// character, edge buttons move it and the centre button drags the pad. UpdateCharacters
		/// and IsPlayingAnimation read the pressed state through RotateCWBtnDown, MoveUpBtnDown and
		/// the related properties.
		/// </summary>
		private class ObjectManipulateManager : ControlPanel
		{
			#region Sub-Classes
			private class RotationButtonCWTop : BaseButton
			{
				public RotationButtonCWTop(AnimationPlayGraphicWindow.ObjectManipulateManager objectManipulateManager, System.Drawing.Point location)
					: base(objectManipulateManager, location)
				{}
				public override void InitializeDeviceObjects(Device device)
				{}
			}
			private class RotationButtonCWBottom : BaseButton
			{
				public RotationButtonCWBottom(AnimationPlayGraphicWindow.ObjectManipulateManager objectManipulateManager, System.Drawing.Point location)
					: base(objectManipulateManager, location)
				{}
				public override void InitializeDeviceObjects(Device device)
				{}
			}
			private class RotationButtonCCWTop : BaseButton
			{
				public RotationButtonCCWTop(AnimationPlayGraphicWindow.ObjectManipulateManager objectManipulateManager, System.Drawing.Point location)
					: base(objectManipulateManager, location)
				{}
				public override void InitializeDeviceObjects(Device device)
				{}
			}
			private class RotationButtonCCWBottom : BaseButton
			{
				public RotationButtonCCWBottom(AnimationPlayGraphicWindow.ObjectManipulateManager objectManipulateManager, System.Drawing.Point location)
					: base(objectManipulateManager, location)
				{}
				public override void InitializeDeviceObjects(Device device)
				{}
			}
			private class MotionButtonTop : BaseButton
			{
				public MotionButtonTop(AnimationPlayGraphicWindow.ObjectManipulateManager objectManipulateManager, System.Drawing.Point location)
					: base(objectManipulateManager, location)
				{}
				public override void InitializeDeviceObjects(Device device)
				{}
			}
			private class MotionButtonBottom : BaseButton
			{
				public MotionButtonBottom(AnimationPlayGraphicWindow.ObjectManipulateManager objectManipulateManager, System.Drawing.Point location)
					: base(objectManipulateManager, location)
				{}
				public override void InitializeDeviceObjects(Device device)
				{}
			}
			private class MotionButtonLeft : BaseButton
			{
				public MotionButtonLeft(AnimationPlayGraphicWindow.ObjectManipulateManager objectManipulateManager, System.Drawing.Point location)
					: base(objectManipulateManager, location)
				{}
				public override void InitializeDeviceObjects(Device device)
				{}
			}
			private class MotionButtonRight : BaseButton
			{
				public MotionButtonRight(AnimationPlayGraphicWindow.ObjectManipulateManager objectManipulateManager, System.Drawing.Point location)
					: base(objectManipulateManager, location)
				{}
				public override void InitializeDeviceObjects(Device device)
				{}
			}
			private class CenterButton : BaseButton
			{
				public CenterButton(AnimationPlayGraphicWindow.ObjectManipulateManager objectManipulateManager, System.Drawing.Point location)
					: base(objectManipulateManager, location)
				{}
				public override void InitializeDeviceObjects(Device device)
				{}
			}
			/// <summary>
			/// This nested BaseButton hides the window-level class of the same name inside the pad,
			/// so the pad's buttons track Pressed instead of Selected and draw through the pad's
			/// sprite.
			/// </summary>
			private class BaseButton : BaseControlUnit
			{
				#region Fields
				protected AnimationPlayGraphicWindow.ObjectManipulateManager objectManipulateManager;

				protected Texture plainTx = null;
				protected Texture highlightedTx = null;
				protected Texture pressedTx = null;

				private bool highlighted = false;
				private bool pressed = false;
				public bool Highlighted
				{
					get
					{
						return highlighted;
					}
					set
					{
						this.highlighted = value;
					}
				}
				public bool Pressed
				{
					get
					{
						return pressed;
					}
					set
					{
						this.pressed = value;
					}
				}
				public System.Drawing.Point location = new System.Drawing.Point(500, 500);
				private System.Drawing.Size size = new System.Drawing.Size(24, 24);
				#endregion

				#region Constructors
				public BaseButton(AnimationPlayGraphicWindow.ObjectManipulateManager objectManipulateManager, System.Drawing.Point location)
				{
					this.objectManipulateManager = objectManipulateManager;

					this.location = location;
				}
				#endregion

				#region Methods
				public virtual void InitializeDeviceObjects(Device device)
				{

				}
				public override bool Contains(int x, int y)
				{
					if(new Rectangle(this.location, this.size).Contains(x, y))
					{
						return true;
					}
					return false;
				}
				public void Move(int x, int y)
				{
					this.location = new System.Drawing.Point(this.location.X + x, this.location.Y + y);
				}

				/// <summary>
				/// Pressed wins over highlighted, which wins over plain; nothing is drawn when the
				/// chosen texture is null.
				/// </summary>
				public virtual void Render()
				{
					Texture tx;
					if(this.pressed)
					{
						tx = this.pressedTx;
					}
					else if(this.highlighted)
					{
						tx = this.highlightedTx;
					}
					else
					{
						tx = this.plainTx;
					}
					if(tx != null)
					{
						Sprite sprite = this.objectManipulateManager.sprite;
						sprite.Begin(SpriteFlags.AlphaBlend);
						sprite.Draw(tx, new Rectangle(new System.Drawing.Point(0, 0), this.size), new Vector3(0, 0, 0), new Vector3(this.location.X, this.location.Y, 0), System.Drawing.Color.White);
						sprite.End();
					}
				}
			
				public void Dispose()
				{
					if(this.plainTx != null)
					{
						this.plainTx.Dispose();
					}
					if(this.highlightedTx != null)
					{
						this.highlightedTx.Dispose();
					}
					if(this.pressedTx != null)
					{
						this.pressedTx.Dispose();
					}
				}
				#endregion
			}
			#endregion
			
			#region Fields

			private enum Buttons
			{
				RotationButtonCWTop,
				RotationButtonCWBottom,
				RotationButtonCCWTop,
				RotationButtonCCWBottom,
				MotionButtonTop,
				MotionButtonBottom,
				MotionButtonLeft,
				MotionButtonRight,
			}
			private RotationButtonCWTop rotationButtonCWTop;
			private RotationButtonCWBottom rotationButtonCWBottom;
			private RotationButtonCCWTop rotationButtonCCWTop;
			private RotationButtonCCWBottom rotationButtonCCWBottom;
			private MotionButtonTop motionButtonTop;
			private MotionButtonBottom motionButtonBottom;
			private MotionButtonLeft motionButtonLeft;
			private MotionButtonRight motionButtonRight;
			private CenterButton centerButton;

			private bool leftMouseDown = false;
			private bool middleMouseDown = false;
			private bool rightMouseDown = false;
			public bool LeftMouseDown
			{
				get
				{
					return this.leftMouseDown;
				}
			}
			public bool MiddleMouseDown
			{
				get
				{
					return this.middleMouseDown;
				}
			}
			public bool RightMouseDown
			{
				get
				{
					return this.rightMouseDown;
				}
			}
			public bool RotateCWBtnDown
			{
				get
				{
					// Either clockwise corner button counts as a clockwise turn; the
					// counter-clockwise property below works the same way.
					return this.rotationButtonCWTop.Pressed || this.rotationButtonCWBottom.Pressed;
				}
			}
			public bool RotateCCWBtnDown
			{
				get
				{
					return this.rotationButtonCCWTop.Pressed || this.rotationButtonCCWBottom.Pressed;
				}
			}
			public bool MoveUpBtnDown
			{
				get
				{
					return this.motionButtonTop.Pressed;
				}
			}
			public bool MoveDownBtnDown
			{
				get
				{
					return this.motionButtonBottom.Pressed;
				}
			}
			public bool MoveLeftBtnDown
			{
				get
				{
					return this.motionButtonLeft.Pressed;
				}
			}
			public bool MoveRightBtnDown
			{
				get
				{
					return this.motionButtonRight.Pressed;
				}
			}

			private ArrayList buttons = new ArrayList();
			#endregion

			#region Constructors
			public ObjectManipulateManager(AnimationPlayGraphicWindow graphicWindow) : base(graphicWindow)
			{
				int btnSize = 24;
				// The pad is 74 pixels square: three 24-pixel buttons with 1-pixel gaps, plus 2.
				// It is centred horizontally with its bottom 75 pixels above the target's bottom
				// edge, so an 800 × 600 target places it at (363, 451).
				this.size = new Size(2 + 3*btnSize, 2 + 3*btnSize);
				this.location = new Point(this.graphicWindow.RenderTarget.Width/2 - this.size.Width/2, this.graphicWindow.RenderTarget.Height-this.size.Height - 75);
				// Layout: counter-clockwise top at top left, move-up at top centre, clockwise top
				// at top right; move-left, centre and move-right in the middle row; clockwise
				// bottom at bottom left, move-down at bottom centre, counter-clockwise bottom at
				// bottom right.
				this.rotationButtonCWTop = new ObjectManipulateManager.RotationButtonCWTop(this, new System.Drawing.Point(this.location.X + 2*(btnSize+1), this.location.Y));
				this.rotationButtonCWBottom = new ObjectManipulateManager.RotationButtonCWBottom(this, new System.Drawing.Point(this.location.X, this.location.Y + 2*(btnSize+1)));
				this.rotationButtonCCWTop = new ObjectManipulateManager.RotationButtonCCWTop(this, new System.Drawing.Point(this.location.X, this.location.Y));
				this.rotationButtonCCWBottom = new ObjectManipulateManager.RotationButtonCCWBottom(this, new System.Drawing.Point(this.location.X + 2*(btnSize+1), this.location.Y + 2*(btnSize+1)));
				this.motionButtonTop = new ObjectManipulateManager.MotionButtonTop(this, new System.Drawing.Point(this.location.X + (btnSize+1), this.location.Y));
				this.motionButtonBottom = new ObjectManipulateManager.MotionButtonBottom(this, new System.Drawing.Point(this.location.X + (btnSize+1), this.location.Y + 2*(btnSize+1)));
				this.motionButtonLeft = new ObjectManipulateManager.MotionButtonLeft(this, new System.Drawing.Point(this.location.X, this.location.Y + (btnSize+1)));
				this.motionButtonRight = new ObjectManipulateManager.MotionButtonRight(this, new System.Drawing.Point(this.location.X + 2*(btnSize+1), this.location.Y + (btnSize+1)));
				this.centerButton = new ObjectManipulateManager.CenterButton(this, new System.Drawing.Point(this.location.X + (btnSize+1), this.location.Y + (btnSize+1)));

				this.buttons.Add(this.rotationButtonCWTop);
				this.buttons.Add(this.rotationButtonCWBottom);
				this.buttons.Add(this.rotationButtonCCWTop);
				this.buttons.Add(this.rotationButtonCCWBottom);
				this.buttons.Add(this.motionButtonTop);
				this.buttons.Add(this.motionButtonBottom);
				this.buttons.Add(this.motionButtonLeft);
				this.buttons.Add(this.motionButtonRight);
				this.buttons.Add(this.centerButton);

				foreach(BaseControlUnit unit in this.buttons)
				{
					this.controls.Add(unit);
				}
			}
			#endregion

			#region Methods
			public override void InitializeDeviceObjects(Device device)
			{
				base.InitializeDeviceObjects (device);

				foreach(BaseButton unit in this.buttons)
				{
					unit.InitializeDeviceObjects(device);
				}
			}
			public override void Render()
			{
				foreach(BaseButton unit in this.buttons)
				{
					unit.Render();
				}
			}

			private BaseButton GetUnderCursorButton(int x, int y)
			{
				foreach(BaseButton button in this.buttons)
				{
					if(button.Contains(x, y))
					{
						return button;
					}
				}
				return null;
			}
			#endregion

			#region Overriding Inherited Methods
			public override void OnMouseEnter(object sender, System.EventArgs e)
			{

			}

			/// <summary>
			/// Clears the flag of the released mouse button. Pad buttons are released only when no
			/// tracked mouse button is still down, so letting go of one of two held buttons keeps
			/// the move going. A left release also ends a pad drag.
			/// </summary>
			public override void OnMouseUp(object sender, MouseEventArgs e)
			{
				if(e.Button == MouseButtons.Left)
				{
					this.leftMouseDown = false;
				}
				else if(e.Button == MouseButtons.Middle)
				{
					this.middleMouseDown = false;
				}
				else if(e.Button == MouseButtons.Right)
				{
					this.rightMouseDown = false;
				}

				if(!this.leftMouseDown && !this.middleMouseDown && !this.rightMouseDown)
				{
					foreach(BaseButton button in this.buttons)
					{
						button.Pressed = false;
					}
				}
				if(e.Button == MouseButtons.Left)
				{
					this.movingPosition = false;
				}
			}

			/// <summary>
			/// A left or right press on any of the eight arrow buttons presses it; a middle press
			/// presses only the up and down buttons. Each such press stops the view from
			/// navigating. A left press on the centre button starts dragging the pad from the
			/// cursor position.
			/// </summary>
			public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				if(this.AreaContains(e.X, e.Y))
				{
					ObjectManipulateManager.BaseButton underCursorBtn = this.GetUnderCursorButton(e.X, e.Y);
					if(underCursorBtn != null)
					{
						if(e.Button == MouseButtons.Left || e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
						{
							if(e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
							{
								if(e.Button == MouseButtons.Left)
								{
									this.leftMouseDown = true;
								}
								else if(e.Button == MouseButtons.Right)
								{
									this.rightMouseDown = true;
								}

								if(underCursorBtn == this.rotationButtonCWTop ||
									underCursorBtn == this.rotationButtonCWBottom ||
									underCursorBtn == this.rotationButtonCCWTop ||
									underCursorBtn == this.rotationButtonCCWBottom ||
									underCursorBtn == this.motionButtonTop ||
									underCursorBtn == this.motionButtonBottom ||
									underCursorBtn == this.motionButtonLeft ||
									underCursorBtn == this.motionButtonRight)
								{
									underCursorBtn.Highlighted = false;
									underCursorBtn.Pressed = true;
									this.graphicWindow.cursorClerk.canAdjustView = false;
								}
							}
							else if(e.Button == MouseButtons.Middle)
							{
								this.middleMouseDown = true;
								if(underCursorBtn == this.motionButtonTop ||
									underCursorBtn == this.motionButtonBottom)
								{
									underCursorBtn.Highlighted = false;
									underCursorBtn.Pressed = true;
									this.graphicWindow.cursorClerk.canAdjustView = false;
								}
							}
						}

						if(e.Button == MouseButtons.Left)
						{
							if(this.centerButton == underCursorBtn)
							{
								this.movingPosition = true;
								this.scrXSave = e.X;
								this.scrYSave = e.Y;
								this.graphicWindow.cursorClerk.canAdjustView = false;
							}
						}
					}
				}
			}

			public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				// While dragging, the pad follows the cursor when the cursor is inside the
				// boundary rectangle, or when the move since the last event points toward the
				// bottom centre of the target (positive dot product), so a pad dragged outside can
				// only be pulled back. Example in 800 × 600: from (5, 300) to (10, 302), (5,
				// 2)·(395, 300) > 0 and it moves; to (0, 300) gives −1975 and it stays. The saved
				// position updates either way, so a refused move is dropped, not stored up.
				if(this.AreaContains(e.X, e.Y) || this.movingPosition && e.Button == MouseButtons.Left)
				{
					if(this.movingPosition && e.Button == MouseButtons.Left)
					{
						bool removeAble = false;

						Rectangle rect = base.renderWindowBondaryRectangle;
						if(rect.Contains(e.X, e.Y))
						{
							removeAble = true;
						}
						else
						{
							Vector2 flagPositionVector = new Vector2(this.graphicWindow.RenderTarget.Width/2, this.graphicWindow.RenderTarget.Height);
							Vector2 cursorPositionSaveVector = new Vector2(this.scrXSave, this.scrYSave);
							Vector2 dirVector = new Vector2(e.X, e.Y);
							if(Vector2.Dot((flagPositionVector - cursorPositionSaveVector), (dirVector - cursorPositionSaveVector)) > 0)
							{
								removeAble = true;
							}
						}

						if(removeAble)
						{
							int x = e.X - this.scrXSave;
							int y = e.Y - this.scrYSave;
							this.location = new System.Drawing.Point(this.location.X + x, this.location.Y + y);
							foreach(AnimationPlayGraphicWindow.ObjectManipulateManager.BaseButton button in this.buttons)
							{
								button.Move(x, y);
							}
						}
						this.scrXSave = e.X;
						this.scrYSave = e.Y;
					}
					else if(e.Button == MouseButtons.None)
					{
						// With no button held only the button under the cursor keeps its
						// highlight.
						ObjectManipulateManager.BaseButton underCursorBtn = this.GetUnderCursorButton(e.X, e.Y);
						foreach(ObjectManipulateManager.BaseButton button in this.buttons)
						{
							if(button != underCursorBtn)
							{
								button.Highlighted = false;
							}
						}

						if(underCursorBtn != null)
						{
							this.graphicWindow.isCursorHoveringControlUnits = true;
							underCursorBtn.Highlighted = true;
						}
					}
				}
				else
				{
					// Outside the pad and not dragging, every highlight is cleared.
					foreach(BaseButton button in this.buttons)
					{
						button.Highlighted = false;
					}
				}
			}

			public override void OnMouseLeave(object sender, System.EventArgs e)
			{
				foreach(BaseButton button in this.buttons)
				{
					button.Highlighted = false;
				}
			}
			#endregion

			#region Dispose
			public override void Dispose()
			{
				base.Dispose ();

				foreach(BaseButton unit in this.buttons)
				{
					unit.Dispose();
				}
			}
			#endregion
		}

		/// <summary>
		/// Panel for the selected character: pause and random toggles, a name label that drags the
		/// panel, and one bar per animation with a disable toggle, a name handle and play-style
		/// buttons. Assigning CharacterInfo rebuilds the bars and the size; presses become window
		/// request flags or direct ChangeAnimation calls.
		/// </summary>
		private class AnimationControlManager : ControlPanel
		{
			public CharacterInfo CharacterInfo
			{
				get
				{
					return this.characterInfo;
				}
				set
				{
					// Clears the old bars, then places pause, random and the name label relative
					// to location. With animations the panel corner is first raised to at least
					// the boundary's left and top edges, then the panel is given width 128 + 5 ×
					// 17 = 213 and height 16 + 25 + 17 per animation.
					animationControlBars.Clear();
					this.characterInfo = value;
					if(value != null)
					{
						this.pauseButton.visible = true;
						this.randomButton.visible = true;
						this.characterNameLabel.visible = true;

						randomButton.location = new System.Drawing.Point(location.X + 17, location.Y);
						pauseButton.location = new System.Drawing.Point(location.X + 67, location.Y);
						characterNameLabel.location = new System.Drawing.Point(location.X, location.Y + (1 + buttonSize.Height));
						if(((MasterCharacterInfo)value).isInRandomPlayMode)
						{
							randomButton.selected = true;
						}
						else
						{
							randomButton.selected = false;
						}
						if(value.animationInfos.Count > 0)
						{
							if(!renderWindowBondaryRectangle.Contains(location))
							{
								this.location = new Point(Math.Max(renderWindowBondaryRectangle.X, location.X), Math.Max(renderWindowBondaryRectangle.Y, location.Y));
								randomButton.location = new System.Drawing.Point(location.X + 17, location.Y);
								pauseButton.location = new System.Drawing.Point(location.X + 67, location.Y);
								characterNameLabel.location = new System.Drawing.Point(location.X, location.Y + (1 + buttonSize.Height));
							}
							this.size = new System.Drawing.Size(nameButtonLength + 5*(1+buttonSize.Width), buttonSize.Height + 25 + characterInfo.animationInfos.Count*(1 + buttonSize.Height));
							int aniInfoIndex = 0;
							int y = location.Y + (1+buttonSize.Height) + 25;
							// Bars are made only for infos with a BoneAction, starting 42 pixels
							// below the panel top and 17 apart, while the height counts every
							// info. Three infos with one lacking an action give height 92 but two
							// bars.
							for(; aniInfoIndex < characterInfo.animationInfos.Count; aniInfoIndex++)
							{
								AnimationInfo aniInfo = (AnimationInfo)characterInfo.animationInfos[aniInfoIndex];
								if (aniInfo.BoneAction != null)
								{
									AnimationControlBar animationControlBar = new AnimationControlBar(this, aniInfo, new System.Drawing.Point(location.X, y), buttonSize, nameButtonLength);
									animationControlBars.Add(animationControlBar);
									y += buttonSize.Height + 1;
								}
							}
						}
						else
						{
							// Without animations only the top strip is kept.
							this.size = new System.Drawing.Size(nameButtonLength, buttonSize.Height + 25);
						}
					}
					else
					{
						pauseButton.visible = false;
						randomButton.visible = false;
						characterNameLabel.visible = false;
						this.size = new System.Drawing.Size(0, 0);
					}
				}
			}

			/// <summary>
			/// Assigning a button selects it, which deselects competing buttons and runs its
			/// DoAction.
			/// </summary>
			private AnimationControlBar.AnimationControlButton SelectedButton
			{
				set
				{
					this.selectedButton = value;
					if(value != null)
					{
						value.Selected = true;
					}
				}
			}

			/// <summary>
			/// Assigning also sets the button's highlight flag; clearing the old button's flag is
			/// left to the caller.
			/// </summary>
			private AnimationControlBar.AnimationControlButton HighlightedButton
			{
				set
				{
					this.highlightedButton = value;
					if(value != null)
					{
						value.highlighted = true;
					}
				}
			}

			/// <summary>
			/// Bar layout unit: 16-pixel squares with 1-pixel gaps, plus a 128-pixel name field.
			/// </summary>
			private System.Drawing.Size buttonSize = new System.Drawing.Size(16, 16);
			private int nameButtonLength = 128;
			private System.Drawing.Font drawingFont;
			private System.Drawing.Font drawingFontCharacterName;

			/// <summary>
			/// Textures shared by the buttons of every bar; each button holds references to these
			/// same objects.
			/// </summary>
			private Texture txDisabledPlain;
			private Texture txDisabledSelected;

			private Texture txNamePlain;

			private Texture txLoopPlain;
			private Texture txLoopHighlighted;
			private Texture txLoopSelected;

			private Texture txOnceAndRetreatPlain;
			private Texture txOnceAndRetreatHighlighted;
			private Texture txOnceAndRetreatSelected;

			private Texture txOncePlain;
			private Texture txOnceHighlighted;
			private Texture txOnceSelected;

			private Texture txStopPlain;
			private Texture txStopHighlighted;
			private Texture txStopSelected;

			private AnimationControlBar.AnimationControlButton selectedButton;
			private AnimationControlBar.AnimationControlButton highlightedButton;

			private ArrayList animationControlBars = new ArrayList();

			#region Sub-classes

			private class PauseButton : AffectAllSpotButton
			{
				public PauseButton(AnimationPlayGraphicWindow.AnimationControlManager animationControlManager) : base(animationControlManager)
				{
				}
				public override void InitializeDeviceObjects(Device device)
				{}
			}

			private class RandomButton : AffectAllSpotButton
			{
				public RandomButton(AnimationPlayGraphicWindow.AnimationControlManager animationControlManager) : base(animationControlManager)
				{
				}
				public override void InitializeDeviceObjects(Device device)
				{}
			}

			/// <summary>
			/// 32 × 16 toggle drawn only while visible. Its top-left 6 × 5 corner is the affect-all
			/// spot: a left press there applies the toggle to every character instead of only the
			/// selected one.
			/// </summary>
			private class AffectAllSpotButton
			{
				protected AnimationPlayGraphicWindow.AnimationControlManager animationControlManager;
				public bool visible = false;
				public bool selected = false;
				public bool Selected
				{
					get
					{
						return this.selected;
					}
					set
					{
						this.selected = value;
					}
				}
				public System.Drawing.Point location = new System.Drawing.Point(500, 500);
				private System.Drawing.Size size = new Size(32, 16);

				protected Texture unselectedTx = null;
				protected Texture selectedTx = null;

				public AffectAllSpotButton(AnimationPlayGraphicWindow.AnimationControlManager animationControlManager)
				{
					this.animationControlManager = animationControlManager;
				}
				public virtual void InitializeDeviceObjects(Device device)
				{

				}
				public bool Contains(int x, int y)
				{
					if(new Rectangle(this.location, this.size).Contains(x, y))
					{
						return true;
					}
					return false;
				}

				public bool ContainsInAffectAllSpot(int x, int y)
				{
					if(new Rectangle(this.location, new Size(6, 5)).Contains(x, y))
					{
						return true;
					}
					return false;
				}
				public void Move(int x, int y)
				{
					this.location = new System.Drawing.Point(this.location.X + x, this.location.Y + y);
				}

				public void Render()
				{
					if(this.visible)
					{
						Texture tx;
						if(this.selected)
						{
							tx = this.selectedTx;
						}
						else
						{
							tx = this.unselectedTx;
						}
						if(tx != null)
						{
							Sprite sprite = this.animationControlManager.sprite;
							sprite.Begin(SpriteFlags.AlphaBlend);
							sprite.Draw(tx, new Rectangle(new Point(0, 0), this.size), new Vector3(0, 0, 0), new Vector3(this.location.X, this.location.Y, 0), System.Drawing.Color.White);
							sprite.End();
						}
					}
				}

				public void Dispose()
				{
					if(this.unselectedTx != null)
					{
						this.unselectedTx.Dispose();
					}
					if(this.selectedTx != null)
					{
						this.selectedTx.Dispose();
					}
				}
			}

			private class CharacterNameLabel
			{
				protected AnimationPlayGraphicWindow.AnimationControlManager animationControlManager;
				private Texture tx = null;
				public bool visible = false;
				public System.Drawing.Point location = new System.Drawing.Point(500, 500);
				private System.Drawing.Size size = new Size(24, 24);

				public CharacterNameLabel(AnimationPlayGraphicWindow.AnimationControlManager animationControlManager)
				{
					this.animationControlManager = animationControlManager;
					// The label is 145 pixels wide (name field + 1 + 16) and 24 high; pressing it
					// drags the panel.
					this.size = new System.Drawing.Size(this.animationControlManager.nameButtonLength+1+16, 24);

				}

				public void InitializeDeviceObjects(Device device)
				{
					this.tx = this.animationControlManager.txNamePlain;
				}
				public bool Contains(int x, int y)
				{
					if(new Rectangle(this.location, this.size).Contains(x, y))
					{
						return true;
					}
					return false;
				}
				public void Move(int x, int y)
				{
					this.location = new System.Drawing.Point(this.location.X + x, this.location.Y + y);
				}

				public void Render()
				{
				}
				
				public void Dispose()
				{
					if(this.tx != null)
					{
						this.tx.Dispose();
					}
				}
			}
			
			/// <summary>
			/// One row of buttons for one AnimationInfo. Its Render sets button selection from the
			/// info's state on each frame through the plain selected field, so no DoAction runs
			/// while drawing.
			/// </summary>
			public class AnimationControlBar
			{
				private AnimationPlayGraphicWindow.AnimationControlManager animationControlManager;
				private AnimationInfo aniInfo;
				private System.Drawing.Point location;
				private System.Drawing.Size size;

				public ArrayList animationControlButtons = new ArrayList();

				public AnimationControlBar(AnimationPlayGraphicWindow.AnimationControlManager animationControlManager, AnimationInfo aniInfo, System.Drawing.Point location, System.Drawing.Size buttonSize, int nameButtonLength)
				{
					this.animationControlManager = animationControlManager;

					this.aniInfo = aniInfo;
					this.location = location;
					this.size = new System.Drawing.Size(nameButtonLength + 5*(1+buttonSize.Width), buttonSize.Height);

					int x = this.location.X;

					// Row layout from the bar's x: disable at +0, name at +17, loop at +146, once
					// at +163, once-and-retreat at +180 and stop at +197, ending at +213, the bar
					// width.
					DisableStatusButton disableStatsuButton = new DisableStatusButton(this, new System.Drawing.Point(x, this.location.Y), 
						new System.Drawing.Size(buttonSize.Width, buttonSize.Height), this.animationControlManager.txDisabledPlain, this.animationControlManager.txDisabledPlain, this.animationControlManager.txDisabledSelected);
					animationControlButtons.Add(disableStatsuButton);
					x += buttonSize.Width + 1;
					AniNameButton aniNameButton = new AniNameButton(this, new System.Drawing.Point(x, this.location.Y), new System.Drawing.Size(nameButtonLength, buttonSize.Width), this.animationControlManager.txNamePlain, null, null);
					animationControlButtons.Add(aniNameButton);
					x += nameButtonLength + 1;
					AniLoopButton aniLoopButton = new AniLoopButton(this, new System.Drawing.Point(x, this.location.Y), 
						new System.Drawing.Size(buttonSize.Width, buttonSize.Height), this.animationControlManager.txLoopPlain, this.animationControlManager.txLoopHighlighted, this.animationControlManager.txLoopSelected);
					animationControlButtons.Add(aniLoopButton);
					x += buttonSize.Width + 1;
					AniOnceButton aniOnceButton = new AniOnceButton(this, new System.Drawing.Point(x, this.location.Y), 
						new System.Drawing.Size(buttonSize.Width, buttonSize.Height), this.animationControlManager.txOncePlain, this.animationControlManager.txOnceHighlighted, this.animationControlManager.txOnceSelected);
					animationControlButtons.Add(aniOnceButton);
					x += buttonSize.Width + 1;
					AniOnceAndRetreatButton aniOnceAndRetreatButton = new AniOnceAndRetreatButton(this, new System.Drawing.Point(x, this.location.Y), 
						new System.Drawing.Size(buttonSize.Width, buttonSize.Height), this.animationControlManager.txOnceAndRetreatPlain, this.animationControlManager.txOnceAndRetreatHighlighted, this.animationControlManager.txOnceAndRetreatSelected);
					animationControlButtons.Add(aniOnceAndRetreatButton);
					x += buttonSize.Width + 1;
					AniStopButton aniStopButton = new AniStopButton(this, new System.Drawing.Point(x, this.location.Y), 
						new System.Drawing.Size(buttonSize.Width, buttonSize.Height), this.animationControlManager.txStopPlain, this.animationControlManager.txStopHighlighted, this.animationControlManager.txStopSelected);
					animationControlButtons.Add(aniStopButton);
					x += buttonSize.Width + 1;
				}

				public bool Contains(int x, int y)
				{
					return this.GetUnderCursorButton(x, y) != null;
				}

				/// <summary>
				/// Tests the bar rectangle first, then returns the first visible button containing
				/// the point.
				/// </summary>
				public AnimationControlBar.AnimationControlButton GetUnderCursorButton(int x, int y)
				{
					if(new Rectangle(this.location, this.size).Contains(x, y))
					{
						foreach(AnimationControlBar.AnimationControlButton button in this.animationControlButtons)
						{
							if(button.Contains(x, y))
							{
								return button;
							}
						}
					}
					return null;
				}

				public void Move(int x, int y)
				{
					this.location = new System.Drawing.Point(this.location.X + x, this.location.Y + y);
					foreach(AnimationControlButton button in this.animationControlButtons)
					{
						button.Move(x, y);
					}
				}

				/// <summary>
				/// Inactive infos show no selection. A MainAnimationInfo shows Loop for a loop
				/// style and Once for any other; other infos show the button that matches their
				/// play style.
				/// </summary>
				public void Render()
				{
					if(!this.aniInfo.Active)
					{
						foreach(AnimationControlButton button in this.animationControlButtons)
						{
							button.Selected = false;
						}
					}
					else if(this.aniInfo is MainAnimationInfo)
					{
						foreach(AnimationControlButton button in this.animationControlButtons)
						{
							button.Selected = false;
						}

						if(this.aniInfo.playStyle == AnimationInfo.PlayStyle.Loop)
						{
							foreach(AnimationControlButton button in this.animationControlButtons)
							{
								if(button is AnimationControlBar.AniLoopButton)
								{
									button.selected = true;
									break;
								}
							}
						}
						else
						{
							foreach(AnimationControlButton button in this.animationControlButtons)
							{
								if(button is AnimationControlBar.AniOnceButton)
								{
									button.selected = true;
									break;
								}
							}
						}
					}
					else
					{
						foreach(AnimationControlButton button in this.animationControlButtons)
						{
							button.Selected = false;
						}

						switch(this.aniInfo.playStyle)
						{
							case AnimationInfo.PlayStyle.Loop:
								foreach(AnimationControlButton button in this.animationControlButtons)
								{
									if(button is AnimationControlBar.AniLoopButton)
									{
										button.selected = true;
										break;
									}
								}
								break;
							case AnimationInfo.PlayStyle.Once:
								foreach(AnimationControlButton button in this.animationControlButtons)
								{
									if(button is AnimationControlBar.AniOnceButton)
									{
										button.selected = true;
										break;
									}
								}
								break;
							case AnimationInfo.PlayStyle.OnceAndRetreat:
								foreach(AnimationControlButton button in this.animationControlButtons)
								{
									if(button is AnimationControlBar.AniOnceAndRetreatButton)
									{
										button.selected = true;
										break;
									}
								}
								break;
							case AnimationInfo.PlayStyle.Stop:
								foreach(AnimationControlButton button in this.animationControlButtons)
								{
									if(button is AnimationControlBar.AniStopButton)
									{
										button.selected = true;
										break;
									}
								}
								break;
						}
					}
					foreach(AnimationControlButton button in this.animationControlButtons)
					{
						button.Render();
					}
				}

				public void RemoveButtonHighlightState()
				{
					foreach(AnimationControlButton button in this.animationControlButtons)
					{
						button.highlighted = false;
					}
				}

				public void Dispose()
				{
					foreach(AnimationControlButton button in this.animationControlButtons)
					{
						button.Dispose();
					}
				}

				public class AnimationControlButton
				{
					protected AnimationPlayGraphicWindow.AnimationControlManager.AnimationControlBar animationControlBar;

					protected Texture plainTx;
					protected Texture highlightedTx = null;
					protected Texture selectedTx = null;

					public AnimationInfo AniInfo
					{
						get
						{
							return this.animationControlBar.aniInfo;
						}
					}

					public bool highlighted = false;
					public bool selected = false;
					public bool Selected
					{
						get
						{
							return this.selected;
						}
						// Selecting clears this button's highlight and deselects its siblings
						// through the property, whose false path does nothing more. For a Primary
						// or Additional action it also clears every button on other Primary or
						// Additional bars, so only one of those bars shows a choice, then DoAction
						// applies it. Every bar has a BoneAction, because bars are built only for
						// such infos.
						set
						{
							this.selected = value;
							if(value)
							{
								this.highlighted = false;
								foreach(AnimationControlButton button in this.animationControlBar.animationControlButtons)
								{
									if(button != this)
									{
										button.Selected = false;
									}
								}

								if (this.animationControlBar.aniInfo.BoneAction.type == BoneAction.Type.Primary ||
									this.animationControlBar.aniInfo.BoneAction.type == BoneAction.Type.Additional)
								{
									foreach(AnimationControlBar bar in this.animationControlBar.animationControlManager.animationControlBars)
									{
										if(bar != this.animationControlBar)
										{
											if (bar.aniInfo.BoneAction.type == BoneAction.Type.Primary ||
												bar.aniInfo.BoneAction.type == BoneAction.Type.Additional)
											{
												foreach(AnimationControlButton btn in bar.animationControlButtons)
												{
													btn.selected = false;
												}
											}
										}
									}
								}

								this.DoAction();
							}
						}
					}
					/// <summary>
					/// Wait by default; a right press sets Instant before the button is selected,
					/// and DoAction passes the value to ChangeAnimation.
					/// </summary>
					public AnimationInfo.ChangeStyle animationChangeStyle = AnimationInfo.ChangeStyle.Wait;

					/// <summary>
					/// Play style sent by DoAction; each play-style subclass overrides it.
					/// </summary>
					protected virtual AnimationInfo.PlayStyle playStyle { get { return AnimationInfo.PlayStyle.Loop; } }

					protected System.Drawing.Point location = new System.Drawing.Point(500, 500);
					protected System.Drawing.Size size = new System.Drawing.Size(24, 24);

					protected bool visible = true;

					public AnimationControlButton(AnimationPlayGraphicWindow.AnimationControlManager.AnimationControlBar animationControlBar, System.Drawing.Point location, System.Drawing.Size size, Texture plainTx, Texture highlightedTx, Texture selectedTx)
					{
						this.animationControlBar = animationControlBar;
						this.location = location;
						this.size = size;
						this.plainTx = plainTx;
						this.highlightedTx = highlightedTx;
						this.selectedTx = selectedTx;
					}
					public bool Contains(int x, int y)
					{
						if(this.visible)
						{
							if(new Rectangle(this.location, this.size).Contains(x, y))
							{
								return true;
							}
						}
						return false;
					}

					/// <summary>
					/// Asks the owning MasterCharacterInfo to switch to this bar's animation with
					/// the button's play style and change style.
					/// </summary>
					protected virtual void DoAction()
					{
						((MasterCharacterInfo)this.animationControlBar.aniInfo.characterInfo).ChangeAnimation(this.animationControlBar.aniInfo, this.playStyle, this.animationChangeStyle, true, true);
					}

					public void Move(int x, int y)
					{
						this.location = new System.Drawing.Point(this.location.X + x, this.location.Y + y);
					}

					/// <summary>
					/// Selected wins over highlighted, which wins over plain, and a missing texture
					/// falls back to plain; invisible buttons draw nothing.
					/// </summary>
					public virtual void Render()
					{
						if(this.visible)
						{
							Texture txCurrent;
							if(this.selected)
							{
								txCurrent = this.selectedTx;
							}
							else if(this.highlighted)
							{
								txCurrent = this.highlightedTx;
							}
							else
							{
								txCurrent = this.plainTx;
							}

							if(txCurrent == null)
							{
								txCurrent = this.plainTx;
							}

							if(txCurrent != null)
							{
								Sprite sprite = this.animationControlBar.animationControlManager.sprite;
								sprite.Begin(SpriteFlags.AlphaBlend);
								sprite.Draw(txCurrent, new Rectangle(new Point(0, 0), this.size), new Vector3(0, 0, 0), new Vector3(this.location.X, this.location.Y, 0), System.Drawing.Color.White);
								sprite.End();
							}
						}
					}
				
					public void Dispose()
					{
						if(this.plainTx != null)
						{
							this.plainTx.Dispose();
						}
						if(this.highlightedTx != null)
						{
							this.highlightedTx.Dispose();
						}
						if(this.selectedTx != null)
						{
							this.selectedTx.Dispose();
						}
					}
				}

				public class DisableStatusButton : AnimationControlButton
				{
					public DisableStatusButton(AnimationPlayGraphicWindow.AnimationControlManager.AnimationControlBar animationControlBar, System.Drawing.Point location, System.Drawing.Size size, Texture plainTx, Texture highlightedTx, Texture selectedTx) : base(animationControlBar, location, size, plainTx, highlightedTx, selectedTx)
					{
					}
					protected override void DoAction()
					{
					}
					/// <summary>
					/// Shows the selected texture while the info is disabled, whatever the button's
					/// own flags say; the toggle itself happens in the manager's OnMouseDown.
					/// </summary>
					public override void Render()
					{
						if(this.visible)
						{
							Texture txCurrent;

							if(this.animationControlBar.aniInfo.disabled)
							{
								txCurrent = this.selectedTx;
							}
							else
							{
								txCurrent = this.plainTx;
							}

							if(txCurrent == null)
							{
								txCurrent = this.plainTx;
							}

							if(txCurrent != null)
							{
								Sprite sprite = this.animationControlBar.animationControlManager.sprite;
								sprite.Begin(SpriteFlags.AlphaBlend);
								sprite.Draw(txCurrent, new Rectangle(new Point(0, 0), this.size), new Vector3(0, 0, 0), new Vector3(this.location.X, this.location.Y, 0), System.Drawing.Color.White);
								sprite.End();
							}
						}
					}
				}

				/// <summary>
				/// Neither acts nor draws; a press on it drags the panel.
				/// </summary>
				public class AniNameButton : AnimationControlButton
				{
					private static System.Drawing.Color clrPlaine = System.Drawing.Color.Black;
					private static System.Drawing.Color clrActive = System.Drawing.Color.DarkRed;
					public AniNameButton(AnimationPlayGraphicWindow.AnimationControlManager.AnimationControlBar animationControlBar, System.Drawing.Point location, System.Drawing.Size size, Texture plainTx, Texture highlightedTx, Texture selectedTx) : base(animationControlBar, location, size, plainTx, highlightedTx, selectedTx)
					{
					}
					protected override void DoAction()
					{
					}
					public override void Render()
					{
					}
				}

				public class AniLoopButton : AnimationControlButton
				{
					protected override AnimationInfo.PlayStyle playStyle { get { return AnimationInfo.PlayStyle.Loop; } }
					public AniLoopButton(AnimationPlayGraphicWindow.AnimationControlManager.AnimationControlBar animationControlBar, System.Drawing.Point location, System.Drawing.Size size, Texture plainTx, Texture highlightedTx, Texture selectedTx) : base(animationControlBar, location, size, plainTx, highlightedTx, selectedTx)
					{
					}
				}

				public class AniStopButton : AnimationControlButton
				{
					protected override AnimationInfo.PlayStyle playStyle { get { return AnimationInfo.PlayStyle.Stop; } }
					public AniStopButton(AnimationPlayGraphicWindow.AnimationControlManager.AnimationControlBar animationControlBar, System.Drawing.Point location, System.Drawing.Size size, Texture plainTx, Texture highlightedTx, Texture selectedTx) : base(animationControlBar, location, size, plainTx, highlightedTx, selectedTx)
					{
						// Stop and once-and-retreat are shown, and hit-tested, only for Secondary
						// actions.
						this.visible = animationControlBar.aniInfo.BoneAction.type == BoneAction.Type.Secondary;
					}
				}

				public class AniOnceButton : AnimationControlButton
				{
					protected override AnimationInfo.PlayStyle playStyle { get { return AnimationInfo.PlayStyle.Once; } }
					public AniOnceButton(AnimationPlayGraphicWindow.AnimationControlManager.AnimationControlBar animationControlBar, System.Drawing.Point location, System.Drawing.Size size, Texture plainTx, Texture highlightedTx, Texture selectedTx) : base(animationControlBar, location, size, plainTx, highlightedTx, selectedTx)
					{
					}
				}

				public class AniOnceAndRetreatButton : AnimationControlButton
				{
					protected override AnimationInfo.PlayStyle playStyle { get { return AnimationInfo.PlayStyle.OnceAndRetreat; } }
					public AniOnceAndRetreatButton(AnimationPlayGraphicWindow.AnimationControlManager.AnimationControlBar animationControlBar, System.Drawing.Point location, System.Drawing.Size size, Texture plainTx, Texture highlightedTx, Texture selectedTx) : base(animationControlBar, location, size, plainTx, highlightedTx, selectedTx)
					{
						this.visible = animationControlBar.aniInfo.BoneAction.type == BoneAction.Type.Secondary;
					}
				}
			}
			#endregion

			public AnimationControlManager(AnimationPlayGraphicWindow graphicWindow) : base(graphicWindow)
			{
				this.pauseButton = new PauseButton(this);
				this.randomButton = new RandomButton(this);
				this.characterNameLabel = new CharacterNameLabel(this);

				// Starts 216 pixels in from the right edge (128 + 4 × 17 + 20) at half height; an
				// 800 × 600 target gives (584, 300).
				this.location = new System.Drawing.Point(
					this.graphicWindow.RenderTarget.Width - (this.nameButtonLength+4*(1+this.buttonSize.Width)) - 20,
					this.graphicWindow.RenderTarget.Height/2);
			}
			public override void InitializeDeviceObjects(Device device)
			{

			}
			/// <summary>
			/// True over any sub-item, so the window treats the panel as a control only where
			/// something is drawn.
			/// </summary>
			public override bool Contains(int x, int y)
			{
				if(this.randomButton.Contains(x, y))
				{
					return true;
				}

				if(this.pauseButton.Contains(x, y))
				{
					return true;
				}

				if(this.characterNameLabel.Contains(x, y))
				{
					return true;
				}

				if(animationControlBars != null)
				{
					foreach(AnimationControlBar animationControlBar in this.animationControlBars)
					{
						if(animationControlBar.Contains(x, y))
						{
							return true;
						}
					}
				}
				return false;
			}

			public override void Render()
			{
				// The pause button mirrors the character's paused state on each frame.
				if(this.characterInfo != null)
				{
					if(this.characterInfo.Paused)
					{
						this.pauseButton.selected = true;
					}
					else
					{
						this.pauseButton.selected = false;
					}
				}

				this.pauseButton.Render();
				this.randomButton.Render();
				this.characterNameLabel.Render();
				foreach(AnimationControlBar animationControlBar in animationControlBars)
				{
					animationControlBar.Render();
				}
			}

			#region Overriding Inherited Methods
			public override void OnMouseEnter(object sender, System.EventArgs e)
			{

			}

			public override void OnMouseUp(object sender, MouseEventArgs e)
			{
				if(e.Button == MouseButtons.Left)
				{
					this.movingPosition = false;
				}
			}

			/// <summary>
			/// Pause flips its own state and then sets a one-shot request: a left press in the
			/// affect-all spot, or any right press, targets every character; a left press elsewhere
			/// targets only the selected one. PauseAnimation and ResumeAnimation carry out and
			/// clear the request.
			/// </summary>
			public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				if(this.AreaContains(e.X, e.Y))
				{
					if(e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
					{
						if(this.pauseButton.Contains(e.X, e.Y))
						{
							this.pauseButton.Selected = !this.pauseButton.Selected;
							if(e.Button == MouseButtons.Left)
							{
								if (this.pauseButton.ContainsInAffectAllSpot(e.X, e.Y))
								{
									if (this.pauseButton.Selected)
									{
										this.graphicWindow.pausingAllAnimations = true;
										this.graphicWindow.resumingAllAnimations = false;
									}
									else
									{
										this.graphicWindow.pausingAllAnimations = false;
										this.graphicWindow.resumingAllAnimations = true;
									}
								}
								else
								{
									if (this.pauseButton.Selected)
									{
										this.graphicWindow.pausingAnimation = true;
										this.graphicWindow.resumingAnimation = false;
									}
									else
									{
										this.graphicWindow.pausingAnimation = false;
										this.graphicWindow.resumingAnimation = true;
									}
								}
							}
							else
							{
								if(this.pauseButton.Selected)
								{
									this.graphicWindow.pausingAllAnimations = true;
									this.graphicWindow.resumingAllAnimations = false;
								}
								else
								{
									this.graphicWindow.pausingAllAnimations = false;
									this.graphicWindow.resumingAllAnimations = true;
								}
							}
							this.graphicWindow.cursorClerk.canAdjustView = false;
						}
						// Random flips random play: switching it on resumes paused characters and
						// switching it off cancels their waiting animations, for every character
						// or only the selected one by the same spot and button rule as pause.
						if(this.randomButton.Contains(e.X, e.Y))
						{
							this.randomButton.Selected = !this.randomButton.Selected;
							if(e.Button == MouseButtons.Left)
							{
								if (this.randomButton.ContainsInAffectAllSpot(e.X, e.Y))
								{
									if (this.graphicWindow.playSet != null && this.graphicWindow.playSet.characters != null)
									{
										foreach (AnimationPlayGraphicWindow.CharacterObject characterObject in this.graphicWindow.playSet.characters)
										{
											characterObject.characterInfo.isInRandomPlayMode = randomButton.Selected;
											if (randomButton.Selected && characterObject.characterInfo.Paused)
											{
												characterObject.characterInfo.Resume();
											}
											if (!randomButton.Selected)
											{
												characterObject.characterInfo.CancelWaitingAnimations();
											}
										}

									}
								}
								else
								{
									if (this.graphicWindow.selectedCharacterObject != null)
									{
										this.graphicWindow.selectedCharacterObject.characterInfo.isInRandomPlayMode = randomButton.Selected;
										if (randomButton.Selected && this.graphicWindow.selectedCharacterObject.characterInfo.Paused)
										{
											this.graphicWindow.selectedCharacterObject.characterInfo.Resume();
										}
									}
									if (!randomButton.Selected)
									{
										this.graphicWindow.selectedCharacterObject.characterInfo.CancelWaitingAnimations();
									}
								}
							}
							else
							{
								if (this.graphicWindow.playSet != null && this.graphicWindow.playSet.characters != null)
								{
									foreach (AnimationPlayGraphicWindow.CharacterObject characterObject in this.graphicWindow.playSet.characters)
									{
										characterObject.characterInfo.isInRandomPlayMode = randomButton.Selected;
										if (randomButton.Selected && characterObject.characterInfo.Paused)
										{
											characterObject.characterInfo.Resume();
										}
										if (!randomButton.Selected)
										{
											characterObject.characterInfo.CancelWaitingAnimations();
										}
									}

								}
							}
							this.graphicWindow.cursorClerk.canAdjustView = false;
						}
						if(this.characterNameLabel.Contains(e.X, e.Y))
						{
							this.graphicWindow.cursorClerk.canAdjustView = false;
							this.movingPosition = true;
							this.scrXSave = e.X;
							this.scrYSave = e.Y;
						}
						// The bar button under the cursor comes from the last move with no button
						// held. The disable button flips the info's disabled flag, the name button
						// starts a drag, and a play-style button is selected with Instant change
						// for a right press and Wait for a left.
						if(this.highlightedButton != null)
						{
							if(this.highlightedButton is AnimationControlBar.DisableStatusButton)
							{
								this.highlightedButton.AniInfo.disabled = !this.highlightedButton.AniInfo.disabled;
							}
							else if(this.highlightedButton is AnimationControlBar.AniNameButton)
							{
								this.movingPosition = true;
								this.scrXSave = e.X;
								this.scrYSave = e.Y;
							}
							else
							{
								this.highlightedButton.animationChangeStyle = e.Button == MouseButtons.Right ? AnimationInfo.ChangeStyle.Instant : AnimationInfo.ChangeStyle.Wait;
								this.SelectedButton = this.highlightedButton;
							}
							this.graphicWindow.cursorClerk.canAdjustView = false;
						}
					}
				}
			}

			public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				// Dragging uses the same boundary rule as the manipulator pad and moves every part
				// of the panel by the same delta. With no button held it finds the first bar
				// button under the cursor, swaps highlights if that changed, and reports hovering,
				// including the affect-all spot, back to the window.
				if(AreaContains(e.X, e.Y) || this.movingPosition && e.Button == MouseButtons.Left)
				{
					if(this.characterInfo != null)
					{
						if(this.movingPosition && e.Button == MouseButtons.Left)
						{
							bool removeAble = false;

							Rectangle rect = base.renderWindowBondaryRectangle;
							if(rect.Contains(e.X, e.Y))
							{
								removeAble = true;
							}
							else
							{
								Vector2 flagPositionVector = new Vector2(this.graphicWindow.RenderTarget.Width/2, this.graphicWindow.RenderTarget.Height);
								Vector2 cursorPositionSaveVector = new Vector2(this.scrXSave, this.scrYSave);
								Vector2 dirVector = new Vector2(e.X, e.Y);
								if(Vector2.Dot((flagPositionVector - cursorPositionSaveVector), (dirVector - cursorPositionSaveVector)) > 0)
								{
									removeAble = true;
								}
							}

							if(removeAble)
							{
								int x = e.X - this.scrXSave;
								int y = e.Y - this.scrYSave;
								this.location = new System.Drawing.Point(this.location.X + x, this.location.Y + y);
								this.pauseButton.Move(x, y);
								this.randomButton.Move(x, y);
								this.characterNameLabel.Move(x, y);
								foreach(AnimationControlBar animationControlBar in this.animationControlBars)
								{
									animationControlBar.Move(x, y);
								}
							}
							this.scrXSave = e.X;
							this.scrYSave = e.Y;
						}
						else if(e.Button == MouseButtons.None)
						{
							AnimationControlBar.AnimationControlButton underCursorButton = null;
							foreach(AnimationControlBar animationControlBar in this.animationControlBars)
							{
								underCursorButton = animationControlBar.GetUnderCursorButton(e.X, e.Y);
								if(underCursorButton != null)
								{
									break;
								}
							}
							if(underCursorButton != this.highlightedButton)
							{
								if(this.highlightedButton != null)
								{
									this.highlightedButton.highlighted = false;
								}
								this.HighlightedButton = underCursorButton;
							}

							if(underCursorButton != null)
							{
								this.graphicWindow.isCursorHoveringControlUnits = true;
							}
							else
							{
								if(this.characterNameLabel.Contains(e.X, e.Y) || this.randomButton.Contains(e.X, e.Y) ||
									this.pauseButton.Contains(e.X, e.Y))
								{
									this.graphicWindow.isCursorHoveringControlUnits = true;
									if(this.randomButton.ContainsInAffectAllSpot(e.X, e.Y) || this.pauseButton.ContainsInAffectAllSpot(e.X, e.Y))
									{
										this.graphicWindow.isCursorHoveringAffectAllSpot = true;
									}
								}
							}
						}
					}
				}
				else
				{
					// Outside the panel and not dragging, all bar highlights are cleared.
					foreach(AnimationControlBar animationControlBar in this.animationControlBars)
					{
						animationControlBar.RemoveButtonHighlightState();
					}
					this.highlightedButton = null;
				}
			}

			public override void OnMouseLeave(object sender, System.EventArgs e)
			{
				foreach(AnimationControlBar animationControlBar in this.animationControlBars)
				{
					animationControlBar.RemoveButtonHighlightState();
				}
				this.highlightedButton = null;
			}
			#endregion

			#region Dispose
			public override void Dispose()
			{
				base.Dispose();

				if(this.imageVertexBuffer != null)
				{
					this.imageVertexBuffer.Dispose();
				}

				this.pauseButton.Dispose();
				this.randomButton.Dispose();
				this.characterNameLabel.Dispose();

				foreach(AnimationControlBar animationControlBar in this.animationControlBars)
				{
					animationControlBar.Dispose();
				}
			}
			#endregion

			private CharacterInfo characterInfo = null;
			private AnimationPlayGraphicWindow.AnimationControlManager.PauseButton pauseButton;
			private AnimationPlayGraphicWindow.AnimationControlManager.RandomButton randomButton;
			private AnimationPlayGraphicWindow.AnimationControlManager.CharacterNameLabel characterNameLabel;


			private VertexBuffer imageVertexBuffer = null;
			private LanlaNor.CustomVertex.TransformedColoredTextured[] ImageVertices = new LanlaNor.CustomVertex.TransformedColoredTextured[6];
		}

		/// <summary>
		/// Drop-down list of character names at (35, 4). Collapsed, only its 20-pixel header reacts
		/// and a click expands it to a 128 × 128 list with a scroll thumb; a click on a highlighted
		/// name then selects that character and collapses the box.
		/// </summary>
		private class ObjectListBox : BaseControl
		{
			#region Fields
			private Sprite sprite = null;
			private SlimDX.Direct3D9.Texture tx = null;
			private SlimDX.Direct3D9.Texture txScrollBtn = null;
			private SlimDX.Direct3D9.Texture txList = null;
			private SlimDX.Direct3D9.Texture txHighlight =null;
			public bool Expanded
			{
				get
				{
					return this.expanded;
				}
				set
				{
					if(value != this.expanded)
					{
						this.expanded = value;
					}
				}
			}

			private Point scrollBtnLoc = new System.Drawing.Point(0, 0);
			private Point ScrollBtnSRCLoc//relative to whole canvas
			{
				get
				{
					return new System.Drawing.Point(this.scrollBtnLoc.X + this.location.X, this.scrollBtnLoc.Y + this.topImgHeight + this.location.Y);
				}
			}
			private int ScrollBtnLocY
			{
				get
				{
					return this.scrollBtnLoc.Y;
				}
				// Clamps the thumb between 1 and size.Height − 20 − 10 − 1 = 97 and pins its x at
				// 128 − 13 − 1 = 114.
				set
				{
					int y = Math.Max(value, this.ScrollBtnHighestLocY);
					y = Math.Min(y, this.ScrollBtnLowestLocY);
					this.scrollBtnLoc = new Point(this.ScrollBtnLocX, y);
				}
			}
			private int ScrollBtnLocX
			{
				get
				{
					return this.size.Width - this.scrollBtnWidth - 1;
				}
			}
			private int ScrollBtnHighestLocY
			{
				get
				{
					return 1;
				}
			}
			private int ScrollBtnLowestLocY
			{
				get
				{
					return this.size.Height - this.topImgHeight - this.scrollBtnHeight - 1;
				}
			}

			private System.Drawing.Point location = new System.Drawing.Point(35, 4);
			private System.Drawing.Size size = new System.Drawing.Size(128, 128);
			private int topImgHeight = 20;
			private int scrollBtnWidth = 13;
			private int scrollBtnHeight = 10;

			private System.Collections.ArrayList names = new System.Collections.ArrayList();
			private int hilightedIndex = -1;
			private int selectedIndex = -1;
			private int SelectedIndex
			{
				get
				{
					return this.selectedIndex;
				}
				// Collapses the box and, when the index names a character other than the selected
				// one, selects the first play-set character with that name, so duplicate names
				// resolve to the first. The name comparison stops SelectedCharacterObject from
				// calling back in.
				set
				{
					this.selectedIndex = value;
					this.Expanded = false;

					if (this.selectedIndex > -1 && this.names != null && this.names.Count > this.selectedIndex)
					{
						string name = (string)this.names[this.selectedIndex];
						if (this.graphicWindow.selectedCharacterObject == null || this.graphicWindow.selectedCharacterObject.characterInfo == null || name != this.graphicWindow.selectedCharacterObject.characterInfo.characterName)
						{
							if (this.graphicWindow.playSet != null)
							{
								foreach (AnimationPlayGraphicWindow.CharacterObject characterObj in this.graphicWindow.playSet.characters)
								{
									if (characterObj.characterInfo.characterName == name)
									{
										this.graphicWindow.SelectedCharacterObject = characterObj;
										break;
									}
								}
							}
						}
					}
					this.BuildBaseTexture();
				}
			}

			private int nameHeight = 17;
			private int contentMargin = 2;
			/// <summary>
			/// Two margins plus 17 pixels per name, or 0 when empty; ten names give 174.
			/// </summary>
			private int ContentHeight
			{
				get
				{
					if(this.names != null && this.names.Count > 0)
					{
						return 2*this.contentMargin + this.names.Count*this.nameHeight;
					}
					else
					{
						return 0; 
					}
				}
			}

			/// <summary>
			/// Maps the thumb position to a scroll offset. Ten names give rangeMax 174 − 108 + 2 =
			/// 68; a thumb at 49 lies halfway between 1 and 97, so the offset is −34. Six or fewer
			/// names give rangeMax 0 and no scrolling.
			/// </summary>
			private int ContentPosOffSet//Should be some value <= 0, as y != 0 will be the offset position of the first name
			{
				get
				{
					int rangeMax = Math.Max(0, this.ContentHeight - (this.size.Height - this.topImgHeight) + this.contentMargin);
					return -(int)((float)(this.ScrollBtnLocY - this.ScrollBtnHighestLocY)/(this.ScrollBtnLowestLocY - this.ScrollBtnHighestLocY)*rangeMax + 0.5f);
				}
			}

			private bool expanded = false;
			private bool scrollBtnCaptured = false;
			private int mouseX = 0;
			private int mouseY = 0;

			private Device device;
			#endregion

			#region Constructors
			public ObjectListBox(AnimationPlayGraphicWindow graphicWindow) : base(graphicWindow)
			{
				this.ScrollBtnLocY = this.ScrollBtnHighestLocY;
			}
			#endregion

			public override void InitializeDeviceObjects(Device device)
			{

			}

			public void SetContents(ArrayList names)
			{
				this.names = names;
			}

			/// <summary>
			/// Selects the first entry equal to name; an unknown name changes nothing. On an empty
			/// or null list the selection is reset and the contents set to null.
			/// </summary>
			public void SetSelected(string name)
			{
				if(this.names != null && this.names.Count > 0)
				{
					for(int i = 0; i < this.names.Count; i++)
					{
						if((string)this.names[i] == name)
						{
							this.SelectedIndex = i;
							return;
						}
					}
				}
				else
				{
					this.SelectedIndex = -1;
					this.SetContents(null);
				}
			}

			/// <summary>
			/// Collapsed, only the header strip counts as part of the box.
			/// </summary>
			public override bool Contains(int x, int y)
			{
				if(this.Expanded)
				{
					return new Rectangle(this.location, this.size).Contains(x, y);
				}
				else
				{
					return new Rectangle(this.location, new Size(this.size.Width, this.topImgHeight)).Contains(x, y);
				}
			}

			private bool ScrollBtnContains(int x, int y)
			{
				if(this.Expanded)
				{
					return new Rectangle(this.ScrollBtnSRCLoc, new Size(this.scrollBtnWidth, this.scrollBtnHeight)).Contains(x, y);
				}
				return false;
			}

			/// <summary>
			/// Turns the cursor y into a row index within the list area left of the scroll bar,
			/// allowing for header, margin and scroll offset; points outside or past the last row
			/// leave no highlight. Example: top 4, offset −34, y 60 gives (60 − (4 + 20 + 2 − 34))
			/// / 17 = 68 / 17 = 4.
			/// </summary>
			private void HighLightSelectedName(int x, int y)
			{
				if(this.Expanded)
				{
					int hilightedIndexSave = this.hilightedIndex;
					this.hilightedIndex = -1;
					Rectangle contentRect = new System.Drawing.Rectangle(this.location.X, this.location.Y + this.topImgHeight, this.size.Width - this.scrollBtnWidth - 4, this.size.Height - this.topImgHeight);
					if(this.names != null && this.names.Count > 0 && contentRect.Contains(x, y))
					{
						// nameHeight*index + contentMargin + offsSet = (y - (this.location.Y + this.topImgHeight))
						int value = (y - (this.location.Y + this.topImgHeight + this.contentMargin + this.ContentPosOffSet))/this.nameHeight;
						// Integer division truncates toward zero, so a point a little above the
						// first row still gives row 0.
						if(-1 < value && value < this.names.Count)
						{
							this.hilightedIndex = value;
						}
					}
				}
			}

			/// <summary>
			/// Draws a header strip (translucent grey over the top 20 pixels, the selected name and
			/// a border) and a light grey list pane with border and scroll-bar divider, then stacks
			/// them with the header at y 0 and the list at y 20. The list pane is as tall as the
			/// whole box, so its lower 20 pixels fall outside the result. The intermediate bitmaps
			/// and graphics are disposed; the caller owns the returned bitmap.
			/// </summary>
			private System.Drawing.Bitmap BuildBitmap()
			{
				System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
				System.Drawing.SolidBrush emptyRectBrush = new System.Drawing.SolidBrush(System.Drawing.Color.LightGray);
				
				System.Drawing.Pen pen = new System.Drawing.Pen(brush, 1);
				System.Drawing.Font font = new System.Drawing.Font("Arial", 10);
				
				// Generate the name texture
				System.Drawing.Bitmap tempBitmap = new System.Drawing.Bitmap(this.size.Width, 32);
				System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(tempBitmap);
				g.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(100, System.Drawing.Color.Gainsboro)), 0, 0, this.size.Width, this.topImgHeight);
				if(this.selectedIndex > -1 && this.names != null &&  this.names.Count > this.selectedIndex)
				{
					g.DrawString((string)this.names[this.selectedIndex], font, brush, 2, 1, new System.Drawing.StringFormat(StringFormatFlags.NoWrap));
				}
				// Draw the dark border
				System.Drawing.Pen darkBorderPen = new System.Drawing.Pen(new System.Drawing.SolidBrush(System.Drawing.Color.Gray), 2);

				g.DrawLine(darkBorderPen, new System.Drawing.Point(0, 1), new System.Drawing.Point(this.size.Width, 0));
				g.DrawLine(darkBorderPen, new System.Drawing.Point(1, 0), new System.Drawing.Point(0, this.topImgHeight));
				g.DrawLine(darkBorderPen, new System.Drawing.Point(0, this.topImgHeight), new System.Drawing.Point(this.size.Width, this.topImgHeight));
				g.DrawLine(darkBorderPen, new System.Drawing.Point(this.size.Width - 1, 0), new System.Drawing.Point(this.size.Width - 1, this.topImgHeight));

				System.Drawing.Bitmap tempBitmap2 = null;
				System.Drawing.Graphics g2 = null;

				tempBitmap2 = new System.Drawing.Bitmap(this.size.Width, this.size.Height);
				g2 = System.Drawing.Graphics.FromImage(tempBitmap2);
				g2.FillRectangle(emptyRectBrush, 0, 0, this.size.Width, this.size.Height);

				g2.DrawLine(darkBorderPen, new System.Drawing.Point(0, 0), new System.Drawing.Point(this.size.Width, 0));
				g2.DrawLine(darkBorderPen, new System.Drawing.Point(0, 0), new System.Drawing.Point(0, this.size.Height - this.topImgHeight));
				g2.DrawLine(darkBorderPen, new System.Drawing.Point(0, this.size.Height - this.topImgHeight- 1), new System.Drawing.Point(this.size.Width, this.size.Height - this.topImgHeight - 1));
				g2.DrawLine(darkBorderPen, new System.Drawing.Point(this.size.Width - 1, 0), new System.Drawing.Point(this.size.Width - 1, this.size.Height - this.topImgHeight));

				g2.DrawLine(darkBorderPen, new System.Drawing.Point(this.size.Width - this.scrollBtnWidth - 1, 0), new System.Drawing.Point(this.size.Width - this.scrollBtnWidth - 1, this.size.Height - this.topImgHeight));

				// Generate the whole texture, name pane + list pane
				System.Drawing.Bitmap tempBitmap3 = new System.Drawing.Bitmap(this.size.Width, this.size.Height);
				Graphics g3 = Graphics.FromImage(tempBitmap3);
				g3.DrawImage(tempBitmap, new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(tempBitmap.Width, tempBitmap.Height)));
				g3.DrawImage(tempBitmap2, new System.Drawing.Rectangle(new System.Drawing.Point(0, this.topImgHeight), new System.Drawing.Size(tempBitmap2.Width, tempBitmap2.Height)));

				g.Dispose();
				tempBitmap.Dispose();
				if(g2 != null)
				{
					g2.Dispose();
				}
				if(tempBitmap2 != null)
				{
					tempBitmap2.Dispose();
				}

				g3.Dispose();

				return tempBitmap3;
			}

			private void BuildBaseTexture()
			{
			}

			private void BuildListTexture()
			{
			}

			public override void Render()
			{
			}
			#region Overriden Inherited Methods
			/// <summary>
			/// A left release ends thumb dragging; inside the box it expands a collapsed box or,
			/// when expanded, selects the highlighted row.
			/// </summary>
			public override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				if(e.Button == MouseButtons.Left)
				{
					this.scrollBtnCaptured = false;
					if(this.Contains(e.X, e.Y))
					{
						if(!this.Expanded)
						{
							this.Expanded = true;
						}
						else
						{
							if(this.names != null && this.names.Count > 0)
							{
								if(this.hilightedIndex > -1 && this.hilightedIndex < this.names.Count)
								{
									this.SelectedIndex = this.hilightedIndex;
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// A press inside stops view navigation, a press outside collapses an expanded box, and
			/// a press on the thumb captures it.
			/// </summary>
			public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				if(e.Button == MouseButtons.Left)
				{
					if(this.Contains(e.X, e.Y))
					{
						this.graphicWindow.cursorClerk.canAdjustView = false;
					}
					if(this.Expanded && !this.Contains(e.X, e.Y))
					{
						this.Expanded = false;//Collapse when the cursor is pressed outside the box region
					}
					if(this.Expanded)
					{
						if(this.ScrollBtnContains(e.X, e.Y))
						{
							this.scrollBtnCaptured = true;
							this.mouseX = e.X;
							this.mouseY = e.Y;
						}
					}
				}
			}

			/// <summary>
			/// Updates the highlighted row on every move; a captured thumb follows the vertical
			/// mouse delta, clamped by ScrollBtnLocY.
			/// </summary>
			public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				this.HighLightSelectedName(e.X, e.Y);
				if(e.Button == MouseButtons.Left && this.scrollBtnCaptured)
				{
					int offset = (e.Y - this.mouseY);
					this.ScrollBtnLocY += offset;
					this.mouseX = e.X;
					this.mouseY = e.Y;
				}
			}
			#endregion
			public override void Dispose()
			{
				if(this.tx != null)
				{
					this.tx.Dispose();
				}
				if(this.txList != null)
				{
					this.txList.Dispose();
				}
				if(this.txScrollBtn != null)
				{
					this.txScrollBtn.Dispose();
				}
				if(this.txHighlight != null)
				{
					this.txHighlight.Dispose();
				}
			}
		}

		/// <summary>
		/// Default handlers that do nothing and a Contains that claims nothing, so each panel
		/// overrides only what it uses.
		/// </summary>
		private class BaseControl
		{
			#region Fields
			public AnimationPlayGraphicWindow graphicWindow;
			#endregion


			#region Constructors
			public BaseControl(AnimationPlayGraphicWindow graphicWindow)
			{
				this.graphicWindow = graphicWindow;
			}
			#endregion

			#region Methods
			public virtual void InitializeDeviceObjects(Device device)
			{}

			public virtual bool Contains(int x, int y)
			{ return false;}

			public virtual void OnMouseEnter(object sender, System.EventArgs e)
			{}

			public virtual void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
			{}
			public virtual void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
			{}
			public virtual void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
			{}
			public virtual void OnMouseLeave(object sender, System.EventArgs e)
			{}

			public virtual void Render()
			{}

			public virtual void Dispose()
			{}
			#endregion
		}

		private class BaseControlUnit
		{
			#region Constructors
			public BaseControlUnit()
			{}
			#endregion

			#region Methods
			public virtual bool Contains(int x, int y)
			{ return false;}
			#endregion
		}
		#endregion

		#region Character related methods
		/// <summary>
		/// Removes the selected character from the play set, rebuilds the list box names from what
		/// remains, takes it and any engaged characters out of the base scene and disposes their
		/// characters, then selects the first remaining character or none. Without a selection only
		/// the reselection runs.
		/// </summary>
		private void RemoveCharacter()
		{
			if(this.selectedCharacterObject != null)
			{
				this.playSet.characters.Remove(this.selectedCharacterObject);
				ArrayList names = new ArrayList();
				foreach (AnimationPlayGraphicWindow.CharacterObject characterObj in this.playSet.characters)
				{
					names.Add(characterObj.characterInfo.characterName);
				}
				this.objectListBox.SetContents(names);
				// base.RemoveCharacter calls the base class member of that name, not this method.
				base.RemoveCharacter(this.selectedCharacterObject.characterInfo.character);
				this.selectedCharacterObject.characterInfo.character.Dispose();
				if(this.selectedCharacterObject.characterInfo.engageCharacterInfos != null)
				{
					foreach(SlaveCharacterInfo engageInfo in this.selectedCharacterObject.characterInfo.engageCharacterInfos)
					{
						base.RemoveCharacter(engageInfo.character);
						engageInfo.character.Dispose();
					}
				}
			}

			if(this.playSet.characters.Count > 0)
			{
				this.SelectedCharacterObject = (CharacterObject)this.playSet.characters[0];
			}
			else
			{
				this.SelectedCharacterObject = null;
			}

		}

		/// <summary>
		/// Opens the add-character dialog on copies of the current play set and, on OK, rebuilds
		/// the scene from the dialog's result. Poses are recorded before the dialog and restored
		/// afterwards, the previous selection is found again by guid, and the speed factor is
		/// applied again. The interface is disabled for the whole call, so dialog time is not
		/// counted.
		/// </summary>
		private void AddCharacter()
		{
			this.InterfaceDisabled = true;

			ArrayList characterInfoList = new ArrayList();

			foreach (AnimationPlayGraphicWindow.CharacterObject characterObj in this.playSet.characters)
			{
				MasterCharacterInfo characterInfoSrc = characterObj.characterInfo;
				// Both the source and its copy record the current object matrix and the x part of
				// VScale as their start pose, so characters come back where they stood.
				MasterCharacterInfo characterInfoDst = (MasterCharacterInfo)((CharacterInfo)characterInfoSrc).Copy(true);

				characterInfoSrc.startMatrix = characterInfoSrc.character.ObjectMatrix;
				characterInfoSrc.startScale = characterInfoSrc.character.VScale.X;
				characterInfoDst.startMatrix = characterInfoSrc.character.ObjectMatrix;
				characterInfoDst.startScale = characterInfoSrc.character.VScale.X;

				characterInfoList.Add(characterInfoDst);
			}
			for(int i = 0; i < this.playSet.characters.Count; i++)
			{
				MasterCharacterInfo characterInfoSrc = ((CharacterObject)this.playSet.characters[i]).characterInfo;
				MasterCharacterInfo characterInfoDst = (MasterCharacterInfo)characterInfoList[i];

				// The copy must list its animation infos in the source's order, because infos
				// whose source has no BoneAction are matched by index and removed from the copy.
				// They are gathered first and removed afterwards so removal does not shift the
				// indexes still being read.
				if(characterInfoSrc.animationInfos != null)
				{
					ArrayList removedAnimationInfos = new ArrayList();
					for(int j = 0; j < characterInfoSrc.animationInfos.Count; j++)
					{
						if (((AnimationInfo)characterInfoSrc.animationInfos[j]).BoneAction == null)
						{
							removedAnimationInfos.Add(characterInfoDst.animationInfos[j]);
						}
					}
					foreach(AnimationInfo removeAniInfo in removedAnimationInfos)
					{
						characterInfoDst.animationInfos.Remove(removeAniInfo);
					}
				}
			}

			((AnimationPlayForm)this.mainForm).canRenderSwitch = false;
			AnimationPlaySet setOrg = new AnimationPlaySet();
			if(playSet != null)
			{
				setOrg.setGuid = playSet.animationPlaySetGuid;
			}

			setOrg.characterInfos = characterInfoList;


			AddCharacterForm orgForm = new AddCharacterForm(this, setOrg);

			ArrayList engaginCharacterInfos = new ArrayList();
			bool engageJobDone = false;
			if(DialogResult.OK == orgForm.ShowDialog())
			{
				if(orgForm.playSet != null)
				{
					string guidOfSelectedCharacterObject = null;
					if(this.selectedCharacterObject != null)
					{
						guidOfSelectedCharacterObject = this.selectedCharacterObject.characterInfo.guid.ToString();
					}
					this.FullRender();//before transplanted thus cleared, so the model geometry would not vanish!
					Cursor txSvCursor = this.mainForm.Cursor;
					//First render then set the cursor, otherwise the rendered cursor will always be waiting

					this.mainForm.Cursor = Cursors.WaitCursor;
					this.ClearContainedCharacters();
					this.AddCharacterFromSetting(orgForm, engaginCharacterInfos, out engageJobDone);

					this.mainForm.Cursor = txSvCursor;

					// A startScale of 0 marks a character without a recorded pose. Others get
					// scale and matrix back on both the character and its blending character, with
					// frame matrices refreshed.
					foreach(CharacterObject characterObject in this.playSet.characters)
					{
						MasterCharacterInfo characterInfo = characterObject.characterInfo;
						if(characterInfo.startScale != 0)
						{
							characterInfo.character.VScale = new Vector3(characterInfo.startScale, characterInfo.startScale, characterInfo.startScale);
							characterInfo.character.ObjectMatrix = characterInfo.startMatrix;
							characterInfo.character.UpdateFrameMatrices();

							characterInfo.character.animationBlendingCharacter.VScale = new Vector3(characterInfo.startScale, characterInfo.startScale, characterInfo.startScale);
							characterInfo.character.animationBlendingCharacter.ObjectMatrix = characterInfo.startMatrix;
							characterInfo.character.animationBlendingCharacter.UpdateFrameMatrices();
						}
					}

					int idx = this.playSet.characters.Count;

					// Selection goes back to the character with the saved guid, otherwise to the
					// first character, otherwise to none.
					if(this.playSet.characters.Count > 0 )
					{
						if(guidOfSelectedCharacterObject != null)
						{
							CharacterObject newSelectedCharacterObject = null;
							foreach(CharacterObject characterObject in this.playSet.characters)
							{
								if(characterObject.characterInfo.guid.ToString() == guidOfSelectedCharacterObject)
								{
									newSelectedCharacterObject = characterObject;
									break;
								}
							}

							if(newSelectedCharacterObject != null)
							{
								this.SelectedCharacterObject = newSelectedCharacterObject;
							}
							else
							{
								this.SelectedCharacterObject = (CharacterObject)this.playSet.characters[0];
							}
						}
						else
						{
							this.SelectedCharacterObject = (CharacterObject)this.playSet.characters[0];
						}
					}
					else
					{
						this.SelectedCharacterObject = null;
					}
				}


			}
			orgForm.Dispose();
			// Rendering is switched back on only when characters remain.
			if(this.playSet.characters != null && this.playSet.characters.Count > 0)
			{
				((AnimationPlayForm)this.mainForm).canRenderSwitch = true;
			}

			try
			{
				// The keyboard is acquired again, ignoring failure.
				this.keyBoardInputDevice.Acquire();
			}
			catch{}

			// Newly built characters start with the current speed factor.
			SetAppTimeModifier(this.appTimeModifierForIndividualObject);

			// Now the characters are initialized, so the engaged ones can be set to a static frame and paused.
			if (engageJobDone)
			{
				// The entries are CharacterObject items, as the casts require.
				foreach (CharacterObject characterObject in engaginCharacterInfos)
				{
					characterObject.characterInfo.SetDefaultAnimationInfo();
				}

				// Every play-set character, not only the engaged ones, is updated three times at
				// the current time between setting the default animation and pausing.
				for (int i = 0; i < 3; i++)
				{
					foreach (CharacterObject characterObject in this.playSet.characters)
					{
						characterObject.characterInfo.UpdateAtCurrentTime(this, false);
					}
				}

				foreach (CharacterObject characterObject in engaginCharacterInfos)
				{
					characterObject.characterInfo.Pause();
				}
			}
			this.UpdateView();

			this.InterfaceDisabled = false;
		}
		#endregion

		#region Set Setting Build Up Related
		/// <summary>
		/// For each frame, copies Scale, ScaleLength and the sixteen matrix cells from every
		/// FrameTable row with the same name into freshScale, freshScaleLength and
		/// TransformMatrixPrev; with duplicate rows the last one wins. The columns must hold
		/// floats, since each value is unboxed directly.
		/// </summary>
		private void SetCharacterFrameBoneSize(Character character, DataSet dsCharacter)
		{
			foreach(FrameDerived frame in character.allFrames)
			{
				foreach(DataRow dataRowFrame in dsCharacter.Tables["FrameTable"].Rows)
				{
					if((string)dataRowFrame["Name"] == frame.Name)
					{
						frame.freshScale = (float)dataRowFrame["Scale"];
						frame.freshScaleLength = (float)dataRowFrame["ScaleLength"];

						Matrix transformationMatrix = Matrix.Identity;
						transformationMatrix.M11 = (float)dataRowFrame["MatM11"];
						transformationMatrix.M12 = (float)dataRowFrame["MatM12"];
						transformationMatrix.M13 = (float)dataRowFrame["MatM13"];
						transformationMatrix.M14 = (float)dataRowFrame["MatM14"];

						transformationMatrix.M21 = (float)dataRowFrame["MatM21"];
						transformationMatrix.M22 = (float)dataRowFrame["MatM22"];
						transformationMatrix.M23 = (float)dataRowFrame["MatM23"];
						transformationMatrix.M24 = (float)dataRowFrame["MatM24"];

						transformationMatrix.M31 = (float)dataRowFrame["MatM31"];
						transformationMatrix.M32 = (float)dataRowFrame["MatM32"];
						transformationMatrix.M33 = (float)dataRowFrame["MatM33"];
						transformationMatrix.M34 = (float)dataRowFrame["MatM34"];

						transformationMatrix.M41 = (float)dataRowFrame["MatM41"];
						transformationMatrix.M42 = (float)dataRowFrame["MatM42"];
						transformationMatrix.M43 = (float)dataRowFrame["MatM43"];
						transformationMatrix.M44 = (float)dataRowFrame["MatM44"];

						frame.TransformMatrixPrev = transformationMatrix;
					}
				}
			}
		}

		/// <summary>
		/// Creates the engaged characters and their animation infos for a main animation from the engage data set.
		/// This is used for combining multiple characters to perform an action together.
		/// </summary>
		/// <param name="characterInfo"></param>
		/// <param name="animationInfo"></param>
		/// <param name="dsCharacterList"></param>
		/// <param name="dsEngage"></param>
		/// <param name="engagingCharacters"></param>
		/// <param name="engagingCharacterActionNames"></param>
		/// <param name="engagingAnimations"></param>
		private void CreateEngagedCharacterAndAnimationInfos(CharacterInfo characterInfo, MainAnimationInfo animationInfo, DataSet dsCharacterList, DataSet dsEngage, out ArrayList engagingCharacters, out ArrayList engagingCharacterActionNames, out ArrayList engagingAnimations)
		{
			// Index 0 of the character list and the action-name list is the main character, so
			// lookups by action name later find it as well.
			engagingCharacters = new ArrayList();
			engagingCharacters.Add(characterInfo.character);
			engagingCharacterActionNames = new ArrayList();
			engagingCharacterActionNames.Add(animationInfo.BoneAction.characterName);

			// Engage animation infos are rebuilt from scratch on each call, while existing engaged
			// characters go into a pool for reuse.
			animationInfo.engageAnimationInfos = null;
			ArrayList tempCharacterInfos = null;
			if(characterInfo.engageCharacterInfos != null)
			{
				tempCharacterInfos = new ArrayList();
				foreach(SlaveCharacterInfo engageCharacterInfo in characterInfo.engageCharacterInfos)
				{
					tempCharacterInfos.Add(engageCharacterInfo);
				}
			}
			// Only rows of this action's engage group that belong to other characters are
			// processed.
			foreach(DataRow dataRowSet in dsEngage.Tables["SetTable"].Rows)
			{
				if(animationInfo.BoneAction.engageID == (int)dataRowSet["EngageID"])
				{
					int characterIDSet = (int)dataRowSet["CharacterID"];
					int actionIDSet = (int)dataRowSet["ActionID"];

					if((string)dataRowSet["CharacterName"] != animationInfo.BoneAction.characterName)
					{
						DataSet dsCharacterTemp = AnimationStorer.GetCharacterIndividualDataSet(characterIDSet);
						int actionCharacterMeshID = -1;
						float meshPaletteEntriesModifier = 0f;
						// The action row gives the mesh, first match used; the mesh row's palette
						// modifier, last match used, helps find a character of the same type.
						foreach(DataRow dataRow in dsCharacterTemp.Tables["ActionTable"].Rows)
						{
							if((int)dataRow["ID"] == actionIDSet)
							{
								actionCharacterMeshID = (int)dataRow["MeshID"];
								break;
							}
						}
						foreach(DataRow dataRow in dsCharacterTemp.Tables["CharacterMeshTable"].Rows)
						{
							if((int)dataRow["ID"] == actionCharacterMeshID)
							{
								meshPaletteEntriesModifier = (float)dataRow["MeshPaletteEntriesModifier"];
							}
						}
						SlaveCharacterInfo engagingCharacterInfo = null;
						// An existing engaged character with the same character and mesh IDs is
						// reused and taken out of the pool, so two rows never share one character.
						if(tempCharacterInfos != null)
						{
							foreach(SlaveCharacterInfo characterInfoTemp in tempCharacterInfos)
							{
								if(characterInfoTemp.character.characterID == characterIDSet && characterInfoTemp.character.meshID == actionCharacterMeshID)
								{
									engagingCharacterInfo = characterInfoTemp;
									tempCharacterInfos.Remove(characterInfoTemp);
									break;
								}
							}
						}
						if(engagingCharacterInfo == null)
						{
							// A new character shares data with a same-type character when one
							// exists; only a character without one is initialised on the device
							// and gets its frame sizes from the data set. A failed initialisation
							// throws.
							Character sameTypeCharacter = this.FindSameGenericTypeCharacter(characterIDSet, actionCharacterMeshID, meshPaletteEntriesModifier, null);
							Character engagingCharacter = AnimationStorer.CreateCharacter(dsCharacterList, sameTypeCharacter, false, false, characterIDSet, actionCharacterMeshID, this, dsCharacterTemp);
							if(sameTypeCharacter == null && !engagingCharacter.InitializeCharacter(this.device))
							{
								throw new Exception();
							}
							if(sameTypeCharacter == null)
							{
								this.SetCharacterFrameBoneSize(engagingCharacter, dsCharacterTemp);
							}
							// New engaged characters start hidden, point back to the main info and
							// join its engage list before their blending character, ground
							// position and scene registration are set up.
							engagingCharacterInfo = new SlaveCharacterInfo(string.Empty, engagingCharacter.characterGuid, engagingCharacter.meshGUID);
							engagingCharacterInfo.parentCharacterInfo = characterInfo;
							engagingCharacterInfo.character = engagingCharacter;
							engagingCharacterInfo.character.visible = false;
							if(characterInfo.engageCharacterInfos == null)
							{
								characterInfo.engageCharacterInfos = new ArrayList();
							}
							characterInfo.engageCharacterInfos.Add(engagingCharacterInfo);

							engagingCharacter.CreateAnimationBlendingCharacter(false);
							engagingCharacter.SetOnGroundPosition(Vector3.Zero);
							engagingCharacter.TransplantPositionAndFramePositionsToBlendingCharacter();
							base.AddCharacter(engagingCharacter);
						}

						// Each engaged animation is Additional, linked both ways with the main
						// animation, and takes its bone action and guid from the data set.
						SlaveAnimationInfo engagingAnimationInfo = new SlaveAnimationInfo(engagingCharacterInfo, string.Empty, string.Empty, BoneAction.Type.Additional);
						if(animationInfo.engageAnimationInfos == null)
						{
							animationInfo.engageAnimationInfos = new ArrayList();
						}
						animationInfo.engageAnimationInfos.Add(engagingAnimationInfo);
						engagingAnimationInfo.parentAnimationInfo = animationInfo;
						engagingCharacterInfo.animationInfos.Add(engagingAnimationInfo);

						engagingAnimationInfo.BoneAction = AnimationStorer.CreacteBoneActionFromDataSet(dsCharacterList, dsCharacterTemp, engagingCharacterInfo.character, actionIDSet, this, this.soundManager, null, false, false);

						engagingAnimationInfo.aniGuid = engagingAnimationInfo.BoneAction.boneActionGuid;

						engagingCharacters.Add(engagingCharacterInfo.character);
						engagingCharacterActionNames.Add(engagingAnimationInfo.BoneAction.characterName);
					}
				}
			}
			engagingAnimations = new ArrayList();
			engagingAnimations.Add(animationInfo);
			// Attachment names in each step are resolved to frames of the character whose action
			// name matches. A string constraint becomes a frame array from start to end: walking
			// parents from end C through B to start A gives C, B, A, reversed to A, B, C. If the
			// start frame is not an ancestor the walk goes on to the root.
			if(animationInfo.engageAnimationInfos != null)
			{
				foreach(AnimationInfo aniInfo in animationInfo.engageAnimationInfos)
				{
					engagingAnimations.Add(aniInfo);
				}
				
				foreach(AnimationInfo aniInfo in engagingAnimations)
				{
					foreach(BoneActionStep step in aniInfo.BoneAction.positionAction.steps)
					{
						if(step.attachCharacterName != null && step.attachCharacterName != string.Empty)
						{
							int engageIndex = -1;
							for(int i = 0; i < engagingCharacterActionNames.Count; i++)
							{
								if(((string)engagingCharacterActionNames[i]) == step.attachCharacterName)
								{
									engageIndex = i;
									break;
								}
							}

							if(engageIndex != -1)
							{
								step.frameAttachTo = ((Character)engagingCharacters[engageIndex]).GetFrame(step.attachFrameName);

								if(step.stringConstraintStartFrameName != null && step.stringConstraintEndFrameName != null)
								{
									FrameDerived startFrame = ((Character)engagingCharacters[engageIndex]).GetFrame(step.stringConstraintStartFrameName);
									FrameDerived endFrame = ((Character)engagingCharacters[engageIndex]).GetFrame(step.stringConstraintEndFrameName);
									// Constraint names are cleared before the frames are checked,
									// so a missing frame drops the constraint.
									step.stringConstraintStartFrameName = null;
									step.stringConstraintEndFrameName = null;
									if(startFrame != null && endFrame != null)
									{
										ArrayList frameArray = new ArrayList();
										frameArray.Add(endFrame);
										if(endFrame != startFrame)
										{
											for(FrameDerived f = endFrame; f.parentFrame != null; f = (FrameDerived)f.parentFrame)
											{
												frameArray.Add(f.parentFrame);
												if(f.parentFrame == startFrame)
												{
													break;
												}
											}
										}
										step.stringConstraintFrames = new FrameDerived[frameArray.Count];
										for(int i = 0; i < frameArray.Count; i++)
										{
											step.stringConstraintFrames[i] = (FrameDerived)frameArray[frameArray.Count - 1 - i];
										}
									}
								}
							}
							// Attach names are cleared after each step, matched or not, so
							// resolution happens only once.
							step.attachCharacterName = null;
							step.attachFrameName = null;
						}
					}
				}
			}
		}

		#endregion

		#region Play, Control, and Change of Animation------------------------------------
		/// <summary>
		/// True while any pad button is held or any character with animations is not paused.
		/// </summary>
		public bool IsPlayingAnimation()
		{
			if(this.objectManipulateManager.RotateCWBtnDown || this.objectManipulateManager.RotateCCWBtnDown || this.objectManipulateManager.MoveUpBtnDown || this.objectManipulateManager.MoveDownBtnDown || this.objectManipulateManager.MoveLeftBtnDown || this.objectManipulateManager.MoveRightBtnDown)
			{
				return true;
			}

			foreach(AnimationPlayGraphicWindow.CharacterObject characterObject in this.playSet.characters)
			{
				if(characterObject.characterInfo.animationInfos.Count > 0 && !characterObject.characterInfo.Paused)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Changes the animation of the selected character to the one bound to the pressed key.
		/// </summary>
		private void ChangeAnimation()
		{
			if(this.selectedCharacterObject != null)
			{
				this.selectedCharacterObject.characterInfo.ChangeAnimation(this.currentPressedAnimationKey, this.selectedAnimationPlayStyle, true, true);
			}
		}

		/// <summary>
		/// Handles at most one request per call, the single-character one first, and clears it even
		/// when no character is selected.
		/// </summary>
		private void PauseAnimation()
		{
			if(this.pausingAnimation)
			{
				if(this.selectedCharacterObject != null)
				{
					this.selectedCharacterObject.characterInfo.Pause();
				}
				this.pausingAnimation = false;
			}
			else if(this.pausingAllAnimations)
			{
				if(playSet != null)
				{
					if(playSet.characters != null)
					{
						foreach(CharacterObject characterObject in playSet.characters)
						{
							characterObject.characterInfo.Pause();
						}
					}
				}
				this.pausingAllAnimations = false;
			}
		}

		/// <summary>
		/// Same rule as PauseAnimation, for resuming.
		/// </summary>
		private void ResumeAnimation()
		{
			if(this.resumingAnimation)
			{
				if(this.selectedCharacterObject != null)
				{
					this.selectedCharacterObject.characterInfo.Resume();
				}
				this.resumingAnimation = false;
			}
			else if(this.resumingAllAnimations)
			{
				if(playSet != null)
				{
					if(playSet.characters != null)
					{
						foreach(CharacterObject characterObject in playSet.characters)
						{
							characterObject.characterInfo.Resume();
						}
					}
				}
				this.resumingAllAnimations = false;
			}
		}
		#endregion

		#region Tool Related
		private bool IsCursorOverControls(int x, int y)
		{
			foreach(BaseControl controlPanel in this.controlPanels)
			{
				if(controlPanel.Contains(x, y))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Changes the cursor only while the right button is held on the selected present target;
		/// otherwise the current cursor stays.
		/// </summary>
		private void SetViewNavigationCursor()
		{
			if(this.selectedPresentTarget.cursorClerk.mouseRightBtnDown)
			{
				switch(this.selectedPresentTarget.viewNavigateType)
				{
					case ViewNavigateType.Pan:
						this.RenderTarget.Cursor = this.panViewCursor;
						break;
					case ViewNavigateType.Zoom:
						this.RenderTarget.Cursor = this.zoomViewCursor;
						break;
					case ViewNavigateType.Rotate:
						this.RenderTarget.Cursor = this.rotateViewCursor;
						break;
					case ViewNavigateType.Spin:
						this.RenderTarget.Cursor = this.adVanceRotateViewCursor;
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Over a control it shows the include cursor on an affect-all spot, otherwise the plain
		/// one. Elsewhere Ctrl means picking (pick cursor for Ctrl alone or when a character is
		/// highlighted), Shift means setting a destination (destination cursor while the ground can
		/// be hit), and with neither key a held button shows the navigation cursor only when view
		/// adjustment is allowed. A held right button mostly hands over to SetViewNavigationCursor.
		/// </summary>
		private void SetCursor(int x, int y)
		{
			bool insideUnit = this.IsCursorOverControls(x, y);
			bool leftMouseDown = this.cursorClerk.mouseLeftBtnDown;
			bool rightMouseDown = this.cursorClerk.mouseRightBtnDown;
			bool ctrlDown = ((AnimationPlayForm)this.mainForm).Key_Ctrl_Down;
			bool shiftDown = ((AnimationPlayForm)this.mainForm).Key_Shift_Down;

			if(!insideUnit)
			{
				if(ctrlDown || shiftDown)
				{
					if(ctrlDown && shiftDown)
					{
						if(this.highlightedCharacterObject != null)
						{
							if(!rightMouseDown)
							{
								this.RenderTarget.Cursor = this.pickObjectCursor;
							}
							else
							{
								this.SetViewNavigationCursor();
							}
						}
						else
						{
							if(!rightMouseDown)
							{
								if(!leftMouseDown)
								{
									this.RenderTarget.Cursor = this.setDestPtCursor;
								}
								else
								{
									Vector3 pickedVector = Vector3.Zero;
									if(this.cursorClerk.GetGroundPointFromScreenPoint(out pickedVector, true))
									{
										this.RenderTarget.Cursor = this.setDestPtCursor;
									}
									else
									{
										this.SetViewNavigationCursor();
									}
								}
							}
							else
							{
								this.SetViewNavigationCursor();
							}
						}
					}
					else if(ctrlDown)
					{
						if(!rightMouseDown)
						{
							this.RenderTarget.Cursor = this.pickObjectCursor;
						}
						else
						{
							this.SetViewNavigationCursor();
						}
					}
					else if(shiftDown)
					{
						if(!rightMouseDown)
						{
							if(!leftMouseDown)
							{
								this.RenderTarget.Cursor = this.setDestPtCursor;
							}
							else
							{
								Vector3 pickedVector = Vector3.Zero;
								if(this.cursorClerk.GetGroundPointFromScreenPoint(out pickedVector, true))
								{
									this.RenderTarget.Cursor = this.setDestPtCursor;
								}
								else
								{
									this.SetViewNavigationCursor();
								}
							}
						}
						else
						{
							this.SetViewNavigationCursor();
						}
					}
				}
				else
				{

					if(rightMouseDown || leftMouseDown)
					{
						if(this.cursorClerk.canAdjustView)
						{
							this.SetViewNavigationCursor();
						}
						else
						{
							this.RenderTarget.Cursor = this.mouseUpCursor;
						}
					}
					else
					{
						this.RenderTarget.Cursor = this.mouseUpCursor;
					}
				}
			}
			else
			{
				if(this.isCursorHoveringAffectAllSpot)
				{
					this.RenderTarget.Cursor = this.includeCursor;
				}
				else
				{
					this.RenderTarget.Cursor = this.mouseUpCursor;
				}
			}
		}
		#endregion
		#region Overriden Event Handling Methods

		public override void OnMouseEnter(object sender, System.EventArgs e)
		{
			if(!this.interfaceDisabled)
			{
				foreach(BaseControl controls in this.controlPanels)
				{
					controls.OnMouseEnter(sender, e);
				}
			}
		}

		/// <summary>
		/// Navigation stops on every release. Panels are told first, then view adjustment is
		/// allowed again for the next press.
		/// </summary>
		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			this.viewNavigateType = ViewNavigateType.None;
			if(!this.interfaceDisabled)
			{
				foreach(BaseControl control in this.controlPanels)
				{
					control.OnMouseUp(sender, e);
				}

				this.cursorClerk.canAdjustView = true;
				this.lightManager.OnMouseUp(sender, e);
			}
			this.SetCursor(e.X, e.Y);
			this.UpdateView();
		}

		/// <summary>
		/// With Alt held, left rotates, middle pans and right zooms; otherwise only a left press
		/// navigates, with the mode chosen on the tool column, rotate by default. The navigation
		/// type is set before the panels run, and they may then block it by clearing canAdjustView.
		/// </summary>
		public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(((AnimationPlayForm)this.mainForm).Key_Alt_Down)
			{
				if(e.Button == MouseButtons.Left)
				{
					this.viewNavigateType = ViewNavigateType.Rotate;
				}
				else if(e.Button == MouseButtons.Middle)
				{
					this.viewNavigateType = ViewNavigateType.Pan;
				}
				else if(e.Button == MouseButtons.Right)
				{
					this.viewNavigateType = ViewNavigateType.Zoom;
				}
			}
			else
			{
				if(e.Button == MouseButtons.Left)
				{
					if(this.viewNavigateTypeChosen == ViewNavigateType.None)
					{
						this.viewNavigateTypeChosen = ViewNavigateType.Rotate;
					}
					this.viewNavigateType = this.viewNavigateTypeChosen;
				}
			}

			Vector3 pickedVector = Vector3.Zero;
			if(!this.interfaceDisabled)
			{
				foreach(BaseControl control in this.controlPanels)
				{
					control.OnMouseDown(sender, e);
				}
				// A left press not over a control selects the highlighted character.
				if(e.Button == MouseButtons.Left && !this.isCursorHoveringControlUnits)
				{
					if(this.highlightedCharacterObject != null)
					{
						if (this.highlightedCharacterObject != this.selectedCharacterObject)
						{
							this.SelectedCharacterObject = this.highlightedCharacterObject;
						}
					}
				}
				if(this.highlightedCharacterObject != null)
				{
					if(e.Button == MouseButtons.Left)
					{
						this.cursorClerk.canAdjustView = false;
					}
				}
				else if(this.selectedCharacterObject != null)
				{
					// Shift plus a left press on the ground, with no character highlighted and
					// navigation still allowed, sets the selected character's turning target to
					// the picked point and blocks navigation.
					if(((AnimationPlayForm)this.mainForm).Key_Shift_Down)
					{
						if(this.cursorClerk.canAdjustView)
						{
							if(e.Button == MouseButtons.Left)
							{
								if(this.cursorClerk.GetGroundPointFromScreenPoint(out pickedVector, true))
								{
									this.cursorClerk.canAdjustView = false;
									this.selectedCharacterObject.hasTurningTarget = true;
									this.selectedCharacterObject.vTurningTargetPoint = pickedVector;
								}
							}
						}
					}
				}

				this.lightManager.OnMouseDown(sender, e);

				this.UpdateView();
			}
			this.SetCursor(e.X, e.Y);
		}

		public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Hover flags are cleared before the panels run, so they reflect only this move. With
			// no button held and Ctrl down, a ray from the cursor picks characters, and when
			// several are hit the one whose position lies nearest the ray line is highlighted.
			if (!this.interfaceDisabled)
			{
				if (e.Button == MouseButtons.None)
				{
					this.isCursorHoveringControlUnits = false;
					this.isCursorHoveringAffectAllSpot = false;
				}
				foreach (BaseControl control in this.controlPanels)
				{
					control.OnMouseMove(sender, e);
				}

				if (e.Button == System.Windows.Forms.MouseButtons.None)
				{
					#region Pick the character under the cursor
					this.highlightedCharacterObject = null;
					if (this.playSet.characters != null && !this.isCursorHoveringControlUnits)
					{
						if (((AnimationPlayForm)this.mainForm).Key_Ctrl_Down)
						{
							Vector3 beginningPosition = Vector3.Zero;
							Vector3 dirVector = Vector3.Zero;
							this.cursorClerk.GetCursorPtAndDirInWorldSpace(out beginningPosition, out dirVector);

							ArrayList intersectedCharacterObjects = new ArrayList();
							foreach (CharacterObject characterObj in this.playSet.characters)
							{
								Character character = characterObj.characterInfo.character;
								if (character.IsUnderCursor(float.MaxValue, beginningPosition, dirVector, 1f))
								{
									intersectedCharacterObjects.Add(characterObj);
								}
							}

							if (intersectedCharacterObjects.Count > 0)
							{
								if (intersectedCharacterObjects.Count > 1)
								{
									intersectedCharacterObjects.Sort(new CharacterObjectCharacterDistanceToScreenSortClass(beginningPosition, dirVector));
								}
								this.highlightedCharacterObject = (CharacterObject)intersectedCharacterObjects[0];
							}
						}
					}
					#endregion
				}

				this.lightManager.OnMouseMove(sender, e);

				this.UpdateView();
			}
			// An expanded list box asks for a redraw even while the interface is disabled.
			if(this.objectListBox.Expanded)
			{
				this.UpdateView();
			}

			this.SetCursor(e.X, e.Y);

		}

		/// <summary>
		/// Orders characters by the distance of their position from the pick ray line, nearest
		/// first, with equal distances comparing equal. Example: a ray from the origin along +Z and
		/// a character at (3, 0, 10) leave a perpendicular part (−3, 0, 0), distance 3.
		/// </summary>
		public class CharacterObjectCharacterDistanceToScreenSortClass : IComparer
		{
			private Vector3 vProjectPt;
			private Vector3 projectDir;
			public CharacterObjectCharacterDistanceToScreenSortClass(Vector3 vProjectPt, Vector3 projectDir)
			{
				this.vProjectPt = vProjectPt;
				this.projectDir = projectDir;
				// The direction is normalised so the projection in Compare removes exactly the
				// part along the ray.
				this.projectDir.Normalize();
			}

			#region IComparer Members

			public int Compare(object left, object right)
			{
				Character leftCharacter = ((AnimationPlayGraphicWindow.CharacterObject)left).characterInfo.character;
				Character rightCharacter = ((AnimationPlayGraphicWindow.CharacterObject)right).characterInfo.character;

				Vector3 vToObj1 = this.vProjectPt - leftCharacter.Position;
				Vector3 vToObj2 = this.vProjectPt - rightCharacter.Position;

				Vector3 vDistToScreen1 = vToObj1 - Vector3.Dot(vToObj1, this.projectDir)*this.projectDir;
				Vector3 vDistToScreen2 = vToObj2 - Vector3.Dot(vToObj2, this.projectDir)*this.projectDir;

				float distance1 = vDistToScreen1.Length();
				float distance2 = vDistToScreen2.Length();
				float distanceToPt1 = vToObj1.Length();
				float distanceToPt2 = vToObj2.Length();

				if(distance1 == distance2)
				{
					return 0;
				}
				else if(distance1 < distance2)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}

			#endregion
		}

		public override void OnMouseLeave(object sender, System.EventArgs e)
		{
			if(!this.interfaceDisabled)
			{
				foreach(BaseControl control in this.controlPanels)
				{
					control.OnMouseLeave(sender, e);
				}

				this.UpdateView();
			}
		}
		#endregion

		public override void OnMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.UpdateView();
		}

		/// <summary>
		/// While the view follows the camera attached to the selected character, the changed eye, look-at and
		/// up parameters are stored in that character's camera setting, relative to the camera holding matrix.
		/// </summary>
		/// <param name="vNewEyePoint"></param>
		/// <param name="vNewLookAtPoint"></param>
		/// <param name="vNewEyeUp"></param>
		protected override void OnViewParameterChanged(Vector3 vNewEyePoint, Vector3 vNewLookAtPoint, Vector3 vNewEyeUp)
		{
			if(this.viewFromAttachingCamera)
			{
				if(this.selectedCharacterObject != null && this.selectedCharacterObject.characterInfo.character != null && this.selectedCharacterObject.characterInfo.cameraSetting != null && !this.selectedCharacterObject.characterInfo.cameraSetting.NotSet)
				{
					Matrix holdingMatrix = this.GetCameraHoldingMatrix(this.selectedCharacterObject.characterInfo.character);

					// The inverted holding matrix turns world points into the frame that rides on
					// the character; eye and look-at use TransformCoordinate, while up uses
					// TransformNormal so translation is ignored.
					this.selectedCharacterObject.characterInfo.cameraSetting.vEyePoint = Vector3.TransformCoordinate(vNewEyePoint, Matrix.Invert(holdingMatrix));
					this.selectedCharacterObject.characterInfo.cameraSetting.vLookatPoint = Vector3.TransformCoordinate(vNewLookAtPoint, Matrix.Invert(holdingMatrix));
					this.selectedCharacterObject.characterInfo.cameraSetting.vEyeUpVector = Vector3.TransformNormal(vNewEyeUp, Matrix.Invert(holdingMatrix));
				}
			}
			base.OnViewParameterChanged (vNewEyePoint, vNewLookAtPoint, vNewEyeUp);
		}

		/// <summary>
		/// Builds the frame a follow camera rides in: position from the base matrix, or from the
		/// default position bone when the current step is attached to another character, and a
		/// level orientation from the character's facing. While blending, the same is done for the
		/// blending character and mixed by animationBlendingPos. It also stores the unblended
		/// matrix and facing in the character's save fields, which the blending path reads from the
		/// blending character.
		/// </summary>
		private Matrix GetCameraHoldingMatrix(Character character)
		{
			Matrix holdingMatrix = Matrix.Translation(character.baseMatrix.M41, character.baseMatrix.M42, character.baseMatrix.M43);
			if(character.boneAction != null)
			{
				if(character.boneAction.currentActingStep != null)
				{
					if(character.boneAction.currentActingStep.frameAttachTo != null)
					{
						// When attached, the target character's object matrix is applied and then
						// the translation row is replaced by the bone's world position.
						holdingMatrix *= character.boneAction.currentActingStep.frameAttachTo.character.ObjectMatrix;
						Matrix boneMatrix = character.defaultPositionFrame.CombinedTransformationMatrix;
						holdingMatrix.M41 = boneMatrix.M41;
						holdingMatrix.M42 = boneMatrix.M42;
						holdingMatrix.M43 = boneMatrix.M43;
					}
				}
			}

			character.mainCharacterMatrixSave = new ReferenceMatrix(holdingMatrix);
			if(character.animationBlendingCharacter != null && character.animationBlendingPos > 0)
			{
				Matrix holdingMatrixBlending = Matrix.Translation(character.animationBlendingCharacter.baseMatrix.M41, character.animationBlendingCharacter.baseMatrix.M42, character.animationBlendingCharacter.baseMatrix.M43);
				if(character.animationBlendingCharacter.boneAction != null)
				{
					if(character.animationBlendingCharacter.boneAction.currentActingStep != null)
					{
						if(character.animationBlendingCharacter.boneAction.currentActingStep.frameAttachTo != null)
						{
							holdingMatrixBlending *= character.animationBlendingCharacter.boneAction.currentActingStep.frameAttachTo.character.animationBlendingCharacter.ObjectMatrix;
							Matrix boneMatrixBlending = character.animationBlendingCharacter.defaultPositionFrame.CombinedTransformationMatrix;
							holdingMatrixBlending.M41 = boneMatrixBlending.M41;
							holdingMatrixBlending.M42 = boneMatrixBlending.M42;
							holdingMatrixBlending.M43 = boneMatrixBlending.M43;
						}
					}
				}

				if(character.animationBlendingCharacter.mainCharacterMatrixSave != null)
				{
					holdingMatrixBlending = My3DUtil.InterpulateBetween2Matrices(holdingMatrixBlending, character.animationBlendingCharacter.mainCharacterMatrixSave.matrix, character.animationBlendingPos, false);
				}
				holdingMatrix = My3DUtil.InterpulateBetween2Matrices(holdingMatrix, holdingMatrixBlending, character.animationBlendingPos, false);
			}

			Vector3 eyeToLookAtPtDirection = Vector3.TransformNormal(character.defaultPositionFrameDirectionMain, character.defaultPositionFrame.CombinedTransformationMatrix);
			character.mainCharacterVXSave = new ReferenceVector3(eyeToLookAtPtDirection);
			if(character.animationBlendingCharacter != null && character.animationBlendingPos > 0)
			{
				Vector3 eyeToLookAtPtDirectionBlending = Vector3.TransformNormal(character.animationBlendingCharacter.defaultPositionFrameDirectionMain, character.animationBlendingCharacter.defaultPositionFrame.CombinedTransformationMatrix);
				// Facing is mixed linearly with animationBlendingPos as the weight of the blending
				// side: 0.25 takes a quarter of the blending facing.
				eyeToLookAtPtDirection = character.animationBlendingPos * eyeToLookAtPtDirectionBlending + (1f - character.animationBlendingPos) * eyeToLookAtPtDirection;
			}

			// Facing is flattened so the frame stays level; its rows become forward, world up and
			// forward × up. Forward (1, 0, 0) gives third row (0, 0, 1). A vertical facing
			// flattens to zero and keeps the rotation part already in the matrix.
			eyeToLookAtPtDirection.Y = 0;
			if(eyeToLookAtPtDirection != Vector3.Zero)
			{
				Vector3 upDirection = new Vector3(0, 1, 0);
				eyeToLookAtPtDirection.Normalize();
				Vector3 directionCross = Vector3.Cross(eyeToLookAtPtDirection, upDirection);
				holdingMatrix.M11 = eyeToLookAtPtDirection.X;
				holdingMatrix.M12 = eyeToLookAtPtDirection.Y;
				holdingMatrix.M13 = eyeToLookAtPtDirection.Z;

				holdingMatrix.M21 = upDirection.X;
				holdingMatrix.M22 = upDirection.Y;
				holdingMatrix.M23 = upDirection.Z;

				holdingMatrix.M31 = directionCross.X;
				holdingMatrix.M32 = directionCross.Y;
				holdingMatrix.M33 = directionCross.Z;
			}

			return holdingMatrix;
		}

		#region Character interface Variables and Methods

		/// <summary>
		/// Reads the keys held over the player's window on every tick of the grabData timer.
		/// </summary>
		private void GrabData_Tick(object sender, EventArgs e)
		{
			// Reads one keyboard snapshot and hands it to both handlers; the device must be a
			// Keyboard for the cast.
			KeyboardState keyBoardState = ((Keyboard)this.keyBoardInputDevice).GetCurrentState();
			this.AnimationKeyBoardControl(keyBoardState);
			this.MusicKeyBoardControl(keyBoardState);
		}

		/// <summary>
		/// A letter key going down asks the next frame to change the selected character to the
		/// animation assigned to it (ChangeAnimation). Holding it asks nothing more until it is let go.
		/// </summary>
		private void AnimationKeyBoardControl(KeyboardState keyBoardState)
		{
			this.spaceKeyDown = keyBoardState.IsPressed(Key.Space);

			// While the remembered key is held nothing else is checked, so a second letter has no
			// effect until the first is released.
			if(keyBoardState.IsPressed(this.currentPressedAnimationKey))
			{
				return;
			}
			// Otherwise the first pressed letter in animationKeys order becomes current and
			// requests a change; with none pressed the key stays Unknown.
			this.currentPressedAnimationKey = Key.Unknown;
			foreach(Key key in this.animationKeys)
			{
				if(keyBoardState.IsPressed(key))
				{
					this.currentPressedAnimationKey = key;
					this.changingAnimation = true;
					this.UpdateView();
					break;
				}
			}
		}

		/// <summary>
		/// The jukebox plays nothing yet, so no key is read for it.
		/// </summary>
		private void MusicKeyBoardControl(KeyboardState state)
		{

		}
		#endregion
	}
}
