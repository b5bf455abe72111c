/*
 * Holds the ghost render options and a row of marks on the animation time scale. The constructor
 * binds to the graphic window's time scaler and builds an offscreen buffer and a triangular
 * pointer image. DrawTimeScaler then layers the scaler background, the pointer at the current
 * reading and the red marks, and copies the result onto groupBox1. Marks, render flags and the
 * buffer are static, so every instance shares them and the marks outlive a closed form. Button and
 * option handlers edit this state, then ask the graphic window to rebuild, restyle or clear
 * ghosts.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public class GhostSettingForm : LanlaNor.FrontOperationForm
	{
		private System.Windows.Forms.Button btnAddMark;
		private System.Windows.Forms.Button btnDeleteMark;
		private System.Windows.Forms.Button btnClear;
		/// <summary>
		/// This static buffer is created in the constructor and disposed in the Closing handler, so
		/// drawing needs a constructed form that is still open.
		/// </summary>
		private static Bitmap bitmap;
		private static Graphics bitmapGraphics;
		private Graphics graphics;
		private Bitmap pointerBitmap;
		public float secondsPerScale;
		/// <summary>
		/// These flags are static so that Load can restore them when the form is reopened;
		/// Option_Changed keeps them in step with the controls.
		/// </summary>
		public static bool isTransparentSkin;
		public static bool isWireFrame;
		public static bool isSkinVisible = true;
		public static bool isBoneVisible = true;
		public static bool isSolidBone = true;
		private static AnimationDesignGraphicWindow aniGraphicWindow;
		private static TimeScaler timeScaler;
		private static ArrayList keys = new ArrayList();
		public static System.Collections.ArrayList marks
		{
			get
			{
				// Builds a new list of readings on each call, so callers can change it without
				// touching keys.
				ArrayList readings = new ArrayList();
				foreach( GhostSettingForm.Key key in keys )
					readings.Add( key.timeScaleReading );

				return readings;
			}
		}
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// These are the corners of the pointer triangle inside the 17x9 pointer bitmap: the apex
		/// is at the top centre and the base runs along row 8.
		/// </summary>
		private Point pointerT = new Point( 8, 0 );
		private Point pointerL = new Point( 0, 8 );
		private Point pointerR = new Point( 16, 8 );
		/// <summary>
		/// This is where reading 0 sits in the buffer; each later reading is scaleUnitWidth pixels
		/// further along X.
		/// </summary>
		private static Point scaleLineStartPoint = new Point( 42, 15 );
		/// <summary>
		/// Setting the value redraws at once, so it needs the drawing objects built by the
		/// constructor that takes a graphic window.
		/// </summary>
		public float SecondsPerScale
		{
			set
			{
				secondsPerScale = value;
				DrawTimeScaler();
			}
		}
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton rdbNormalSkin;
		private System.Windows.Forms.RadioButton rdbTransparentSkin;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.RadioButton rdbWire;
		private System.Windows.Forms.RadioButton rdbSolid;
		private System.Windows.Forms.CheckBox cbxBoneVisible;
		private System.Windows.Forms.CheckBox cbxSkinVisible;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.RadioButton rdbSolidBone;
		private System.Windows.Forms.RadioButton rdbWireBone;
		private System.Windows.Forms.Button btnClearGhosts;
		private System.ComponentModel.IContainer components;
		private bool scaleIndicatorCaptured = false;
		/// <summary>
		/// These hold the mouse X and the scale reading at the moment of the press, so a drag is
		/// measured from its start rather than summed from each event.
		/// </summary>
		private int xSave, scaleReadingSave;

		public GhostSettingForm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//			
			InitializeComponent();
		}

		public GhostSettingForm( AnimationDesignGraphicWindow graphicWindow, 
					 LanlaNor.FrontOperationForm parentForm ) : base( graphicWindow, parentForm )
		{
			//
			// Windows 窗体设计器支持所必需的
			//			
			InitializeComponent();
			
			aniGraphicWindow = ( AnimationDesignGraphicWindow )graphicWindow;
			GhostSettingForm.timeScaler = aniGraphicWindow.timeScaler;

			#region Draw Time Scaler
			// Drawing goes through this Graphics rather than through the Paint arguments, so
			// redraws can happen outside Paint. It is freed in Dispose.
			this.graphics = groupBox1.CreateGraphics();
			// The buffer keeps the scaler's full width but is only half its height plus 5 pixels.
			bitmap = new Bitmap( timeScaler.bitmapBase.Width, timeScaler.bitmapBase.Height / 2 + 5 );
			bitmapGraphics = Graphics.FromImage( bitmap );

			// Only the finished bitmap is kept, so its drawing tools are freed at once.
			pointerBitmap = new Bitmap( 17, 9 );
			Color color = System.Drawing.Color.Black;
			Graphics pointerGraphics = Graphics.FromImage( pointerBitmap );
			SolidBrush pointerBrush = new SolidBrush( color );
			Pen pointerPen = new Pen( pointerBrush, 1 );
			pointerGraphics.DrawLine( pointerPen, pointerT, pointerL );
			pointerGraphics.DrawLine( pointerPen, pointerT, pointerR );
			pointerGraphics.DrawLine( pointerPen, pointerL, pointerR );
			pointerGraphics.Dispose();
			pointerPen.Dispose();
			pointerBrush.Dispose();
			#endregion

			// The mouse handlers are wired here, so only a form built with a graphic window
			// responds to drags.
			groupBox1.MouseDown += new MouseEventHandler( this.groupBox1_MouseDown );
			groupBox1.MouseMove += new MouseEventHandler( this.groupBox1_MouseMove );
			groupBox1.MouseUp += new MouseEventHandler( this.groupBox1_MouseUp );
		}	

		/// <summary>
		/// Frees the objects that belong to this instance. The static buffer and its Graphics are
		/// freed in the Closing handler instead.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if( graphics != null )
				{
					graphics.Dispose();
					graphics = null;
				}
				if( pointerBitmap != null )
				{
					pointerBitmap.Dispose();
					pointerBitmap = null;
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// groupBox1 holds no child controls; it is only the drawing surface for the time scaler.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnAddMark = new System.Windows.Forms.Button();
			this.btnDeleteMark = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rdbTransparentSkin = new System.Windows.Forms.RadioButton();
			this.rdbNormalSkin = new System.Windows.Forms.RadioButton();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.rdbWire = new System.Windows.Forms.RadioButton();
			this.rdbSolid = new System.Windows.Forms.RadioButton();
			this.cbxBoneVisible = new System.Windows.Forms.CheckBox();
			this.cbxSkinVisible = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.rdbWireBone = new System.Windows.Forms.RadioButton();
			this.rdbSolidBone = new System.Windows.Forms.RadioButton();
			this.btnClearGhosts = new System.Windows.Forms.Button();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(3, 48);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(794, 45);
			this.groupBox1.TabIndex = 37;
			this.groupBox1.TabStop = false;
			this.groupBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox1_Paint);
			// 
			// btnAddMark
			// 
			this.btnAddMark.Location = new System.Drawing.Point(619, 27);
			this.btnAddMark.Name = "btnAddMark";
			this.btnAddMark.Size = new System.Drawing.Size(80, 23);
			this.btnAddMark.TabIndex = 44;
			this.btnAddMark.Text = "Add Mark";
			this.btnAddMark.Click += new System.EventHandler(this.btnAddMark_Click);
			// 
			// btnDeleteMark
			// 
			this.btnDeleteMark.Location = new System.Drawing.Point(701, 27);
			this.btnDeleteMark.Name = "btnDeleteMark";
			this.btnDeleteMark.Size = new System.Drawing.Size(80, 23);
			this.btnDeleteMark.TabIndex = 45;
			this.btnDeleteMark.Text = "Delete Mark";
			this.btnDeleteMark.Click += new System.EventHandler(this.btnDeleteMark_Click);
			// 
			// btnClear
			// 
			this.btnClear.Location = new System.Drawing.Point(701, 3);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(80, 23);
			this.btnClear.TabIndex = 46;
			this.btnClear.Text = "Clear Marks";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.rdbTransparentSkin,
																					this.rdbNormalSkin});
			this.groupBox2.Location = new System.Drawing.Point(4, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(150, 40);
			this.groupBox2.TabIndex = 47;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "skin mode";
			// 
			// rdbTransparentSkin
			// 
			this.rdbTransparentSkin.Location = new System.Drawing.Point(66, 16);
			this.rdbTransparentSkin.Name = "rdbTransparentSkin";
			this.rdbTransparentSkin.Size = new System.Drawing.Size(80, 16);
			this.rdbTransparentSkin.TabIndex = 1;
			this.rdbTransparentSkin.Text = "transparent";
			this.rdbTransparentSkin.CheckedChanged += new System.EventHandler(this.Option_Changed);
			// 
			// rdbNormalSkin
			// 
			this.rdbNormalSkin.Checked = true;
			this.rdbNormalSkin.Location = new System.Drawing.Point(8, 16);
			this.rdbNormalSkin.Name = "rdbNormalSkin";
			this.rdbNormalSkin.Size = new System.Drawing.Size(64, 16);
			this.rdbNormalSkin.TabIndex = 0;
			this.rdbNormalSkin.TabStop = true;
			this.rdbNormalSkin.Text = "normal";
			this.rdbNormalSkin.CheckedChanged += new System.EventHandler(this.Option_Changed);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.rdbWire,
																					this.rdbSolid});
			this.groupBox3.Location = new System.Drawing.Point(160, 8);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(97, 40);
			this.groupBox3.TabIndex = 48;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "render mode";
			// 
			// rdbWire
			// 
			this.rdbWire.Location = new System.Drawing.Point(52, 16);
			this.rdbWire.Name = "rdbWire";
			this.rdbWire.Size = new System.Drawing.Size(43, 16);
			this.rdbWire.TabIndex = 1;
			this.rdbWire.Text = "wire";
			this.rdbWire.CheckedChanged += new System.EventHandler(this.Option_Changed);
			// 
			// rdbSolid
			// 
			this.rdbSolid.Checked = true;
			this.rdbSolid.Location = new System.Drawing.Point(7, 16);
			this.rdbSolid.Name = "rdbSolid";
			this.rdbSolid.Size = new System.Drawing.Size(48, 16);
			this.rdbSolid.TabIndex = 0;
			this.rdbSolid.TabStop = true;
			this.rdbSolid.Text = "solid";
			this.rdbSolid.CheckedChanged += new System.EventHandler(this.Option_Changed);
			// 
			// cbxBoneVisible
			// 
			this.cbxBoneVisible.Checked = true;
			this.cbxBoneVisible.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxBoneVisible.Location = new System.Drawing.Point(276, 30);
			this.cbxBoneVisible.Name = "cbxBoneVisible";
			this.cbxBoneVisible.Size = new System.Drawing.Size(86, 20);
			this.cbxBoneVisible.TabIndex = 49;
			this.cbxBoneVisible.Text = "bone visible";
			this.cbxBoneVisible.CheckedChanged += new System.EventHandler(this.Option_Changed);
			// 
			// cbxSkinVisible
			// 
			this.cbxSkinVisible.Checked = true;
			this.cbxSkinVisible.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxSkinVisible.Location = new System.Drawing.Point(276, 9);
			this.cbxSkinVisible.Name = "cbxSkinVisible";
			this.cbxSkinVisible.Size = new System.Drawing.Size(86, 20);
			this.cbxSkinVisible.TabIndex = 50;
			this.cbxSkinVisible.Text = "skin visible";
			this.cbxSkinVisible.CheckedChanged += new System.EventHandler(this.Option_Changed);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.rdbWireBone,
																					this.rdbSolidBone});
			this.groupBox4.Location = new System.Drawing.Point(355, 25);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(159, 23);
			this.groupBox4.TabIndex = 51;
			this.groupBox4.TabStop = false;
			// 
			// rdbWireBone
			// 
			this.rdbWireBone.Location = new System.Drawing.Point(80, 8);
			this.rdbWireBone.Name = "rdbWireBone";
			this.rdbWireBone.Size = new System.Drawing.Size(76, 13);
			this.rdbWireBone.TabIndex = 1;
			this.rdbWireBone.Text = "wire bone";
			this.rdbWireBone.CheckedChanged += new System.EventHandler(this.rdbSolidBone_CheckedChanged);
			// 
			// rdbSolidBone
			// 
			this.rdbSolidBone.Location = new System.Drawing.Point(8, 8);
			this.rdbSolidBone.Name = "rdbSolidBone";
			this.rdbSolidBone.Size = new System.Drawing.Size(80, 13);
			this.rdbSolidBone.TabIndex = 0;
			this.rdbSolidBone.Text = "solid bone";
			this.rdbSolidBone.CheckedChanged += new System.EventHandler(this.rdbSolidBone_CheckedChanged);
			// 
			// btnClearGhosts
			// 
			this.btnClearGhosts.Location = new System.Drawing.Point(619, 3);
			this.btnClearGhosts.Name = "btnClearGhosts";
			this.btnClearGhosts.Size = new System.Drawing.Size(80, 23);
			this.btnClearGhosts.TabIndex = 52;
			this.btnClearGhosts.Text = "Clear Ghosts";
			this.btnClearGhosts.Click += new System.EventHandler(this.btnClearGhosts_Click);
			// 
			// GhostSettingForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(800, 96);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnClearGhosts,
																		  this.groupBox4,
																		  this.cbxSkinVisible,
																		  this.cbxBoneVisible,
																		  this.groupBox3,
																		  this.groupBox2,
																		  this.btnClear,
																		  this.btnDeleteMark,
																		  this.btnAddMark,
																		  this.groupBox1});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GhostSettingForm";
			this.Text = "Ghosting Setting Form";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FileSoundRecordingSettingForm_Closing);
			this.Load += new System.EventHandler(this.MessageBoxForm_Load);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies the static settings back into the controls. The Option_Changed handler that these
		/// assignments trigger restyles ghosts only when its sender has focus.
		/// </summary>
		private void MessageBoxForm_Load(object sender, System.EventArgs e)
		{
			this.SecondsPerScale = aniGraphicWindow.CurrentSecondsPerScale;
			if( isTransparentSkin )
				this.rdbTransparentSkin.Checked = true;
			else
				this.rdbNormalSkin.Checked = true;

			if( isWireFrame )
				this.rdbWire.Checked = true;
			else
				this.rdbSolid.Checked = true;

			this.cbxBoneVisible.Checked = isBoneVisible;
			this.cbxSkinVisible.Checked = isSkinVisible;

			// Setting both bone buttons fires rdbSolidBone_CheckedChanged, which refreshes the
			// view.
			this.rdbSolidBone.Checked = Character.IsGhostSolidBone;
			this.rdbWireBone.Checked = !Character.IsGhostSolidBone;
		}

		#region Draw Time Scaler
		private void groupBox1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawTimeScaler();
		}

		public void UpdateTimeScalerDrawing()
		{
			DrawTimeScaler();
		}

		private void DrawTimeScaler()
		{
			// The base image is drawn first so that it erases the previous pointer and marks; the
			// order of these draws matters.
			bitmapGraphics.DrawImageUnscaled( timeScaler.bitmapBase, 0, 0, bitmap.Width, bitmap.Height );

			// Centres the pointer on the current reading. For example, with scaleUnitWidth 6 and
			// reading 3, X = 42 - 17/2 + 6*3 = 42 - 8 + 18 = 52, and Y = 16.
			bitmapGraphics.DrawImage( pointerBitmap,
									  scaleLineStartPoint.X - pointerBitmap.Width / 2 + 
										timeScaler.scaleUnitWidth * timeScaler.CurrentScaleNum,
									  scaleLineStartPoint.Y + 1 );

			foreach( Key key in keys )
				key.Draw();

			graphics.DrawImageUnscaled( bitmap, timeScaler.bitmapPt );
		}

		private class Key
		{
			public int timeScaleReading;
			public Key( int timeScaleReading )
			{
				this.timeScaleReading = timeScaleReading;
			}
			public void Draw()
			{
				// Rounds scaleUnitWidth down to an odd number so the rectangle has a true centre:
				// 6 gives 2*(5/2)+1 = 5, and 7 gives 7.
				int width = 2 * ( ( GhostSettingForm.timeScaler.scaleUnitWidth - 1 ) / 2 ) + 1;
				Size size = new Size( width, 5 );
				Point start = GhostSettingForm.scaleLineStartPoint;
				// Centres the mark on its reading. For example, reading 2 with unit 6 and width 5
				// gives X = 42 + 12 - 2 = 52; Y is fixed at 26.
				Point pt = new Point( start.X + this.timeScaleReading * 
											   GhostSettingForm.timeScaler.scaleUnitWidth - width / 2, 26 );
				Rectangle rect = new Rectangle( pt, size );
				GhostSettingForm.bitmapGraphics.FillRectangle( Brushes.Red, rect );
			}
		}

		private void groupBox1_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				// Finds the pointer in groupBox1 coordinates by adding bitmapPt to the same
				// offsets that DrawTimeScaler uses.
				int x = timeScaler.bitmapPt.X + scaleLineStartPoint.X - pointerBitmap.Width / 2 + 
												   timeScaler.scaleUnitWidth * timeScaler.CurrentScaleNum;
				int y = timeScaler.bitmapPt.Y + scaleLineStartPoint.Y + 1;
				Point p0 = new Point( pointerT.X + x, pointerT.Y + y );
				Point p1 = new Point( pointerL.X + x, pointerL.Y + y );
				Point p2 = new Point( pointerR.X + x, pointerR.Y + y );

				int xMin = Math.Min( p0.X, Math.Min( p1.X, p2.X ) );
				int xMax = Math.Max( p0.X, Math.Max( p1.X, p2.X ) );
				int yMin = Math.Min( p0.Y, Math.Min( p1.Y, p2.Y ) );
				int yMax = Math.Max( p0.Y, Math.Max( p1.Y, p2.Y ) );
				// The bounding box is a quick rejection test before the exact triangle check.
				Rectangle rect = new Rectangle( xMin, yMin, xMax - xMin, yMax - yMin );

				if( rect.Contains( e.X, e.Y ) )
				{
					if( My3DUtil.IsTriangleContainsPoint( new Vector2( e.X, e.Y ), 
														  new Vector2( p0.X, p0.Y ), 
														  new Vector2( p1.X, p1.Y ), 
														  new Vector2( p2.X, p2.Y ) ) )
					{
						scaleIndicatorCaptured = true;
						xSave = e.X;
						scaleReadingSave = timeScaler.currentScaleNum;
					}
				}
			}
		}

		private void groupBox1_MouseMove( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if( ( e.Button == MouseButtons.Left ) && scaleIndicatorCaptured )
			{
				// Passes the total offset from the press point together with the reading at the
				// time of the press.
				timeScaler.slideBtn.Move( e.X - xSave, scaleReadingSave );
			}
		}

		private void groupBox1_MouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				scaleIndicatorCaptured = false;
			}
		}
		#endregion	

		#region Window Command
		private void FileSoundRecordingSettingForm_Closing( object sender, System.ComponentModel.CancelEventArgs e )
		{
			// Frees the static buffer, then disposes this form through the graphic window's
			// reference. keys is left as it is, so the marks reappear in the next form.
			bitmap.Dispose();
			bitmap = null;
			bitmapGraphics.Dispose();
			bitmapGraphics = null;

			AnimationDesignGraphicWindow graphic = ( AnimationDesignGraphicWindow )this.graphicWindow;
			graphic.ghostSettingForm.Dispose();
			graphic.ghostSettingForm = null;
		}

		private void btnAddMark_Click(object sender, System.EventArgs e)
		{
			bool found = false;

			// Refuses a second mark at the same reading, which keeps every reading unique.
			for( int i = 0; i < keys.Count; i ++ )
			{
				Key key = ( Key )keys[i];

				if( key.timeScaleReading == timeScaler.CurrentScaleNum )
				{
					found = true;
					break;
				}
			}

			if( !found )
			{
				keys.Add( new Key( timeScaler.CurrentScaleNum ) );

				DrawTimeScaler();
				( ( AnimationDesignGraphicWindow )this.graphicWindow ).UpdateGhostCharacters();
			}
		}

		private void btnDeleteMark_Click(object sender, System.EventArgs e)
		{
			for( int i = 0; i < keys.Count; i ++ )
			{
				Key key = ( Key )keys[i];

				if( key.timeScaleReading == timeScaler.CurrentScaleNum )
				{
					// Stops straight after RemoveAt; because readings are unique, at most one mark
					// can match.
					keys.RemoveAt( i );

					DrawTimeScaler();
					( ( AnimationDesignGraphicWindow )this.graphicWindow ).UpdateGhostCharacters();
					break;
				}
			}	
		}

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			// Redraws only when marks were removed, but the ghosts are rebuilt every time.
			if( keys.Count > 0 )
			{
				keys.Clear();
				DrawTimeScaler();
			}
			( ( AnimationDesignGraphicWindow )this.graphicWindow ).UpdateGhostCharacters();
		}

		/// <summary>
		/// Resets the marks just as btnClear_Click does, but ends by clearing the ghosts instead of
		/// rebuilding them.
		/// </summary>
		private void btnClearGhosts_Click( object sender, System.EventArgs e )
		{
			if( keys.Count > 0 )
			{
				keys.Clear();
				DrawTimeScaler();
			}
			
			( ( AnimationDesignGraphicWindow )this.graphicWindow ).ClearGhosting();
		}
		#endregion

		/// <summary>
		/// The four skin and render controls share this handler, and it copies all of their states
		/// whichever one sent the event. Restyling runs only for a focused sender, so changes made
		/// from code usually just update the flags.
		/// </summary>
		private void Option_Changed( object sender, System.EventArgs e )
		{
			isTransparentSkin = this.rdbTransparentSkin.Checked;
			isWireFrame = this.rdbWire.Checked;
			isBoneVisible = this.cbxBoneVisible.Checked;
			isSkinVisible = this.cbxSkinVisible.Checked;

			if( ( ( Control )sender ).Focused )
				aniGraphicWindow.SetGhostCharacterRenderStyle();
		}

		/// <summary>
		/// Both bone buttons share this handler and read only rdbSolidBone. The view refreshes on
		/// every call, including the calls caused by Load.
		/// </summary>
		private void rdbSolidBone_CheckedChanged( object sender, System.EventArgs e )
		{
			Character.IsGhostSolidBone = this.rdbSolidBone.Checked;
			aniGraphicWindow.UpdateView();
		}
	}
}
