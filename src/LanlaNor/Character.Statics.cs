/*
 * Static state and helpers shared by every character: bone and selection colours, a few fixed
 * materials, render options, per-device effects and textures, and helpers that draw world-space
 * lines onto the screen. SetStaticProperties registers a device once and builds the glow and AO
 * effects for it. device_Disposing deletes those effects, disposes the device's entries in the
 * three texture tables, and unregisters the device so a later SetStaticProperties call builds
 * everything again. The line helpers take points through the window's view matrix, clip them at
 * the near plane in perspective views, then project them and map them to viewport pixels. Because
 * all of these members are static, a change made for one character or window applies to all of
 * them.
 */
using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	public abstract partial class Character
	{
		#region colours and materials
		/// <summary>
		/// Kept as a packed ARGB int rather than a Color because the line helpers take their colour
		/// as an int.
		/// </summary>
		public static int boneColor = Color.Yellow.ToArgb();
		public static Color boneSelectedColor = Color.Red;
		public static Color boneParentSelectedColor = Color.Orange;
		public static Color boneSupportColor = Color.LimeGreen;
		public static Color boneSupportColorDark = Color.DarkGreen;
		public static Color boneSelectedAndSupportColor = Color.GreenYellow;
		public static Color boneSelectedForParentColor = Color.Magenta;
		public static Color boneSelectedForParentHighlightColor = Color.Violet;
		public static Color boneSelectedForScalingColor = Color.Cyan;
		public static Color boneSelectedForScalingHighlightColor = Color.LightCyan;
		public static Color boneCharacterSelectedColor = Color.Gold;
		public static Color boneCharacterUnSelectedColor = Color.Gray;
		public static Color boneVirtualColorSelected = Color.Pink;
		public static Color boneVirtualColorUnselected = Color.DarkGray;
		public static Color boneSkinSelectedColor = Color.DeepSkyBlue;
		public static Color pinnedFrameColor = Color.Blue;
		public static int selectedBaseLineColor = Color.White.ToArgb();
		public static int selectedBaseLineColorX = Color.Red.ToArgb();
		public static int selectedBaseLineColorY = Color.Lime.ToArgb();
		public static int selectedBaseLineColorZ = Color.Blue.ToArgb();

		/// <summary>
		/// Opaque black diffuse with a light grey emissive, so under Direct3D 9 fixed-function
		/// lighting wire-frame lines show grey even where no light reaches them.
		/// </summary>
		public static Material WireFrameMaterial = MakeMaterial(Color.FromArgb(255, 0, 0, 0), Color.FromArgb(255, 200, 200, 200));
		/// <summary>
		/// Alpha 100 of 255 (about 0.39) in both diffuse and emissive, so a character drawn with
		/// alpha blending on stays see-through whatever the lights do.
		/// </summary>
		public static Material transParentMaterialSelected = MakeMaterial(Color.FromArgb(100, 255, 160, 60), Color.FromArgb(100, 255, 160, 60));
		public static Material transparentMaterialUnselected = MakeMaterial(Color.FromArgb(100, 160, 160, 200), Color.FromArgb(100, 160, 160, 200));

		/// <summary>
		/// Ambient copies the diffuse colour; specular and power keep the defaults of a new
		/// Material.
		/// </summary>
		private static Material MakeMaterial(Color diffuse, Color emissive)
		{
			Material material = new Material();
			material.Diffuse = new Color4(diffuse);
			material.Ambient = new Color4(diffuse);
			material.Emissive = new Color4(emissive);
			return material;
		}

		/// <summary>
		/// The grey the character is drawn in when drawInGray is set: its average diffuse
		/// brightness, keeping its alpha (transparent drawing halves it).
		/// </summary>
		public static Material GetGrayMaterial(Character character)
		{
			// Alpha starts at 1 and is only ever lowered with Min, so the result carries the
			// lowest diffuse alpha of all materials. For example, diffuse colours (0.9, 0.6, 0.3,
			// a=1) and (0.3, 0.3, 0.3, a=0.5) give brightness values 0.6 and 0.3, so gray is 0.45
			// and alpha is 0.5, or 0.25 when drawn transparent.
			float sum = 0, alpha = 1;
			int count = 0;
			foreach (MeshContainerDerived mc in character.GetMeshContainers())
			{
				foreach (ExtendedMaterial material in mc.GetMaterials())
				{
					Color4 d = material.MaterialD3D.Diffuse;
					sum += (d.Red + d.Green + d.Blue) / 3f;
					alpha = Math.Min(alpha, d.Alpha);
					count++;
				}
			}
			// A character with no materials at all gets a fixed mid grey of 0.6.
			float gray = count > 0 ? sum / count : 0.6f;
			if (character.drawInTransparent || character.drawInTransparent2)
			{
				alpha *= 0.5f;
			}
			Material result = new Material();
			result.Diffuse = new Color4(alpha, gray, gray, gray);
			// No emissive colour is set, so the grey is still shaded by the lights.
			result.Ambient = result.Diffuse;
			return result;
		}

		/// <summary>
		/// The see-through material of a character drawn transparent: the selected or the
		/// unselected one.
		/// </summary>
		public static Material GetTransparentMaterial(Character character)
		{
			return character.isSelectedForAnimationDesign ? transParentMaterialSelected : transparentMaterialUnselected;
		}
		#endregion

		#region device state kept between draws
		/// <summary>
		/// These start at Direct3D 9's defaults for the cull mode, fill mode, lighting and texture
		/// stage 0, so they match a freshly created device.
		/// </summary>
		public static Cull DeviceCull = Cull.Counterclockwise;
		public static FillMode DeviceFillMode = FillMode.Solid;
		public static bool DeviceLightingEnanbled = true;
		public static bool DeviceSpecularEnable;
		public static TextureOperation DeviceColorOperation = TextureOperation.Modulate;
		public static TextureArgument DeviceColorArgument1 = TextureArgument.Texture;
		public static TextureArgument DeviceColorArgument2 = TextureArgument.Current;
		public static TextureOperation DeviceAlphaOperation = TextureOperation.SelectArg1;
		public static TextureArgument DeviceAlphaArgument1 = TextureArgument.Texture;
		public static TextureArgument DeviceAlphaArgument2 = TextureArgument.Current;
		public static Matrix MatWorld = Matrix.Identity;
		/// <summary>
		/// Recomputed in UpdateEffectValues_Standard as MatWorld times view times projection, so it
		/// is only current after that call.
		/// </summary>
		public static Matrix MatWorldViewProj = Matrix.Identity;
		public static Light light0, light1, light2;
		/// <summary>
		/// These directions need not have unit length; UpdateEffectValues_Lights writes normalized
		/// copies into the three lights and leaves these fields unchanged.
		/// </summary>
		public static Vector3 lightDir0 = new Vector3(-1, -1, 1), lightDir1 = new Vector3(1, -0.5f, 1), lightDir2 = new Vector3(0, 1, -1);
		public static bool lightingOff;
		/// <summary>
		/// Set when a device or view change needs the viewport render effect options applied
		/// again.
		/// </summary>
		public static bool UpdateViewportRenterEffectOptionsRequired = true;
		public static EnvMapUnit defaultEnvMapUnit;
		public static EnvMapUnit selectedEnvMapUnit;
		#endregion

		#region view and render options
		public static bool isRenderingBackFaceInBlack;
		public static bool isRenderingBackFaceInBlack2;
		public static bool drawInstanceInInstanceMaterial;
		public static bool useNewShader = true;
		public static bool renderingAOEffect;
		public static bool renderingShadowEffect;
		public static int renderAO_backBufferWidth;
		public static int renderAO_backBufferHeight;
		public static Texture tx_DepthMap, tx_DepthMapBackFace, tx_normal, tx_ao, tx_shadow;
		public static bool RenderingEnvMap;
		public static bool TestingEnvMap;
		public static bool RenderingInGrayMaterial;
		public static bool RenderImagelPlaneInFront;
		public static float ImagePlaneFrontRenderOpacity = 0.5f;
		public static bool IsSolidBone = true;
		public static bool IsGhostSolidBone = true;
		public static bool HierarchyTransformEnabled = true;
		public static bool ApplyDefaultTexture = true;
		public static bool uvEditShowTexture = true;
		public static bool meshGgeometryTransformed;
		public static bool usingIndexedSkining = true;
		public static bool CanCreateMatcapObjects = true;
		public static BaseCharacterHolder envSkyBox;

		public static Color FogColor = Color.White;
		public static float FogStart = 1000f, FogEnd = 10000f, FogIntensity = 1f, FogPow = 1f;

		public static bool StaticCubeMap, SphericalCubeMap, FrontOnlyOnCubeMap, FlipUVOnCubeMap;
		/// <summary>
		/// Edge length in texels of both the matcap cube texture and the sphere texture.
		/// BuildMatCapDeviceObjects creates these only when a device has no entry yet, so a new
		/// value reaches a device only after its entries are disposed.
		/// </summary>
		public static int CubeMapResolution = 256;
		public static float CubeMapUVScale = 1f;
		/// <summary>
		/// Each of these tables is keyed by Device and holds one disposable object per device;
		/// DisposeTable disposes the entry and removes the key.
		/// </summary>
		public static Hashtable renderToEnvironmentMapTable = new Hashtable();
		public static Hashtable cubeTextureTable = new Hashtable();
		public static Hashtable sphereTextureTable = new Hashtable();

		public static bool RetopoOffsetEnabled;
		public static float RetopoOffset;
		public static bool UseCameraDirectionForRetopoOffset;
		public static float RetopoZOffset;
		public static bool RetopoDebugOffsetEnabled;
		public static float RetopoDebugOffset;
		public static float RetopoPatchSubSize = 1f;

		/// <summary>
		/// The depth offset toward the eye actually applied to retopology drawing: the debug
		/// offset when enabled, else the set Z offset.
		/// </summary>
		public static float RetopoZOffsetUsed
		{
			get { return RetopoDebugOffsetEnabled ? RetopoDebugOffset : RetopoZOffset; }
		}
		#endregion

		#region effects
		/// <summary>
		/// The glow shell: each vertex pushed out along its normal by GlowSize (relative to
		/// the object radius), drawn in the Diffuse colour.
		/// </summary>
		private static readonly string[] SkinGlowEffectSource =
		{
			"float4x4 World; float4x4 ViewProj; float4 Diffuse; float GlowSize; float ObjectRadius;\n",
			"float NearPlane; float FarPlane; bool OrthographicView;\n",
			"struct VS_OUT { float4 pos : POSITION; float4 color : COLOR0; };\n",
			"VS_OUT GlowVS(float4 pos : POSITION, float3 normal : NORMAL)\n",
			"{ VS_OUT o; float4 w = mul(pos, World); float3 n = normalize(mul(normal, (float3x3)World));\n",
			"  w.xyz += n * GlowSize * max(ObjectRadius, 0.0001); o.pos = mul(w, ViewProj); o.color = Diffuse; return o; }\n",
			"float4 GlowPS(float4 color : COLOR0) : COLOR0 { return color; }\n",
			"technique SkinGlow { pass P0 { VertexShader = compile vs_2_0 GlowVS(); PixelShader = compile ps_2_0 GlowPS();\n",
			"  AlphaBlendEnable = true; SrcBlend = SrcAlpha; DestBlend = One; ZWriteEnable = false; } }\n"
		};
		/// <summary>
		/// Built from the inline source above instead of a file. GlowSize is scaled by the object
		/// radius, floored at 0.0001, so a GlowSize of 0.05 on a radius of 2 pushes each vertex 0.1
		/// units out along its normal.
		/// </summary>
		public static EffectContainer staticSkinGlowEffectContainer = new EffectContainer(null, SkinGlowEffectSource, "SkinGlow");
		/// <summary>
		/// The names after the file path are technique names; the GetAO*Effect methods below look
		/// them up by those same strings.
		/// </summary>
		public static EffectContainer staticModelAOEffectContainer = new EffectContainer("Media\\Character\\Effects\\ModelAO.fx", "AOTexture", "AOBlur", "ViewportAO", "AO");
		public static EffectContainer staticModelEdgeEffectContainer = new EffectContainer("Media\\Character\\Effects\\ModelEdge.fx", "ModelEdge");
		public static EffectContainer staticModelEffectContainer = new EffectContainer("Media\\Character\\Effects\\Model.fx");
		public static Effect staticSkinGlowEffect;
		/// <summary>
		/// The implicit conversion from a string makes a handle that refers to the technique by
		/// name.
		/// </summary>
		public static EffectHandle staticSkinGlowEffectHandle = "SkinGlow";

		public static Effect hMesh_ao_effect;
		public static EffectHandle hMesh_ao_effect_technique = "SSAO";
		/// <summary>
		/// These handles name parameters and samplers by string, so each string must match a name
		/// declared in the AO effect it is used with.
		/// </summary>
		public static EffectHandle hMesh_ao_OrthoView = "OrthoView", hMesh_ao_Zn = "Zn", hMesh_ao_Zf = "Zf", hMesh_ao_Ze = "Ze";
		public static EffectHandle hMesh_ao_ShowRawAO = "ShowRawAO", hMesh_ao_ShowNormalMap = "ShowNormalMap", hMesh_ao_ShowNormalMapWorld = "ShowNormalMapWorld";
		public static EffectHandle hMesh_ao_xi = "xi", hMesh_ao_yi = "yi", hMesh_ao_zi = "zi";
		public static EffectHandle hMesh_ao_gSampleRad = "g_sample_rad", hMesh_ao_gIntensity = "g_intensity", hMesh_ao_gScale = "g_scale", hMesh_ao_gBias = "g_bias";
		public static EffectHandle hMesh_ao_projMatrixInvert = "projMatrixInvert";
		public static EffectHandle hMesh_ao_gFrustumCorners0 = "gFrustumCorners0", hMesh_ao_gFrustumCorners1 = "gFrustumCorners1", hMesh_ao_gFrustumCorners2 = "gFrustumCorners2", hMesh_ao_gFrustumCorners3 = "gFrustumCorners3";
		public static EffectHandle hMesh_ao_backBufferWidthFactor = "backBufferWidthFactor", hMesh_ao_backBufferHeightFactor = "backBufferHeightFactor";
		public static EffectHandle hMesh_ao_backBufferWidthFactorOne = "backBufferWidthFactorOne", hMesh_ao_backBufferHeightFactorOne = "backBufferHeightFactorOne";
		public static EffectHandle hMesh_ao_g_screen_sizeFactorW = "g_screen_sizeFactorW", hMesh_ao_g_screen_sizeFactorH = "g_screen_sizeFactorH", hMesh_ao_ViewSize = "ViewSize";
		public static EffectHandle hMesh_depth_sampler = "depth_sampler", hMesh_random_sampler = "random_sampler", hMesh_normal_sampler = "normal_sampler";

		/// <summary>
		/// The devices for which SetStaticProperties has already built effects; device_Disposing
		/// removes a device again.
		/// </summary>
		private static ArrayList staticDevices = new ArrayList();

		/// <summary>
		/// Builds the effects every character of the device shares; once per device.
		/// </summary>
		public static void SetStaticProperties(Device device)
		{
			// Returning early for a registered device makes repeated calls cheap; the device is
			// added before its effects are built.
			if (device == null || staticDevices.Contains(device))
			{
				return;
			}
			staticDevices.Add(device);
			staticSkinGlowEffectContainer.BuildEffect(device);
			// With several devices, this field and hMesh_ao_effect hold the effect of the device
			// registered most recently.
			staticSkinGlowEffect = staticSkinGlowEffectContainer.GetEffect(device);
			BuildBasicAODeviceEffect(device);
		}

		public static void BuildModelDeviceEffect(Device device, AbstractGraphicWindow.PresentTarget presentTarget)
		{
			staticModelEffectContainer.BuildEffect(device);
			staticModelEdgeEffectContainer.BuildEffect(device);
		}

		public static void DisposeModelDeviceEffect(Device device)
		{
			staticModelEffectContainer.DeleteEffect(device);
			staticModelEdgeEffectContainer.DeleteEffect(device);
		}

		public static void BuildBasicAODeviceEffect(Device device)
		{
			staticModelAOEffectContainer.BuildEffect(device);
			hMesh_ao_effect = staticModelAOEffectContainer.GetEffect(device);
		}

		/// <summary>
		/// All four AO getters return the same effect object and differ only in the technique they
		/// look up by name.
		/// </summary>
		public static void GetAOTextureEffect(Device device, out Effect effect, out EffectHandle technique)
		{
			effect = staticModelAOEffectContainer.GetEffect(device);
			technique = staticModelAOEffectContainer.GetEffectHandle("AOTexture", device);
		}

		public static void GetAOBlurEffect(Device device, out Effect effect, out EffectHandle technique)
		{
			effect = staticModelAOEffectContainer.GetEffect(device);
			technique = staticModelAOEffectContainer.GetEffectHandle("AOBlur", device);
		}

		public static void GetViewportAOTextureEffect(Device device, out Effect effect, out EffectHandle technique)
		{
			effect = staticModelAOEffectContainer.GetEffect(device);
			technique = staticModelAOEffectContainer.GetEffectHandle("ViewportAO", device);
		}

		public static void GetAOEffect(Device device, out Effect effect, out EffectHandle technique)
		{
			effect = staticModelAOEffectContainer.GetEffect(device);
			technique = staticModelAOEffectContainer.GetEffectHandle("AO", device);
		}

		/// <summary>
		/// Unlike the AO getters this one takes ref parameters, but it still overwrites both of the
		/// caller's values.
		/// </summary>
		public static void GetModelEdgeDrawEffect(Device device, ref Effect effect, ref EffectHandle technique)
		{
			effect = staticModelEdgeEffectContainer.GetEffect(device);
			technique = staticModelEdgeEffectContainer.GetEffectHandle("ModelEdge", device);
		}

		/// <summary>
		/// Releases what the characters built for the device.
		/// </summary>
		public static void device_Disposing(object sender, EventArgs e)
		{
			// A sender that is not a Device leaves everything untouched.
			Device device = sender as Device;
			if (device == null)
			{
				return;
			}
			staticSkinGlowEffectContainer.DeleteEffect(device);
			staticModelAOEffectContainer.DeleteEffect(device);
			DisposeModelDeviceEffect(device);
			DisposeTable(renderToEnvironmentMapTable, device);
			DisposeTable(cubeTextureTable, device);
			DisposeTable(sphereTextureTable, device);
			// The device is unregistered last, so a later SetStaticProperties call for it builds
			// its effects from scratch.
			staticDevices.Remove(device);
		}

		private static void DisposeTable(Hashtable table, Device device)
		{
			// A missing key yields null from the Hashtable, so nothing is disposed, and Remove on
			// a missing key does nothing.
			IDisposable item = table[device] as IDisposable;
			if (item != null)
			{
				item.Dispose();
			}
			table.Remove(device);
		}

		public static void BuildMatCapDeviceObjects(AbstractGraphicWindow.PresentTarget presentTarget)
		{
			Device device = presentTarget.device;
			if (device == null || !CanCreateMatcapObjects)
			{
				return;
			}
			// These are created only when missing. They are default-pool render targets, which
			// Direct3D 9 requires to be released before a device reset; DisposeMatcapDeviceObjects
			// releases them.
			if (cubeTextureTable[device] == null)
			{
				cubeTextureTable[device] = new CubeTexture(device, CubeMapResolution, 1, Usage.RenderTarget, Format.X8R8G8B8, Pool.Default);
			}
			if (sphereTextureTable[device] == null)
			{
				sphereTextureTable[device] = new Texture(device, CubeMapResolution, CubeMapResolution, 1, Usage.RenderTarget, Format.X8R8G8B8, Pool.Default);
			}
		}

		public static void DisposeMatcapDeviceObjects(AbstractGraphicWindow.PresentTarget presentTarget)
		{
			if (presentTarget.device != null)
			{
				DisposeTable(cubeTextureTable, presentTarget.device);
				DisposeTable(sphereTextureTable, presentTarget.device);
				DisposeTable(renderToEnvironmentMapTable, presentTarget.device);
			}
		}

		/// <summary>
		/// Hands the window's view, projection and lights to the shared effects.
		/// </summary>
		public static void UpdateEffectValues(AbstractGraphicWindow graphicWindow)
		{
			// The view and projection values go out first and the lights second.
			UpdateEffectValues_Standard(graphicWindow, false, false);
			UpdateEffectValues_Lights(graphicWindow);
		}

		public static void UpdateEffectValues_Standard(AbstractGraphicWindow graphicWindow, bool identityWorld, bool viewOnly)
		{
			if (graphicWindow == null)
			{
				return;
			}
			// With identityWorld false, whatever MatWorld already holds is combined; with it true,
			// MatWorld is reset first and stays the identity afterwards.
			if (identityWorld)
			{
				MatWorld = Matrix.Identity;
			}
			// Row-vector order, as SlimDX uses: world, then view, then projection.
			MatWorldViewProj = MatWorld * graphicWindow.matView * graphicWindow.matProj;
			if (staticSkinGlowEffect != null && !viewOnly)
			{
				// viewOnly skips this upload; the parameter name matches the ViewProj parameter in
				// the glow shader.
				staticSkinGlowEffect.SetValue("ViewProj", graphicWindow.matView * graphicWindow.matProj);
			}
		}

		public static void UpdateEffectValues_Lights(AbstractGraphicWindow graphicWindow)
		{
			light0.Direction = Vector3.Normalize(lightDir0);
			light1.Direction = Vector3.Normalize(lightDir1);
			light2.Direction = Vector3.Normalize(lightDir2);
		}

		public static int GetMaxPaletteEntries(Device device)
		{
			if (device == null)
			{
				return 0;
			}
			// The palette holds one more entry than the highest blend matrix index, capped at 256.
			// An index of 255 gives 256, and a device reporting 0 gives 1.
			return Math.Min(256, device.Capabilities.MaxVertexBlendMatrixIndex + 1);
		}
		#endregion

		#region drawing helpers
		/// <summary>
		/// Draws a world-space line, cut at the near plane so a line reaching behind the eye
		/// still draws its visible part. The world matrix places the two points first.
		/// </summary>
		public static void DrawLineFrom2PointsCliping(Line line, int color, AbstractGraphicWindow graphicWindow, Vector3 p1, Vector3 p2, Matrix world)
		{
			Vector3 center = Vector3.Zero, radius = Vector3.Zero;
			// This form draws with its own Begin and End and throws away the collected box by
			// using fresh zero vectors.
			DrawLineFrom2PointsCliping(line, color, graphicWindow, p1, p2, world, false, true, ref center, ref radius);
		}

		/// <summary>
		/// As above. The lines are screen lines, drawn over the picture whatever renderToBack
		/// says; with beginEnd false the caller brackets the line with Begin and End. center
		/// and radius gather the box of the drawn world points (centre and half size); a zero
		/// radius starts a new box.
		/// </summary>
		public static void DrawLineFrom2PointsCliping(Line line, int color, AbstractGraphicWindow graphicWindow, Vector3 p1, Vector3 p2, Matrix world,
			bool renderToBack, bool beginEnd, ref Vector3 center, ref Vector3 radius)
		{
			if (graphicWindow == null)
			{
				return;
			}
			// The clipping below works in view space, where a larger Z lies farther in front of
			// the eye.
			Vector3 a = Vector3.TransformCoordinate(p1, world * graphicWindow.matView);
			Vector3 b = Vector3.TransformCoordinate(p2, world * graphicWindow.matView);
			float near = graphicWindow.nearViewPlanePos;
			if (!graphicWindow.orthographicView)
			{
				// When both ends lie behind the near plane nothing is drawn, and center and radius
				// keep their values.
				if (a.Z < near && b.Z < near)
				{
					return;
				}
				if (a.Z < near)
				{
					// Here b.Z is at least near and a.Z is below it, so the divisor is never zero.
					// With a.Z = -1, b.Z = 9 and near = 1, t = 2 / 10 = 0.2, and a moves a fifth
					// of the way toward b, landing at Z = 1.
					a = Vector3.Lerp(a, b, (near - a.Z) / (b.Z - a.Z));
				}
				else if (b.Z < near)
				{
					b = Vector3.Lerp(b, a, (near - b.Z) / (a.Z - b.Z));
				}
			}
			// The clipped ends go back to world space, so the box grows only by the part of the
			// line that is drawn.
			Matrix toWorld = Matrix.Invert(graphicWindow.matView);
			Vector3 wa = Vector3.TransformCoordinate(a, toWorld), wb = Vector3.TransformCoordinate(b, toWorld);
			Vector3 min = new Vector3(Math.Min(wa.X, wb.X), Math.Min(wa.Y, wb.Y), Math.Min(wa.Z, wb.Z));
			Vector3 max = new Vector3(Math.Max(wa.X, wb.X), Math.Max(wa.Y, wb.Y), Math.Max(wa.Z, wb.Z));
			// Any zero radius starts a new box, including the one left by a zero-length line drawn
			// earlier.
			if (radius != Vector3.Zero)
			{
				min = new Vector3(Math.Min(min.X, center.X - radius.X), Math.Min(min.Y, center.Y - radius.Y), Math.Min(min.Z, center.Z - radius.Z));
				max = new Vector3(Math.Max(max.X, center.X + radius.X), Math.Max(max.Y, center.Y + radius.Y), Math.Max(max.Z, center.Z + radius.Z));
			}
			// For example, a first line from (0,0,0) to (2,0,0) leaves center at (1,0,0) and
			// radius at (1,0,0).
			center = (min + max) * 0.5f;
			radius = (max - min) * 0.5f;
			DrawScreenLine(line, color, graphicWindow, a, b, beginEnd);
		}

		/// <summary>
		/// Draws a world-space line as it is, without near-plane clipping.
		/// </summary>
		public static void DrawLineFrom2PointsNoCliping(Line line, int color, AbstractGraphicWindow graphicWindow, Vector3 p1, Vector3 p2)
		{
			if (graphicWindow == null)
			{
				return;
			}
			// No world matrix is applied here, so p1 and p2 are taken as world coordinates.
			DrawScreenLine(line, color, graphicWindow, Vector3.TransformCoordinate(p1, graphicWindow.matView), Vector3.TransformCoordinate(p2, graphicWindow.matView), true);
		}

		private static void DrawScreenLine(Line line, int color, AbstractGraphicWindow graphicWindow, Vector3 viewA, Vector3 viewB, bool beginEnd)
		{
			// A null line draws nothing, but the clipping caller has already updated its box by
			// this point.
			if (line == null)
			{
				return;
			}
			Vector2[] points = new Vector2[] { ToScreen(graphicWindow, viewA), ToScreen(graphicWindow, viewB) };
			if (beginEnd)
			{
				line.Begin();
			}
			line.Draw(points, new Color4(color));
			if (beginEnd)
			{
				line.End();
			}
		}

		private static Vector2 ToScreen(AbstractGraphicWindow graphicWindow, Vector3 viewPoint)
		{
			// TransformCoordinate divides by w, which gives normalized coordinates from -1 to 1. Y
			// is flipped because screen Y grows downward; an 800 by 600 viewport at (0,0) maps
			// (0.5, 0.5) to pixel (600, 150).
			Vector3 clip = Vector3.TransformCoordinate(viewPoint, graphicWindow.matProj);
			Viewport viewport = line_Viewport(graphicWindow);
			return new Vector2(viewport.X + (clip.X + 1f) * 0.5f * viewport.Width, viewport.Y + (1f - clip.Y) * 0.5f * viewport.Height);
		}

		private static Viewport line_Viewport(AbstractGraphicWindow graphicWindow)
		{
			AbstractGraphicWindow.PresentTarget target = graphicWindow.CurrentPresentTarget;
			if (target != null && target.device != null)
			{
				return target.device.Viewport;
			}
			// With no device the points map into a 1 by 1 viewport.
			return new Viewport(0, 0, 1, 1, 0f, 1f);
		}

		/// <summary>
		/// Draws the twelve edges of the character's bounding box.
		/// </summary>
		public static void DrawObjectCubicLines(int color, Character character)
		{
			if (character.graphicWindow == null)
			{
				return;
			}
			// A new Line is made on every call and disposed at the end; without a device the line
			// stays null, so nothing is drawn.
			Line line = null;
			AbstractGraphicWindow.PresentTarget target = character.graphicWindow.CurrentPresentTarget;
			if (target != null && target.device != null)
			{
				line = new Line(target.device);
			}
			Vector3 min = character.objectBoundingBox.Minimum, max = character.objectBoundingBox.Maximum;
			// A box with no extent is replaced by a cube with side 2r around the centre of the
			// bounding sphere.
			if (min == max)
			{
				float r = character.objectRadius;
				min = character.objectCenter - new Vector3(r, r, r);
				max = character.objectCenter + new Vector3(r, r, r);
			}
			Vector3[] c = new Vector3[8];
			for (int i = 0; i < 8; i++)
			{
				// Bits 0, 1 and 2 of i choose max over min for X, Y and Z; corner 5 (binary 101)
				// is (max X, min Y, max Z).
				c[i] = new Vector3((i & 1) == 0 ? min.X : max.X, (i & 2) == 0 ? min.Y : max.Y, (i & 4) == 0 ? min.Z : max.Z);
			}
			// Index pairs: the first four pairs differ in bit 0 (the X edges), the next four in
			// bit 1, the last four in bit 2, giving twelve edges.
			int[] edges = { 0, 1, 2, 3, 4, 5, 6, 7, 0, 2, 1, 3, 4, 6, 5, 7, 0, 4, 1, 5, 2, 6, 3, 7 };
			for (int i = 0; i < edges.Length; i += 2)
			{
				// The box is in the character's local coordinates, so ObjectMatrix serves as the
				// world matrix.
				DrawLineFrom2PointsCliping(line, color, character.graphicWindow, c[edges[i]], c[edges[i + 1]], character.ObjectMatrix);
			}
			if (line != null)
			{
				line.Dispose();
			}
		}

		/// <summary>
		/// True when the point lies between the near and far planes and inside the view cone
		/// of the window.
		/// </summary>
		public static bool IsWithinViewFrustum(Vector3 point, AbstractGraphicWindow graphicWindow, float nearViewPlanePos, float farViewPlanePos)
		{
			Vector3 view = Vector3.TransformCoordinate(point, graphicWindow.matView);
			// The depth test uses the planes the caller passes, not those of the window, and it
			// also rejects points behind the eye.
			if (view.Z < nearViewPlanePos || view.Z > farViewPlanePos)
			{
				return false;
			}
			Vector3 clip = Vector3.TransformCoordinate(point, graphicWindow.matView * graphicWindow.matProj);
			// After the divide by w, a point is inside when both X and Y lie within plus or minus
			// 1.
			return Math.Abs(clip.X) <= 1f && Math.Abs(clip.Y) <= 1f;
		}

		/// <summary>
		/// Where the segment from inside to outside leaves the view volume: with nearPlane the
		/// crossing of the near plane, else of the far plane. False when it does not cross.
		/// </summary>
		public static bool FindViewConePlanePoint(AbstractGraphicWindow graphicWindow, Vector3 insidePoint, Vector3 outsidePoint, float nearViewPlanePos, float farViewPlanePos, out Vector3 planePoint, bool nearPlane)
		{
			planePoint = insidePoint;
			Vector3 a = Vector3.TransformCoordinate(insidePoint, graphicWindow.matView);
			Vector3 b = Vector3.TransformCoordinate(outsidePoint, graphicWindow.matView);
			float plane = nearPlane ? nearViewPlanePos : farViewPlanePos;
			// Both ends on the same side of the plane, or a segment parallel to it, returns false
			// and leaves planePoint at insidePoint; an end lying exactly on the plane counts as a
			// crossing.
			if ((a.Z - plane) * (b.Z - plane) > 0 || a.Z == b.Z)
			{
				return false;
			}
			// The view transform is affine, so the fraction found in view space also holds along
			// the world segment. With a.Z = 2, b.Z = 12 and a plane at 10, t = 0.8.
			planePoint = Vector3.Lerp(insidePoint, outsidePoint, (plane - a.Z) / (b.Z - a.Z));
			return true;
		}

		/// <summary>
		/// The point moved just in front of the near plane of the character's window, along
		/// the view direction, when it lies behind it.
		/// </summary>
		public static Vector3 AdvancePointInView(Character character, Vector3 vPos)
		{
			AbstractGraphicWindow graphicWindow = character.graphicWindow;
			if (graphicWindow == null)
			{
				return vPos;
			}
			Vector3 view = Vector3.TransformCoordinate(vPos, graphicWindow.matView);
			// The point is placed 1% beyond the near plane (0.101 for a near plane of 0.1), so it
			// is not clipped away at the plane itself.
			float near = graphicWindow.nearViewPlanePos * 1.01f;
			if (view.Z >= near)
			{
				return vPos;
			}
			// Only the view depth changes; the view X and Y stay, so the point slides along the
			// eye's view axis.
			view.Z = near;
			return Vector3.TransformCoordinate(view, Matrix.Invert(graphicWindow.matView));
		}
		#endregion
	}
}
