/*
 * Loads a preferences file saved as an XML DataSet with its schema inline, and pushes each stored
 * value into this window, the main form and many static settings holders. The Themes table is
 * always reloaded. The recent-file and recent-search tables, and the main preference row, are
 * applied or skipped according to three flags that place the call in the startup sequence. Almost
 * every preference is guarded by a check that its column exists, so a file without newer columns
 * still loads and leaves those settings at their current values. After the preference row, hotbox,
 * layout camera, modeling and custom color settings are applied from the same DataSet; any
 * exception stops the rest, while unit settings and the lasso style are refreshed on every path.
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Drawing;
using SlimDX;
using Font = System.Drawing.Font;
using Microsoft.Win32.SafeHandles;

using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	#region class AnimationDesignGraphicWindow ////////////////////////////////////////////////////

	public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
	{

		/// <summary>
		/// Applies the preferences in fileName. The recent lists load only when
		/// isAfterLoadingNormalSetting is false and either isDefaultSetting is false or
		/// isBeforeLoadingDefaultSetting is true. The preference row and the settings that follow
		/// it load only when isBeforeLoadingDefaultSetting is false. Examples: (default true,
		/// before true, after false) restores only themes and recent lists; (false, false, false)
		/// applies everything; (true, false, false) applies themes and preferences but no recent
		/// lists.
		/// </summary>
		private void ApplyPreferenceSettings(string fileName, bool isDefaultSetting, bool isBeforeLoadingDefaultSetting, bool isAfterLoadingNormalSetting)
		{
			// The core count is reset on every call, and only the NumCores column can replace it
			// further down. It is half of numCoresInLocalMachine, kept within 1..2. For 8 cores
			// this gives min(2, 4) = 2 and for 2 cores it gives 1. For 1 core, integer division
			// gives 0, which Math.Max lifts to 1.
			numCores = Math.Max(1, Math.Min(2, numCoresInLocalMachine / 2));
			// Kept in a local and handed to the designer only after the try block. So the designer
			// gets false when the file is missing, when the load fails before the
			// IsLassoDefaultSelectionStyle column is reached, or when that column is absent.
			bool isLassoDefaultSelectionStyle = false;
			try
			{
				// Scene auto-scaling is switched off before anything is read. Only the
				// AutoSetSceneScaleEnabled column further down can switch it back on. A missing
				// file, an older file without that column, or a load that throws earlier therefore
				// leaves it off.
				modelDesigner.AutoSetSceneScaleEnabled = false;
				// Building a FileInfo from a malformed path throws, which lands in the outer catch
				// and reports a loading error. A well-formed path to an absent file takes the else
				// branch instead, which only sets a 600 by 400 start size.
				System.IO.FileInfo settingFile = new System.IO.FileInfo(fileName);
				if (settingFile.Exists) // If default setting file exists
				{
					modelDesigner.AutoSetSceneScaleEnabled = false;

					DataSet dataSetDefault = new DataSet();
					// XmlReadMode.ReadSchema builds the tables from the schema stored in the file,
					// so each column keeps its saved type. The unboxing casts below, such as
					// (int), (float) and (bool), depend on those exact types and throw
					// InvalidCastException on a mismatch or on DBNull. The using block closes the
					// stream as soon as reading ends.
					using (FileStream fs = File.OpenRead(fileName)) dataSetDefault.ReadXml(fs, XmlReadMode.ReadSchema);

					// Themes are read on every call, whatever the three flags are, and before any
					// section that depends on them.
					if (dataSetDefault.Tables["Themes"] != null)
					{
						// The list is cleared and refilled in row order, so it mirrors the file;
						// if the Themes table is absent, the names already held are kept. A null
						// Name cell makes the string cast throw, which abandons the rest of the
						// load.
						themeNames.Clear();
						DataTable tableToolSearchStrings = dataSetDefault.Tables["Themes"];
						for (int i = 0; i < tableToolSearchStrings.Rows.Count; ++i)
						{
							DataRow row = tableToolSearchStrings.Rows[i];
							themeNames.Add((string)row["Name"]);
						}
					}

					// Recent lists load when after is false and default is false, or when after is
					// false and before is true. They are skipped whenever after is true, and for a
					// default file loaded outside the before pass.
					if (!isAfterLoadingNormalSetting && (!isDefaultSetting || isBeforeLoadingDefaultSetting))
					{
						// Only files that still exist on disk are passed on. Deleted or moved
						// entries drop out of the restored recent-file list without notice, and
						// the rest keep their saved order.
						DataTable tableRecentFiles = dataSetDefault.Tables["RecentFiles"];
						if (tableRecentFiles != null)
						{
							ArrayList fileNames = new ArrayList();
							for (int i = 0; i < tableRecentFiles.Rows.Count; ++i)
							{
								// The string cast throws if a FileName cell is null, and that
								// aborts the whole load, not just this entry.
								string fileName2 = (string)tableRecentFiles.Rows[i]["FileName"];
								bool exists = false;
								// The FileInfo constructor can throw for a path that is not valid
								// on this machine. Such an entry counts as missing instead of
								// stopping the load, which is why this try covers one row only.
								try
								{
									System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName2);
									exists = fileInfo.Exists;
								}
								catch { }
								// An entry is kept only when the check above succeeded and found
								// the file.
								if (exists == true)
									fileNames.Add(fileName2);
							}
							((AnimationDesignForm)mainForm).RestoreRecentFiles(fileNames);
						}

						// The three search-string tables have the same shape, one String column
						// per row, and differ only in which component receives the list. Values
						// are added as raw objects without a cast, so a null cell arrives as
						// DBNull.Value instead of throwing here.
						DataTable tableToolSearchStrings = dataSetDefault.Tables["RecentToolSearchStrings"];
						if (tableToolSearchStrings != null)
						{
							ArrayList recentToolSearchStrings = new ArrayList();
							for (int i = 0; i < tableToolSearchStrings.Rows.Count; ++i)
							{
								DataRow row = tableToolSearchStrings.Rows[i];
								recentToolSearchStrings.Add(row["String"]);
							}
							// An empty table still leads to this call, with an empty list.
							ToolSearchControl.SetRecentToolSearchStrings(recentToolSearchStrings);
						}

						// The same local is reassigned before each null check, so a missing table
						// is never mistaken for the previous one.
						tableToolSearchStrings = dataSetDefault.Tables["RecentToolSearchStringsRadialMenu"];
						if (tableToolSearchStrings != null)
						{
							ArrayList recentToolSearchStrings = new ArrayList();
							for (int i = 0; i < tableToolSearchStrings.Rows.Count; ++i)
							{
								DataRow row = tableToolSearchStrings.Rows[i];
								recentToolSearchStrings.Add(row["String"]);
							}
							RadialMenuCustomizeFormDerived.SetRecentToolSearchStrings(recentToolSearchStrings);

						}

						// Hotkey editor search strings, loaded in the same way as the two lists
						// above.
						tableToolSearchStrings = dataSetDefault.Tables["RecentToolSearchStringsHotkeyEditor"];
						if (tableToolSearchStrings != null)
						{
							ArrayList recentToolSearchStrings = new ArrayList();
							for (int i = 0; i < tableToolSearchStrings.Rows.Count; ++i)
							{
								DataRow row = tableToolSearchStrings.Rows[i];
								recentToolSearchStrings.Add(row["String"]);
							}
							OperationCustomizeFormDerived.SetRecentToolSearchStrings(recentToolSearchStrings);
						}

					}

					// Everything from here down to the custom colors is skipped in the
					// before-loading-default pass. That pass therefore touches only themes and the
					// recent lists.
					if (!isBeforeLoadingDefaultSetting)
					{
						DataTable tablePreference = dataSetDefault.Tables["PreferenceTable"];
						// When IsRocket3DLoad is set, PreferenceTable_Rocket is used even if
						// PreferenceTable exists; otherwise it serves only as a fallback when
						// PreferenceTable is missing. If neither table exists, the preference
						// block is skipped, but the hotbox, camera, modeling and color settings
						// below still apply.
						if (IsRocket3DLoad || tablePreference == null)
							tablePreference = dataSetDefault.Tables["PreferenceTable_Rocket"];

						if (tablePreference != null)
						{
							// Preferences live in the first row only, and any further rows are
							// ignored. An empty table throws IndexOutOfRangeException, which ends
							// the load through the outer catch.
							DataRow rowPreference = tablePreference.Rows[0];

							// Read only in this load mode and with no column check, so the chosen
							// table must have a Rocket3FVersion column.
							if (IsRocket3DLoad)
								Rocket3FVersion = (string)rowPreference["Rocket3FVersion"];

							// Color settings
							if (tablePreference.Columns["ColorSettingsMovedToDifferentFile"] == null)
							{
								// This color section runs only when the table lacks the
								// ColorSettingsMovedToDifferentFile column; a file that has that
								// column keeps every color below at its current value. Colors are
								// stored as packed 32-bit ARGB integers, so Color.FromArgb(int)
								// restores alpha along with RGB.
								if (tablePreference.Columns["FormBackColor"] != null)
									GraphicForm.formColorScheme.controlBackColor = Color.FromArgb((int)rowPreference["FormBackColor"]);
								if (tablePreference.Columns["FormForeColor"] != null)
									GraphicForm.formColorScheme.controlForeColor = Color.FromArgb((int)rowPreference["FormForeColor"]);

								if (tablePreference.Columns["PrimitiveObjectColor"] != null)
									primitiveObjectColor = Color.FromArgb((int)rowPreference["PrimitiveObjectColor"]);

								// Within a group only the first column is checked. The rest are
								// read without checks, so a file with modelHighlightColor must
								// also have every grid, floor and radial menu color column.
								// Otherwise the DataRow indexer throws ArgumentException, and the
								// load stops with the values set so far kept.
								if (tablePreference.Columns["modelHighlightColor"] != null)
								{
									AbstractGraphicWindow.modelHighlightColor = Color.FromArgb((int)rowPreference["modelHighlightColor"]);
									// Grid and floor colors are held as raw packed integers rather
									// than Color values, so they are assigned straight from the
									// cell.
									AbstractGraphicWindow.GridColor1 = (int)rowPreference["GridColor1"];
									AbstractGraphicWindow.GridColor2 = (int)rowPreference["GridColor2"];
									AbstractGraphicWindow.GridColor3 = (int)rowPreference["GridColor3"];
									AbstractGraphicWindow.FloorColor1 = (int)rowPreference["FloorColor1"];
									AbstractGraphicWindow.FloorColor2 = (int)rowPreference["FloorColor2"];
									AbstractGraphicWindow.FloorColor3 = (int)rowPreference["FloorColor3"];

									// Radial menu colors come in pairs: the columns ending in 1
									// set the normal state and those ending in 2 set the
									// highlighted state.
									RadialMenuUnit.RadialMenuItem.fixedBackColor = Color.FromArgb((int)rowPreference["RadialMenuBackColor1"]);
									RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor = Color.FromArgb((int)rowPreference["RadialMenuBackColor2"]);

									RadialMenuUnit.RadialMenuItem.fixedForeColor = Color.FromArgb((int)rowPreference["RadialMenuForeColor1"]);
									RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor = Color.FromArgb((int)rowPreference["RadialMenuForeColor2"]);
								}

								// Smart tips colors form one group guarded by SmartTipsBackColor1,
								// so all five columns must be present together.
								if (tablePreference.Columns["SmartTipsBackColor1"] != null)
								{
									SmartTipsSystem.SmartTipsBackColor1 = Color.FromArgb((int)rowPreference["SmartTipsBackColor1"]);
									SmartTipsSystem.SmartTipsBackColor2 = Color.FromArgb((int)rowPreference["SmartTipsBackColor2"]);
									SmartTipsSystem.SmartTipsTextColor = Color.FromArgb((int)rowPreference["SmartTipsTextColor"]);
									SmartTipsSystem.SmartTipsBackColorHighlight = Color.FromArgb((int)rowPreference["SmartTipsBackColorHighlight"]);
									SmartTipsSystem.SmartTipsTextColorHighlight = Color.FromArgb((int)rowPreference["SmartTipsTextColorHighlight"]);
								}

								// Gizmo axis, pivot and rotation colors, guarded by XColor. The
								// three alpha values are plain integers stored apart from their
								// colors, which keep whatever alpha their packed value holds.
								if (tablePreference.Columns["XColor"] != null)
								{
									BaseGismo.XColor = Color.FromArgb((int)rowPreference["XColor"]);
									BaseGismo.YColor = Color.FromArgb((int)rowPreference["YColor"]);
									BaseGismo.ZColor = Color.FromArgb((int)rowPreference["ZColor"]);
									BaseGismo.PivotColor = Color.FromArgb((int)rowPreference["PivotColor"]);
									BaseGismo.HighlightColor = Color.FromArgb((int)rowPreference["HighlightColor"]);
									BaseGismo.RotationOuterCircleColor = Color.FromArgb((int)rowPreference["RotationOuterCircleColor"]);
									BaseGismo.RotationSphereColor = Color.FromArgb((int)rowPreference["RotationSphereColor"]);
									BaseGismo.RotationAreaColor = Color.FromArgb((int)rowPreference["RotationAreaColor"]);
									BaseGismo.HighlightColorAlpha = (int)rowPreference["HighlightColorAlpha"];
									BaseGismo.RotationSphereColorAlpha = (int)rowPreference["RotationSphereColorAlpha"];
									BaseGismo.RotationAreaColorAlpha = (int)rowPreference["RotationAreaColorAlpha"];
								}

								// Read as a float, so the schema must type the column as float; a
								// double-typed column would fail the unboxing cast.
								if (tablePreference.Columns["RadialMenuItemOpacity"] != null)
									RadialMenuUnit.RadialMenuItem.SetOpacity((float)rowPreference["RadialMenuItemOpacity"]);

								if (tablePreference.Columns["modelHighlightColor2"] != null)
									AbstractGraphicWindow.modelHighlightColor2 = Color.FromArgb((int)rowPreference["modelHighlightColor2"]);

								// Three grid alphas under one guard: one for the view grid, and
								// two on Floor for the floor grid and the workplane grid.
								if (tablePreference.Columns["ViewGridAlpha"] != null)
								{
									AbstractGraphicWindow.ViewGridAlpha = (int)rowPreference["ViewGridAlpha"];
									Floor.FloorGridAlpha = (int)rowPreference["FloorGridAlpha"];
									Floor.WorkplaneGridAlpha = (int)rowPreference["WorkplaneGridAlpha"];
								}

								// Both scene window background colors are restored together under
								// one guard.
								if (tablePreference.Columns["sceneWindowBackColor1"] != null)
								{
									sceneWindowBackColor1 = Color.FromArgb((int)rowPreference["sceneWindowBackColor1"]);
									sceneWindowBackColor2 = Color.FromArgb((int)rowPreference["sceneWindowBackColor2"]);
								}

								// The VolumeScale column guards this lighting color block. Outside
								// the color section it also guards the volume scale, the light
								// directions and the floor settings, so a file with VolumeScale
								// must have all of those columns.
								if (tablePreference.Columns["VolumeScale"] != null) // Applying Lighting and floor data specified in preference files
								{
									// Color.FromArgb(255, c) keeps the stored RGB but forces full
									// opacity; for example, a stored red with alpha 0 becomes
									// opaque red. Light colors are therefore always opaque,
									// whatever alpha the file holds.
									GlobalAmbientColor = Color.FromArgb(255, Color.FromArgb((int)rowPreference["GlobalAmbientColor"]));

									// Loading these colors also switches the three lights on, so a
									// file with this block always ends with all three lights
									// enabled.
									firstLightEnabled = true;
									firstLightColor = Color.FromArgb(255, Color.FromArgb((int)rowPreference["FirstLightColor"]));
									firstLightColorAmbient = Color.FromArgb(255, Color.FromArgb((int)rowPreference["FirstLightColorAmbient"]));
									firstLightColorSpecular = Color.FromArgb(255, Color.FromArgb((int)rowPreference["FirstLightColorSpecular"]));

									secondLightEnabled = true;
									secondLightColor = Color.FromArgb(255, Color.FromArgb((int)rowPreference["SecondLightColor"]));
									secondLightColorAmbient = Color.FromArgb(255, Color.FromArgb((int)rowPreference["SecondLightColorAmbient"]));
									secondLightColorSpecular = Color.FromArgb(255, Color.FromArgb((int)rowPreference["SecondLightColorSpecular"]));

									thirdLightEnabled = true;
									thirdLightColor = Color.FromArgb(255, Color.FromArgb((int)rowPreference["ThirdLightColor"]));
									thirdLightColorAmbient = Color.FromArgb(255, Color.FromArgb((int)rowPreference["ThirdLightColorAmbient"]));
									thirdLightColorSpecular = Color.FromArgb(255, Color.FromArgb((int)rowPreference["ThirdLightColorSpecular"]));

									// Floor alpha is a plain integer, separate from the floor
									// color values set earlier.
									floor.alphaValue = (int)rowPreference["FloorAlpha"];
								}

								// 2018/04/08
								if (tablePreference.Columns["vertexSize"] != null)
								{
									modelVertexColor = Color.FromArgb((int)rowPreference["modelVertexColor"]);

									modelSelectionColor = Color.FromArgb((int)rowPreference["modelSelectionColor"]);
									modelSoftColor = Color.FromArgb((int)rowPreference["modelSoftColor"]);
									modelSoftColor2 = Color.FromArgb((int)rowPreference["modelSoftColor2"]);
									modelBackFaceColor = Color.FromArgb((int)rowPreference["modelBackFaceColor"]);

									BaseCharacterHolder.UVWrapingLineColorStatic = Color.FromArgb((int)rowPreference["UVWrapingLineColorStatic"]);
									BaseCharacterHolder.UVWrapingSeamColorStatic = Color.FromArgb((int)rowPreference["UVWrapingSeamColorStatic"]);

									BaseCharacterHolder.UVWrapingBgColorStatic = Color.FromArgb((int)rowPreference["UVWrapingBgColorStatic"]);
									BaseCharacterHolder.UVWrapingSelectionColorStatic = Color.FromArgb((int)rowPreference["UVWrapingSelectionColorStatic"]);
									BaseCharacterHolder.UVWrapingSoftSelectionColorStatic = Color.FromArgb((int)rowPreference["UVWrapingSoftSelectionColorStatic"]);
									BaseCharacterHolder.UVWrapingUnselectionColorStatic = Color.FromArgb((int)rowPreference["UVWrapingUnselectionColorStatic"]);

									BaseCharacterHolder.UVWrapingGridColorStatic = Color.FromArgb((int)rowPreference["UVWrapingGridColorStatic"]);

									BaseCharacterHolder.UVWrapingPeltControlColorStatic = Color.FromArgb((int)rowPreference["UVWrapingPeltControlColorStatic"]);
									BaseCharacterHolder.UVWrapingPeltEdgeTensionColorStatic = Color.FromArgb((int)rowPreference["UVWrapingPeltEdgeTensionColorStatic"]);
									BaseCharacterHolder.UVWrapingPeltEdgeTensionShrunkColorStatic = Color.FromArgb((int)rowPreference["UVWrapingPeltEdgeTensionShrunkColorStatic"]);

									// Polygon color and opacity are checked on their own, so a
									// file can have vertexSize without them; the same column later
									// gates UVWrapingShowPolyColor.
									if (tablePreference.Columns["UVWrapingPolyColorStatic"] != null)
									{
										BaseCharacterHolder.UVWrapingPolyColorStatic = Color.FromArgb((int)rowPreference["UVWrapingPolyColorStatic"]);
										BaseCharacterHolder.UVWrapingPolyColorOpacityStatic = (int)rowPreference["UVWrapingPolyColorOpacityStatic"];
									}
								}

								// Tile grid colors are optional single columns, each checked
								// separately.
								if (tablePreference.Columns["UVWrapingTileGridColorStatic"] != null)
									BaseCharacterHolder.UVWrapingTileGridColorStatic = Color.FromArgb((int)rowPreference["UVWrapingTileGridColorStatic"]);

								if (tablePreference.Columns["UVWrapingTileGridColorNormalStatic"] != null)
									BaseCharacterHolder.UVWrapingTileGridColorNormalStatic = Color.FromArgb((int)rowPreference["UVWrapingTileGridColorNormalStatic"]);

								// Workplane colors are guarded by orthgraphicGridNumIntervals, the
								// same column that later guards the grid interval counts, so all
								// those columns must appear together.
								if (tablePreference.Columns["orthgraphicGridNumIntervals"] != null)
								{
									//2020.08.09
									AbstractGraphicWindow.WorkplaneColor1 = (int)rowPreference["WorkplaneColor1"];
									AbstractGraphicWindow.WorkplaneColor2 = (int)rowPreference["WorkplaneColor2"];
									AbstractGraphicWindow.WorkplaneColor3 = (int)rowPreference["WorkplaneColor3"];
								}

								// 2019/02/08
								if (tablePreference.Columns["PrimitiveObjectAmbientColor"] != null)
								{
									// Primitive object material colors plus a float specular
									// power, guarded by PrimitiveObjectAmbientColor. The power
									// column must be typed float.
									primitiveObjectAmbientColor = Color.FromArgb((int)rowPreference["PrimitiveObjectAmbientColor"]);
									primitiveObjectEmissiveColor = Color.FromArgb((int)rowPreference["PrimitiveObjectEmissiveColor"]);
									primitiveObjectSpecularColor = Color.FromArgb((int)rowPreference["PrimitiveObjectSpecularColor"]);
									primitiveObjectSpecularPower = (float)rowPreference["PrimitiveObjectSpecularPower"];
								}

								// transformationValueDisplayEnabled guards this color here and,
								// further down, the transform value display menu items.
								if (tablePreference.Columns["transformationValueDisplayEnabled"] != null)
									AbstractGraphicWindow.clrTransformationValueDisplay = (int)rowPreference["transformationValueDisplayColor"];

								// The ShowCreaseEdgeColor column also guards the designer's crease
								// color visibility flag further down.
								if (tablePreference.Columns["ShowCreaseEdgeColor"] != null)
								{
									ModelDesigner.CreaseEdgeThickColor = Color.FromArgb((int)rowPreference["CreaseEdgeThickColor"]);
									ModelDesigner.CreaseEdgeThinColor = Color.FromArgb((int)rowPreference["CreaseEdgeThinColor"]);
								}

								// Edge normal and UV seam colors are raw integers, while the open
								// edge color becomes a Color. ShowOpenEdgeColor also guards the
								// designer's open edge visibility flag later on.
								if (tablePreference.Columns["ShowOpenEdgeColor"] != null)
								{
									ModelDesigner.EdgeNormalColor1 = (int)rowPreference["EdgeNormalColor1"];
									ModelDesigner.EdgeNormalColor2 = (int)rowPreference["EdgeNormalColor2"];
									ModelDesigner.EdgeNormalColorInactive = (int)rowPreference["EdgeNormalColorInactive"];

									ModelDesigner.EdgeUVSeamColor = (int)rowPreference["EdgeUVSeamColor"];
									ModelDesigner.OpenEdgeColor = Color.FromArgb((int)rowPreference["OpenEdgeColor"]);
								}

								// HardEdgeColor guards this color here and the ShowHardEdgeColor
								// flag later, so both columns must exist together.
								if (tablePreference.Columns["HardEdgeColor"] != null)
									ModelDesigner.HardEdgeColor = Color.FromArgb((int)rowPreference["HardEdgeColor"]);

								// The HardEdgeColor2 column sets the harden/soften flagged edge
								// color, a property whose name differs from the column.
								if (tablePreference.Columns["HardEdgeColor2"] != null)
									ModelDesigner.HardenSoftenFlaggedEdgeColor = Color.FromArgb((int)rowPreference["HardEdgeColor2"]);

								if (tablePreference.Columns["CreationEdgeColor"] != null)
									ModelDesigner.CreationEdgeColor = Color.FromArgb((int)rowPreference["CreationEdgeColor"]);

								if (tablePreference.Columns["CurveLineColor"] != null)
								{
									// The selected curve line color has no column of its own; it
									// is set equal to the normal line color on every load.
									Curve.CurveLineColor = (int)rowPreference["CurveLineColor"];
									Curve.CurveLineColorSelected = Curve.CurveLineColor;
									Curve.CurveLineHighLightColor = (int)rowPreference["CurveLineHighLightColor"];
									Curve.CurvePointColorActive = (int)rowPreference["CurvePointColorActive"];
									Curve.CurvePointColorInactive = (int)rowPreference["CurvePointColorInactive"];
									Curve.CurvePointColorSelected = (int)rowPreference["CurvePointColorSelected"];
									Curve.CurveTangentColorY = (int)rowPreference["CurveTangentColorY"];
									Curve.CurveTangentColorXZ = (int)rowPreference["CurveTangentColorXZ"];

								}

								// ShowLastExecutedCommand guards these two colors here and the
								// ShowLastExecutedCommand flag further down. The key state color
								// comes from the column clrKeysTates, spelled as stored.
								if (tablePreference.Columns["ShowLastExecutedCommand"] != null)
								{
									clrLastExecutedCommand = (int)rowPreference["clrLastExecutedCommand"];
									clrKeyStates = (int)rowPreference["clrKeysTates"];
								}

								// HUDColor guards this color and, further down, the ShowHUD menu
								// item and the object cycle selection switch.
								if (tablePreference.Columns["HUDColor"] != null)
									AbstractGraphicWindow.HUDColor = Color.FromArgb((int)rowPreference["HUDColor"]);

								if (tablePreference.Columns["GuidLineColor"] != null)
									ModelDesigner.GuidLineColor = (int)rowPreference["GuidLineColor"];

								// Instance edge colors: three raw integers guarded by the first
								// one.
								if (tablePreference.Columns["EdgeNormalColor1Instance"] != null)
								{
									ModelDesigner.EdgeNormalColor1Instance = (int)rowPreference["EdgeNormalColor1Instance"];
									ModelDesigner.EdgeNormalColor2Instance = (int)rowPreference["EdgeNormalColor2Instance"];
									ModelDesigner.EdgeNormalColorInactiveInstance = (int)rowPreference["EdgeNormalColorInactiveInstance"];
								}

								// Both the column and a non-null cell are needed; a DBNull cell
								// leaves the form's auto-hide button color unchanged.
								if (tablePreference.Columns["AutoHideButtonColor"] != null)
									if (rowPreference["AutoHideButtonColor"] != System.DBNull.Value)
										((AnimationDesignForm)mainForm).AutoHideButtonColor = new ReferenceColor(Color.FromArgb((int)rowPreference["AutoHideButtonColor"]));
							}


							// prevScaleValue stays -1 when the file has no SettingFileVersion
							// column. It is handed to ResetScale at the end of the preference
							// block, so a missing column reaches it as -1 instead of being
							// skipped.
							int prevScaleValue = -1;
							if (tablePreference.Columns["SettingFileVersion"] != null)
								prevScaleValue = (int)rowPreference["SettingFileVersion"];

							// The security protocol is passed on as a raw integer, with no range
							// check.
							if (tablePreference.Columns["WebSecurityProtocol"] != null)
								Rocket3DAuth.WebSecurityProtocol = (int)rowPreference["WebSecurityProtocol"];

							// 2020.12.20
							if (tablePreference.Columns["preferenceColorScheme"] != null)
								preferenceColorScheme = Math.Min(numPreferenceColorScheme - 1, (int)rowPreference["preferenceColorScheme"]);

							// curve
							if (tablePreference.Columns["CurveGuideLineVisible"] != null)
							{
								// Curve guide line settings, with width clamped to 1..20 and
								// transparency to 0..9. A stored width of 0 becomes 1, 35 becomes
								// 20, and a transparency of 12 becomes 9.
								Curve.CurveGuideLineVisible = (bool)rowPreference["CurveGuideLineVisible"];
								Curve.CurveGuideLineFrozen = (bool)rowPreference["CurveGuideLineFrozen"];
								Curve.CurveGuideLineWidth = Math.Min(20, Math.Max(1, (int)rowPreference["CurveGuideLineWidth"]));
								Curve.CurveGuideLineTransparency = Math.Min(9, Math.Max(0, (int)rowPreference["CurveGuideLineTransparency"]));
							}

							// Retopo line width is clamped to 1..4, so a stored 6 becomes 4 and 0
							// becomes 1.
							if (tablePreference.Columns["RetopoLineWidth"] != null)
								Curve.RetopoLineWidth = Math.Min(4, Math.Max(1, (int)rowPreference["RetopoLineWidth"]));

							// Dot object settings, with size clamped to 4..36: a stored 2 becomes
							// 4 and 50 becomes 36. All four columns must be present once
							// DotObjectFrozen is.
							if (tablePreference.Columns["DotObjectFrozen"] != null)
							{
								Curve.DotObjectFrozen = (bool)rowPreference["DotObjectFrozen"];
								Curve.DotObjectVisibleInDrawMode = (bool)rowPreference["DotObjectVisibleInDrawMode"];
								Curve.DotObjectRenderNoCull = (bool)rowPreference["DotObjectRenderNoCull"];
								Curve.DotObjectSize = Math.Min(36, Math.Max(4, (int)rowPreference["DotObjectSize"]));
							}

							// Spline point visibility for lines and for guide lines, read as a
							// pair.
							if (tablePreference.Columns["ShowLineSplinePoint"] != null)
							{
								Curve.ShowLineSplinePoint = (bool)rowPreference["ShowLineSplinePoint"];
								Curve.ShowGuideLineSplinePoint = (bool)rowPreference["ShowGuideLineSplinePoint"];
							}


							// DRAW MESH
							if (tablePreference.Columns["RandomeMeshShellMaterialAssign"] != null)
								DrawMeshControl.RandomeMeshShellMaterialAssign = (bool)rowPreference["RandomeMeshShellMaterialAssign"];


							// 2019 / 07 / 10
							if (tablePreference.Columns["SelectionRadius"] != null)
								My3DUtil.mouseSelectionAllowanceSet = Math.Min(1000.0f, Math.Max(1.0f, (float)(int)rowPreference["SelectionRadius"]));

							// Snapping tolerance is clamped to 2..1000, so a stored 0 becomes 2
							// and 5000 becomes 1000.
							if (tablePreference.Columns["snappingTolerance"] != null)
								snappingToleranceSet = Math.Min(1000, Math.Max(2, (int)rowPreference["snappingTolerance"]));

							// Unlike the tolerances above, the manipulator tolerance is taken
							// without clamping.
							if (tablePreference.Columns["ManipulatorTolerance"] != null)
								BaseGismo.ManipulatorToleranceSet = (int)rowPreference["ManipulatorTolerance"];


							// main menu
							if (tablePreference.Columns["mnuPreviewInInactiveViewportEnabled"] != null)
							{
								((AnimationDesignForm)mainForm).mnuPreviewInInactiveViewportEnabled.Checked = (bool)rowPreference["mnuPreviewInInactiveViewportEnabled"];
								((AnimationDesignForm)mainForm).mnuHideGridOnViewportNavigating.Checked = (bool)rowPreference["mnuHideGridOnViewportNavigating"];
								((AnimationDesignForm)mainForm).mnuHideGridAxisOnViewportNavigating.Checked = (bool)rowPreference["mnuHideGridAxisOnViewportNavigating"];
								((AnimationDesignForm)mainForm).mnuShowGridAxis.Checked = (bool)rowPreference["mnuShowGridAxis"];
								((AnimationDesignForm)mainForm).mnuHideWorkplaneOnViewportNavigating.Checked = (bool)rowPreference["mnuHideWorkplaneOnViewportNavigating"];
							}

							// Main form menu check states are written directly. Each group reads
							// all of its columns once its first column is found.
							if (tablePreference.Columns["mnuHideSymmetryPlaneOnPreview"] != null)
							{
								((AnimationDesignForm)mainForm).mnuHideSymmetryPlaneOnPreview.Checked = (bool)rowPreference["mnuHideSymmetryPlaneOnPreview"];
								((AnimationDesignForm)mainForm).mnuHideSilhouetteOnPreview.Checked = (bool)rowPreference["mnuHideSilhouetteOnPreview"];
							}

							if (tablePreference.Columns["mnuAOEnabledOnPreview"] != null)
								((AnimationDesignForm)mainForm).mnuAOEnabledOnPreview.Checked = (bool)rowPreference["mnuAOEnabledOnPreview"];



							if (tablePreference.Columns["mnuWindowZoomViewEnabled"] != null)
								((AnimationDesignForm)mainForm).mnuWindowZoomViewEnabled.Checked = (bool)rowPreference["mnuWindowZoomViewEnabled"];


							if (tablePreference.Columns["mnuDroppingSLToolByHotkeyButtonDisabled"] != null)
								((AnimationDesignForm)mainForm).mnuDroppingSLToolByHotkeyButtonDisabled.Checked = (bool)rowPreference["mnuDroppingSLToolByHotkeyButtonDisabled"];

							// The StreamLineEngineActivationCommandEnabled column sets
							// mnuStreamLineEngineActivationCommandEnabled; column and menu names
							// differ by the mnu prefix.
							if (tablePreference.Columns["StreamLineEngineActivationCommandEnabled"] != null)
								((AnimationDesignForm)mainForm).mnuStreamLineEngineActivationCommandEnabled.Checked = (bool)rowPreference["StreamLineEngineActivationCommandEnabled"];


							if (tablePreference.Columns["mnuUseWorldUpAxisInViewportRotation"] != null)
								((AnimationDesignForm)mainForm).mnuUseWorldUpAxisInViewportRotation.Checked = (bool)rowPreference["mnuUseWorldUpAxisInViewportRotation"];


							// These spline point visibility options go to the designer instance,
							// not to menu items.
							if (tablePreference.Columns["mnuShowUnselectedSplinePoints"] != null)
								modelDesigner.ShowUnselectedSplinePoints = (bool)rowPreference["mnuShowUnselectedSplinePoints"];


							if (tablePreference.Columns["mnuShowSplinePointsInVertexModeOnly"] != null)
								modelDesigner.ShowSplinePointsInVertexModeOnly = (bool)rowPreference["mnuShowSplinePointsInVertexModeOnly"];



							if (tablePreference.Columns["mnuRenderPreviewObjectInSilhouette"] != null)
								((AnimationDesignForm)mainForm).mnuRenderPreviewObjectInSilhouette.Checked = (bool)rowPreference["mnuRenderPreviewObjectInSilhouette"];


							// AutoWeldEnabled and StreamLineEngineNMBActionEnabled set menu items
							// whose names add an mnu prefix.
							if (tablePreference.Columns["AutoWeldEnabled"] != null)
								((AnimationDesignForm)mainForm).mnuAutoWeldEnabled.Checked = (bool)rowPreference["AutoWeldEnabled"];



							if (tablePreference.Columns["StreamLineEngineNMBActionEnabled"] != null)
								((AnimationDesignForm)mainForm).mnuStreamLineEngineNMBActionEnabled.Checked = (bool)rowPreference["StreamLineEngineNMBActionEnabled"];

							// Hierarchy node selection sync is a designer property and is read
							// only when its own column exists.
							if (tablePreference.Columns["SynchronizeObjectHierarchyNodeSelection"] != null)
								modelDesigner.SynchronizeObjectHierarchyNodeSelection = (bool)rowPreference["SynchronizeObjectHierarchyNodeSelection"];


							if (tablePreference.Columns["SelectedViewport"] != null && tablePreference.Columns["FullScreen"] != null
								&& tablePreference.Columns["MultyViewPort"] != null && tablePreference.Columns["ViewPortWRatio"] != null
								&& rowPreference["ViewPortHRatio"] != null)
							{
								// A new layout object replaces the current one whenever this block
								// runs. Any layout state not read from the file therefore takes
								// the value the ViewportLayout constructor gives.
								AnimationDesignGraphicWindow.ViewportLayout layout = new AnimationDesignGraphicWindow.ViewportLayout();

								// For the default file the selected viewport is not restored and
								// keeps the constructor's value; only other files remember which
								// viewport was active.
								if (!isDefaultSetting)
									layout.selectedViewport = (int)rowPreference["SelectedViewport"];

								layout.fullScreen = (bool)rowPreference["FullScreen"];
								layout.multyViewPort = (bool)rowPreference["MultyViewPort"];
								// Split ratios are clamped to 0..1, so a stored 1.3 becomes 1 and
								// -0.2 becomes 0.
								layout.wRatio = Math.Min(1, Math.Max(0, (float)rowPreference["ViewPortWRatio"]));
								layout.hRatio = Math.Min(1, Math.Max(0, (float)rowPreference["ViewPortHRatio"]));

								// From here on, layout and viewportLayout name the same object;
								// viewportLayout is compared with null below, so it is a reference
								// type. The per-style arrays filled through layout and the
								// layoutIndex set through viewportLayout therefore both land on
								// the active layout.
								viewportLayout = layout;

								if (tablePreference.Columns["ViewPortLayoutStyle"] != null) // October 01, 2018
									viewportLayout.layoutIndex = (int)rowPreference["ViewPortLayoutStyle"];
								// Viewport assignments for each layout style: four entries for the
								// four-way split, three for each three-way split, two for each
								// two-way split and one for the single view. The arrays belong to
								// the new layout object, so their lengths must cover these
								// indices.
								if (tablePreference.Columns["viewPortLayout_Four0"] != null)
								{
									layout.viewPortLayout_Four[0] = (int)rowPreference["viewPortLayout_Four0"];
									layout.viewPortLayout_Four[1] = (int)rowPreference["viewPortLayout_Four1"];
									layout.viewPortLayout_Four[2] = (int)rowPreference["viewPortLayout_Four2"];
									layout.viewPortLayout_Four[3] = (int)rowPreference["viewPortLayout_Four3"];

									layout.viewPortLayout_ThreeTop[0] = (int)rowPreference["viewPortLayout_ThreeTop0"];
									layout.viewPortLayout_ThreeTop[1] = (int)rowPreference["viewPortLayout_ThreeTop1"];
									layout.viewPortLayout_ThreeTop[2] = (int)rowPreference["viewPortLayout_ThreeTop2"];

									layout.viewPortLayout_ThreeBottom[0] = (int)rowPreference["viewPortLayout_ThreeBottom0"];
									layout.viewPortLayout_ThreeBottom[1] = (int)rowPreference["viewPortLayout_ThreeBottom1"];
									layout.viewPortLayout_ThreeBottom[2] = (int)rowPreference["viewPortLayout_ThreeBottom2"];

									layout.viewPortLayout_ThreeLeft[0] = (int)rowPreference["viewPortLayout_ThreeLeft0"];
									layout.viewPortLayout_ThreeLeft[1] = (int)rowPreference["viewPortLayout_ThreeLeft1"];
									layout.viewPortLayout_ThreeLeft[2] = (int)rowPreference["viewPortLayout_ThreeLeft2"];

									layout.viewPortLayout_ThreeRight[0] = (int)rowPreference["viewPortLayout_ThreeRight0"];
									layout.viewPortLayout_ThreeRight[1] = (int)rowPreference["viewPortLayout_ThreeRight1"];
									layout.viewPortLayout_ThreeRight[2] = (int)rowPreference["viewPortLayout_ThreeRight2"];

									layout.viewPortLayout_TwoHorizontal[0] = (int)rowPreference["viewPortLayout_TwoHorizontal0"];
									layout.viewPortLayout_TwoHorizontal[1] = (int)rowPreference["viewPortLayout_TwoHorizontal1"];

									layout.viewPortLayout_TwoVertical[0] = (int)rowPreference["viewPortLayout_TwoVertical0"];
									layout.viewPortLayout_TwoVertical[1] = (int)rowPreference["viewPortLayout_TwoVertical1"];

									layout.viewPortLayout_One[0] = (int)rowPreference["viewPortLayout_One0"];
								}
								// Per-style split ratios go to the main form and, unlike the
								// active ratios above, are not clamped to 0..1.
								if (tablePreference.Columns["viewPortWRatio_Four"] != null)
								{
									((AnimationDesignForm)mainForm).viewPortWRatio_Four = (float)rowPreference["viewPortWRatio_Four"];
									((AnimationDesignForm)mainForm).viewPortHRatio_Four = (float)rowPreference["viewPortHRatio_Four"];
									((AnimationDesignForm)mainForm).viewPortWRatio_ThreeTop = (float)rowPreference["viewPortWRatio_ThreeTop"];
									((AnimationDesignForm)mainForm).viewPortHRatio_ThreeTop = (float)rowPreference["viewPortHRatio_ThreeTop"];
									((AnimationDesignForm)mainForm).viewPortWRatio_ThreeBottom = (float)rowPreference["viewPortWRatio_ThreeBottom"];
									((AnimationDesignForm)mainForm).viewPortHRatio_ThreeBottom = (float)rowPreference["viewPortHRatio_ThreeBottom"];
									((AnimationDesignForm)mainForm).viewPortWRatio_ThreeLeft = (float)rowPreference["viewPortWRatio_ThreeLeft"];
									((AnimationDesignForm)mainForm).viewPortHRatio_ThreeLeft = (float)rowPreference["viewPortHRatio_ThreeLeft"];
									((AnimationDesignForm)mainForm).viewPortWRatio_ThreeRight = (float)rowPreference["viewPortWRatio_ThreeRight"];
									((AnimationDesignForm)mainForm).viewPortHRatio_ThreeRight = (float)rowPreference["viewPortHRatio_ThreeRight"];
									((AnimationDesignForm)mainForm).viewPortWRatio_TwoHorizontal = (float)rowPreference["viewPortWRatio_TwoHorizontal"];
									((AnimationDesignForm)mainForm).viewPortHRatio_TwoHorizontal = (float)rowPreference["viewPortHRatio_TwoHorizontal"];
									((AnimationDesignForm)mainForm).viewPortWRatio_TwoVertical = (float)rowPreference["viewPortWRatio_TwoVertical"];
									((AnimationDesignForm)mainForm).viewPortHRatio_TwoVertical = (float)rowPreference["viewPortHRatio_TwoVertical"];
									((AnimationDesignForm)mainForm).viewPortWRatio_One = (float)rowPreference["viewPortWRatio_One"];
									((AnimationDesignForm)mainForm).viewPortHRatio_One = (float)rowPreference["viewPortHRatio_One"];
								}
							}

							// The last accessed directory is restored only from files that are not
							// the default file, and only when non-empty; an empty string keeps the
							// current directory.
							if (!isDefaultSetting && tablePreference.Columns["LastAccessedDirectory"] != null
								&& (string)rowPreference["LastAccessedDirectory"] != string.Empty)
								currentDirectory = (string)rowPreference["LastAccessedDirectory"];

							if (tablePreference.Columns["WindowState"] != null)
							{
								// A stored 0 starts the window maximized. Any other value, such as
								// 1 or 2, starts it in the normal state with the stored width and
								// height.
								int windowState = (int)rowPreference["WindowState"];
								int windowWidth = (int)rowPreference["WindowWidth"];
								int windowHeight = (int)rowPreference["WindowHeight"];

								if (windowState == 0)
									((AnimationDesignForm)AbstractGraphicWindow.mainForm).startWindowState = FormWindowState.Maximized;
								else
									((AnimationDesignForm)AbstractGraphicWindow.mainForm).startWindowState = FormWindowState.Normal;

								((AnimationDesignForm)AbstractGraphicWindow.mainForm).startWidth = windowWidth;
								((AnimationDesignForm)AbstractGraphicWindow.mainForm).startHeight = windowHeight;
							}

							// The instant help height is capped at 700 and has no lower bound, so
							// 900 becomes 700 and a negative value passes through.
							if (tablePreference.Columns["ToolInstantHelpSystemHeight"] != null)
								ToolInstantHelpSystem.menuHeightStatic = Math.Min(700, (int)rowPreference["ToolInstantHelpSystemHeight"]);

							if (tablePreference.Columns["WidthModifier"] != null) // September 27, 2015
							{
								// Width and height modifiers reach the layout only if one exists,
								// either from the layout block above or from earlier state;
								// otherwise they are read and dropped.
								int widthModifier = (int)rowPreference["WidthModifier"];
								int heightModifier = (int)rowPreference["HeightModifier"];

								if (viewportLayout != null)
								{
									viewportLayout.widthModifier = widthModifier;
									viewportLayout.heightModifier = heightModifier;
								}
							}

							if (tablePreference.Columns["viewportFOV0"] != null)
							{
								// This try is local: a missing or mistyped field-of-view column
								// drops the whole array instead of stopping the load. Code that
								// reads viewportFOVs must therefore accept null.
								try
								{
									// A new four-entry array, one entry per viewport, is allocated
									// before reading, so a failure can set it to null instead of
									// leaving it half filled.
									viewportFOVs = new float[4];
									viewportFOVs[0] = (float)rowPreference["viewportFOV0"];
									viewportFOVs[1] = (float)rowPreference["viewportFOV1"];
									viewportFOVs[2] = (float)rowPreference["viewportFOV2"];
									viewportFOVs[3] = (float)rowPreference["viewportFOV3"];
								}
								catch (Exception ex)
								{
									if (DebugingStatic)
										MessageBox.Show(ex.ToString());

									// Null, not a partly filled array, signals that no
									// field-of-view values were restored.
									viewportFOVs = null;
								}
							}

							// Orthographic lengths follow the same all-or-nothing rule: either
							// four floats or null.
							if (tablePreference.Columns["orthoLength0"] != null)
							{
								try
								{
									orthoLengths = new float[4];
									orthoLengths[0] = (float)rowPreference["orthoLength0"];
									orthoLengths[1] = (float)rowPreference["orthoLength1"];
									orthoLengths[2] = (float)rowPreference["orthoLength2"];
									orthoLengths[3] = (float)rowPreference["orthoLength3"];
								}
								catch (Exception ex)
								{
									if (DebugingStatic)
										MessageBox.Show(ex.ToString());

									orthoLengths = null;
								}
							}

							if (tablePreference.Columns["viewType0"] != null)
							{
								try
								{
									// All five per-viewport arrays are allocated first. Optional
									// groups below that are absent leave their four entries false,
									// the bool default.
									viewportOrghagraphics = new bool[4];
									viewportViewTypes = new ViewType[4];
									isUVViews = new bool[4];
									UseWorldUpAxisInViewportRotations = new bool[4];
									UseWorldSpaceNavigations = new bool[4];

									// Casting an int to the enum does not validate it, so an
									// out-of-range stored number becomes an undefined ViewType
									// value rather than an error.
									viewportViewTypes[0] = (AbstractGraphicWindow.ViewType)(int)rowPreference["viewType0"];
									viewportViewTypes[1] = (AbstractGraphicWindow.ViewType)(int)rowPreference["viewType1"];
									viewportViewTypes[2] = (AbstractGraphicWindow.ViewType)(int)rowPreference["viewType2"];
									viewportViewTypes[3] = (AbstractGraphicWindow.ViewType)(int)rowPreference["viewType3"];

									viewportOrghagraphics[0] = (bool)rowPreference["orthographicView0"];
									viewportOrghagraphics[1] = (bool)rowPreference["orthographicView1"];
									viewportOrghagraphics[2] = (bool)rowPreference["orthographicView2"];
									viewportOrghagraphics[3] = (bool)rowPreference["orthographicView3"];

									// UV view, world up axis and world space navigation flags are
									// optional inside this block; each set is read only when its
									// first column exists.
									if (tablePreference.Columns["isUVView0"] != null)
									{
										isUVViews[0] = (bool)rowPreference["isUVView0"];
										isUVViews[1] = (bool)rowPreference["isUVView1"];
										isUVViews[2] = (bool)rowPreference["isUVView2"];
										isUVViews[3] = (bool)rowPreference["isUVView3"];

									}

									if (tablePreference.Columns["UseWorldUpAxisInViewportRotation0"] != null)
									{
										UseWorldUpAxisInViewportRotations[0] = (bool)rowPreference["UseWorldUpAxisInViewportRotation0"];
										UseWorldUpAxisInViewportRotations[1] = (bool)rowPreference["UseWorldUpAxisInViewportRotation1"];
										UseWorldUpAxisInViewportRotations[2] = (bool)rowPreference["UseWorldUpAxisInViewportRotation2"];
										UseWorldUpAxisInViewportRotations[3] = (bool)rowPreference["UseWorldUpAxisInViewportRotation3"];
									}

									if (tablePreference.Columns["UseWorldSpaceNavigation0"] != null)
									{
										UseWorldSpaceNavigations[0] = (bool)rowPreference["UseWorldSpaceNavigation0"];
										UseWorldSpaceNavigations[1] = (bool)rowPreference["UseWorldSpaceNavigation1"];
										UseWorldSpaceNavigations[2] = (bool)rowPreference["UseWorldSpaceNavigation2"];
										UseWorldSpaceNavigations[3] = (bool)rowPreference["UseWorldSpaceNavigation3"];
									}

								}
								catch (Exception ex)
								{
									if (DebugingStatic)
										MessageBox.Show(ex.ToString());

									// On any failure all five arrays are set to null together, so
									// either all of this per-viewport view data is restored or
									// none of it is.
									viewportOrghagraphics = null;
									viewportViewTypes = null;
									isUVViews = null;
									UseWorldUpAxisInViewportRotations = null;
									UseWorldSpaceNavigations = null;
								}
							}

							if (tablePreference.Columns["maintainCameraPositionOnOrhtoViewZooming0"] != null)
							{
								// These two arrays have no local try, so a missing column among
								// the eight throws into the outer catch and stops the whole load.
								maintainCameraPositionOnOrhtoViewZoomings = new bool[4];
								maintainCameraPositionOnOrhtoViewZoomings[0] = (bool)rowPreference["maintainCameraPositionOnOrhtoViewZooming0"];
								maintainCameraPositionOnOrhtoViewZoomings[1] = (bool)rowPreference["maintainCameraPositionOnOrhtoViewZooming1"];
								maintainCameraPositionOnOrhtoViewZoomings[2] = (bool)rowPreference["maintainCameraPositionOnOrhtoViewZooming2"];
								maintainCameraPositionOnOrhtoViewZoomings[3] = (bool)rowPreference["maintainCameraPositionOnOrhtoViewZooming3"];

								maintainBothCameraFocusPositionOnOrhtoViewZoomings = new bool[4];
								maintainBothCameraFocusPositionOnOrhtoViewZoomings[0] = (bool)rowPreference["maintainBothCameraFocusPositionOnOrhtoViewZooming0"];
								maintainBothCameraFocusPositionOnOrhtoViewZoomings[1] = (bool)rowPreference["maintainBothCameraFocusPositionOnOrhtoViewZooming1"];
								maintainBothCameraFocusPositionOnOrhtoViewZoomings[2] = (bool)rowPreference["maintainBothCameraFocusPositionOnOrhtoViewZooming2"];
								maintainBothCameraFocusPositionOnOrhtoViewZoomings[3] = (bool)rowPreference["maintainBothCameraFocusPositionOnOrhtoViewZooming3"];
							}

							// Subdivision options are single flags. The
							// SudivisionSmoothingSameAsBaseMesh column keeps its stored spelling.
							if (tablePreference.Columns["SudivisionSmoothingSameAsBaseMesh"] != null)
								sudivisionSmoothingSameAsBaseMesh = (bool)rowPreference["SudivisionSmoothingSameAsBaseMesh"];

							if (tablePreference.Columns["evenEdgeSpacingOnCreaseSubdivision"] != null) // 01/08/2015
								evenEdgeSpacingOnCreaseSubdivision = (bool)rowPreference["evenEdgeSpacingOnCreaseSubdivision"];

							if (tablePreference.Columns["CameraRenderingEnabled"] != null)
								CameraRenderingEnabled = (bool)rowPreference["CameraRenderingEnabled"];

							// View-type settings and trackball rotation are held in static holders
							// on AbstractGraphicWindow, not on this instance.
							if (tablePreference.Columns["IndividualViewTypeViewSettingsEnabled"] != null)
								AbstractGraphicWindow.PresentTarget.IndividualViewTypeViewSettingsEnabled = (bool)rowPreference["IndividualViewTypeViewSettingsEnabled"];

							if (tablePreference.Columns["IsTrackBallStyleRotation"] != null)
								AbstractGraphicWindow.CursorClerk.IsTrackBallStyleRotation = (bool)rowPreference["IsTrackBallStyleRotation"];

							if (tablePreference.Columns["cursorLeftRightTransforming"] != null) // October 19, 2015
								cursorLeftRightTransforming = (bool)rowPreference["cursorLeftRightTransforming"];

							// The cursor key transform options after the first are grouped under
							// cursorLeftRightTransformingInvert and must be present together.
							if (tablePreference.Columns["cursorLeftRightTransformingInvert"] != null)
							{
								cursorLeftRightTransformingInvert = (bool)rowPreference["cursorLeftRightTransformingInvert"];
								cursorUpDownTransforming = (bool)rowPreference["cursorUpDownTransforming"];
								cursorUpDownTransformingInvert = (bool)rowPreference["cursorUpDownTransformingInvert"];
							}

							// Zoom direction for left and up drags, stored as a pair.
							if (tablePreference.Columns["LeftZoomOut"] != null)
							{
								AbstractGraphicWindow.LeftZoomOut = (bool)rowPreference["LeftZoomOut"];
								AbstractGraphicWindow.UpZoomOut = (bool)rowPreference["UpZoomOut"];
							}

							if (tablePreference.Columns["canChangeSelectionPattern"] != null)
								canChangeSelectionPattern = (bool)rowPreference["canChangeSelectionPattern"];

							// The hard edge threshold angle is taken as stored, without clamping.
							if (tablePreference.Columns["HardEdgeThresholdAngle"] != null)
								hardEdgeThresholdAngle = (float)rowPreference["HardEdgeThresholdAngle"];


							// The auto-weld angle is clamped to 0..90, so 120 becomes 90 and -5
							// becomes 0.
							if (tablePreference.Columns["PolygonExtrusionAutoWeldThreshAngle"] != null)
								ModelDesigner.PolygonExtrusionAutoWeldThreshAngle = Math.Max(0, Math.Min(90, (int)rowPreference["PolygonExtrusionAutoWeldThreshAngle"]));

							if (tablePreference.Columns["PolygonExtrusionUseMoveStepValueInPushPull"] != null)
								modelDesigner.PolygonExtrusionUseMoveStepValueInPushPull = (bool)rowPreference["PolygonExtrusionUseMoveStepValueInPushPull"];

							if (tablePreference.Columns["EdgeColorSwitched"] != null)
								ModelDesigner.EdgeColorSwitched = (bool)rowPreference["EdgeColorSwitched"];

							// The frozen-edge menu item is first set from the
							// ShowEdgesOnUnselected value. If the file also has a
							// ShowEdgesOnFrozen column, a later check overwrites it with that
							// column's own value.
							if (tablePreference.Columns["ShowEdgesOnUnselected"] != null)
							{
								((AnimationDesignForm)mainForm).mnuShowEdgesOnUnselected.Checked = (bool)rowPreference["ShowEdgesOnUnselected"];
								((AnimationDesignForm)mainForm).mnuShowEdgesOnFrozen.Checked = (bool)rowPreference["ShowEdgesOnUnselected"];

								// Per-viewport display flags, with suffixes 0..3 for the four
								// viewports. All twenty-eight columns, plus the instant help,
								// stream engine, smart tips, symmetry and realtime selection
								// columns, must exist once ShowEdgesOnUnselected does.
								showMeshSelected0 = (bool)rowPreference["ShowMesh0"];
								showMeshSelected1 = (bool)rowPreference["ShowMesh1"];
								showMeshSelected2 = (bool)rowPreference["ShowMesh2"];
								showMeshSelected3 = (bool)rowPreference["ShowMesh3"];
								showMeshUnselected0 = (bool)rowPreference["ShowMeshUnselected0"];
								showMeshUnselected1 = (bool)rowPreference["ShowMeshUnselected1"];
								showMeshUnselected2 = (bool)rowPreference["ShowMeshUnselected2"];
								showMeshUnselected3 = (bool)rowPreference["ShowMeshUnselected3"];
								showEdges0 = (bool)rowPreference["ShowEdges0"];
								showEdges1 = (bool)rowPreference["ShowEdges1"];
								showEdges2 = (bool)rowPreference["ShowEdges2"];
								showEdges3 = (bool)rowPreference["ShowEdges3"];
								showVertices0 = (bool)rowPreference["ShowVertices0"];
								showVertices1 = (bool)rowPreference["ShowVertices1"];
								showVertices2 = (bool)rowPreference["ShowVertices2"];
								showVertices3 = (bool)rowPreference["ShowVertices3"];
								showPolygons0 = (bool)rowPreference["ShowPolygons0"];
								showPolygons1 = (bool)rowPreference["ShowPolygons1"];
								showPolygons2 = (bool)rowPreference["ShowPolygons2"];
								showPolygons3 = (bool)rowPreference["ShowPolygons3"];
								showBoundingBox0 = (bool)rowPreference["ShowBoundingBox0"];
								showBoundingBox1 = (bool)rowPreference["ShowBoundingBox1"];
								showBoundingBox2 = (bool)rowPreference["ShowBoundingBox2"];
								showBoundingBox3 = (bool)rowPreference["ShowBoundingBox3"];
								showGrid0 = (bool)rowPreference["ShowGrid0"];
								showGrid1 = (bool)rowPreference["ShowGrid1"];
								showGrid2 = (bool)rowPreference["ShowGrid2"];
								showGrid3 = (bool)rowPreference["ShowGrid3"];
								((AnimationDesignForm)mainForm).mnuShowInstantHelp.Checked = (bool)rowPreference["ShowInstantHelp"];
								((AnimationDesignForm)mainForm).mnuStreamEngineEnabled.Checked = (bool)rowPreference["StreamLineEngineEnabled"];
								// Mode and option indices go straight to the form's setters with
								// no range check here; the setters decide how to treat them.
								int streamEngineModeIndex = (int)rowPreference["StreamEngineModeIndex"];
								((AnimationDesignForm)mainForm).SetStreamLineEngineMode(streamEngineModeIndex);

								int smartTipsOptionIndex = (int)rowPreference["SmartTipsOptionIndex"];
								((AnimationDesignForm)mainForm).SetSmartTipsOptionIndex(smartTipsOptionIndex);

								int symmetryAxisIndex = (int)rowPreference["SymmetryAxisIndex"];
								((AnimationDesignForm)mainForm).SetShortcutSymmetryAxis(symmetryAxisIndex);

								((AnimationDesignForm)mainForm).mnuRealtimeSelectionEnabled.Checked = (bool)rowPreference["RealtimeSelectionEnabled"];
							}

							// Per-viewport ambient occlusion base flags, with suffixes 0..3.
							if (tablePreference.Columns["aoEnabledBase0"] != null)
							{
								aoEnabledBase0 = (bool)rowPreference["aoEnabledBase0"];
								aoEnabledBase1 = (bool)rowPreference["aoEnabledBase1"];
								aoEnabledBase2 = (bool)rowPreference["aoEnabledBase2"];
								aoEnabledBase3 = (bool)rowPreference["aoEnabledBase3"];
							}

							// When this column exists, it overrides the frozen-edge value set from
							// ShowEdgesOnUnselected above.
							if (tablePreference.Columns["ShowEdgesOnFrozen"] != null)
								((AnimationDesignForm)mainForm).mnuShowEdgesOnFrozen.Checked = (bool)rowPreference["ShowEdgesOnFrozen"];

							if (tablePreference.Columns["HideEdgeVertexOnViewportNavigating"] != null)
								((AnimationDesignForm)mainForm).mnuHideEdgeVertexOnViewportNavigating.Checked = (bool)rowPreference["HideEdgeVertexOnViewportNavigating"];

							if (tablePreference.Columns["mnuExceptHardEdgeHidingOnViewportNavigating"] != null)
								((AnimationDesignForm)mainForm).mnuExceptHardEdgeHidingOnViewportNavigating.Checked = (bool)rowPreference["mnuExceptHardEdgeHidingOnViewportNavigating"];

							if (tablePreference.Columns["mnuSharplEdgesOffOnSubdMesh"] != null)
								((AnimationDesignForm)mainForm).mnuSharplEdgesOffOnSubdMesh.Checked = (bool)rowPreference["mnuSharplEdgesOffOnSubdMesh"];

							if (tablePreference.Columns["mnuSharpEdgesOnOnNewObject"] != null)
								((AnimationDesignForm)mainForm).mnuSharpEdgesOnOnNewObject.Checked = (bool)rowPreference["mnuSharpEdgesOnOnNewObject"];

							if (tablePreference.Columns["mnuSharpEdgesOnOnNewOrganicObject"] != null)
								((AnimationDesignForm)mainForm).mnuSharpEdgesOnOnNewOrganicObject.Checked = (bool)rowPreference["mnuSharpEdgesOnOnNewOrganicObject"];

							if (tablePreference.Columns["mnuSharpEdgesOnOpenMergeImport"] != null)
								((AnimationDesignForm)mainForm).mnuSharpEdgesOnOpenMergeImport.Checked = (bool)rowPreference["mnuSharpEdgesOnOpenMergeImport"];

							if (tablePreference.Columns["mnuShowSplineTangents"] != null)
								modelDesigner.ShowTangentFlow = (bool)rowPreference["mnuShowSplineTangents"];

							if (tablePreference.Columns["mnuUseObjectOrientationInSuobjectSnapping"] != null)
							{
								((AnimationDesignForm)mainForm).mnuUseObjectOrientationInSuobjectSnapping.Checked = (bool)rowPreference["mnuUseObjectOrientationInSuobjectSnapping"];
								// The field copies the menu item's state right after the item is
								// set, so the two always match after a load.
								UseObjectOrientationInSuobjectSnapping = ((AnimationDesignForm)mainForm).mnuUseObjectOrientationInSuobjectSnapping.Checked;
							}

							// Plain window-level flags, each guarded by its own column.
							if (tablePreference.Columns["HideImagePlaneUIInPlaneTool"] != null)
								HideImagePlaneUIInPlaneTool = (bool)rowPreference["HideImagePlaneUIInPlaneTool"];

							if (tablePreference.Columns["AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible"] != null)
								AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible = (bool)rowPreference["AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible"];

							if (tablePreference.Columns["LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled"] != null)
								LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled = (bool)rowPreference["LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled"];

							// 2017/3/7
							if (tablePreference.Columns["ReplaceMainMenuWithMenuStrip"] != null)
								GraphicForm.ReplaceMainMenuWithMenuStrip = (bool)rowPreference["ReplaceMainMenuWithMenuStrip"];

							if (tablePreference.Columns["SaveFileSnapShotFileEnabled"] != null)
								SaveFileSnapShotFileEnabled = (bool)rowPreference["SaveFileSnapShotFileEnabled"];

							// 2017/07/24
							if (tablePreference.Columns["StaticCubeMap"] != null)
							{
								// Cube map options go to static Character settings; the scale is
								// read from the column named Character_CubeMapUVScale.
								Character.StaticCubeMap = (bool)rowPreference["StaticCubeMap"];
								Character.FrontOnlyOnCubeMap = (bool)rowPreference["FrontOnlyOnCubeMap"];
								Character.FlipUVOnCubeMap = (bool)rowPreference["FlipUVOnCubeMap"];
								Character.CubeMapUVScale = (float)rowPreference["Character_CubeMapUVScale"];
							}

							if (tablePreference.Columns["SphericalCubeMap"] != null)
								Character.SphericalCubeMap = (bool)rowPreference["SphericalCubeMap"];

							if (tablePreference.Columns["SaveBGImageWithFile"] != null)
								SaveBGImageWithFile = (bool)rowPreference["SaveBGImageWithFile"];

							if (tablePreference.Columns["LoadDefaultSettingsOnStart"] != null)
								LoadDefaultSettingsOnStart = (bool)rowPreference["LoadDefaultSettingsOnStart"];

							if (tablePreference.Columns["DrawMeshToolHelpTextVisible"] != null)
								DrawMeshToolHelpTextVisible = (bool)rowPreference["DrawMeshToolHelpTextVisible"];


							// Crease group sort order and type for the crease group control. The
							// type is a raw integer with no range check.
							if (tablePreference.Columns["SubdEdgeCreaseGroupSortAscend"] != null)
								EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupSortAscend = (bool)rowPreference["SubdEdgeCreaseGroupSortAscend"];

							if (tablePreference.Columns["SubdEdgeCreaseGroupType"] != null)
								EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupType = (int)rowPreference["SubdEdgeCreaseGroupType"];

							// Reaches the transform list control through the designer's main form
							// reference.
							if (tablePreference.Columns["UseWorkplaneAsInputSpace"] != null)
								modelDesigner.mainForm.transformListControl.UseWorkplaneAsInputSpace = (bool)rowPreference["UseWorkplaneAsInputSpace"];


							// 2017/02/15
							if (tablePreference.Columns["SnapToFrozenObjectEnabled"] != null)
								CharacterHolder.SnapToFrozenObjectEnabled = (bool)rowPreference["SnapToFrozenObjectEnabled"];

							// Status display toggles on the main form, each optional.
							if (tablePreference.Columns["mnuFPS"] != null)
								((AnimationDesignForm)mainForm).mnuFPS.Checked = (bool)rowPreference["mnuFPS"];
							if (tablePreference.Columns["mnuShowSubdLevel"] != null)
								((AnimationDesignForm)mainForm).mnuShowSubdLevel.Checked = (bool)rowPreference["mnuShowSubdLevel"];
							if (tablePreference.Columns["mnuShowIsolateOperationStatus"] != null)
								((AnimationDesignForm)mainForm).mnuShowIsolateOperationStatus.Checked = (bool)rowPreference["mnuShowIsolateOperationStatus"];


							// Tweak multi-selection and point pick options, read as a pair.
							if (tablePreference.Columns["StreamEngineTweakMultiSelection"] != null)
							{
								((AnimationDesignForm)mainForm).mnuTweakMultiSelection.Checked = (bool)rowPreference["StreamEngineTweakMultiSelection"];
								((AnimationDesignForm)mainForm).mnuTweakPointPick.Checked = (bool)rowPreference["StreamEngineTweakPointPick"];
							}


							// A RadialMenuStyle of 0 selects the safe style and any other value
							// selects the quick style. The quick item is always set to the inverse
							// of the safe one, so exactly one of the two is checked.
							if (tablePreference.Columns["RadialMenuStyle"] != null)
							{
								((AnimationDesignForm)mainForm).mnuRadialMenuSafeStyle.Checked = (int)rowPreference["RadialMenuStyle"] == 0;
								((AnimationDesignForm)mainForm).mnuRadialMenuQuickStyle.Checked = !((AnimationDesignForm)mainForm).mnuRadialMenuSafeStyle.Checked;
								((AnimationDesignForm)mainForm).mnuRadialMenuShowHotKeys.Checked = (bool)rowPreference["RadialMenuShowHotKeys"];
								// When the flag column is absent, the show-hotkeys state just read
								// is overwritten with false; only files that have
								// RadialMenuShowHotKeysFlag keep a stored true.
								if (tablePreference.Columns["RadialMenuShowHotKeysFlag"] == null) // June 01, 2019, default hot Key Display OFF
									((AnimationDesignForm)mainForm).mnuRadialMenuShowHotKeys.Checked = false;
							}

							if (tablePreference.Columns["RadialMenuEnabled"] != null)
								((AnimationDesignForm)mainForm).mnuRadialMenuEnabled.Checked = (bool)rowPreference["RadialMenuEnabled"];

							if (tablePreference.Columns["modelHighlightColor"] != null)
								AbstractGraphicWindow.DirectionalOrthgraphicViewRotationLocked = (bool)rowPreference["DirectionalOrthgraphicViewRotationLocked"];

							if (tablePreference.Columns["IngoreDirectionalOrthgraphicViewRotationLockedInSnapView"] != null)
								AbstractGraphicWindow.IngoreDirectionalOrthgraphicViewRotationLockedInSnapView = (bool)rowPreference["IngoreDirectionalOrthgraphicViewRotationLockedInSnapView"];

							// 2017/07/01
							if (tablePreference.Columns["MultiThreadingDisabled"] != null)
								AbstractGraphicWindow.MultiThreadingDisabled = (bool)rowPreference["MultiThreadingDisabled"];

							// 2017/12/19
							if (tablePreference.Columns["UseStylusPressure"] != null)
								AbstractGraphicWindow.UseStylusPressure = (bool)rowPreference["UseStylusPressure"];

							// Second part of the VolumeScale group: volume scale, light
							// directions, optional per-viewport light attachments and floor
							// settings.
							if (tablePreference.Columns["VolumeScale"] != null)
							{
								float volumeScale = (float)rowPreference["VolumeScale"];
								// The volume scale is accepted only when strictly between 0.00099
								// and 1000.01. Values such as 0.001 and 1000 are taken, while 0 or
								// 2000 are ignored and the current scale stays.
								if (volumeScale > 0.00099f && volumeScale < 1000.01f)
									VolumeScale = volumeScale;

								// Each light direction is built from three float columns and
								// stored as given, without normalizing.
								firstLightDir = new Vector3((float)rowPreference["FirstLightDirX"], (float)rowPreference["FirstLightDirY"], (float)rowPreference["FirstLightDirZ"]);
								secondLightDir = new Vector3((float)rowPreference["SecondLightDirX"], (float)rowPreference["SecondLightDirY"], (float)rowPreference["SecondLightDirZ"]);
								thirdLightDir = new Vector3((float)rowPreference["ThirdLightDirX"], (float)rowPreference["ThirdLightDirY"], (float)rowPreference["ThirdLightDirZ"]);

								// 2017/10/16, NumPresentTargets
								if (tablePreference.Columns["NumPresentTargets"] != null)
								{
									// Attachment directions are read only when the file records
									// exactly 4 present targets and 3 lights, which matches the
									// column suffixes: the first digit 0..3 is the viewport and
									// the second digit 0..2 is the light. Any other counts skip
									// all twelve.
									int numPresentTargetsPref = (int)rowPreference["NumPresentTargets"];
									int numLightsPref = (int)rowPreference["NumLights"];

									if (numPresentTargetsPref == 4 && numLightsPref == 3)
									{
										// Light Direcion Settings
										if (rowPreference["LightViewportAttachDirX00"] != System.DBNull.Value)
										{
											// A viewport's group is skipped when its first X cell
											// is DBNull. Only that one cell is checked, so its Y
											// and Z cells and the other two lights must be filled
											// whenever it is.
											LightViewportAttachDir00 = new ReferenceVector3(new Vector3((float)rowPreference["LightViewportAttachDirX00"],
												(float)rowPreference["LightViewportAttachDirY00"], (float)rowPreference["LightViewportAttachDirZ00"]));
											LightViewportAttachDir01 = new ReferenceVector3(new Vector3((float)rowPreference["LightViewportAttachDirX01"],
												(float)rowPreference["LightViewportAttachDirY01"], (float)rowPreference["LightViewportAttachDirZ01"]));
											LightViewportAttachDir02 = new ReferenceVector3(new Vector3((float)rowPreference["LightViewportAttachDirX02"],
												(float)rowPreference["LightViewportAttachDirY02"], (float)rowPreference["LightViewportAttachDirZ02"]));
										}

										if (rowPreference["LightViewportAttachDirX10"] != System.DBNull.Value)
										{
											LightViewportAttachDir10 = new ReferenceVector3(new Vector3((float)rowPreference["LightViewportAttachDirX10"],
												(float)rowPreference["LightViewportAttachDirY10"], (float)rowPreference["LightViewportAttachDirZ10"]));
											LightViewportAttachDir11 = new ReferenceVector3(new Vector3((float)rowPreference["LightViewportAttachDirX11"],
												(float)rowPreference["LightViewportAttachDirY11"], (float)rowPreference["LightViewportAttachDirZ11"]));
											LightViewportAttachDir12 = new ReferenceVector3(new Vector3((float)rowPreference["LightViewportAttachDirX12"],
												(float)rowPreference["LightViewportAttachDirY12"], (float)rowPreference["LightViewportAttachDirZ12"]));
										}

										if (rowPreference["LightViewportAttachDirX20"] != System.DBNull.Value)
										{
											LightViewportAttachDir20 = new ReferenceVector3(new Vector3((float)rowPreference["LightViewportAttachDirX20"],
												(float)rowPreference["LightViewportAttachDirY20"], (float)rowPreference["LightViewportAttachDirZ20"]));
											LightViewportAttachDir21 = new ReferenceVector3(new Vector3((float)rowPreference["LightViewportAttachDirX21"],
												(float)rowPreference["LightViewportAttachDirY21"], (float)rowPreference["LightViewportAttachDirZ21"]));
											LightViewportAttachDir22 = new ReferenceVector3(new Vector3((float)rowPreference["LightViewportAttachDirX22"],
												(float)rowPreference["LightViewportAttachDirY22"], (float)rowPreference["LightViewportAttachDirZ22"]));
										}

										if (rowPreference["LightViewportAttachDirX30"] != System.DBNull.Value)
										{
											LightViewportAttachDir30 = new ReferenceVector3(new Vector3((float)rowPreference["LightViewportAttachDirX30"],
												(float)rowPreference["LightViewportAttachDirY30"], (float)rowPreference["LightViewportAttachDirZ30"]));
											LightViewportAttachDir31 = new ReferenceVector3(new Vector3((float)rowPreference["LightViewportAttachDirX31"],
												(float)rowPreference["LightViewportAttachDirY31"], (float)rowPreference["LightViewportAttachDirZ31"]));
											LightViewportAttachDir32 = new ReferenceVector3(new Vector3((float)rowPreference["LightViewportAttachDirX32"],
												(float)rowPreference["LightViewportAttachDirY32"], (float)rowPreference["LightViewportAttachDirZ32"]));
										}
									}

								}

								// Floor Settings
								ShowFloor = (bool)rowPreference["FloorVisible"];
								// Floor texture and tiling are read whenever VolumeScale exists,
								// with no column checks of their own.
								floor.textureCharacterID = (int)rowPreference["FloorTxCharacterID"];
								floor.textureMeshID = (int)rowPreference["FloorTxMeshID"];
								floor.textureHasAlpha = (bool)rowPreference["FloorTxHasAlpha"];
								floor.isNormalMap = (bool)rowPreference["FloorNormallMaping"];
								floor.tile = (int)rowPreference["FloorTile"];
							}


							if (tablePreference.Columns["vertexSize"] != null)
							{
								// Second part of the vertexSize group. The size is taken without
								// clamping.
								vertexSizeSet = (int)rowPreference["vertexSize"];

								if (tablePreference.Columns["InterestPointViewTumbling"] != null)
								{
									// A true InterestPointViewTumbling sets both pivot options;
									// false leaves them unchanged. The
									// AlwaysUseCameraFocusPointForRotation and
									// ViewRotatePivotStyleWithSelection columns further down can
									// override this, and the last one applied wins.
									if ((bool)rowPreference["InterestPointViewTumbling"] == true)
									{
										viewRotationPivotOptionWithSelection = ViewRotationPivotOptionWithSelection.PointOfInterest;
										viewRotationPivotOptionNoSelection = ViewRotationPivotOptionNoSelection.ObjectPivot;
									}
								}


								// Uses the same optional column as the polygon color in the color
								// section.
								if (tablePreference.Columns["UVWrapingPolyColorStatic"] != null)
									BaseCharacterHolder.UVWrapingShowPolyColor = (bool)rowPreference["UVWrapingShowPolyColor"];
							}


							// Edge widths for selected and unselected meshes and a minimum edge
							// count, read together as one group.
							if (tablePreference.Columns["edgeWidthSelectedMesh"] != null)
							{
								edgeWidthSelectedMesh = (int)rowPreference["edgeWidthSelectedMesh"];
								edgeWidthUnselectedMesh = (int)rowPreference["edgeWidthUnselectedMesh"];
								edgeWidthOneMinEdgeNumber = (int)rowPreference["edgeWidthOneMinEdgeNumber"];
							}

							if (tablePreference.Columns["highlightEdgeWidth"] != null)
							{
								// When only highlightEdgeWidth exists, the hard/open edge width
								// copies it. A highlightHardOpenEdgeWidth column, checked next,
								// replaces that copy with its own value.
								highlightEdgeWidth = (int)rowPreference["highlightEdgeWidth"];
								highlightHardOpenEdgeWidth = (int)rowPreference["highlightEdgeWidth"];
							}

							if (tablePreference.Columns["highlightHardOpenEdgeWidth"] != null)
								highlightHardOpenEdgeWidth = (int)rowPreference["highlightHardOpenEdgeWidth"];

							// Snapshot size has a floor of 64 and no ceiling, so a stored 32
							// becomes 64.
							if (tablePreference.Columns["FileSnapShotSize"] != null)
								FileSnapShotSize = Math.Max(64, (int)rowPreference["FileSnapShotSize"]);

							// Cube map resolution is taken as stored.
							if (tablePreference.Columns["CubeMapResolution"] != null) // 2017/03/07
								Character.CubeMapResolution = (int)rowPreference["CubeMapResolution"];

							if (tablePreference.Columns["DrawMeshMaskSize"] != null)
								DrawMeshMaskSize = 16;


							// Curve widths and spline point and tangent sizes, each optional and
							// unclamped.
							if (tablePreference.Columns["CurveSelectionWidth"] != null)
								Curve.CurveSelectionWidth = (int)rowPreference["CurveSelectionWidth"];
							if (tablePreference.Columns["CurveUnselectionWidth"] != null)
								Curve.CurveUnselectionWidth = (int)rowPreference["CurveUnselectionWidth"];
							if (tablePreference.Columns["SplineVertexSize"] != null)
								Curve.SplineVertexSizeSet = (int)rowPreference["SplineVertexSize"];
							if (tablePreference.Columns["SplineTangentSize"] != null)
								Curve.SplineTangentSizeSet = (int)rowPreference["SplineTangentSize"];

							if (tablePreference.Columns["NumCores"] != null)
							{
								// Replaces the default core count computed at the start; a stored
								// 0 or negative value becomes 1, and there is no upper limit. The
								// same guard covers undo levels, a fixed design mode index of 3,
								// and the sound recording device and format.
								numCores = Math.Max(1, (int)rowPreference["NumCores"]);
								undoLevels = (int)rowPreference["MaxNumUndos"];
								designModeIndex = 3;

								WaveDeviceAndFormatSepupForm.currentDeviceName = (string)rowPreference["SoundRecordingDeviceName"];
								WaveDeviceAndFormatSepupForm.currentFormatIndex = (int)rowPreference["SoundRecordingWaveFormat"];
							}

							// Docking scheme, dock hide speed and visual style setting, read
							// together.
							if (tablePreference.Columns["DxpScheme"] != null)
							{
								((AnimationDesignForm)mainForm).DxpScheme = (int)rowPreference["DxpScheme"];
								((AnimationDesignForm)mainForm).dockHideSpeed = (int)rowPreference["dockHideSpeed"];

								GraphicForm.UseVisualStyle = (bool)rowPreference["useVisualStyle"];
							}
							if (tablePreference.Columns["useVisualStyleBackColor"] != null)
								GraphicForm.UseVisualStyleBackColor = (bool)rowPreference["useVisualStyleBackColor"];
							// The dark scheme flag is separate from the visual style group.
							if (tablePreference.Columns["IsDarkScheme"] != null)
								GraphicForm.IsDarkScheme = (bool)rowPreference["IsDarkScheme"];

							if (tablePreference.Columns["MaterialIconScale"] != null)
								MaterialLibraryControl.MaterialIconScale = (float)rowPreference["MaterialIconScale"];

							// The window position is floored at 0, kept at least 100 inside the
							// right and bottom edges of the screen rectangle returned for that
							// point, then floored at 0 again. With a rectangle at 0,0 sized 1920
							// by 1080, a stored 5000, 3000 becomes min(1820, 5000) = 1820 and
							// min(980, 3000) = 980.
							if (tablePreference.Columns["WindowLocationX"] != null)
							{
								int windowLocationX = Math.Max(0, (int)rowPreference["WindowLocationX"]);
								int windowLocationY = Math.Max(0, (int)rowPreference["WindowLocationY"]);
								Rectangle rect = My3DUtil.GetContainingScreenRectangle(new Point(windowLocationX, windowLocationY));
								windowLocationX = Math.Min(rect.X + rect.Width - 100, windowLocationX);
								windowLocationY = Math.Min(rect.Y + rect.Height - 100, windowLocationY);
								windowLocationX = Math.Max(0, windowLocationX);
								windowLocationY = Math.Max(0, windowLocationY);
								// The clamped position is applied only when dynamic start
								// positions are enabled; otherwise it is computed and discarded.
								if (My3DUtil.DynamicControlStartPosEnabled)
									((AnimationDesignForm)AbstractGraphicWindow.mainForm).startLocation = new Point(windowLocationX, windowLocationY);
							}

							// Radial menu centering and the three marquee selection behaviours
							// share one guard.
							if (tablePreference.Columns["RadialShownInScrCenter"] != null)
							{
								((AnimationDesignForm)mainForm).mnuShowRadialMenuCenterScr.Checked = (bool)rowPreference["RadialShownInScrCenter"];
								SquareVertexSelection.DefaultBehaviour = (bool)rowPreference["SquareMarqueeDefaultBehaviour"];
								SquareVertexSelection.LeftToRightWindow = (bool)rowPreference["SquareMarqueeLeftToRightWindow"];
								SquareVertexSelection.RightToLeftWindow = (bool)rowPreference["SquareMarqueeRightToLeftWindow"];
							}

							// Radial menu positioning options and the full-screen toolbar option,
							// read together.
							if (tablePreference.Columns["RadialMenuDefaultPos"] != null)
							{
								((AnimationDesignForm)mainForm).mnuRadialMenuPositioningDefault.Checked = (bool)rowPreference["RadialMenuDefaultPos"];
								((AnimationDesignForm)mainForm).mnuRadialMenuCenterOnCursorPosition.Checked = (bool)rowPreference["RadialConstrainOnCursorPos"];

								((AnimationDesignForm)mainForm).mnuHideToolBarOnFullScreen.Checked = (bool)rowPreference["HideBarsOnFullScreen"];
							}

							if (tablePreference.Columns["HideTitleNMenuOnFullScreen"] != null) // April/7/2014
								((AnimationDesignForm)mainForm).mnuHideTitleNMenuOnFullScreen.Checked = (bool)rowPreference["HideTitleNMenuOnFullScreen"];

							// The minimum screen interval for orthographic grid lines is floored
							// at 2, so a stored 1 becomes 2.
							if (tablePreference.Columns["OrthgraphicGridMinScrnInterval"] != null)
							{
								OrthgraphicGridMinScrnInterval = Math.Max(2, (int)rowPreference["OrthgraphicGridMinScrnInterval"]);
								OrthgraphicGridIntervalAutoShrinkDisabled = (bool)rowPreference["OrthgraphicGridIntervalAutoShrinkDisabled"];
							}

							if (tablePreference.Columns["orthgraphicGridInterval"] != null)
							{
								orthgraphicGridInterval = (float)rowPreference["orthgraphicGridInterval"];

								// Zero is caught as well: any value at or below 0 becomes 0.01.
								if (orthgraphicGridInterval <= 0) // It is possible the value is -1 if DEFAULT SETTING file content is chagned by ResetDefaultSettings.
									orthgraphicGridInterval = 0.01f;

								// The workplane interval starts equal to the floor interval. If
								// the orthgraphicGridNumIntervals group is present, it is replaced
								// by the separate GridIntervalWorkplane value.
								Floor.FloorGridInterval = (float)rowPreference["floorGridInterval"];
								Floor.GridIntervalWorkplane = (float)rowPreference["floorGridInterval"];
							}

							if (tablePreference.Columns["orthgraphicGridNumIntervals"] != null)
							{
								// Grid interval counts and major strides for the floor and the
								// workplane. This column also guards the workplane colors in the
								// color section.
								orthgraphicGridNumIntervals = (int)rowPreference["orthgraphicGridNumIntervals"];

								//2020.08.11
								Floor.NumIntervalsPerMajorStride = (int)rowPreference["NumIntervalsPerMajorStride"];
								Floor.NumMajorStride = (int)rowPreference["NumMajorStride"];

								Floor.GridIntervalWorkplane = (float)rowPreference["GridIntervalWorkplane"];
								Floor.NumIntervalsPerMajorStrideWorkplane = (int)rowPreference["NumIntervalsPerMajorStrideWorkplane"];
								Floor.NumMajorStrideWorkplane = (int)rowPreference["NumMajorStrideWorkplane"];
							}

							// Gizmo rotation scale and manipulator sizes, each optional and taken
							// as stored.
							if (tablePreference.Columns["RotationGizmoScale"] != null)
								BaseGismo.RotationGizmoScale = (float)rowPreference["RotationGizmoScale"];

							if (tablePreference.Columns["ManipulatorSize"] != null)
								BaseGismo.ManipulatorSizeSet = (int)rowPreference["ManipulatorSize"];

							if(tablePreference.Columns["ManipulatorSizeDefault"] != null)
								BaseGismo.ManipulatorSizeDefaultSet = (int)rowPreference["ManipulatorSizeDefault"];

							if (tablePreference.Columns["PivotManipulatorSize"] != null)
							{
								// Pivot manipulator size and its visibility menu item share the
								// PivotManipulatorSize guard.
								BaseGismo.PivotManipulatorSize = (int)rowPreference["PivotManipulatorSize"];
								((AnimationDesignForm)mainForm).mnuPivotTransformVisibleInSelectionMode.Checked = (bool)rowPreference["mnuPivotTransformVisibleInSelectionMode"];
							}


							if (tablePreference.Columns["mnuPivotTransformHiddenAllTime"] != null)
								((AnimationDesignForm)mainForm).mnuPivotTransformHiddenAllTime.Checked = (bool)rowPreference["mnuPivotTransformHiddenAllTime"];

							if (tablePreference.Columns["mnuObjectHighlightEnabled"] != null)
								((AnimationDesignForm)mainForm).mnuObjectHighlightEnabled.Checked = (bool)rowPreference["mnuObjectHighlightEnabled"];

							if (tablePreference.Columns["mnuSubobjectHighlightEnabled"] != null)
								((AnimationDesignForm)mainForm).mnuSubobjectHighlightEnabled.Checked = (bool)rowPreference["mnuSubobjectHighlightEnabled"];

							if (tablePreference.Columns["HeadLightOn"] != null)
							{
								// HeadLightOn and SteppingEnabledOnCtrlDown are read together. The
								// outer catch resets headLightOnFromCustomSetting to false on any
								// failure.
								headLightOnFromCustomSetting = (bool)rowPreference["HeadLightOn"];
								((AnimationDesignForm)mainForm).modellingControlBottomBar.SteppingEnabledOnCtrlDown = (bool)rowPreference["SteppingEnabledOnCtrlDown"];
							}

							// ToggleWorkPlaneVisibility flips the current state, so it is called
							// only when the stored visibility differs; calling it every time would
							// invert a state that already matches.
							if (tablePreference.Columns["WorkPlaneVisible"] != null && workPlane.visible != (bool)rowPreference["WorkPlaneVisible"])
								modelDesigner.ToggleWorkPlaneVisibility();


							// The designer modeling options below are plain flags, each applied
							// only when its own column exists.
							if (tablePreference.Columns["ApplyDefaultTexture"] != null)
								modelDesigner.ApplyDefaultTexture = (bool)rowPreference["ApplyDefaultTexture"];

							if (tablePreference.Columns["RetopoModeEnabled"] != null)
								modelDesigner.RetopoModeEnabled = (bool)rowPreference["RetopoModeEnabled"];

							if (tablePreference.Columns["AutoNatrualizeWholeOnSplinePointTransforming"] != null)
							{
								modelDesigner.AutoNaturalizeOnSplinePointTransforming = (bool)rowPreference["AutoNatrualizeOnSplinePointTransforming"];
								modelDesigner.AutoNaturalizeWholeOnSplinePointTransforming = (bool)rowPreference["AutoNatrualizeWholeOnSplinePointTransforming"];
							}

							if (tablePreference.Columns["AutoSubdCreaseEnabled"] != null)
								modelDesigner.AutoSubdCreaseEnabled = (bool)rowPreference["AutoSubdCreaseEnabled"];

							if (tablePreference.Columns["SetOrganicFlagOnNewPrimitive"] != null)
								modelDesigner.SetOrganicFlagOnNewPrimitive = (bool)rowPreference["SetOrganicFlagOnNewPrimitive"];

							if (tablePreference.Columns["KeepTrianglesInHoleCapping"] != null)
								modelDesigner.KeepTrianglesInHoleCapping = (bool)rowPreference["KeepTrianglesInHoleCapping"];

							if (tablePreference.Columns["EdgeChamferOption2Enabled"] != null)
								modelDesigner.EdgeChamferOption2Enabled = (bool)rowPreference["EdgeChamferOption2Enabled"];

							if (tablePreference.Columns["BooleanFullConnectionLines"] != null)
								modelDesigner.BooleanFullConnectionLines = (bool)rowPreference["BooleanFullConnectionLines"];

							if (tablePreference.Columns["SortObjectRenderOrderEnabled"] != null)
								modelDesigner.SortObjectRenderOrderEnabled = (bool)rowPreference["SortObjectRenderOrderEnabled"];

							if (tablePreference.Columns["ManipulatorVisibleToggleDisabled"] != null)
								modelDesigner.ManipulatorVisibleToggleDisabled = (bool)rowPreference["ManipulatorVisibleToggleDisabled"];

							if (tablePreference.Columns["UpdateMirrorInstancesInRealTime"] != null)
								modelDesigner.UpdateMirrorInstancesInRealTime = (bool)rowPreference["UpdateMirrorInstancesInRealTime"];


							// Move, rotate, scale and UM checkboxes on the bottom bar, all four
							// read together.
							if (tablePreference.Columns["cbxMoveChecked"] != null)
							{
								((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxMove.Checked = (bool)rowPreference["cbxMoveChecked"];
								((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxRotate.Checked = (bool)rowPreference["cbxRotateChecked"];
								((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxScale.Checked = (bool)rowPreference["cbxScaleChecked"];
								((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxUM.Checked = (bool)rowPreference["cbxUMChecked"];
							}

							if (tablePreference.Columns["TemporarySubdivisionEnabled"] != null)
								modelDesigner.TemporarySubdivisionEnabled = (bool)rowPreference["TemporarySubdivisionEnabled"];

							if (tablePreference.Columns["AutoNaturalizeOnSelectedAdjSplinePointTransforming"] != null)
								modelDesigner.AutoNaturalizeOnSelectedAdjSplinePointTransforming = (bool)rowPreference["AutoNaturalizeOnSelectedAdjSplinePointTransforming"];

							if (tablePreference.Columns["AutoDepthInSplineCreation"] != null)
								modelDesigner.AutoDepthInSplineCreation = (bool)rowPreference["AutoDepthInSplineCreation"];

							if (tablePreference.Columns["AutoSetNewSplinePointSpaceInfo"] != null)
								modelDesigner.AutoSetNewSplinePointSpaceInfo = (bool)rowPreference["AutoSetNewSplinePointSpaceInfo"];

							if (tablePreference.Columns["SynchronizeUVSelectionAndPolygonSelection"] != null)
								modelDesigner.SynchronizeUVSelectionAndPolygonSelection = (bool)rowPreference["SynchronizeUVSelectionAndPolygonSelection"];

							// This is the only place that turns scene auto-scaling back on after
							// it was switched off at the start of the load.
							if (tablePreference.Columns["AutoSetSceneScaleEnabled"] != null)
								modelDesigner.AutoSetSceneScaleEnabled = (bool)rowPreference["AutoSetSceneScaleEnabled"];

							if (tablePreference.Columns["OccludedSelectionEnabled"] != null)
								modelDesigner.OccludedSelectionEnabled = (bool)rowPreference["OccludedSelectionEnabled"];

							if (tablePreference.Columns["OccludedSelectionEnabled_Object"] != null)
								modelDesigner.OccludedSelectionEnabled_Object = (bool)rowPreference["OccludedSelectionEnabled_Object"];
							if (tablePreference.Columns["ProportionalSubobjectSlide"] != null)
								modelDesigner.ProportionalSubobjectSlide = (bool)rowPreference["ProportionalSubobjectSlide"];

							// Wheel speed is clamped to 0.1..10, so 0 becomes 0.1 and 25 becomes
							// 10.
							if (tablePreference.Columns["MouseWheelSpeed"] != null)
								AbstractGraphicWindow.MouseWheelSpeed = Math.Min(10, Math.Max(0.1f, (float)rowPreference["MouseWheelSpeed"]));

							// Auto crease weight is clamped to 0..1.
							if (tablePreference.Columns["AutoSubDCreaseWeight"] != null)
								BaseCharacterHolder.AutoSubDCreaseWeight = Math.Min(1, Math.Max(0, (float)rowPreference["AutoSubDCreaseWeight"]));

							// The extrusion mouse threshold is floored at 3, so a stored 1 becomes
							// 3.
							if (tablePreference.Columns["ExtrudeThreshold"] != null)
								ModelDesigner.MinMouseMoveExtrusionThresholdSet = Math.Max(3, (int)rowPreference["ExtrudeThreshold"]);

							if (tablePreference.Columns["streamLineSelectionRotationSpeed"] != null)
								ModelDesigner.streamLineSelectionRotationSpeed = (int)rowPreference["streamLineSelectionRotationSpeed"];

							// Marquee and paint selection mouse button switches, read as a pair.
							if (tablePreference.Columns["SwitchMarqueeSelectThroughFromMMBToLMB"] != null)
							{
								ModelDesigner.SwitchMarqueeSelectThroughFromMMBToLMB = (bool)rowPreference["SwitchMarqueeSelectThroughFromMMBToLMB"];
								ModelDesigner.SwitchPaintSelectFromMMBToLMB = (bool)rowPreference["SwitchPaintSelectFromMMBToLMB"];
							}

							if (tablePreference.Columns["SwitchSimilarFacingSelectFromMMBToLMB"] != null)
								ModelDesigner.SwitchSimilarFacingSelectFromMMBToLMB = (bool)rowPreference["SwitchSimilarFacingSelectFromMMBToLMB"];


							// Stepping values on the bottom bar. The angle snap value is stored as
							// a string, and the move and scale steps as floats.
							if (tablePreference.Columns["UsingGridIntervalForStepping"] != null)
							{
								((AnimationDesignForm)mainForm).modellingControlBottomBar.UsingGridIntervalForStepping = (bool)rowPreference["UsingGridIntervalForStepping"];

								((AnimationDesignForm)mainForm).modellingControlBottomBar.MoveStepValueSet = (float)rowPreference["MoveStepValueSet"];
								((AnimationDesignForm)mainForm).modellingControlBottomBar.AngleSnapValueSet = (string)rowPreference["AngleSnapValueSet"];
								((AnimationDesignForm)mainForm).modellingControlBottomBar.ScaleStepValueSet = (float)rowPreference["ScaleStepValueSet"];
							}

							if (tablePreference.Columns["ScaleStepValueSetMaya"] != null)
								((AnimationDesignForm)mainForm).modellingControlBottomBar.ScaleStepValueSetMaya = (float)rowPreference["ScaleStepValueSetMaya"];


							// ToggleSnapping flips state, so it runs only when the stored flag
							// differs from the bar's current one. The form is then told the new
							// state.
							if (tablePreference.Columns["SnappingEnabled"] != null && (bool)rowPreference["SnappingEnabled"] != ((AnimationDesignForm)mainForm).modellingControlBottomBar.SnappingEnabled)
							{
								((AnimationDesignForm)mainForm).modellingControlBottomBar.ToggleSnapping();
								((AnimationDesignForm)AbstractGraphicWindow.mainForm).OnSnappingEnabledChanged(((AnimationDesignForm)mainForm).modellingControlBottomBar.SnappingEnabled);
							}

							// Floating and fixed display positions exclude each other: the fixed
							// item is always set to the inverse of the floating one.
							if (tablePreference.Columns["transformationValueDisplayEnabled"] != null)
							{
								((AnimationDesignForm)mainForm).mnuTransformValueDisplayEnabled.Checked = (bool)rowPreference["transformationValueDisplayEnabled"];
								((AnimationDesignForm)mainForm).mnuTransformValueDisplayFloatingPos.Checked = (bool)rowPreference["transformationValueDisplayAtCursorPt"];
								((AnimationDesignForm)mainForm).mnuTransformValueDisplayFixedPos.Checked = !((AnimationDesignForm)mainForm).mnuTransformValueDisplayFloatingPos.Checked;
							}



							// Empty strings are ignored and the current user setting directory is
							// kept. Unlike LastAccessedDirectory, this one is restored for default
							// files too.
							if (tablePreference.Columns["LastAccessedUserSettingDirectory"] != null
								&& (string)rowPreference["LastAccessedUserSettingDirectory"] != string.Empty)
								currentUserSettingDirectory = (string)rowPreference["LastAccessedUserSettingDirectory"];


							// Unit flags and scales. A scale of zero or less falls back to that
							// unit's length in meters.
							if (tablePreference.Columns["useGenericUnit"] != null) // September 02, 2015
							{
								AbstractGraphicWindow.useGenericUnit = (bool)rowPreference["useGenericUnit"];
								AbstractGraphicWindow.useMeterUnit = (bool)rowPreference["useMeterUnit"];
								AbstractGraphicWindow.useInchUnit = (bool)rowPreference["useInchUnit"];
								AbstractGraphicWindow.meterUnitScale = (float)rowPreference["meterUnitScale"];
								AbstractGraphicWindow.inchUnitScale = (float)rowPreference["inchUnitScale"];

								// A non-positive meter scale falls back to 1.0.
								if (AbstractGraphicWindow.meterUnitScale <= 0.0f)
									AbstractGraphicWindow.meterUnitScale = 1.0f;

								// 0.0254 is one inch in meters, so a stored 0 or -1 becomes
								// 0.0254.
								if (AbstractGraphicWindow.inchUnitScale <= 0.0f)
									AbstractGraphicWindow.inchUnitScale = 0.0254f;
							}

							// 2017/05/30
							if (tablePreference.Columns["DefaultPresentDecimalPlaces"] != null)
								My3DUtil.DefaultPresentDecimalPlaces = Math.Max(0, Math.Min(12, (int)rowPreference["DefaultPresentDecimalPlaces"]));

							// Millimeter unit; 0.001 is used when the stored scale is not
							// positive.
							if (tablePreference.Columns["useMMUnit"] != null)
							{
								AbstractGraphicWindow.useMillimeterUnit = (bool)rowPreference["useMMUnit"];
								AbstractGraphicWindow.millimeterUnitScale = (float)rowPreference["mmUnitScale"];

								if (AbstractGraphicWindow.millimeterUnitScale <= 0.0f)
									AbstractGraphicWindow.millimeterUnitScale = 0.001f;
							}

							// Centimeter unit; 0.01 is used when the stored scale is not positive.
							if (tablePreference.Columns["useCMUnit"] != null)
							{
								AbstractGraphicWindow.useCentimeterUnit = (bool)rowPreference["useCMUnit"];
								AbstractGraphicWindow.centimeterUnitScale = (float)rowPreference["cmUnitScale"];

								if (AbstractGraphicWindow.centimeterUnitScale <= 0.0f)
									AbstractGraphicWindow.centimeterUnitScale = 0.01f;
							}

							// A true value points both pivot options at the camera focus point,
							// replacing the InterestPointViewTumbling choice; false leaves them as
							// they are.
							if (tablePreference.Columns["AlwaysUseCameraFocusPointForRotation"] != null) // May 06, 2016
								if ((bool)rowPreference["AlwaysUseCameraFocusPointForRotation"] == true)
								{
									viewRotationPivotOptionWithSelection = ViewRotationPivotOptionWithSelection.CameraFocusPoint;
									viewRotationPivotOptionNoSelection = ViewRotationPivotOptionNoSelection.CameraFocusPoint;
								}

							// UV editor selection radius, an integer taken as stored.
							if (tablePreference.Columns["UVSelectionRadius"] != null)
								UVUnwrapForm.SelectionAllowanceSet = (int)rowPreference["UVSelectionRadius"];


							// 2016/03/22
							if (tablePreference.Columns["allowZeroExtrusion"] != null)
								modelDesigner.allowZeroExtrusion = (bool)rowPreference["allowZeroExtrusion"];

							if (tablePreference.Columns["EvenBrushWeight"] != null)
								modelDesigner.EvenBrushWeight = (bool)rowPreference["EvenBrushWeight"];

							if (tablePreference.Columns["EdgeLoopStopAtPoles"] != null)
								modelDesigner.EdgeLoopStopAtPoles = (bool)rowPreference["EdgeLoopStopAtPoles"];


							// 2016/03/25
							if (tablePreference.Columns["IsLassoDefaultSelectionStyle"] != null)
								isLassoDefaultSelectionStyle = (bool)rowPreference["IsLassoDefaultSelectionStyle"];


							// Options that decide what the designer restores from scene files and
							// what it clears on new scenes, each optional.
							if (tablePreference.Columns["LoadViewportLayoutFromFile"] != null)
								modelDesigner.LoadViewportLayoutFromFile = (bool)rowPreference["LoadViewportLayoutFromFile"];

							// 2016/04/07
							if (tablePreference.Columns["LoadLightSettingsFromFile"] != null)
								modelDesigner.LoadLightSettingsFromFile = (bool)rowPreference["LoadLightSettingsFromFile"];

							if (tablePreference.Columns["UsingSavedManualTranform"] != null)
								modelDesigner.UsingSavedManualTransform = (bool)rowPreference["UsingSavedManualTranform"];

							if (tablePreference.Columns["ClearViewportLayoutOnNewScene"] != null) // 2016/06/06
								modelDesigner.ClearViewportLayoutOnNewScene = (bool)rowPreference["ClearViewportLayoutOnNewScene"];



							if (tablePreference.Columns["ClearClipboardOnShutDown"] != null) // 2016/04/24
								modelDesigner.ClearClipboardOnShutDown = (bool)rowPreference["ClearClipboardOnShutDown"];

							// 2016/05/06
							if (tablePreference.Columns["KeepSceneHierarchyInSceneExplorer"] != null)
								modelDesigner.KeepSceneHierarchyInSceneExplorer = (bool)rowPreference["KeepSceneHierarchyInSceneExplorer"];

							if (tablePreference.Columns["KeepSteppingsInfoInManipulationWindwo"] != null)
								modelDesigner.KeepSteppingsInfoInManipulationWindwo = (bool)rowPreference["KeepSteppingsInfoInManipulationWindwo"];

							if (tablePreference.Columns["KeepObjectListInSceneExplorer"] != null)
								modelDesigner.KeepObjectListInSceneExplorer = (bool)rowPreference["KeepObjectListInSceneExplorer"];

							if (tablePreference.Columns["KeepRetopoInSceneExplorer"] != null)
								modelDesigner.KeepRetopoInSceneExplorer = (bool)rowPreference["KeepRetopoInSceneExplorer"];

							// 2016/06/28
							if (tablePreference.Columns["allowNGonLoopCut"] != null)
								((AnimationDesignForm)mainForm).mnuAllowLoopSlideInMixedNPolygons.Checked = (bool)rowPreference["allowNGonLoopCut"];

							if (tablePreference.Columns["isRenderingBackFaceInBlack"] != null) // 2016/09/12
								Character.isRenderingBackFaceInBlack = (bool)rowPreference["isRenderingBackFaceInBlack"];

							if (tablePreference.Columns["ManipulatorGoesWithSelectionInManualMode"] != null)
								((AnimationDesignForm)mainForm).mnuManipulatorGoesWithSelectionInManualMode.Checked = (bool)rowPreference["ManipulatorGoesWithSelectionInManualMode"];


							if (tablePreference.Columns["EnsureSteppingHappeningInExtrusion"] != null)
								((AnimationDesignForm)mainForm).mnuEnsureSteppingHappeningInExtrusionOperations.Checked = (bool)rowPreference["EnsureSteppingHappeningInExtrusion"];

							// True selects surface-style soft selection and false selects
							// spherical; whenever the column exists, one of the two setters always
							// runs.
							if (tablePreference.Columns["SurfaceSoftSelectionStyle"] != null)
							{
								if ((bool)rowPreference["SurfaceSoftSelectionStyle"] == true)
									((AnimationDesignForm)mainForm).modellingSoftSelectionControl.SetSurfaceStyleSoftSelection();
								else
									((AnimationDesignForm)mainForm).modellingSoftSelectionControl.SetSphericalStyleSoftSelection();
							}

							if (tablePreference.Columns["AutoRestoreLastSubobjectSelection"] != null)
								modelDesigner.AutoRestoreLastSubobjectSelection = (bool)rowPreference["AutoRestoreLastSubobjectSelection"];

							if (tablePreference.Columns["ThreeDCoatAppLingkEnabled"] != null)
								modelDesigner.ThreeDCoatAppLingkEnabled = (bool)rowPreference["ThreeDCoatAppLingkEnabled"];

							// Stored enum values for both pivot options. They are applied last
							// among the pivot settings, so they override both earlier boolean
							// choices. The int-to-enum casts do not validate the range.
							if (tablePreference.Columns["ViewRotatePivotStyleWithSelection"] != null)
							{
								viewRotationPivotOptionWithSelection = (ViewRotationPivotOptionWithSelection)(int)rowPreference["ViewRotatePivotStyleWithSelection"];
								viewRotationPivotOptionNoSelection = (ViewRotationPivotOptionNoSelection)(int)rowPreference["ViewRotatePivotStyleNoSelection"];
							}


							if (tablePreference.Columns["startupSubdivisionLevel"] != null)
							{
								// Startup subdivision level is clamped to 1..4, so 6 becomes 4,
								// and the preset level starts equal to it.
								ModelDesigner.startupSubdivisionLevel = Math.Min(4, Math.Max(1, (int)rowPreference["startupSubdivisionLevel"]));
								ModelDesigner.PresetSubdivisionLevel = ModelDesigner.startupSubdivisionLevel;
							}

							if (tablePreference.Columns["MaxSubdPolyNumber"] != null)
								ModelDesigner.MaxSubdPolyNumber = (int)rowPreference["MaxSubdPolyNumber"];

							// Subdivision cap level is clamped to 1..8.
							if (tablePreference.Columns["SubdivisionIncreaseCapLevel"] != null)
								ModelDesigner.SubdivisionIncreaseCapLevel = Math.Min(8, Math.Max(1, (int)rowPreference["SubdivisionIncreaseCapLevel"]));

							// Slide constraint style is clamped to 0..2, so 5 becomes 2.
							if (tablePreference.Columns["EdgeDoubleLoopSlideConstraintStyle"] != null)
								ModelDesigner.EdgeDoubleLoopSlideConstraintStyle = Math.Max(0, Math.Min(2, (int)rowPreference["EdgeDoubleLoopSlideConstraintStyle"]));

							if (tablePreference.Columns["AutoSaveTimeInterval"] != null)
							{
								// The auto-save interval is clamped to 0..120 and the file count
								// to 0..200, so a stored 500 files becomes 200.
								ModelDesigner.AutoSaveTimeInterval = Math.Max(0, Math.Min(120, (int)rowPreference["AutoSaveTimeInterval"]));
								ModelDesigner.MaxNumAutoSaveFiles = Math.Max(0, Math.Min(200, (int)rowPreference["MaxNumAutoSaveFiles"]));
							}

							if (tablePreference.Columns["AutoSaveEnabled"] != null)
								ModelDesigner.AutoSaveEnabled = (bool)rowPreference["AutoSaveEnabled"];

							// The similarity threshold is clamped to 0..1; the normal-based
							// threshold below is taken unclamped.
							if (tablePreference.Columns["SelectSimilarThreshold"] != null)
								ModelDesigner.SelectSimilarThreshold = Math.Min(1.0f, Math.Max(0.0f, (float)rowPreference["SelectSimilarThreshold"]));

							if (tablePreference.Columns["SelectSimilarThresholdNormal"] != null)
								ModelDesigner.SelectSimilarThresholdNormal = (float)rowPreference["SelectSimilarThresholdNormal"];


							if (tablePreference.Columns["fineTransformNavigateSpeed"] != null)
								AbstractGraphicWindow.fineTransformNavigateSpeed = (float)rowPreference["fineTransformNavigateSpeed"];

							if (tablePreference.Columns["tweakSpeed"] != null)
							{
								AbstractGraphicWindow.tweakSpeed = (float)rowPreference["tweakSpeed"];
								// The tweak speed display is refreshed right after the new value
								// is stored, so it shows the file's value and not the previous
								// one.
								MiscModControl.miscModControl.UpdateTweakSpeedPresentation();

								AbstractGraphicWindow.fineNavigateSpeed = (float)rowPreference["fineNavigateSpeed"];

							}

							// Relax weight and streamline event timings, each optional and taken
							// as unclamped floats.
							if (tablePreference.Columns["RelaxDefaultWeight"] != null)
								ModelDesigner.RelaxDefaultWeight = (float)rowPreference["RelaxDefaultWeight"];

							if (tablePreference.Columns["StreamLineDelayEventTiming"] != null)
								ModelDesigner.StreamLineDelayEventTiming = (float)rowPreference["StreamLineDelayEventTiming"];

							if (tablePreference.Columns["StreamLineClickEventTiming"] != null)
								ModelDesigner.StreamLineClickEventTiming = (float)rowPreference["StreamLineClickEventTiming"];

							if (tablePreference.Columns["StreamLineMBEventTiming"] != null)
								ModelDesigner.StreamLineMBEventTiming = (float)rowPreference["StreamLineMBEventTiming"];

							if (tablePreference.Columns["RadialMenuRightClickToStay"] != null)
								((AnimationDesignForm)mainForm).mnuRadialMenuRightClickToStay.Checked = (bool)rowPreference["RadialMenuRightClickToStay"];


							if (tablePreference.Columns["ShowLastExecutedCommand"] != null)
								ShowLastExecutedCommand = (bool)rowPreference["ShowLastExecutedCommand"];

							// True checks the shoulder-style radio button; false checks the
							// flat-style one.
							if (tablePreference.Columns["EdgeShoulderStyleExtrusion"] != null)
							{
								if ((bool)rowPreference["EdgeShoulderStyleExtrusion"] == true)
									((AnimationDesignForm)mainForm).edgeModControl.extrudeEdgeCtrl.rdbShoulderStyle.Checked = true;
								else
									((AnimationDesignForm)mainForm).edgeModControl.extrudeEdgeCtrl.rdbFlatStyle.Checked = true;
							}



							if (tablePreference.Columns["MeshHierarchyModeUIHidden"] != null)
							{
								modelDesigner.MeshHierarchyModeUIHidden = (bool)rowPreference["MeshHierarchyModeUIHidden"];

								// Object transform options are skipped when
								// DiscardObjectTransformingOptionsOnLoad is set, while the
								// UI-hidden flag under the same guard is still applied.
								if(DiscardObjectTransformingOptionsOnLoad == false)
									((AnimationDesignForm)mainForm).mnuMaintainObjectPositionOnScaling.Checked = (bool)rowPreference["MaintainObjectPositionOnScaling"];
							}

							// Also skipped when DiscardObjectTransformingOptionsOnLoad is set, as
							// are the two checks after it.
							if (tablePreference.Columns["mnuMaintainObjectPositionOnRotation"] != null && DiscardObjectTransformingOptionsOnLoad == false)
							{
								((AnimationDesignForm)mainForm).mnuMaintainObjectPositionOnRotation.Checked = (bool)rowPreference["mnuMaintainObjectPositionOnRotation"];
								((AnimationDesignForm)mainForm).mnuObjectSpaceRotation.Checked = (bool)rowPreference["mnuObjectSpaceRotation"];
							}

							if (tablePreference.Columns["MaintainObjectScaleOnScaling"] != null && DiscardObjectTransformingOptionsOnLoad == false)
								((AnimationDesignForm)mainForm).mnuMaintainObjectScaleOnScaling.Checked = (bool)rowPreference["MaintainObjectScaleOnScaling"];

							if (tablePreference.Columns["ManipulatorSpaceObjectScalingDisabled"] != null && DiscardObjectTransformingOptionsOnLoad == false)
								((AnimationDesignForm)mainForm).mnuManipulatorSpaceObjectScalingDisabled.Checked = (bool)rowPreference["ManipulatorSpaceObjectScalingDisabled"];

							if (tablePreference.Columns["mnuObjectSteppingScaleIterate"] != null)
							{
								((AnimationDesignForm)mainForm).mnuObjectSteppingScaleIterate.Checked = (bool)rowPreference["mnuObjectSteppingScaleIterate"];
								((AnimationDesignForm)mainForm).mnuObjectSteppingScaleRelative.Checked = (bool)rowPreference["mnuObjectSteppingScaleRelative"];
								((AnimationDesignForm)mainForm).mnuObjectSteppingScaleIncremental.Checked = (bool)rowPreference["mnuObjectSteppingScaleIncremental"];
							}

							if (tablePreference.Columns["GroupPivotGoesWithObjects"] != null)
								((AnimationDesignForm)mainForm).mnuGroupPivotGoesWithObjects.Checked = (bool)rowPreference["GroupPivotGoesWithObjects"];

							if (tablePreference.Columns["SubobjectSelectionCenterIsBoundingCenter"] != null)
								((AnimationDesignForm)mainForm).mnuSubobjectSelectionCenterIsBoundingCenter.Checked = (bool)rowPreference["SubobjectSelectionCenterIsBoundingCenter"];


							// The RetopoZOffset column guards both the retopo Z offset and the
							// subobject hotkey toggle option.
							if (tablePreference.Columns["RetopoZOffset"] != null)
							{
								ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenPreviousType = (bool)rowPreference["AllowSuobjectTypeHotkeyToggleBetweenPreviousType"];
								Character.RetopoZOffset = (float)rowPreference["RetopoZOffset"];
							}

							if (tablePreference.Columns["AllowSuobjectTypeHotkeyToggleBetweenObjectType"] != null)
								ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenObjectType = (bool)rowPreference["AllowSuobjectTypeHotkeyToggleBetweenObjectType"];

							// Multisample type and quality are raw integers read as a pair, with
							// no validation here.
							if (tablePreference.Columns["MultisampleType"] != null)
							{
								AbstractGraphicWindow.MultisampleType = (int)rowPreference["MultisampleType"];
								AbstractGraphicWindow.MultisampleQuality = (int)rowPreference["MultisampleQuality"];
							}

							if (tablePreference.Columns["AdvanceLookAtPointOnZoomingInOrthographicView"] != null)
								modelDesigner.AdvanceLookAtPointOnZoomingInOrthographicView = false;

							if (tablePreference.Columns["MaintainBothCameraFocusPositionOnOrhtoViewZooming"] != null)
								modelDesigner.MaintainBothCameraFocusPositionOnOrhtoViewZooming = (bool)rowPreference["MaintainBothCameraFocusPositionOnOrhtoViewZooming"];

							if (tablePreference.Columns["UseVertexNormalForRetopSnappingOnTransform"] != null)
								modelDesigner.UseVertexNormalForRetopSnappingOnTransform = (bool)rowPreference["UseVertexNormalForRetopSnappingOnTransform"];

							// Designer static behaviour flags, each behind its own column.
							if (tablePreference.Columns["AllowEdgeLoopRingCollapseOnHighlightedEdge"] != null)
								ModelDesigner.AllowEdgeLoopRingCollapseOnHighlightedEdge = (bool)rowPreference["AllowEdgeLoopRingCollapseOnHighlightedEdge"];

							if (tablePreference.Columns["RMBActionCancelEnabled"] != null)
								ModelDesigner.RMBActionCancelEnabled = (bool)rowPreference["RMBActionCancelEnabled"];

							if (tablePreference.Columns["DisableSnappingBySpace"] != null)
								ModelDesigner.DisableSnappingBySpace = (bool)rowPreference["DisableSnappingBySpace"];

							if (tablePreference.Columns["AutoSaveLoad"] != null)
								ModelDesigner.AutoSaveLoad = (bool)rowPreference["AutoSaveLoad"];

							if (tablePreference.Columns["LoadSceneWarningMsgDisabled"] != null)
								ModelDesigner.LoadSceneWarningMsgDisabled = (bool)rowPreference["LoadSceneWarningMsgDisabled"];

							if (tablePreference.Columns["OptimizePolygonsWithOverlapFacesOnExporting"] != null)
								ModelDesigner.OptimizePolygonsWithOverlapFacesOnExporting = (bool)rowPreference["OptimizePolygonsWithOverlapFacesOnExporting"];

							if (tablePreference.Columns["ShowFormatOptionsOnImportExport"] != null)
								ModelDesigner.ShowFormatOptionsOnImportExport = (bool)rowPreference["ShowFormatOptionsOnImportExport"];

							if (tablePreference.Columns["AutoSelectUnhiddenObjects"] != null)
								ModelDesigner.AutoSelectUnhiddenObjects = (bool)rowPreference["AutoSelectUnhiddenObjects"];


							if (tablePreference.Columns["OcclusionSelectionSnappingIncludeRetopoReferenceObjects"] != null)
								ModelDesigner.OcclusionSelectionSnappingIncludeRetopoReferenceObjects = (bool)rowPreference["OcclusionSelectionSnappingIncludeRetopoReferenceObjects"];

							if (tablePreference.Columns["SurfaceAlignIsDefaultCircularize"] != null)
								ModelDesigner.SurfaceAlignIsDefaultCircularize = (bool)rowPreference["SurfaceAlignIsDefaultCircularize"];


							if (tablePreference.Columns["DoubleLMBClickEdgeForHoleSelection"] != null) // 2016/10/03
								ModelDesigner.DoubleLMBClickEdgeForHoleSelection = (bool)rowPreference["DoubleLMBClickEdgeForHoleSelection"];

							if (tablePreference.Columns["MultiSelectionDisabledOnModeChanged"] != null) // 2016/12/31
								ModelDesigner.MultiSelectionDisabledOnModeChanged = (bool)rowPreference["MultiSelectionDisabledOnModeChanged"];

							if (tablePreference.Columns["MultiSelectionTurnedOffOnModeChanged"] != null) // 2016/12/31
								ModelDesigner.MultiSelectionTurnedOffOnModeChanged = (bool)rowPreference["MultiSelectionTurnedOffOnModeChanged"];

							if (tablePreference.Columns["AllowBridgeHolesWithDifferentEdgeNumber"] != null) // 2016/12/09
								modelDesigner.AllowBridgeHolesWithDifferentEdgeNumber = (bool)rowPreference["AllowBridgeHolesWithDifferentEdgeNumber"];

							if (tablePreference.Columns["AutoSelectLoopcutEdges"] != null) // 2016/12/29
								ModelDesigner.AutoSelectLoopcutEdges = (bool)rowPreference["AutoSelectLoopcutEdges"];

							// Selection stack options on the main form.
							if (tablePreference.Columns["KeepSuobjectSelectionsInSeperateStack"] != null)
								((AnimationDesignForm)mainForm).mnuKeepSuobjectSelectionsInSeperateStack.Checked = (bool)rowPreference["KeepSuobjectSelectionsInSeperateStack"];
							if (tablePreference.Columns["KeepObjectSelectionsInSeperateStack"] != null)
								((AnimationDesignForm)mainForm).mnuKeepObjectSelectionsInSeperateStack.Checked = (bool)rowPreference["KeepObjectSelectionsInSeperateStack"];

							if (tablePreference.Columns["ViewInfoEnabledOnUndoRedo"] != null)
								((AnimationDesignForm)mainForm).mnuViewInfoEnabledOnUndoRedo.Checked = (bool)rowPreference["ViewInfoEnabledOnUndoRedo"];

							// Second use of the HUDColor guard: the ShowHUD item and the object
							// cycle selection switch must exist whenever HUDColor does.
							if (tablePreference.Columns["HUDColor"] != null) // October 11, 2015
							{
								((AnimationDesignForm)mainForm).mnuShowHUD.Checked = (bool)rowPreference["ShowHUD"];

								ModelDesigner.SwitchObjectCycleSelectionFromMMBToLMB = (bool)rowPreference["SwitchObjectCycleSelectionFromMMBToLMB"];
							}

							// Matcap undo option and drag-drop scope option, read as a pair.
							if (tablePreference.Columns["MatCapAssignmentUndoRedoEnabled"] != null) // October 25, 2016
							{
								ModelDesigner.MatCapAssignmentUndoRedoEnabled = (bool)rowPreference["MatCapAssignmentUndoRedoEnabled"];
								ModelDesigner.MatCapDragDropAssignmentWorksOnlyOnSelectedObjects = (bool)rowPreference["MatCapDragDropAssignmentWorksOnlyOnSelectedObjects"];
							}

							if (tablePreference.Columns["ShowViewSize"] != null)
								((AnimationDesignForm)mainForm).mnuShowViewSize.Checked = (bool)rowPreference["ShowViewSize"];

							// Manipulator, stepping and snapping state displays share one guard.
							if (tablePreference.Columns["ShowManipulatorState"] != null)
							{
								((AnimationDesignForm)mainForm).mnuShowManipulatorState.Checked = (bool)rowPreference["ShowManipulatorState"];
								((AnimationDesignForm)mainForm).mnuShowSteppingState.Checked = (bool)rowPreference["ShowSteppingState"];
								((AnimationDesignForm)mainForm).mnuShowSnappingState.Checked = (bool)rowPreference["ShowSnappingState"];
							}

							if (tablePreference.Columns["mnuShowStreamLineToolHotkeyPrompt"] != null)
								((AnimationDesignForm)mainForm).mnuShowStreamLineToolHotkeyPrompt.Checked = (bool)rowPreference["mnuShowStreamLineToolHotkeyPrompt"];

							// Scene info and manipulation data displays, read as a pair.
							if (tablePreference.Columns["ShowSceneInfo"] != null)
							{
								((AnimationDesignForm)mainForm).mnuShowSceneInfo.Checked = (bool)rowPreference["ShowSceneInfo"];
								((AnimationDesignForm)mainForm).mnuShowManipulationData.Checked = (bool)rowPreference["ShowManipulationData"];
							}

							if (tablePreference.Columns["mnuShowActivatedToolCueInfo"] != null)
								((AnimationDesignForm)mainForm).mnuShowActivatedToolCueInfo.Checked = (bool)rowPreference["mnuShowActivatedToolCueInfo"];

							if (tablePreference.Columns["ShowObjectScale"] != null)
								((AnimationDesignForm)mainForm).mnuShowObjectScale.Checked = (bool)rowPreference["ShowObjectScale"];

							if (tablePreference.Columns["ShowGridSize"] != null)
								((AnimationDesignForm)mainForm).mnuDisplayGridSize.Checked = (bool)rowPreference["ShowGridSize"];


							if (tablePreference.Columns["HUDHorizontalStyle"] != null)
							{
								((AnimationDesignForm)mainForm).mnuHUDHorizontalStyle.Checked = (bool)rowPreference["HUDHorizontalStyle"];
								((AnimationDesignForm)mainForm).mnuHUDVerticalStyle.Checked = !(bool)rowPreference["HUDHorizontalStyle"];
							}

							// March 31, 2017
							if (tablePreference.Columns["RevertToDefaultRadialMenuInEmptySpace"] != null)
								modelDesigner.RevertToDefaultRadialMenuInEmptySpace = (bool)rowPreference["RevertToDefaultRadialMenuInEmptySpace"];

							// 2017/04/29
							if (tablePreference.Columns["CycleManipulatorOrientationStyleFilterFlags0"] != null)
							{
								// Cycle filter flags: six orientation, six position, four
								// individual shading and three shading entries, all under one
								// guard. The designer's arrays must be long enough for these
								// indices.
								modelDesigner.CycleManipulatorOrientationStyleFilterFlags[0] = (bool)rowPreference["CycleManipulatorOrientationStyleFilterFlags0"];
								modelDesigner.CycleManipulatorOrientationStyleFilterFlags[1] = (bool)rowPreference["CycleManipulatorOrientationStyleFilterFlags1"];
								modelDesigner.CycleManipulatorOrientationStyleFilterFlags[2] = (bool)rowPreference["CycleManipulatorOrientationStyleFilterFlags2"];
								modelDesigner.CycleManipulatorOrientationStyleFilterFlags[3] = (bool)rowPreference["CycleManipulatorOrientationStyleFilterFlags3"];
								modelDesigner.CycleManipulatorOrientationStyleFilterFlags[4] = (bool)rowPreference["CycleManipulatorOrientationStyleFilterFlags4"];
								modelDesigner.CycleManipulatorOrientationStyleFilterFlags[5] = (bool)rowPreference["CycleManipulatorOrientationStyleFilterFlags5"];


								modelDesigner.CycleManipulatorPositionStyleFilterFlags[0] = (bool)rowPreference["CycleManipulatorPositionStyleFilterFlags0"];
								modelDesigner.CycleManipulatorPositionStyleFilterFlags[1] = (bool)rowPreference["CycleManipulatorPositionStyleFilterFlags1"];
								modelDesigner.CycleManipulatorPositionStyleFilterFlags[2] = (bool)rowPreference["CycleManipulatorPositionStyleFilterFlags2"];
								modelDesigner.CycleManipulatorPositionStyleFilterFlags[3] = (bool)rowPreference["CycleManipulatorPositionStyleFilterFlags3"];
								modelDesigner.CycleManipulatorPositionStyleFilterFlags[4] = (bool)rowPreference["CycleManipulatorPositionStyleFilterFlags4"];
								modelDesigner.CycleManipulatorPositionStyleFilterFlags[5] = (bool)rowPreference["CycleManipulatorPositionStyleFilterFlags5"];

								modelDesigner.CycleObjectIndividualShadingFilterFlags[0] = (bool)rowPreference["CycleObjectIndividualShadingFilterFlags0"];
								modelDesigner.CycleObjectIndividualShadingFilterFlags[1] = (bool)rowPreference["CycleObjectIndividualShadingFilterFlags1"];
								modelDesigner.CycleObjectIndividualShadingFilterFlags[2] = (bool)rowPreference["CycleObjectIndividualShadingFilterFlags2"];
								modelDesigner.CycleObjectIndividualShadingFilterFlags[3] = (bool)rowPreference["CycleObjectIndividualShadingFilterFlags3"];

								modelDesigner.CycleShadingFilterFlags[0] = (bool)rowPreference["CycleShadingFilterFlags0"];
								modelDesigner.CycleShadingFilterFlags[1] = (bool)rowPreference["CycleShadingFilterFlags1"];
								modelDesigner.CycleShadingFilterFlags[2] = (bool)rowPreference["CycleShadingFilterFlags2"];

							}



							// Designer visibility flags whose guards are shared with the edge
							// colors in the color section.
							if (tablePreference.Columns["ShowCreaseEdgeColor"] != null)
								modelDesigner.ShowCreaseEdgeColor = (bool)rowPreference["ShowCreaseEdgeColor"];

							if (tablePreference.Columns["ShowSubdEdges"] != null)
								modelDesigner.ShowSubdEdges = (bool)rowPreference["ShowSubdEdges"];
							if (tablePreference.Columns["ShowUVSeamEdgeColor"] != null)
								modelDesigner.ShowUVSeamEdgeColor = (bool)rowPreference["ShowUVSeamEdgeColor"];

							if (tablePreference.Columns["ShowCreaseEdgeColorOnUnsubdOrganicMesh"] != null)
								modelDesigner.ShowCreaseEdgeColorOnUnsubdOrganicMesh = (bool)rowPreference["ShowCreaseEdgeColorOnUnsubdOrganicMesh"];

							if (tablePreference.Columns["ShowOpenEdgeColor"] != null)
								modelDesigner.ShowOpenEdgeColor = (bool)rowPreference["ShowOpenEdgeColor"];

							// Guarded by HardEdgeColor but reads ShowHardEdgeColor, so both
							// columns must be present together.
							if (tablePreference.Columns["HardEdgeColor"] != null)
								modelDesigner.ShowHardEdgeColor = (bool)rowPreference["ShowHardEdgeColor"];

							if (tablePreference.Columns["ShowHardEdgeColorOnUnSelected"] != null)
								modelDesigner.ShowHardEdgeColorOnUnSelected = (bool)rowPreference["ShowHardEdgeColorOnUnSelected"];

							// Edge display options for object mode.
							if (tablePreference.Columns["HideEdgesInObjectMode"] != null)
								modelDesigner.HideEdgesInObjectMode = (bool)rowPreference["HideEdgesInObjectMode"];

							if (tablePreference.Columns["RenderEdgesWithSpecifiedColorInObjectMode"] != null)
								modelDesigner.RenderEdgesWithSpecifiedColorInObjectMode = (bool)rowPreference["RenderEdgesWithSpecifiedColorInObjectMode"];

							if (tablePreference.Columns["ShowGuidLines"] != null)
								modelDesigner.ShowGuidLines = (bool)rowPreference["ShowGuidLines"];

							if (tablePreference.Columns["RenderImagePlaneWithSpecialOptions"] != null)
								modelDesigner.RenderImagePlaneWithSpecialOptions = (bool)rowPreference["RenderImagePlaneWithSpecialOptions"];

							// Object pivot visibility in object mesh mode and in subobject mode.
							if (tablePreference.Columns["ShowObjectPivotInObjectMeshMode"] != null)
								modelDesigner.ShowObjectPivotInObjectMeshMode = (bool)rowPreference["ShowObjectPivotInObjectMeshMode"];
							if (tablePreference.Columns["ShowObjectPivotInSubobjectMode"] != null)
								modelDesigner.ShowObjectPivotInSubobjectMode = (bool)rowPreference["ShowObjectPivotInSubobjectMode"];

							// 2017/01/12
							if (tablePreference.Columns["smartTipsSystemX"] != null)
							{
								// Tip and help window locations are applied only when dynamic
								// start positions are enabled. The snapping options under the same
								// guard are applied either way, and the form is then told they
								// changed.
								if (My3DUtil.DynamicControlStartPosEnabled)
								{
									int smartTipsSystemX = (int)rowPreference["smartTipsSystemX"];
									int smartTipsSystemY = (int)rowPreference["smartTipsSystemY"];
									((AnimationDesignForm)mainForm).SmartTipsSystemLocation = new Point(smartTipsSystemX, smartTipsSystemY);

									int toolInstantHelpSystemX = (int)rowPreference["toolInstantHelpSystemX"];
									int toolInstantHelpSystemY = (int)rowPreference["toolInstantHelpSystemY"];
									((AnimationDesignForm)mainForm).ToolInstantHelpSystemLocation = new Point(toolInstantHelpSystemX, toolInstantHelpSystemY);
								}

								// March 08, 2017
								((AnimationDesignForm)mainForm).mnuSnappingVertex.Checked = (bool)rowPreference["SnapToVertex"];
								((AnimationDesignForm)mainForm).mnuSnappingEdgeMidPoint.Checked = (bool)rowPreference["SnapToEdgeMidPoint"];
								((AnimationDesignForm)mainForm).mnuSnappingEdge.Checked = (bool)rowPreference["SnapToEdge"];
								((AnimationDesignForm)mainForm).mnuSnappingFace.Checked = (bool)rowPreference["SnapToFace"];
								((AnimationDesignForm)mainForm).mnuSnappingPolygonCenter.Checked = (bool)rowPreference["SnapToPolyCenter"];
								((AnimationDesignForm)mainForm).mnuSnappingSpline.Checked = (bool)rowPreference["SnapToSpline"];
								((AnimationDesignForm)mainForm).mnuSnappingPlane.Checked = (bool)rowPreference["SnapToPlane"];
								((AnimationDesignForm)mainForm).mnuSnappingGridPoint.Checked = (bool)rowPreference["SnapToGridPoint"];
								((AnimationDesignForm)mainForm).mnuSnappingGridLine.Checked = (bool)rowPreference["SnapToGridLine"];
								((AnimationDesignForm)mainForm).mnuSnappingObject.Checked = (bool)rowPreference["SnapToObject"];
								((AnimationDesignForm)mainForm).mnuSnappingMesh.Checked = (bool)rowPreference["SnapToMesh"];

								((AnimationDesignForm)mainForm).OnSnappingOptionChangedFromMenu();
							}

							// Float control and streamline option control positions, applied only
							// when dynamic start positions are enabled; column names keep their
							// stored spelling.
							if (tablePreference.Columns["VisualToolFloatControlLoactionX"] != null) //2015/09/02
							{
								if (My3DUtil.DynamicControlStartPosEnabled)
								{
									modelDesigner.VisualToolFloatControlLoaction = new Point((int)rowPreference["VisualToolFloatControlLoactionX"], (int)rowPreference["VisualToolFloatControlLoactionY"]);
									modelDesigner.StreamLineToolOptionControlPt = new Point((int)rowPreference["StreamLineToolOptionControlX"], (int)rowPreference["StreamLineToolOptionControlY"]);
								}
							}

							// Tool search window height, also applied only when dynamic start
							// positions are enabled.
							if (tablePreference.Columns["ToolSearchWindowHeight"] != null) //2016/05/09
								if (My3DUtil.DynamicControlStartPosEnabled)
									((AnimationDesignForm)mainForm).toolSearchControl.ToolSearchWindowHeight2 = (int)rowPreference["ToolSearchWindowHeight"];



							// User clipping planes for each viewport, suffixes 0..3: a flag plus
							// near and far positions, all twelve read together.
							if (tablePreference.Columns["usingUserClippingPlanes0"] != null)
							{
								usingUserClippingPlanes0 = (bool)rowPreference["usingUserClippingPlanes0"];
								userNearViewPlanePos0 = (float)rowPreference["userNearViewPlanePos0"];
								userFarViewPlanePos0 = (float)rowPreference["userFarViewPlanePos0"];
								usingUserClippingPlanes1 = (bool)rowPreference["usingUserClippingPlanes1"];
								userNearViewPlanePos1 = (float)rowPreference["userNearViewPlanePos1"];
								userFarViewPlanePos1 = (float)rowPreference["userFarViewPlanePos1"];
								usingUserClippingPlanes2 = (bool)rowPreference["usingUserClippingPlanes2"];
								userNearViewPlanePos2 = (float)rowPreference["userNearViewPlanePos2"];
								userFarViewPlanePos2 = (float)rowPreference["userFarViewPlanePos2"];
								usingUserClippingPlanes3 = (bool)rowPreference["usingUserClippingPlanes3"];
								userNearViewPlanePos3 = (float)rowPreference["userNearViewPlanePos3"];
								userFarViewPlanePos3 = (float)rowPreference["userFarViewPlanePos3"];
							}

							// Per-viewport flags for the automatic far plane.
							if (tablePreference.Columns["computeAutoFarClipPlaneBaseOnSceneObjects0"] != null)
							{
								computeAutoFarClipPlaneBaseOnSceneObjects0 = (bool)rowPreference["computeAutoFarClipPlaneBaseOnSceneObjects0"];
								computeAutoFarClipPlaneBaseOnSceneObjects1 = (bool)rowPreference["computeAutoFarClipPlaneBaseOnSceneObjects1"];
								computeAutoFarClipPlaneBaseOnSceneObjects2 = (bool)rowPreference["computeAutoFarClipPlaneBaseOnSceneObjects2"];
								computeAutoFarClipPlaneBaseOnSceneObjects3 = (bool)rowPreference["computeAutoFarClipPlaneBaseOnSceneObjects3"];
							}

							// Near and far plane scales for the present target.
							if (tablePreference.Columns["NearPlaneScale"] != null)
							{
								PresentTarget.NearPlaneScale = (float)rowPreference["NearPlaneScale"]; // 01/01/2015
								PresentTarget.FarPlaneScale = (float)rowPreference["FarPlaneScale"];
							}

							// Hidden dock panel IDs are kept as one string, taken as stored.
							if (tablePreference.Columns["HiddenDockPanelIDs"] != null) // 2016/08/17
								AnimationDesignForm.strCaptionHiddenDockPanelIDs = (string)rowPreference["HiddenDockPanelIDs"];

							// The caption scale is floored at 0.1. It is read before the font
							// block below, which compares it with 1.
							if (tablePreference.Columns["HiddenDockPanelCaptionScale"] != null)
								My3DUtil.HiddenDockPanelCaptionScale = Math.Max(0.1f, (float)rowPreference["HiddenDockPanelCaptionScale"]);


							if (tablePreference.Columns["DockPanelCaptionFontUsingGUIScale"] != null)
								((AnimationDesignForm)mainForm).DockPanelCaptionFontUsingGUIScale = (bool)rowPreference["DockPanelCaptionFontUsingGUIScale"];

							// Without GUI scaling, a font is built from the stored family, size
							// and style, or null is passed when the family cell is DBNull. With
							// GUI scaling, null is passed only when the caption scale differs from
							// 1 by more than 0.001, such as 1.25; at 1.0 nothing is called.
							if (tablePreference.Columns["DockPanelCaptionFontFamilyName"] != null)
							{
								if (((AnimationDesignForm)mainForm).DockPanelCaptionFontUsingGUIScale == false)
								{
									Font tempFont = null;
									if (rowPreference["DockPanelCaptionFontFamilyName"] != System.DBNull.Value)
										tempFont = new Font((string)rowPreference["DockPanelCaptionFontFamilyName"], (float)rowPreference["DockPanelCaptionFontSize"], (FontStyle)(int)rowPreference["DockPanelCaptionFontStyle"]);

									((AnimationDesignForm)mainForm).SetDockPanelCaptionFontUserSetting(tempFont, true);
								}
								else
								{
									if (Math.Abs(1.0f - My3DUtil.HiddenDockPanelCaptionScale) > 0.001f)
									{
										((AnimationDesignForm)mainForm).SetDockPanelCaptionFontUserSetting(null, true);
									}
								}
							}

							// Corner gadget positions and the navigation type for each mouse
							// button. The types are int-to-enum casts without range checks.
							if (tablePreference.Columns["mnuShowViewportCornerGadgets"] != null)
							{
								((AnimationDesignForm)mainForm).mnuShowViewportCornerGadgets.Checked = (bool)rowPreference["mnuShowViewportCornerGadgets"];

								viewCornerGadgetManager.ViewCornerGadget1Position = (int)rowPreference["ViewCornerGadget1Position"];
								viewCornerGadgetManager.ViewCornerGadget2Position = (int)rowPreference["ViewCornerGadget2Position"];
								viewCornerGadgetManager.ViewCornerGadget3Position = (int)rowPreference["ViewCornerGadget3Position"];
								viewCornerGadgetManager.ViewCornerGadget4Position = (int)rowPreference["ViewCornerGadget4Position"];

								viewCornerGadgetManager.LMBViewNavigateType = (ViewNavigateType)(int)rowPreference["LMBViewNavigateType"];
								viewCornerGadgetManager.MMBViewNavigateType = (ViewNavigateType)(int)rowPreference["MMBViewNavigateType"];
								viewCornerGadgetManager.RMBViewNavigateType = (ViewNavigateType)(int)rowPreference["RMBViewNavigateType"];
							}

							if (tablePreference.Columns["mnuShowViewportButtons"] != null)
								((AnimationDesignForm)mainForm).mnuShowViewportButtons.Checked = (bool)rowPreference["mnuShowViewportButtons"];

							if (tablePreference.Columns["mnuShowViewportHotToolButtons"] != null)
								((AnimationDesignForm)mainForm).mnuShowViewportHotToolButtons.Checked = (bool)rowPreference["mnuShowViewportHotToolButtons"];


							if (tablePreference.Columns["mnuShowViewportCameraInfo"] != null)
								((AnimationDesignForm)mainForm).mnuShowViewportCameraInfo.Checked = (bool)rowPreference["mnuShowViewportCameraInfo"];

							// Visibility of the view spin circle.
							if (tablePreference.Columns["viewSpinCircleVisible"] != null)
								viewSpinCircleVisible = (bool)rowPreference["viewSpinCircleVisible"];

							// Menu items reached through the designer's main form reference
							// instead of the cast mainForm.
							if (tablePreference.Columns["HideManipulatorOnViewportNavigating"] != null)
								modelDesigner.mainForm.mnuHideManipulatorOnViewportNavigating.Checked = (bool)rowPreference["HideManipulatorOnViewportNavigating"];

							if (tablePreference.Columns["mnuHideSplineOnPreview"] != null)
								modelDesigner.mainForm.mnuHideSplineOnPreview.Checked = (bool)rowPreference["mnuHideSplineOnPreview"];

							if (tablePreference.Columns["UseKeylessContextualSelectionOperator"] != null) // 2019/04/10
								UseKeylessContextualSelectionOperator = (bool)rowPreference["UseKeylessContextualSelectionOperator"];


							// Viewport label visibility and activate-on-mouse-enter, read as a
							// pair.
							if (tablePreference.Columns["ViewportVewTypeLablesVisible"] != null)
							{
								ViewportVewTypeLablesVisible = (bool)rowPreference["ViewportVewTypeLablesVisible"];
								AbstractGraphicWindow.ActivateViewportOnMouseEnter = (bool)rowPreference["ActivateViewportOnMouseEnter"];
							}

							// Active tool name display and its placement near the pivot.
							if (tablePreference.Columns["ActiveToolNameViewportDisplayEnabled"] != null)
							{
								ActiveToolNameViewportDisplayEnabled = (bool)rowPreference["ActiveToolNameViewportDisplayEnabled"];
								ActiveToolNameViewportDisplayNearPivot = (bool)rowPreference["ActiveToolNameViewportDisplayNearPivot"];

							}

							// 2019/05/25
							if (tablePreference.Columns["DropStreamLineToolByKeyWillActivateLastStreamLineTool"] != null)
								DropStreamLineToolByKeyWillActivateLastStreamLineTool = (bool)rowPreference["DropStreamLineToolByKeyWillActivateLastStreamLineTool"];


							// Showing the HUD in the biggest viewport is a static window setting.
							if (tablePreference.Columns["ShowHUDInbiggestViewport"] != null)
								AbstractGraphicWindow.ShowHUDInbiggestViewport = (bool)rowPreference["ShowHUDInbiggestViewport"];

							if (tablePreference.Columns["OrthographicViewportGradientBackColorEnabled"] != null)
								OrthographicViewportGradientBackColorEnabled = (bool)rowPreference["OrthographicViewportGradientBackColorEnabled"];


							if (tablePreference.Columns["UserToolWindowCustomizeEnabled"] != null)
								UserToolWindowControl.UserToolWindowCustomizeEnabled = (bool)rowPreference["UserToolWindowCustomizeEnabled"];

							if (tablePreference.Columns["WindowDockingDisabled"] != null)
								WindowDockingDisabled = (bool)rowPreference["WindowDockingDisabled"];

							if (tablePreference.Columns["MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime"] != null)
								MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime = false;

							if (tablePreference.Columns["TemporarySnappingHotKeyStickyEnabled"] != null)
								TemporarySnappingHotKeyStickyEnabled = (bool)rowPreference["TemporarySnappingHotKeyStickyEnabled"];

							if (tablePreference.Columns["PolygonDetachOptionUseSimpleOption"] != null)
								PolygonDetachOptions.PolygonDetachOptionUseSimpleOption = (bool)rowPreference["PolygonDetachOptionUseSimpleOption"];

							// Pan and zoom navigation options, each behind its own column.
							if (tablePreference.Columns["LMBRMBPanView"] != null)
								AbstractGraphicWindow.LMBRMBPanView = (bool)rowPreference["LMBRMBPanView"];
							if (tablePreference.Columns["KeyNMBPanView"] != null)
								AbstractGraphicWindow.KeyNMBPanView = (bool)rowPreference["KeyNMBPanView"];

							if (tablePreference.Columns["zoomAtCursor"] != null)
								AbstractGraphicWindow.zoomAtCursor = (bool)rowPreference["zoomAtCursor"];

							// October 04, 2018
							if (tablePreference.Columns["ToolTipEnabled"] != null)
							{
								// The flag is stored and then pushed to both the window tooltip
								// control and the shortcut tool manager, so both follow the loaded
								// value at once.
								AbstractGraphicWindow.ToolTipEnabled = (bool)rowPreference["ToolTipEnabled"];
								AbstractGraphicWindow.SetToolTipControlActive(AbstractGraphicWindow.ToolTipEnabled);
								ModelDesigner.ShortCutToolManager.SetToolTipControlActive(modelDesigner, AbstractGraphicWindow.ToolTipEnabled);
							}

							if (tablePreference.Columns["MoveGizmoToScreenCenterIsOffSight"] != null)
								BaseGismo.MoveGizmoToScreenCenterIsOffSight = (bool)rowPreference["MoveGizmoToScreenCenterIsOffSight"];

							if (tablePreference.Columns["RadialMenuFontScale"] != null)
							{
								// Font scales for the radial menu, smart tips and viewports, each
								// floored at 0.1.
								RadialMenuUnit.RadialMenuItem.FontScaleSet = Math.Max(0.1f, (float)rowPreference["RadialMenuFontScale"]);
								SmartTipsSystem.ScaleFontSet2 = Math.Max(0.1f, (float)rowPreference["SmartTipsSystemFontScale"]);
								viewPortFontScaleSet = Math.Max(0.1f, (float)rowPreference["ViewPortFontScale"]);
							}

							if (tablePreference.Columns["viewPortBtnScale"] != null)
							{
								// The button scale, floored at 1, also sets the menu, tree view
								// and tooltip scales. If the menuItemScaleSet group exists further
								// down, it replaces those three with its own values.
								My3DUtil.viewPortBtnScaleSet = Math.Max(1, (float)rowPreference["viewPortBtnScale"]);
								My3DUtil.menuItemScaleSet = My3DUtil.viewPortBtnScaleSet;
								My3DUtil.treeViewItemScaleSet = My3DUtil.viewPortBtnScaleSet;
								My3DUtil.tooltipScaleSet = My3DUtil.viewPortBtnScaleSet;
							}

							if (tablePreference.Columns["ToolbarScale"] != null)
								My3DUtil.ToolbarScale = Math.Max(1, (float)rowPreference["ToolbarScale"]);

							// Overall and text font scales, taken unclamped.
							if (tablePreference.Columns["OverallScale"] != null)
							{
								My3DUtil.OverallScale = (float)rowPreference["OverallScale"];
								My3DUtil.TextFontScale = (float)rowPreference["TextFontScale"];
							}


							if (tablePreference.Columns["menuItemScaleSet"] != null)
							{
								// These separate scales replace the copies made from
								// viewPortBtnScale, each floored at 1.
								My3DUtil.menuItemScaleSet = Math.Max(1, (float)rowPreference["menuItemScaleSet"]);
								My3DUtil.treeViewItemScaleSet = Math.Max(1, (float)rowPreference["treeViewItemScaleSet"]);
								My3DUtil.tooltipScaleSet = Math.Max(1, (float)rowPreference["tooltipScaleSet"]);
							}



							// Radial menu item gap, taken as stored.
							if (tablePreference.Columns["RadialMenuItemGap"] != null)
								RadialMenuUnit.RadialMenuItem.ItemGap = (int)rowPreference["RadialMenuItemGap"];

							// The radial menu font is restored only when the family cell is
							// non-null; its style and size must then be present too.
							if (tablePreference.Columns["RadialMenuFontFamilyName"] != null && rowPreference["RadialMenuFontFamilyName"] != System.DBNull.Value)
							{
								RadialMenuUnit.RadialMenuItem.FontFamilyName = (string)rowPreference["RadialMenuFontFamilyName"];
								RadialMenuUnit.RadialMenuItem.FontStyle = (FontStyle)(int)rowPreference["RadialMenuFontStyle"];
								RadialMenuUnit.RadialMenuItem.FontSize = (float)rowPreference["RadialMenuFontSize"];
							}

							// 2017/04/04
							if (tablePreference.Columns["RadialMenuScale"] != null)
							{
								// Radial menu and smart tips scales, each floored at 0.5, so 0.2
								// becomes 0.5.
								RadialMenuUnit.RadialMenuScaleSet = Math.Max(0.5f, (float)rowPreference["RadialMenuScale"]);
								SmartTipsSystem.SmartTipsScaleSet2 = Math.Max(0.5f, (float)rowPreference["SmartTipsScale"]);
							}

							// The tooltip auto-pop delay is passed to the shared tooltip
							// controller as stored.
							if (tablePreference.Columns["TooltipElapseTime"] != null)
								AnimationDesignForm.toolTipController.AutoPopDelay = (int)rowPreference["TooltipElapseTime"];

							if (tablePreference.Columns["ExtrusionPreviewFormX"] != null)
								if (My3DUtil.DynamicControlStartPosEnabled)
								{
									// Extrusion preview form location, applied only when dynamic
									// start positions are enabled.
									ExtrusionPreviewForm.location.X = (int)rowPreference["ExtrusionPreviewFormX"];
									ExtrusionPreviewForm.location.Y = (int)rowPreference["ExtrusionPreviewFormY"];
								}

							// Render order and transparency options for the background image, the
							// grid and unselected objects.
							if (tablePreference.Columns["RenderBGImageInFront"] != null)
								RenderBGImageInFront = (bool)rowPreference["RenderBGImageInFront"];

							if (tablePreference.Columns["RenderGridBehindObjects"] != null)
								RenderGridBehindObjects = (bool)rowPreference["RenderGridBehindObjects"];

							if (tablePreference.Columns["RenderUnselectedObjectInTransparent"] != null)
								RenderUnselectedObjectInTransparent = (bool)rowPreference["RenderUnselectedObjectInTransparent"];

							if (tablePreference.Columns["UnselectedObjectInTransparentDisabledOnViewNavigating"] != null)
								UnselectedObjectInTransparentDisabledOnViewNavigating = (bool)rowPreference["UnselectedObjectInTransparentDisabledOnViewNavigating"];

							// Alpha for unselected objects, an integer taken as stored.
							if (tablePreference.Columns["UnselectedObjectAlpha"] != null)
								ModelUtil.UnselectedObjectAlpha = (int)rowPreference["UnselectedObjectAlpha"];

							if (tablePreference.Columns["viewportRadialMenuUnitID"] != null && rowPreference["viewportRadialMenuUnitID"] != System.DBNull.Value)
								RadialMenuUnit.viewportRadialMenuUnitID = (string)rowPreference["viewportRadialMenuUnitID"];

							if (tablePreference.Columns["viewportRadialMenuUnitID"] != null && rowPreference["viewportRadialMenuUnitID"] != System.DBNull.Value)
								RadialMenuUnit.viewportRadialMenuUnitID = (string)rowPreference["viewportRadialMenuUnitID"];

							// The streamline tool ID is read only when its cell is non-null.
							if (tablePreference.Columns["ViewPortStreamLineToolID"] != null && rowPreference["ViewPortStreamLineToolID"] != System.DBNull.Value)
								ModelDesigner.StreamLineTool.ViewPortStreamLineToolID = (string)rowPreference["ViewPortStreamLineToolID"];

							// Top menu visibility goes through a setter rather than a field.
							if (tablePreference.Columns["TopMenuVisible"] != null)
								((AnimationDesignForm)mainForm).SetTopMenuVisible((bool)rowPreference["TopMenuVisible"]);

							if (tablePreference.Columns["SymmetryEnabled"] != null)
								((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxSymmetry.Checked = (bool)rowPreference["SymmetryEnabled"];

							// Background image transparency and retopo offset options, each
							// optional.
							if (tablePreference.Columns["BGImgTransparency"] != null)
								ViewPortBackgroundImage.BGImgTransparency = (float)rowPreference["BGImgTransparency"];

							if (tablePreference.Columns["RetopoOffset"] != null)
								Character.RetopoOffset = (float)rowPreference["RetopoOffset"];

							if (tablePreference.Columns["RenderImagelPlaneInFront"] != null)
							{
								RenderImagelPlaneInFront = (bool)rowPreference["RenderImagelPlaneInFront"];
								Character.ImagePlaneFrontRenderOpacity = (float)rowPreference["ImagePlaneFrontRenderOpacity"];
							}

							if (tablePreference.Columns["RetopoOffsetEnabled"] != null)
								Character.RetopoOffsetEnabled = (bool)rowPreference["RetopoOffsetEnabled"];

							if (tablePreference.Columns["UseCameraDirectionForRetopoOffset"] != null)
								Character.UseCameraDirectionForRetopoOffset = (bool)rowPreference["UseCameraDirectionForRetopoOffset"];

							if (tablePreference.Columns["HierarchyTransformEnabled"] != null)
								Character.HierarchyTransformEnabled = (bool)rowPreference["HierarchyTransformEnabled"];

							// Streamline no-action mouse-up reversal, in a plain and a hotkey
							// variant.
							if (tablePreference.Columns["OnNoActionMouseUpReversed"] != null)
								ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversed = (bool)rowPreference["OnNoActionMouseUpReversed"];

							if (tablePreference.Columns["OnNoActionMouseUpReversedHotKey"] != null)
								ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversedHotKey = (bool)rowPreference["OnNoActionMouseUpReversedHotKey"];

							if (tablePreference.Columns["ViewportStreamLineToolEnabled"] != null)
								((AnimationDesignForm)mainForm).mnuViewportStreamLineToolEnabled.Checked = (bool)rowPreference["ViewportStreamLineToolEnabled"];

							if (tablePreference.Columns["ViewportRadialMenuEnabled"] != null)
								((AnimationDesignForm)mainForm).mnuViewportRadialMenuEnabled.Checked = (bool)rowPreference["ViewportRadialMenuEnabled"];


							if (tablePreference.Columns["mnuShowHierarchyLine"] != null)
							{
								((AnimationDesignForm)mainForm).mnuShowHierarchyLine.Checked = (bool)rowPreference["mnuShowHierarchyLine"];
							}

							if (tablePreference.Columns["mnuHideHierarchyLineOnViewportNavigating"] != null)
								((AnimationDesignForm)mainForm).mnuHideHierarchyLineOnViewportNavigating.Checked = (bool)rowPreference["mnuHideHierarchyLineOnViewportNavigating"];



							// 2019/08/26
							if (tablePreference.Columns["mnuUndoRecordAddingDisabledOnCompoiteToolExecuting"] != null)
								((AnimationDesignForm)mainForm).mnuUndoRecordAddingDisabledOnCompositeToolExecuting.Checked = (bool)rowPreference["mnuUndoRecordAddingDisabledOnCompoiteToolExecuting"];


							// 2019/09/05
							if (tablePreference.Columns["mnuHardEdgeStylePolygon"] != null)
							{
								((AnimationDesignForm)mainForm).mnuHardEdgeStylePolygon.Checked = (bool)rowPreference["mnuHardEdgeStylePolygon"];
								((AnimationDesignForm)mainForm).mnuHardEdgeStyleTriangle.Checked = !(bool)rowPreference["mnuHardEdgeStylePolygon"];

								// The static render style copies the polygon menu item, after that
								// item and the triangle item have been set as opposites.
								BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle = ((AnimationDesignForm)mainForm).mnuHardEdgeStylePolygon.Checked;
							}

							if (tablePreference.Columns["mnuSharpEdgeStyleRenderingDisabledOnPreview"] != null)
								((AnimationDesignForm)mainForm).mnuSharpEdgeStyleRenderingDisabledOnPreview.Checked = (bool)rowPreference["mnuSharpEdgeStyleRenderingDisabledOnPreview"];

							if (tablePreference.Columns["mnuShowMeshOnPreview"] != null)
								((AnimationDesignForm)mainForm).mnuShowMeshOnPreview.Checked = (bool)rowPreference["mnuShowMeshOnPreview"];

							// Hiding of the HUD and of view type labels during navigation, read as
							// a pair.
							if (tablePreference.Columns["mnuHideHUDOnViewportNavigating"] != null)
							{
								((AnimationDesignForm)mainForm).mnuHideHUDOnViewportNavigating.Checked = (bool)rowPreference["mnuHideHUDOnViewportNavigating"];
								((AnimationDesignForm)mainForm).mnuHideViewTypeLabelsOnViewportNavigating.Checked = (bool)rowPreference["mnuHideViewTypeLabelsOnViewportNavigating"];
							}

							// 2019/10/01
							if (tablePreference.Columns["mnuModelingBackFaceInGray"] != null)
							{
								bool blackFlag = ((AnimationDesignForm)mainForm).mnuModelingBackFaceInGray.Checked = ((AnimationDesignForm)mainForm).barCbxBackFaceInGray.Checked = false;
								Character.isRenderingBackFaceInBlack = blackFlag;
							}

							if (tablePreference.Columns["mnuRenderInstancesInInstanceMaterial"] != null)
							{
								// The static flag is set first and then copied into the menu item.
								Character.drawInstanceInInstanceMaterial = (bool)rowPreference["mnuRenderInstancesInInstanceMaterial"];
								((AnimationDesignForm)mainForm).mnuRenderInstancesInInstanceMaterial.Checked = Character.drawInstanceInInstanceMaterial;
							}



							if (tablePreference.Columns["KeyStrokeDisplayEnabled"] != null)
							{
								// Key stroke alpha is clamped to 0..1 and icon scale to 0.25..2,
								// so a scale of 3 becomes 2 and 0.1 becomes 0.25.
								modelDesigner.KeyStrokeDisplayEnabled = (bool)rowPreference["KeyStrokeDisplayEnabled"];
								ModelDesigner.KeyStrokeColorAlpha = Math.Max(0, Math.Min(1, (float)rowPreference["KeyStrokeColorAlpha"]));
								ModelDesigner.KeyStrokeIconScale = Math.Max(0.25f, Math.Min(2f, (float)rowPreference["KeyStrokeIconScale"]));
							}

							if (tablePreference.Columns["KeyStrokeColorAlpha_UI"] != null)
							{
								// Separate alpha and scale for key strokes shown on the UI, with
								// the same ranges.
								ModelDesigner.KeyStrokeColorAlpha_UI = Math.Max(0, Math.Min(1, (float)rowPreference["KeyStrokeColorAlpha_UI"]));
								ModelDesigner.KeyStrokeIconScale_UI = Math.Max(0.25f, Math.Min(2f, (float)rowPreference["KeyStrokeIconScale_UI"]));
							}


							if (tablePreference.Columns["Show2DPanZoomFrameEnabled"] != null)
								modelDesigner.Show2DPanZoomFrameEnabled = (bool)rowPreference["Show2DPanZoomFrameEnabled"];

							if (tablePreference.Columns["MaterialLibraryWindowHorizontalStyle"] != null)
							{
								// Material library and simple material window styles plus the
								// selected group index, which is not range-checked here.
								modelDesigner.mainForm.materialLibraryControl2.horizontalStyle = (bool)rowPreference["MaterialLibraryWindowHorizontalStyle"];
								modelDesigner.mainForm.materialLibraryControl2.SelectedGroupIndex = (int)rowPreference["MaterialLibrarySelectedGroup"];
								modelDesigner.mainForm.simpleMaterialControl.horizontalStyle = (bool)rowPreference["SimpleMaterialWindowHorizontalStyle"];
							}

							// Material edit form positions are restored only when dynamic start
							// positions are enabled; each of the two records needs its own X
							// column.
							if (My3DUtil.DynamicControlStartPosEnabled)
							{
								if (tablePreference.Columns["MaterialEditFormLocationX"] != null)
									SkinMaterialEditForm.formRecord = new SkinMaterialEditForm.FormRecord(new Point((int)rowPreference["MaterialEditFormLocationX"], (int)rowPreference["MaterialEditFormLocationY"]));

								if (tablePreference.Columns["MaterialEditFormLocationX2"] != null)
									SkinMaterialEditForm.formRecord2 = new SkinMaterialEditForm.FormRecord(new Point((int)rowPreference["MaterialEditFormLocationX2"], (int)rowPreference["MaterialEditFormLocationY2"]));

							}

							if (tablePreference.Columns["MatCapWindowHorizontalStyle"] != null)
								modelDesigner.mainForm.matCapControl.horizontalStyle = (bool)rowPreference["MatCapWindowHorizontalStyle"];

							if (tablePreference.Columns["MatCapWindowSrollBarVisible"] != null)
								modelDesigner.mainForm.matCapControl.ScrollBarVisible = (bool)rowPreference["MatCapWindowSrollBarVisible"];

							if (tablePreference.Columns["EnvMapFrozen"] != null)
							{
								EnvMapFrozen = (bool)rowPreference["EnvMapFrozen"];
								modelDesigner.transformManager.manipulationInputControl.SetLayout((bool)rowPreference["IsManipulationInputSimpleLayout"]);
							}

							// 2018/12/16
							if (tablePreference.Columns["Snapshot_keepSceneObjectsOnly"] != null)
							{
								// Snapshot options. The Snapshot_isFullOptionUI column sets
								// isFullEdgeOptionUI.
								SnapShotForm.isFullEdgeOptionUI = (bool)rowPreference["Snapshot_isFullOptionUI"];
								SnapShotForm.keepSceneObjectsOnly = (bool)rowPreference["Snapshot_keepSceneObjectsOnly"];
								SnapShotForm.transparentBackground = (bool)rowPreference["Snapshot_transparentBackground"];
								SnapShotForm.showEdges = (bool)rowPreference["Snapshot_showEdges"];
								AbstractGraphicWindow.renderingScrSnapShot_edgeWidth = (int)rowPreference["Snapshot_edgeWidth"];
								SnapShotForm.openFolderAfterSaveToFile = (bool)rowPreference["Snapshot_openFolderAfterSaveToFile"];
								AbstractGraphicWindow.renderingScrSnapShot_wireFrameOnly = (bool)rowPreference["Snapshot_renderingScrSnapShot_wireFrameOnly"];
								AbstractGraphicWindow.renderingScrSnapShot_showHiddenWireFrame = (bool)rowPreference["Snapshot_renderingScrSnapShot_showHiddenWireFrame"];
								SnapShotForm.ImageSize = (int)rowPreference["Snapshot_ImageSize"];
								// A new custom settings object replaces any earlier one, so fields
								// not read below keep the constructor's values.
								SnapShotForm.customSettings = new SnapShotForm.CustomSettings();
								SnapShotForm.customSettings.location.X = (int)rowPreference["Snapshot_PosX"];
								SnapShotForm.customSettings.location.Y = (int)rowPreference["Snapshot_PosY"];
								// The snapshot window size is floored at 100 in each dimension, so
								// 40 by 500 becomes 100 by 500.
								SnapShotForm.customSettings.size.Width = Math.Max(100, (int)rowPreference["Snapshot_SizeW"]);
								SnapShotForm.customSettings.size.Height = Math.Max(100, (int)rowPreference["Snapshot_SizeH"]);

								// Previous file names are kept only when non-empty; the string
								// casts throw on a DBNull cell.
								if ((string)rowPreference["Snapshot_FileNameUsedPrev"] != string.Empty)
									SnapShotForm.customSettings.FileNameUsedPrev = (string)rowPreference["Snapshot_FileNameUsedPrev"];
								if ((string)rowPreference["Snapshot_FileNameUsedPrevFull"] != string.Empty)
									SnapShotForm.customSettings.FileNameUsedPrevFull = (string)rowPreference["Snapshot_FileNameUsedPrevFull"];

								// Ambient occlusion and normal map options form an optional
								// subgroup guarded by Snapshot_isFullAOOptionUI.
								if (tablePreference.Columns["Snapshot_isFullAOOptionUI"] != null)
								{
									SnapShotForm.isFullAOOptionUI = (bool)rowPreference["Snapshot_isFullAOOptionUI"];
									SnapShotForm.isFullNormalMapOptionUI = (bool)rowPreference["Snapshot_isFullNormalMapOptionUI"];
									SnapShotForm.isHelpInfoVisible = (bool)rowPreference["Snapshot_isHelpInfoVisible"];
									SnapShotForm.AOEnabled = (bool)rowPreference["Snapshot_AOEnabled"];
									SnapShotForm.ShowRawAO = (bool)rowPreference["Snapshot_ShowRawAO"];
									SnapShotForm.ShowNormalMap = (bool)rowPreference["Snapshot_ShowNormalMap"];
									SnapShotForm.ShowNormalMapWorld = (bool)rowPreference["Snapshot_ShowNormalMapWorld"];
									SnapShotForm.xi = (int)rowPreference["Snapshot_xi"];
									SnapShotForm.yi = (int)rowPreference["Snapshot_yi"];
									SnapShotForm.zi = (int)rowPreference["Snapshot_zi"];
									SnapShotForm.g_sample_rad = (float)rowPreference["Snapshot_g_sample_rad"];
									SnapShotForm.g_intensity = (float)rowPreference["Snapshot_g_intensity"];
									SnapShotForm.g_scale = (float)rowPreference["Snapshot_g_scale"];
									SnapShotForm.g_bias = (float)rowPreference["Snapshot_g_bias"];
								}

								if (tablePreference.Columns["Snapshot_saveToSize"] != null)
								{
									SnapShotForm.saveToSize = (int)rowPreference["Snapshot_saveToSize"];
									SnapShotForm.eightBit = (bool)rowPreference["Snapshot_eightBit"];
								}

								if (tablePreference.Columns["Snapshot_normalEdges"] != null)
								{
									SnapShotForm.normalEdges = (bool)rowPreference["Snapshot_normalEdges"];
									SnapShotForm.showHardEdges = (bool)rowPreference["Snapshot_showHardEdges"];
								}


								// Shadow options, read together under one guard.
								if (tablePreference.Columns["Snapshot_isFullShadowOptionUI"] != null)
								{
									SnapShotForm.isFullShadowOptionUI = (bool)rowPreference["Snapshot_isFullShadowOptionUI"];
									SnapShotForm.ShadowEnabled = (bool)rowPreference["Snapshot_ShadowEnabled"];
									SnapShotForm.ShowShadowMap = (bool)rowPreference["Snapshot_ShowShadowMap"];
									SnapShotForm.ShadowStrength1 = (float)rowPreference["Snapshot_ShadowStrength1"];
									SnapShotForm.ShadowStrength2 = (float)rowPreference["Snapshot_ShadowStrength2"];
									SnapShotForm.ShadowStrength3 = (float)rowPreference["Snapshot_ShadowStrength3"];
								}

								if (tablePreference.Columns["Snapshot_ShadowAcceptorOnly"] != null)
									SnapShotForm.ShadowAcceptorOnly = (bool)rowPreference["Snapshot_ShadowAcceptorOnly"];

								if (tablePreference.Columns["Snapshot_showBackgroundImg"] != null)
									SnapShotForm.showBackgroundImg = (bool)rowPreference["Snapshot_showBackgroundImg"];
							}

							if (tablePreference.Columns["FogEnabled"] != null)
							{
								// Fog settings: the color is packed ARGB, and the remaining values
								// are floats taken as stored.
								FogEnabled = (bool)rowPreference["FogEnabled"];
								Character.FogColor = Color.FromArgb((int)rowPreference["FogColor"]);
								Character.FogPow = (float)rowPreference["FogPow"];
								Character.FogStart = (float)rowPreference["FogStart"];
								Character.FogEnd = (float)rowPreference["FogEnd"];
								Character.FogIntensity = (float)rowPreference["FogIntensity"];
							}

							if (tablePreference.Columns["AntiAliasEnabled"] != null)
								AntiAliasEnabled = (bool)rowPreference["AntiAliasEnabled"];

							// Runs after every preference in the row has been applied, and
							// receives -1 when the file has no SettingFileVersion column.
							ResetScale(prevScaleValue);
						}

						// Hotbox and layout camera settings come from the same DataSet. They run
						// even when neither preference table exists, but not in the
						// before-loading-default pass.
						ApplyHotBoxSettings(dataSetDefault);
						ApplyLayoutCamSettings(dataSetDefault);

						// The designer applies its own modeling settings from the same DataSet.
						if (modelDesigner != null)
							modelDesigner.ApplyModelingSettings(dataSetDefault);

						// Custom dialog colors are applied last from the same DataSet.
						MyColorDialog.ApplyCustomColors(dataSetDefault);
					}
				}
				else // If the default setting file for UI arrangement does not exist, the default values are used.
				{
					// Restoration of the size of the main window of the modeling software.
					// At this time initially set value is used.
					((AnimationDesignForm)AbstractGraphicWindow.mainForm).startWidth = 600;
					((AnimationDesignForm)AbstractGraphicWindow.mainForm).startHeight = 400;
				}
			}
			catch (Exception ex)
			{
				// Every failure ends up here, including a missing column inside a group, an
				// unexpected cell type and a DBNull cast. Settings applied before the failure are
				// kept, lighting data is reset and the custom headlight flag is cleared.
				ResetLightingData();
				headLightOnFromCustomSetting = false; // February 09, 2016

				// The exception text is shown only in debug mode, and the file name is then passed
				// to OnLoadingError.
				if (DebugingStatic)
					MessageBox.Show(ex.ToString());

				OnLoadingError(fileName);
			}

			// Runs after success, a missing file and a failure alike, so unit settings are always
			// refreshed from whatever values are current.
			OnUnitSettingChanged(); // September 21, 2015
			// Assigned on every path; without a stored IsLassoDefaultSelectionStyle value the
			// designer receives false.
			modelDesigner.IsLassoDefaultSelectionStyle = isLassoDefaultSelectionStyle;



		}

	} // end of class AnimationDesignGraphicWindow

	#endregion
}
