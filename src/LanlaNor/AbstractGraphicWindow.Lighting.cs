/*
 * Keeps the lighting state of a graphics window, which has three configurable directional lights,
 * and handles present-target selection, per-view change flags, terrain height queries and small
 * depth shifts of points toward the eye. Reset methods copy the default light fields into the
 * current light fields. The apply methods then copy those current fields into the first three
 * entries of the lights array and call Apply on every light. Most of the apply methods also
 * disable entries from index three on and push the global ambient color to the device of each
 * present target. Many virtual members are empty hooks for derived windows to fill in. Deferred
 * lighting keeps at most one pending light index under a lock on the window until a later call
 * applies it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using System.Drawing.Imaging;

using SlimDX;
using SlimDX.Direct3D9;
using System.Windows.Forms;
using System.Threading;


namespace LanlaNor
{
	public partial class AbstractGraphicWindow
	{
		#region [ public values ] -----------------------------------------------------

		/// <summary>
		/// The six background colors all start as the same mid gray (110, 110, 110), so normal,
		/// preview and inactive windows look alike until they are changed.
		/// </summary>
		public Color sceneWindowBackColor1 = Color.FromArgb( 110, 110, 110 );
		public Color sceneWindowBackColor2 = Color.FromArgb( 110, 110, 110 );
		public Color sceneWindowBackColor1Preview = Color.FromArgb( 110, 110, 110 );
		public Color sceneWindowBackColor2Preview = Color.FromArgb( 110, 110, 110 );
		public Color sceneWindowBackColor1Inactive = Color.FromArgb( 110, 110, 110 );
		public Color sceneWindowBackColor2Inactive = Color.FromArgb( 110, 110, 110 );

		#region CCharacter data

		public float volumeScale = 0.01f;

		#endregion CCharacter data

		#region [ Lighting ] ............................................................

		/// <summary>
		/// Default enable flags and colors for the three directional lights. The first light is the
		/// brightest and the third the dimmest, and all three have black ambient.
		/// ResetLightingDataColor copies these fields into the current light fields.
		/// </summary>
		public bool firstLightEnabledDefault = true;
		public Color firstLightDefaultColor = Color.Gainsboro;
		public Color firstLightDefaultColorAmbient = Color.Black;
		public Color firstLightDefaultColorSpecular = Color.Gainsboro;
		public bool secondLightEnabledDefault = true;
		public Color secondLightDefaultColor = Color.DimGray;
		public Color secondLightDefaultColorAmbient = Color.Black;
		public Color secondLightDefaultColorSpecular = Color.DimGray;
		public bool thirdLightEnabledDefault = true;
		public Color thirdLightDefaultColor = Color.FromArgb( 36, 36, 36 );
		public Color thirdLightDefaultColorAmbient = Color.Black;
		public Color thirdLightDefaultColorSpecular = Color.FromArgb( 36, 36, 36 );
		/// <summary>
		/// Default directions are not unit length here. ResetLightingDataDir normalizes them in
		/// place, so after the first reset (0.5, -1, 0.5), whose length is about 1.2247, becomes
		/// about (0.408, -0.816, 0.408).
		/// </summary>
		public Vector3 firstLightDefaultDir = new Vector3( 0.5f, -1.0f, 0.5f );
		public Vector3 secondLightDefaultDir = new Vector3( -1.0f, 1.0f, -1.0f );
		public Vector3 thirdLightDefaultDir = new Vector3( -1.0f, -1.0f, 1.0f );

		/// <summary>
		/// The default and current global ambient colors are the same gray. The current value is
		/// sent to each device as RenderState.Ambient and is replaced by white during a black-out.
		/// </summary>
		protected System.Drawing.Color globalAmbientDefaultColor = System.Drawing.Color.FromArgb( 120, 120, 120 );
		private System.Drawing.Color globalAmbientColor = System.Drawing.Color.FromArgb( 120, 120, 120 );

		#endregion [ Lighting ] .........................................................

		#endregion [ public values ] --------------------------------------------------



		#region [ public members ] ----------------------------------------------------

		public bool canUpdateAllWindows = true;


		/// <summary>
		/// Excluded from binary serialization, like presentTargets below.
		/// </summary>
		[NonSerialized]
		public Hashtable cameraTable = new Hashtable();


		#region for loding optimization

		/// <summary>
		/// Holds TextureContainerCharacter entries, which CleanUpUnUsedTextureContainers scans to
		/// find texture packs that nothing uses.
		/// </summary>
		public ArrayList textureContainers = new ArrayList();

		#endregion for loding optimization

		#region PresentTarget management


		/// <summary>
		/// Every loop that pushes device state or per-view settings walks this list.
		/// IsInMultyWindowMode is true only while every entry is active.
		/// </summary>
		[NonSerialized]
		public System.Collections.Generic.List<PresentTarget> presentTargets = new System.Collections.Generic.List<PresentTarget>();


		public bool isInMultyWindowDisplay = true;


		#endregion PresentTarget management


		#endregion [ public members ] -------------------------------------------------





		#region [ protected members ] -------------------------------------------------


		protected float speedModifier = 1.0f;

		#endregion [ protected members ] ----------------------------------------------



		#region [ private meembers ] --------------------------------------------------

		#region character management


		#endregion character management



		#region lighting management

		/// <summary>
		/// Light indices waiting to be applied later by ProcessDerferedLighting. Only indices in
		/// the range 0 to numLights - 1 are ever added.
		/// </summary>
		private ArrayList deferedLightings = new ArrayList();
		protected int numLights = 3;

		#endregion lighting management

		#endregion [ private members ] ------------------------------------------------



		/// <summary>
		/// Binds each view-option helper to this window, then resets the lighting data so the
		/// current light fields start from the defaults. The six subobject-visibility helpers each
		/// pass six flags with exactly one true, in a different position for each helper.
		/// </summary>
		public AbstractGraphicWindow()
		{
			
			this.isPerspectiveView = new AbstractGraphicWindow.IsPerspectiveView(this);
			this.isInMultyWindowDisplayView = new AbstractGraphicWindow.IsInMultyWindowDisplay(this);
			this.isGridVisible = new AbstractGraphicWindow.IsGridVisible(this);
			this.is2DPanZoom = new AbstractGraphicWindow.Is2DPanZoom(this);
			this.isBackView = new AbstractGraphicWindow.IsBackView(this);
			this.isBottomView = new AbstractGraphicWindow.IsBottomView(this);
			this.isCameraView = new AbstractGraphicWindow.IsCameraView(this);
			this.isCustomView = new AbstractGraphicWindow.IsCustomView(this);
			this.isCustomViewOrthographic = new AbstractGraphicWindow.IsCustomViewOrthographic(this);
			this.isFrontView = new AbstractGraphicWindow.IsFrontView(this);
			this.isLeftView = new AbstractGraphicWindow.IsLeftView(this);
			this.isRightView = new AbstractGraphicWindow.IsRightView(this);
			this.isTopView = new AbstractGraphicWindow.IsTopView(this);
			this.isDirectionOrthographicView = new AbstractGraphicWindow.IsDirectionOrthographicView(this);
			this.refIsUseWorldSpaceAsDirectionalViewDefinitionMatrixAllTime = new AbstractGraphicWindow.IsUseWorldSpaceAsDirectionalViewDefinitionMatrixAllTime(this);
			this.refMaintainCameraPositionOnOrhtoViewZooming = new AbstractGraphicWindow.MaintainCameraPositionOnOrhtoViewZooming(this);
			this.refMaintainFocusPositionOnOrhtoViewZooming = new AbstractGraphicWindow.MaintainFocusPositionOnOrhtoViewZooming(this);
			this.refShowVertex = new AbstractGraphicWindow.ViewPortSubobjectVisible(this, true, false, false, false, false, false);
			this.refShowEdge = new AbstractGraphicWindow.ViewPortSubobjectVisible(this, false, true, false, false, false, false);
			this.refShowSelectedPolygon = new AbstractGraphicWindow.ViewPortSubobjectVisible(this, false, false, true, false, false, false);
			this.refShowBoundingBox = new AbstractGraphicWindow.ViewPortSubobjectVisible(this, false, false, false, true, false, false);
			this.refShowMeshOnSelected = new AbstractGraphicWindow.ViewPortSubobjectVisible(this, false, false, false, false, true, false);
			this.refShowMeshOnUnSelected = new AbstractGraphicWindow.ViewPortSubobjectVisible(this, false, false, false, false, false, true);

			// Holds the per-present-target viewChanged array that SetViewChangeFlag writes.
			this.baseChangeFlags = new AbstractGraphicWindow.BaseChangeFlags();

			ResetLightingData();
		}


		#region Multithreading Rendering management

		/// <summary>
		/// Blocks the calling thread and polls IsRendering every 100 ms, with no timeout. It
		/// returns at once when no render or refresh is running.
		/// </summary>
		public void WaitUntilCurrentRenderingFinish()
		{
			while ( IsRendering )
			{
				Thread.Sleep( 100 );
			}
		}

		#endregion Multithreading Rendering management




		#region [ public methods ] ----------------------------------------------------

		#region Multithreading Rendering management

		/// <summary>
		/// Reports true while either a render or a refresh is in progress.
		/// </summary>
		public bool IsRendering
		{
			get { return this.isRendering || this.refreshing; }
		}

		#endregion Multithreading Rendering management


		#region save/restore light settings

		/// <summary>
		/// Takes a snapshot of the current light settings. A later call replaces the earlier
		/// snapshot.
		/// </summary>
		public void SaveLightSettings()
		{
			this.lightSettingsSaved = new LightSettings( this );
		}

		/// <summary>
		/// Does nothing until SaveLightSettings has been called at least once.
		/// </summary>
		public void RestoreLightSettings()
		{
			if ( this.lightSettingsSaved != null )
			{
				this.lightSettingsSaved.Apply();
			}
		}

		#endregion save/restore light settings


		#region lighting image control

		/// <summary>
		/// Colors are reset before directions. Neither step touches the lights array, so the device
		/// shows no change until one of the apply methods runs.
		/// </summary>
		protected void ResetLightingData()
		{
			ResetLightingDataColor();
			ResetLightingDataDir();
		}



		/// <summary>
		/// Normalizing the default vectors in place keeps every direction copied into the current
		/// fields at unit length.
		/// </summary>
		protected void ResetLightingDataDir()
		{
			firstLightDefaultDir.Normalize();
			secondLightDefaultDir.Normalize();
			thirdLightDefaultDir.Normalize();

			this.firstLightDir = this.firstLightDefaultDir;
			this.secondLightDir = this.secondLightDefaultDir;
			this.thirdLightDir = this.thirdLightDefaultDir;
		}

		/// <summary>
		/// Copies every default enable flag and color, including the global ambient, into the
		/// current fields. Directions are not changed.
		/// </summary>
		protected void ResetLightingDataColor()
		{
			this.firstLightEnabled = this.firstLightEnabledDefault;
			this.firstLightColor = this.firstLightDefaultColor;
			this.firstLightColorAmbient = this.firstLightDefaultColorAmbient;
			this.firstLightColorSpecular = this.firstLightDefaultColorSpecular;
			
			this.secondLightEnabled = this.secondLightEnabledDefault;
			this.secondLightColor = this.secondLightDefaultColor;
			this.secondLightColorAmbient = this.secondLightDefaultColorAmbient;
			this.secondLightColorSpecular = this.secondLightDefaultColorSpecular;

			this.thirdLightEnabled = this.thirdLightEnabledDefault;
			this.thirdLightColor = this.thirdLightDefaultColor;
			this.thirdLightColorAmbient = this.thirdLightDefaultColorAmbient;
			this.thirdLightColorSpecular = this.thirdLightDefaultColorSpecular;

			this.globalAmbientColor = this.globalAmbientDefaultColor;
		}

		/// <summary>
		/// Sets the diffuse, ambient and specular colors of all three lights to black and the
		/// global ambient to white. The enable flags are kept as they are.
		/// </summary>
		protected void BlackOutLightingDataColor()
		{
            var black = Color.Black;
            this.firstLightColor = black;
            this.firstLightColorAmbient = black;
            this.firstLightColorSpecular = black;

			this.secondLightColor = black;
			this.secondLightColorAmbient = black;
			this.secondLightColorSpecular = black;

			this.thirdLightColor = black;
			this.thirdLightColorAmbient = black;
			this.thirdLightColorSpecular = black;

			this.globalAmbientColor = Color.White;
		}


		/// <summary>
		/// Needs at least eight lights and returns without changes if there are fewer. It first
		/// runs the full environment reset, then sets light 0 as a directional light with white
		/// ambient and black diffuse and specular, pointing along (-1, -1, 1). Every other light is
		/// disabled, and each light is applied.
		/// </summary>
		public void SetFullLighting()
		{
			if ( this.lights.Length < 8 )
			{
				return;
			}

			this.SetEnvironmentLighting( true );

			for ( int i = 0; i < this.lights.Length; i++ )
			{
				AbstractGraphicWindow.LightObject light = this.lights[ i ];

				if ( i < 1 )
				{
					light.Enabledk = true;
					light.Type = LightType.Directional;
					light.Diffuse = Color.Black;
					light.Ambient = Color.White;
					light.Specular = Color.Black;

					Vector3 dir = Vector3.Zero;
					if ( i == 0 )
					{
						dir = new Vector3( -1, -1, 1 );
					}
					if ( i == 1 )
					{
						dir = new Vector3( 1, -1, 1 );
					}
					else if ( i == 2 )
					{
						dir = new Vector3( 1, -1, -1 );
					}
					else if ( i == 3 )
					{
						dir = new Vector3( -1, -1, -1 );
					}
					else if ( i == 4 )
					{
						dir = new Vector3( -1, 1, 1 );
					}
					else if ( i == 5 )
					{
						dir = new Vector3( 1, 1, 1 );
					}
					else if ( i == 6 )
					{
						dir = new Vector3( 1, 1, -1 );
					}
					else if ( i == 7 )
					{
						dir = new Vector3( -1, 1, -1 );
					}

					light.Direction = dir;
				}
				else
				{
					light.Enabledk = false;
				}

				light.Apply( false );
			}
		}


		/// <summary>
		/// Resets the stored directions to their defaults and pushes them to the lights. Colors are
		/// left as they are.
		/// </summary>
		public void ResetLightDirections()
		{
			this.ApplyLightDirections( true );
		}

		/// <summary>
		/// Needs the lights array to hold at least three entries. Entries from index three on are
		/// set to directional with a zero direction and disabled. Only the enable flag, type and
		/// normalized direction of lights 0 to 2 are written, so their colors stay unchanged. This
		/// method does not touch the device ambient state.
		/// </summary>
		private void ApplyLightDirections( bool reset )
		{
			if ( this.lights != null )
			{
				for ( int i = 3; i < this.lights.Length; i++ )
				{
					AbstractGraphicWindow.LightObject light = this.lights[ i ];

					light.Type = LightType.Directional;
					light.Direction = Vector3.Zero;
					light.Enabledk = false;
				}
			}


			if ( reset )
			{
				this.ResetLightingDataDir();
			}

			AbstractGraphicWindow.LightObject light0 = this.lights[ 0 ];
			light0.Enabledk = this.firstLightEnabled;
			light0.Type = LightType.Directional;

			// Normalizing the stored field in place, and not only the copy, keeps later reads of
			// firstLightDir at unit length. The same is done for the other two lights below.
			this.firstLightDir.Normalize();
			light0.Direction = this.firstLightDir;


			AbstractGraphicWindow.LightObject light1 = this.lights[ 1 ];
			light1.Enabledk = this.secondLightEnabled;
			light1.Type = LightType.Directional;

			this.secondLightDir.Normalize();
			light1.Direction = this.secondLightDir;


			AbstractGraphicWindow.LightObject light2 = this.lights[ 2 ];
			light2.Enabledk = this.thirdLightEnabled;
			light2.Type = LightType.Directional;

			this.thirdLightDir.Normalize();
			light2.Direction = this.thirdLightDir;


			// Each light is applied only after all three are configured, so every light sends its
			// final values.
			foreach ( AbstractGraphicWindow.LightObject light in this.lights )
			{
				light.Apply( false );
			}
		}



		/// <summary>
		/// Resets colors and enable flags to their defaults and pushes them to the lights and to
		/// the device ambient state. Directions are not changed.
		/// </summary>
		public void ResetLightColors()
		{
			this.ApplyLightColors( true );
		}

		/// <summary>
		/// When reset is true, the default colors are restored first. The global ambient is then
		/// sent to each present target that has a device, and the diffuse, ambient and specular
		/// colors of lights 0 to 2 are written. Directions of these three lights are not changed.
		/// </summary>
		private void ApplyLightColors( bool reset )
		{
			if ( this.lights != null )
			{
				for ( int i = 3; i < this.lights.Length; i++ )
				{
					AbstractGraphicWindow.LightObject light = this.lights[ i ];

					light.Type = LightType.Directional;
					light.Direction = Vector3.Zero;
					light.Enabledk = false;
				}
			}


			if ( reset )
			{
				this.ResetLightingDataColor();
			}

			foreach ( PresentTarget prt in this.presentTargets )
			{
				if ( prt.device != null )
				{
					// Builds a Color from the A, R, G and B parts and packs it with ToArgb, which
					// gives the same 32-bit value as globalAmbientColor.ToArgb().
					prt.device.SetRenderState( RenderState.Ambient, System.Drawing.Color.FromArgb( this.globalAmbientColor.A, this.globalAmbientColor.R, this.globalAmbientColor.G, this.globalAmbientColor.B ).ToArgb() );
				}
			}


			AbstractGraphicWindow.LightObject light0 = this.lights[ 0 ];
			light0.Enabledk = this.firstLightEnabled;
			light0.Type = LightType.Directional;
			light0.Diffuse = this.firstLightColor;
			light0.Ambient = this.firstLightColorAmbient;
			light0.Specular = this.firstLightColorSpecular;


			AbstractGraphicWindow.LightObject light1 = this.lights[ 1 ];
			light1.Enabledk = this.secondLightEnabled;
			light1.Type = LightType.Directional;
			light1.Diffuse = this.secondLightColor;
			light1.Ambient = this.secondLightColorAmbient;
			light1.Specular = this.secondLightColorSpecular;


			AbstractGraphicWindow.LightObject light2 = this.lights[ 2 ];
			light2.Enabledk = this.thirdLightEnabled;
			light2.Type = LightType.Directional;
			light2.Diffuse = this.thirdLightColor;
			light2.Ambient = this.thirdLightColorAmbient;
			light2.Specular = this.thirdLightColorSpecular;


			foreach ( AbstractGraphicWindow.LightObject light in this.lights )
			{
				light.Apply( false );
			}
		}

		/// <summary>
		/// Works like ApplyLightColors, but first blacks out the stored colors. As a result the
		/// device ambient becomes white while every light contributes black diffuse, ambient and
		/// specular.
		/// </summary>
		public void BlackOutLightColors()
		{
			if ( this.lights != null )
			{
				for ( int i = 3; i < this.lights.Length; i++ )
				{
					AbstractGraphicWindow.LightObject light = this.lights[ i ];

					light.Type = LightType.Directional;
					light.Direction = Vector3.Zero;
					light.Enabledk = false;
				}
			}


			this.BlackOutLightingDataColor();

			foreach ( PresentTarget prt in this.presentTargets )
			{
				if ( prt.device != null )
				{
					prt.device.SetRenderState( RenderState.Ambient, System.Drawing.Color.FromArgb( this.globalAmbientColor.A, this.globalAmbientColor.R, this.globalAmbientColor.G, this.globalAmbientColor.B ).ToArgb() );
				}
			}


			AbstractGraphicWindow.LightObject light0 = this.lights[ 0 ];
			light0.Enabledk = this.firstLightEnabled;
			light0.Type = LightType.Directional;
			light0.Diffuse = this.firstLightColor;
			light0.Ambient = this.firstLightColorAmbient;
			light0.Specular = this.firstLightColorSpecular;

			AbstractGraphicWindow.LightObject light1 = this.lights[ 1 ];
			light1.Enabledk = this.secondLightEnabled;
			light1.Type = LightType.Directional;
			light1.Diffuse = this.secondLightColor;
			light1.Ambient = this.secondLightColorAmbient;
			light1.Specular = this.secondLightColorSpecular;


			AbstractGraphicWindow.LightObject light2 = this.lights[ 2 ];
			light2.Enabledk = this.thirdLightEnabled;
			light2.Type = LightType.Directional;
			light2.Diffuse = this.thirdLightColor;
			light2.Ambient = this.thirdLightColorAmbient;
			light2.Specular = this.thirdLightColorSpecular;


			foreach ( AbstractGraphicWindow.LightObject light in this.lights )
			{
				light.Apply( false );
			}
		}






		/// <summary>
		/// Set Environment Lightings
		/// </summary>
		public void SetEnvironmentLighting( bool reset )
		{
			if ( reset )
			{
				this.ResetLightingData();

				if ( this.lights != null )
				{
					for ( int i = 3; i < this.lights.Length; i++ )
					{
						AbstractGraphicWindow.LightObject light = this.lights[ i ];

						light.Type = LightType.Directional;
						light.Direction = Vector3.Zero;
						light.Enabledk = false;
					}
				}
			}

			foreach ( PresentTarget prt in this.presentTargets )
			{
				if ( prt.device != null )
				{
					// Skips present targets whose device is null, so targets that have no device
					// yet are not changed.
					prt.device.SetRenderState( RenderState.Ambient, this.globalAmbientColor.ToArgb() );
				}
			}

			if ( this.lights != null )
			{
				AbstractGraphicWindow.LightObject light0 = this.lights[ 0 ];
				light0.Enabledk = this.firstLightEnabled;
				light0.Type = LightType.Directional;
				this.firstLightDir.Normalize();
				light0.Direction = this.firstLightDir;
				light0.Diffuse = this.firstLightColor;
				light0.Ambient = this.firstLightColorAmbient;
				light0.Specular = this.firstLightColorSpecular;

				AbstractGraphicWindow.LightObject light1 = this.lights[ 1 ];
				light1.Enabledk = this.secondLightEnabled;
				light1.Type = LightType.Directional;
				this.secondLightDir.Normalize();
				light1.Direction = this.secondLightDir;
				light1.Diffuse = this.secondLightColor;
				light1.Ambient = this.secondLightColorAmbient;
				light1.Specular = this.secondLightColorSpecular;

				AbstractGraphicWindow.LightObject light2 = this.lights[ 2 ];
				light2.Enabledk = this.thirdLightEnabled;
				light2.Type = LightType.Directional;
				this.thirdLightDir.Normalize();
				light2.Direction = this.thirdLightDir;
				light2.Diffuse = this.thirdLightColor;
				light2.Ambient = this.thirdLightColorAmbient;
				light2.Specular = this.thirdLightColorSpecular;

				foreach ( AbstractGraphicWindow.LightObject light in this.lights )
				{
					light.Apply( false );
				}

                if ( this.onLightApplied != null )
                {
                    this.onLightApplied();
                }
			}


		}



		/// <summary>
		/// Sends every light's current settings to the device again without changing them, then
		/// raises onLightApplied.
		/// </summary>
		public void ApplyLighting()
		{
			foreach ( AbstractGraphicWindow.LightObject light in this.lights )
			{
				light.Apply( false );
			}

            if ( this.onLightApplied != null )
            {
                this.onLightApplied();
            }
		}

		/// <summary>
		/// Refreshes only the enabled state of each light. Colors and directions are not sent.
		/// </summary>
		public void RefreshLightEnable()
		{
			foreach ( AbstractGraphicWindow.LightObject light in this.lights )
			{
				light.RefreshEnable();
			}
		}


		/// <summary>
		/// Returns a clone of each light, in index order. ApplyLights accepts the result to restore
		/// these lights later.
		/// </summary>
		public ArrayList RetrieveLights()
		{
			ArrayList result = new ArrayList();
			for ( int i = 0; i < this.lights.Length; i++ )
			{
				AbstractGraphicWindow.LightObject lightSrc = this.lights[ i ];
				result.Add( lightSrc.Clone() );
			}

			return result;
		}
		


		#region edge value management

		/// <summary>
		/// Copies source light i into light i for each index that both lists have, so extra source
		/// entries are ignored and extra lights keep their settings. onLightApplied is raised even
		/// when sourceLights is null.
		/// </summary>
		public void ApplyLights( ArrayList sourceLights )
		{
			if ( sourceLights != null )
			{
				for ( int i = 0; i < this.lights.Length; i++ )
				{
					if ( i < sourceLights.Count )
					{
						this.lights[ i ].Apply( (AbstractGraphicWindow.LightObject)sourceLights[ i ] );
					}
				}
			}

            if ( this.onLightApplied != null )
            {
                this.onLightApplied();
            }
		}

		#endregion edge value management

		#endregion lighting image control




		public virtual void ClearZBuffer()
		{
		}




		#region managing CCharacters

		CharacterManager characterManager = new CharacterManager();


		/// <summary>
		/// Hands the search to the character manager unchanged.
		/// </summary>
		public Character FindSameGenericTypeCharacter( int characterID, int meshID, float meshPaletteEntriesModifier, Character excludeCharacter )
		{
			return this.characterManager.FindSameGenericTypeCharacter( characterID, meshID, meshPaletteEntriesModifier, excludeCharacter );
		}

		public virtual void RemoveAllCharacters( bool checkSaving )
		{
		}

		#endregion managing CCharacters

		/// <summary>
		/// Convenience overload that packs the coordinates into a Vector3.
		/// </summary>
		public PhisicalPoint GroundHeightField( float x, float y, float z )
		{
			return this.GroundHeightField( new Vector3( x, y, z ) );
		}


		/// <summary>
		/// Asks every terrain for a point at the given position and keeps the one with the greatest
		/// height. Because the comparison is &lt;=, a tie goes to the terrain that comes later.
		/// Terrains that return a NaN height are skipped. If there are no terrains, or every
		/// terrain returns NaN, the method returns defaultTerrainHeight with an up normal of (0, 1,
		/// 0).
		/// </summary>
		public virtual PhisicalPoint GroundHeightField( Vector3 vPosition )
		{
			ArrayList terrains = this.characterManager.GetTerrainCharacters();
			if ( 0 < terrains.Count )
			{
				// Starting at float.MinValue means the first non-NaN height always replaces this
				// placeholder.
				PhisicalPoint lowest = new PhisicalPoint( float.MinValue, new Vector3( 0, 1, 0 ), null );
				bool isFound = false;
				foreach ( TerrainCharacter terrain in terrains )
				{
					PhisicalPoint pp = terrain.GetPhisicalPtForWorldPt( vPosition );
					if ( !float.IsNaN( pp.height ) )
					{
						isFound = true;
						if ( lowest.height <= pp.height )
						{
							lowest = pp;
						}
					}
				}

				if ( isFound )
				{
					return lowest;
				}
			}

			return new PhisicalPoint( this.defaultTerrainHeight, new Vector3( 0, 1, 0 ), null );
		}





		/// <summary>
		/// Records the lighting, fog, cull mode and fill mode render states of this.device so that
		/// RestoreRenderStates can write them back. Lighting and fog are stored as booleans by
		/// checking for a nonzero value.
		/// </summary>
		public void SaveRenderStates()
		{
			this.lightStateSave = ( this.device.GetRenderState( RenderState.Lighting ) != 0 );
			this.fogStateSave = ( this.device.GetRenderState( RenderState.FogEnable ) != 0 );
			this.faceCullingModeSave = (Cull)this.device.GetRenderState( RenderState.CullMode );
			this.fillModeSave = (FillMode)this.device.GetRenderState( RenderState.FillMode );
		}

		/// <summary>
		/// Writes back the states captured by the last SaveRenderStates call. Calling it first
		/// writes whatever values the fields hold at that time.
		/// </summary>
		public void RestoreRenderStates()
		{
			this.device.SetRenderState( RenderState.Lighting, this.lightStateSave );
			this.device.SetRenderState( RenderState.FogEnable, this.fogStateSave );
			this.device.SetRenderState( RenderState.CullMode, this.faceCullingModeSave );
			this.device.SetRenderState( RenderState.FillMode, this.fillModeSave );
		}
		public virtual void RestoreLighting()
		{
		}


		public virtual void SetThumneilLighting()
		{
		}


		/// <summary>
		/// Texture packs are collected first and removed in a second pass, so no removal happens
		/// while the containers and their packs are being enumerated.
		/// </summary>
		public void CleanUpUnUsedTextureContainers()
		{
			ArrayList unUsedTxPacks = new ArrayList();

			foreach ( TextureContainerCharacter txContainer in this.textureContainers )
			{
				// A container is skipped entirely when this window or any character uses the whole
				// container.
				if ( !UsingWholeTextureContainer( txContainer ) && !this.characterManager.IsTheWholeTextureCharacterUsed( txContainer ) )
				{
					foreach ( TextureContainerCharacter.TexturePack txPack in txContainer.texturePacks )
					{
						// Once a pack used by this window is found, scanning of that container
						// stops. Packs collected from it before that point stay in the removal
						// list.
						if ( UsingTexturePack( txPack ) )
						{
							break;
						}

						if ( !this.characterManager.IsTextureCharacterInUse( txPack ) )
						{
							unUsedTxPacks.Add( txPack );
						}
					}
				}
			}


			foreach ( TextureContainerCharacter.TexturePack txPack in unUsedTxPacks )
			{
				txPack.Remove();
			}
		}

		protected virtual bool UsingWholeTextureContainer( TextureContainerCharacter txContainer )
		{
			return false;
		}

		protected virtual bool UsingTexturePack( TextureContainerCharacter.TexturePack txPack )
		{
			return false;
		}


		/// <summary>
		/// Runs under a lock on the window. With adding true, it replaces any pending index with
		/// lightIndex if lightIndex is in the range 0 to numLights - 1, and records appTime. An
		/// out-of-range index leaves the list empty but still records the time. With adding false,
		/// it applies each pending light and then empties the list.
		/// </summary>
		protected void ProcessDerferedLighting( bool adding, int lightIndex )
		{
			lock ( this )
			{
				if ( adding )
				{
					this.deferedLightings.Clear();
					if ( -1 < lightIndex && lightIndex < this.numLights )
					{
						this.deferedLightings.Add( lightIndex );
					}

					this.deferedLightAddingTime = this.appTime;

					return;
				}

				// The pending indices are copied first, so applying the lights does not run while
				// the shared list is being enumerated.
				ArrayList toBeCleared = new ArrayList();
				foreach ( int index in this.deferedLightings )
				{
					toBeCleared.Add( index );
				}

				foreach ( int index in toBeCleared )
				{
					this.lights[ index ].Apply( false );
				}

				this.deferedLightings.Clear();

			}
		}


		#region PresentTarget management



		protected virtual void RestoreDeviceObjects( PresentTarget presentTarget )
		{
		}



		protected virtual void InvalidateDeviceObjects( object sender, EventArgs e )
		{
		}



		protected virtual void DeleteDeviceObjects( object sender, EventArgs e )
		{
		}



		protected virtual void LoadDeviceContent( AbstractGraphicWindow.PresentTarget prt )
		{
		}

		protected virtual void UnloadDeviceContent( AbstractGraphicWindow.PresentTarget prt )
		{
		}

		protected virtual void OnPresentTargetChanged()
		{
		}

		public virtual void Refresh3DEvironment()
		{
		}

		public virtual void TurnOffPreviewAndSilhouetteStates()
		{
		}

		protected virtual void CreateViewportAOData( AbstractGraphicWindow.PresentTarget prt )
		{
		}


		protected virtual void ResetRenderWindowCursor( PresentTarget presentTarget )
		{
		}



		protected virtual void OnResize( object sender, EventArgs e )
		{
		}



		protected virtual void EnvironmentResized( object sender, CancelEventArgs e )
		{
		}



		protected virtual void UpdateScrData_Forced()
		{
		}



		public virtual void UpdateView()
		{
		}

		/// <summary>
		/// Sets canUpdateAllWindows before the update, so the update runs with that flag already
		/// true.
		/// </summary>
		public virtual void UpdateAllViews()
		{
			this.canUpdateAllWindows = true;
			this.UpdateView();
		}

		public virtual void FullRender( bool forced, bool allViews )
		{
		}

		protected virtual void FullRenderDetail( bool forced )
		{
		}

		/// <summary>
		/// Recomputes the view matrix of the current present target, marks only that target's view
		/// as changed, and then raises the view-changed hook.
		/// </summary>
		protected virtual void OnViewParameterChanged( Vector3 vNewEyePoint, Vector3 vNewLookAtPoint, Vector3 vNewEyeUp )
		{
			this.CurrentPresentTarget.CalculateViewMatrix( vNewEyePoint, vNewLookAtPoint, vNewEyeUp );

			this.SetViewChangeFlag( this.CurrentPresentTargetIndex );

			this.OnViewChanged();
		}

		public virtual void OnViewChanged()
		{
		}


		public virtual void HideOuterKeyStroke()
		{
		}

		public virtual DialogResult ShowDialog( CommonDialog dlg )
		{
			return dlg.ShowDialog();
		}

		/// <summary>
		/// Calls the two static shutdown hooks in this order.
		/// </summary>
		protected virtual void OnClosed( object sender, EventArgs e )
		{
			MeshContainerDerived.OnAppClosed();
			BaseComponent.OnAppClosed();
		}

		protected virtual void renderTarget_DragDrop( PresentTarget prt, object sender, DragEventArgs e )
		{

		}


		protected virtual void renderTarget_DragEnter( PresentTarget prt, object sender, DragEventArgs e )
		{
		}

		protected virtual void renderTarget_DragOver( PresentTarget prt, object sender, DragEventArgs e )
		{
		}



		/// <summary>
		/// Both projection methods act only on the current present target, not on every target.
		/// </summary>
		public void SetProjectionMatrix( float nearViewPlanePosNew, float farViewPlanePosNew, float eyeViewAngleNew )
		{
			this.CurrentPresentTarget.SetProjectionMatrix( nearViewPlanePosNew, farViewPlanePosNew, eyeViewAngleNew );
		}

		public void CalculateProjectMatrix( bool forOrthographicView )
		{
			this.CurrentPresentTarget.CalculateProjectMatrix( forOrthographicView );
		}


		/// <summary>
		/// Collects the target points of every terrain character into one list, in the order the
		/// characters are stored. Hidden terrains are skipped when onlyVisibleTerrainEffective is
		/// true.
		/// </summary>
		public virtual ArrayList GetSurfaceProjectTargetPoints( float maxDistance, Vector3 projectionPoint, Vector3 projectionDirection, bool isBackward, bool onlyVisibleTerrainEffective )
		{
			ArrayList result = new ArrayList();

			foreach ( Character ch in this.containedCharacters )
			{
				if ( ch is TerrainCharacter )
				{
					if ( onlyVisibleTerrainEffective && !ch.isDesignVisible )
					{
						continue;
					}

					ArrayList ptTestList = ( (TerrainCharacter)ch ).GetTartgetPointFromProjectionPoint( maxDistance, projectionPoint, projectionDirection, isBackward );
					foreach ( object targetPt in ptTestList )
					{
						result.Add( targetPt );
					}
				}
			}

			return result;
		}




		#endregion PresentTarget management



		#region [ Change management ] .............................................

		/// <summary>
		/// A negative index marks every view as changed. Any other index must be within the
		/// viewChanged array.
		/// </summary>
		public void SetViewChangeFlag( int presentTargetIndex )
		{
			if ( presentTargetIndex < 0 )
			{
				for ( int i = 0; i < this.baseChangeFlags.viewChanged.Length; i++ )
				{
					this.baseChangeFlags.viewChanged[ i ] = true;
				}

				return;
			}

			this.baseChangeFlags.viewChanged[ presentTargetIndex ] = true;
		}

		#endregion [ Change management ] ..........................................




		#region [ user interface ] ........................................................

		public virtual void OnMouseEnter( object sender, EventArgs e )
		{
		}

		public virtual void OnMouseUp( object sender, MouseEventArgs e )
		{
		}

		public virtual void OnMouseDown( object sender, MouseEventArgs e )
		{
		}

		public virtual void OnMouseMove( object sender, MouseEventArgs e )
		{
		}
		public virtual void OnMouseNonButtonMove( object sender, MouseEventArgs e )
		{
		}

		public virtual void OnMouseLeave( object sender, EventArgs e )
		{
		}

		public virtual void OnMouseWheel( object sender, MouseEventArgs e )
		{
		}

		public virtual void OffsetMousePoint( Point ptOld, Point ptNew, int difX, int difY )
		{
		}

		public virtual void OnMouseLeftSelectedPresentedPresentTarget()
		{
		}


		/// <summary>
		/// Comes from the current present target, so it changes whenever CurrentPresentTarget is
		/// reassigned.
		/// </summary>
		public AbstractGraphicWindow.CursorClerk cursorClerk
		{
			get { return this.CurrentPresentTarget.cursorClerk; }
		}

		#endregion [ user interface ] .....................................................

		#endregion [ public methods ] -------------------------------------------------

		#region [ properties ] --------------------------------------------------------

		#region PresentTarget management

		public AbstractGraphicWindow.PresentTarget SelectedPresentTarget
		{
			get { return this.selectedPresentTarget; }
			// value must not be null, because its render target and index are used directly. The
			// new target also becomes the current target and takes focus. The change
			// notifications, view flag and update of all views run only when a different,
			// previously non-null target was selected, so the first assignment skips them.
			set
			{
				bool wasSelected = false;
				if ( this.selectedPresentTarget != value && this.selectedPresentTarget != null )
				{
					wasSelected = true;
				}

				this.selectedPresentTarget = value;
				this.CurrentPresentTarget = value;
				this.selectedPresentTarget.renderTarget.Focus();

				this.OnSelectedPresentTargetSelected();

				if ( wasSelected )
				{
					Character.UpdateViewportRenterEffectOptionsRequired = true;

					this.OnPresentTargetChanged();

					this.SetViewChangeFlag( value.index );

					this.OnViewChanged();

					this.UpdateAllViews();
				}
			}
		}

		/// <summary>
		/// Both index properties expect their target to be set, because they read the index without
		/// a null check.
		/// </summary>
		public int SelectedPresentTargetIndex
		{
			get { return this.selectedPresentTarget.index; }
		}

		public AbstractGraphicWindow.PresentTarget CurrentPresentTarget
		{
			get
			{
				return this.currentPresentTargetInternal;
			}
			set
			{
				this.currentPresentTargetInternal = value;
			}
		}

		public int CurrentPresentTargetIndex
		{
			get { return this.currentPresentTargetInternal.index; }
		}




		/// <summary>
		/// Forwards the call to each present target. The Clear method below works the same way.
		/// </summary>
		public void RecordIndividualViewTypeViewSettings()
		{
			foreach ( PresentTarget prt in this.presentTargets )
			{
				prt.RecordIndividualViewTypeViewSettings();
			}
		}

		public void ClearIndividualViewTypeViewSettings()
		{
			foreach ( PresentTarget prt in this.presentTargets )
			{
				prt.ClearIndividualViewTypeViewSettings();
			}
		}




		public virtual bool isInMultyWindowDisplayUsed
		{
			get { return this.isInMultyWindowDisplay; }
		}

		/// <summary>
		/// True when every present target is active, which includes the case of an empty list.
		/// </summary>
		public bool IsInMultyWindowMode
		{
			get
			{
				foreach ( PresentTarget prt in this.presentTargets )
				{
					if ( !prt.active )
					{
						return false;
					}
				}

				return true;
			}
		}

		/// <summary>
		/// These three checks compare object references only.
		/// </summary>
		public bool IsSelectedPresentTargetDefault
		{
			get
			{
				return ( this.selectedPresentTarget == this.defaultPresentTarget );
			}
		}

		public bool IsCurrentPresentTargetDefault
		{
			get
			{
				return ( this.CurrentPresentTarget == this.defaultPresentTarget );
			}
		}

		public bool IsCurrentPresentTargetSelected
		{
			get
			{
				return ( this.CurrentPresentTarget == this.selectedPresentTarget );
			}
		}

		protected virtual void OnSelectedPresentTargetSelected()
		{
		}


		protected virtual void OnSelectedPresentTargetResized()
		{
		}

		protected virtual void OnSelectedPresentTargetMoved()
		{
		}

		#endregion PresentTarget management

		#endregion [ properties ] -----------------------------------------------------


		#region [ private methods ] ---------------------------------------------------




		#region lighting image control












		#endregion lighting images control



		#region camera arrangement





		/// <summary>
		/// Moves vPt toward the eye. The distance grows with depth, from zero at the near plane,
		/// corrected for the view angle, to radius / 2 at the far plane. The angle is passed to
		/// Math.Cos, so it is treated as radians. Example: near 1, far 101, angle 0, distance 51
		/// and radius 2 give 50 * 1 / 100 = 0.5 toward the eye.
		/// </summary>
		protected Vector3 GetViewShiftedPos_2( float radius, Vector3 vPt )
		{
			// Despite its name, eyeToPos points from the point to the eye. After negation and
			// normalization, posToEyeDir points from the eye to the point.
			Vector3 eyeToPos = vEyePt - vPt;
			float eyeToPosDistance = eyeToPos.Length();
			Vector3 posToEyeDir = -eyeToPos;
			posToEyeDir.Normalize();
			Vector3 eyeLookAtVec = vEyeLookAtPt - vEyePt;
			float angle = My3DUtil.GetAngleBetweenTwoVectors( posToEyeDir, eyeLookAtVec );

			float nearViewPlanePosAdjusted = this.nearViewPlanePos / (float)Math.Cos( angle );

			Vector3 vSpanVec = -posToEyeDir * ( ( eyeToPosDistance - nearViewPlanePosAdjusted ) * ( radius / 2 ) / ( this.farViewPlanePos - nearViewPlanePosAdjusted ) );

			return vPt + vSpanVec;
		}

		/// <summary>
		/// In orthographic views, pulls the point toward the eye by (far - near) / 10000. In
		/// perspective views it does so only when the point lies beyond the near plane and less
		/// than (far - near) past it.
		/// </summary>
		protected Vector3 GetViewShiftedPos_1( float radius, Vector3 vPt )
		{
			Vector3 eyeToLookAtVec = vEyeLookAtPt - vEyePt;
			eyeToLookAtVec.Normalize();

			Vector3 vPositionOnViewLine;
			Vector3 vResultPt = vPositionOnViewLine = vPt;
			if ( this.orthographicView )
			{
				float edgeLength = ( this.farViewPlanePos - this.nearViewPlanePos ) / 10000;
				vResultPt = vPositionOnViewLine - eyeToLookAtVec * edgeLength;
			}
			else
			{
				Vector3 eyeToPosVec = vPositionOnViewLine - this.vEyePt;
				Vector3 eyeToPosVecNormalized = eyeToPosVec;
				eyeToPosVecNormalized.Normalize();

				float onLookAtPos = Vector3.Dot( eyeToLookAtVec, eyeToPosVec ) - this.nearViewPlanePos;
				float lookAtToFarLength = this.farViewPlanePos - this.nearViewPlanePos;

				if ( 0 < onLookAtPos && onLookAtPos < lookAtToFarLength )
				{
					// The pull interpolates from 16 * radius / (far - near) at the near plane to
					// radius at the far end, and is then divided by the cosine to the view axis so
					// it is measured along the eye ray. Example: radius 1, near 1, far 101 and
					// onLookAtPos 50 give 0.16 + 0.84 * 0.5 = 0.58.
					float retreatMax = 16 * radius / lookAtToFarLength;
					float retreatMin = radius;
					float retreatDistance = retreatMax + ( retreatMin - retreatMax ) * onLookAtPos / lookAtToFarLength;
					float dotForLen = Vector3.Dot( eyeToPosVecNormalized, eyeToLookAtVec );
					if ( 0 < dotForLen )
					{
						retreatDistance /= dotForLen;
						vResultPt = vPositionOnViewLine - retreatDistance * eyeToPosVecNormalized;
					}
				}
			}

			return vResultPt;
		}

		/// <summary>
		/// Moves a point toward the eye by 20 / 65535 of the normalized depth range. Points whose
		/// depth along the view direction is not strictly between the near and far planes are
		/// returned unchanged. The radius argument is not read.
		/// </summary>
		public Vector3 GetViewShiftedPos( float radius, Vector3 vPt )
		{
			Vector3 vEyeDirection = vEyeLookAtPt - vEyePt;
			vEyeDirection.Normalize();

			Vector3 vPositionOnViewLine = vPt;
			Vector3 result = vPt;

			if ( this.orthographicView )
			{
				Vector3 eyeToPos = vPositionOnViewLine - this.vEyePt;

				int cx = 65535;
				float unit = 1.0f / cx;

				float onLookAtPos = Vector3.Dot( vEyeDirection, eyeToPos );

				if ( onLookAtPos > this.nearViewPlanePos && onLookAtPos < this.farViewPlanePos )
				{
					// Orthographic depth is linear. Example: near 1, far 101 and depth 51 give
					// 0.5, minus 0.000305 is 0.499695, which maps back to about 50.9695, so the
					// point moves about 0.0305 toward the eye.
					float normedPos = ( onLookAtPos - this.nearViewPlanePos ) / ( this.farViewPlanePos - this.nearViewPlanePos );
					float newPos = normedPos - ( unit * 20 );
					float shiftedPos = newPos * ( this.farViewPlanePos - this.nearViewPlanePos ) + this.nearViewPlanePos;

					result = result + ( shiftedPos - onLookAtPos ) * vEyeDirection;
				}
			}
			else
			{
				Vector3 eyeToPos = vPositionOnViewLine - this.vEyePt;
				Vector3 eyeToPosNormalized = eyeToPos;
				eyeToPosNormalized.Normalize();

				int cx = 65535;

				float unit = 1.0f / cx;

				float onLookAtPos = Vector3.Dot( vEyeDirection, eyeToPos );

				if ( onLookAtPos > this.nearViewPlanePos && onLookAtPos < this.farViewPlanePos )
				{
					// This is the standard Direct3D perspective depth, f(d - n) / (d(f - n)). The
					// step is subtracted in that space and then inverted. Example: n 1, f 101 and
					// d 51 give 0.990196, minus 0.000305 is 0.989891, and 101 / (101 - 98.9891) is
					// about 50.226.
					float newAlphaValue = ( ( this.farViewPlanePos * ( onLookAtPos - this.nearViewPlanePos ) ) / ( onLookAtPos * ( this.farViewPlanePos - this.nearViewPlanePos ) ) );

					newAlphaValue -= ( unit * 20 );

					onLookAtPos = ( ( this.farViewPlanePos * this.nearViewPlanePos ) / ( this.farViewPlanePos - newAlphaValue * ( this.farViewPlanePos - this.nearViewPlanePos ) ) );

					// Keeps the point on its own eye ray and scales the ray so that its depth
					// along the view direction equals the new depth.
					result = this.vEyePt + eyeToPosNormalized * ( onLookAtPos / Vector3.Dot( eyeToPosNormalized, vEyeDirection ) );
				}
			}

			return result;
		}

		public bool isUserNavigationButtonCaptured
		{
			get { return this.isUserNavigationButtonCapturedInternal; }
			// Hides the cursor whenever the value is set to true. The cursor is shown again only
			// when the value was true before, so Show is not called without an earlier Hide.
			set
			{
				if ( value )
				{
					System.Windows.Forms.Cursor.Hide();
				}
				else
				{
					if ( this.isUserNavigationButtonCaptured )
						System.Windows.Forms.Cursor.Show();
				}

				this.isUserNavigationButtonCapturedInternal = value;
			}
		}
		#endregion camera arrangement





		#region event handlers

		#endregion event handlers


		#endregion [ private methods ] ------------------------------------------------

	}
}
