/*
 * Takes a snapshot of the editor's current colour, alpha and lighting values and saves it to an
 * XML file. The values come from static settings on several classes and from fields of this
 * window. It builds a DataSet holding one typed table with one row, and gives each value its own
 * named column. The row is then written together with an inline schema, so the file can be read
 * back with its column types. Any exception at any step is caught and reported through
 * OnSettingSavingError, and in that case no file is written.
 */
using System.Data;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Writes the colour preferences (the colour columns that ApplyPreferenceSettings reads,
        /// with the values SavePreferenceSettings writes for them) as a one-row preference table
        /// to fileName. Errors are reported through OnSettingSavingError as in SavePreferenceSettings.
        /// </summary>
        private void SavePreferenceSettings_Colors(string fileName)
        {
            // Everything up to WriteXml sits in one try block. A throw from any assignment stops
            // the method before WriteXml runs, so a half-filled row is never saved.
            try
            {
                // The DataSet exists only so that WriteXml can write the table and its schema.
                // Nothing outside this method keeps it.
                DataSet ds = new DataSet();
                // The table name becomes the root of the saved data, and it depends on
                // IsRocket3DSave. Code that reads the file back may expect one of these two names,
                // so keep both strings unchanged.
                DataTable table = new DataTable(IsRocket3DSave ? "PreferenceTable_Rocket" : "PreferenceTable");
                ds.Tables.Add(table);

                // Every column name is the key for its value in the saved file. Renaming one, even
                // to fix a spelling such as clrKeysTates, means files saved before the change no
                // longer match that column. Most columns are int because colours are stored as
                // packed ARGB integers.
                table.Columns.Add(new DataColumn("FormBackColor", typeof(int)));
                table.Columns.Add(new DataColumn("FormForeColor", typeof(int)));
                table.Columns.Add(new DataColumn("PrimitiveObjectColor", typeof(int)));
                // Column order follows the order of the Add calls, and the inline schema records
                // that order. Append new columns at the end rather than inserting them in the
                // middle.
                table.Columns.Add(new DataColumn("modelHighlightColor", typeof(int)));
                table.Columns.Add(new DataColumn("GridColor1", typeof(int)));
                table.Columns.Add(new DataColumn("GridColor2", typeof(int)));
                table.Columns.Add(new DataColumn("GridColor3", typeof(int)));
                table.Columns.Add(new DataColumn("FloorColor1", typeof(int)));
                table.Columns.Add(new DataColumn("FloorColor2", typeof(int)));
                table.Columns.Add(new DataColumn("FloorColor3", typeof(int)));
                table.Columns.Add(new DataColumn("RadialMenuBackColor1", typeof(int)));
                table.Columns.Add(new DataColumn("RadialMenuBackColor2", typeof(int)));
                table.Columns.Add(new DataColumn("RadialMenuForeColor1", typeof(int)));
                table.Columns.Add(new DataColumn("RadialMenuForeColor2", typeof(int)));
                table.Columns.Add(new DataColumn("SmartTipsBackColor1", typeof(int)));
                table.Columns.Add(new DataColumn("SmartTipsBackColor2", typeof(int)));
                table.Columns.Add(new DataColumn("SmartTipsTextColor", typeof(int)));
                table.Columns.Add(new DataColumn("SmartTipsBackColorHighlight", typeof(int)));
                table.Columns.Add(new DataColumn("SmartTipsTextColorHighlight", typeof(int)));
                table.Columns.Add(new DataColumn("XColor", typeof(int)));
                table.Columns.Add(new DataColumn("YColor", typeof(int)));
                table.Columns.Add(new DataColumn("ZColor", typeof(int)));
                table.Columns.Add(new DataColumn("PivotColor", typeof(int)));
                table.Columns.Add(new DataColumn("HighlightColor", typeof(int)));
                table.Columns.Add(new DataColumn("RotationOuterCircleColor", typeof(int)));
                table.Columns.Add(new DataColumn("RotationSphereColor", typeof(int)));
                table.Columns.Add(new DataColumn("RotationAreaColor", typeof(int)));
                table.Columns.Add(new DataColumn("HighlightColorAlpha", typeof(int)));
                table.Columns.Add(new DataColumn("RotationSphereColorAlpha", typeof(int)));
                table.Columns.Add(new DataColumn("RotationAreaColorAlpha", typeof(int)));
                // This is one of the two float columns. The other is PrimitiveObjectSpecularPower,
                // and every other column is int.
                table.Columns.Add(new DataColumn("RadialMenuItemOpacity", typeof(float)));
                table.Columns.Add(new DataColumn("modelHighlightColor2", typeof(int)));
                table.Columns.Add(new DataColumn("ViewGridAlpha", typeof(int)));
                table.Columns.Add(new DataColumn("FloorGridAlpha", typeof(int)));
                table.Columns.Add(new DataColumn("WorkplaneGridAlpha", typeof(int)));
                table.Columns.Add(new DataColumn("sceneWindowBackColor1", typeof(int)));
                table.Columns.Add(new DataColumn("sceneWindowBackColor2", typeof(int)));
                table.Columns.Add(new DataColumn("GlobalAmbientColor", typeof(int)));
                table.Columns.Add(new DataColumn("FirstLightColor", typeof(int)));
                table.Columns.Add(new DataColumn("FirstLightColorAmbient", typeof(int)));
                table.Columns.Add(new DataColumn("FirstLightColorSpecular", typeof(int)));
                table.Columns.Add(new DataColumn("SecondLightColor", typeof(int)));
                table.Columns.Add(new DataColumn("SecondLightColorAmbient", typeof(int)));
                table.Columns.Add(new DataColumn("SecondLightColorSpecular", typeof(int)));
                table.Columns.Add(new DataColumn("ThirdLightColor", typeof(int)));
                table.Columns.Add(new DataColumn("ThirdLightColorAmbient", typeof(int)));
                table.Columns.Add(new DataColumn("ThirdLightColorSpecular", typeof(int)));
                table.Columns.Add(new DataColumn("FloorAlpha", typeof(int)));
                table.Columns.Add(new DataColumn("modelVertexColor", typeof(int)));
                table.Columns.Add(new DataColumn("modelSelectionColor", typeof(int)));
                table.Columns.Add(new DataColumn("modelSoftColor", typeof(int)));
                table.Columns.Add(new DataColumn("modelSoftColor2", typeof(int)));
                table.Columns.Add(new DataColumn("modelBackFaceColor", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingLineColorStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingSeamColorStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingBgColorStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingSelectionColorStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingSoftSelectionColorStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingUnselectionColorStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingGridColorStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingPeltControlColorStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingPeltEdgeTensionColorStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingPeltEdgeTensionShrunkColorStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingPolyColorStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingPolyColorOpacityStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingTileGridColorStatic", typeof(int)));
                table.Columns.Add(new DataColumn("UVWrapingTileGridColorNormalStatic", typeof(int)));
                table.Columns.Add(new DataColumn("WorkplaneColor1", typeof(int)));
                table.Columns.Add(new DataColumn("WorkplaneColor2", typeof(int)));
                table.Columns.Add(new DataColumn("WorkplaneColor3", typeof(int)));
                table.Columns.Add(new DataColumn("PrimitiveObjectAmbientColor", typeof(int)));
                table.Columns.Add(new DataColumn("PrimitiveObjectEmissiveColor", typeof(int)));
                table.Columns.Add(new DataColumn("PrimitiveObjectSpecularColor", typeof(int)));
                // This float column holds primitiveObjectSpecularPower as it stands, not a packed
                // colour.
                table.Columns.Add(new DataColumn("PrimitiveObjectSpecularPower", typeof(float)));
                table.Columns.Add(new DataColumn("transformationValueDisplayColor", typeof(int)));
                table.Columns.Add(new DataColumn("CreaseEdgeThickColor", typeof(int)));
                table.Columns.Add(new DataColumn("CreaseEdgeThinColor", typeof(int)));
                table.Columns.Add(new DataColumn("EdgeNormalColor1", typeof(int)));
                table.Columns.Add(new DataColumn("EdgeNormalColor2", typeof(int)));
                table.Columns.Add(new DataColumn("EdgeNormalColorInactive", typeof(int)));
                table.Columns.Add(new DataColumn("EdgeUVSeamColor", typeof(int)));
                table.Columns.Add(new DataColumn("OpenEdgeColor", typeof(int)));
                table.Columns.Add(new DataColumn("HardEdgeColor", typeof(int)));
                table.Columns.Add(new DataColumn("HardEdgeColor2", typeof(int)));
                table.Columns.Add(new DataColumn("CreationEdgeColor", typeof(int)));
                table.Columns.Add(new DataColumn("CurveLineColor", typeof(int)));
                table.Columns.Add(new DataColumn("CurveLineHighLightColor", typeof(int)));
                table.Columns.Add(new DataColumn("CurvePointColorActive", typeof(int)));
                table.Columns.Add(new DataColumn("CurvePointColorInactive", typeof(int)));
                table.Columns.Add(new DataColumn("CurvePointColorSelected", typeof(int)));
                table.Columns.Add(new DataColumn("CurveTangentColorY", typeof(int)));
                table.Columns.Add(new DataColumn("CurveTangentColorXZ", typeof(int)));
                table.Columns.Add(new DataColumn("clrLastExecutedCommand", typeof(int)));
                table.Columns.Add(new DataColumn("clrKeysTates", typeof(int)));
                table.Columns.Add(new DataColumn("HUDColor", typeof(int)));
                table.Columns.Add(new DataColumn("GuidLineColor", typeof(int)));
                table.Columns.Add(new DataColumn("EdgeNormalColor1Instance", typeof(int)));
                table.Columns.Add(new DataColumn("EdgeNormalColor2Instance", typeof(int)));
                table.Columns.Add(new DataColumn("EdgeNormalColorInactiveInstance", typeof(int)));
                table.Columns.Add(new DataColumn("AutoHideButtonColor", typeof(int)));

                // The columns must all exist before NewRow, because the row takes its layout from
                // the table at that moment.
                DataRow row = table.NewRow();
                // The row is attached to the table before any values are set. Each assignment
                // below therefore writes straight into the table. Any column that is never
                // assigned keeps DBNull.
                table.Rows.Add(row);

                // When a value is a System.Drawing.Color, ToArgb packs alpha into the top byte.
                // For example, opaque red is 0xFFFF0000, which is stored in the int column as
                // -65536, so opaque colours are saved as negative numbers.
                row["FormBackColor"] = LanlaNor.GraphicForm.formColorScheme.controlBackColorInternal.ToArgb();
                row["FormForeColor"] = LanlaNor.GraphicForm.formColorScheme.controlForeColor.ToArgb();
                row["PrimitiveObjectColor"] = primitiveObjectColor.ToArgb();
                row["modelHighlightColor"] = LanlaNor.AbstractGraphicWindow.modelHighlightColor.ToArgb();
                // These grid and floor values are stored without ToArgb. The DataRow converts each
                // one to the column's int type when it is assigned. A value that can't be
                // converted throws, which sends control to the catch block.
                row["GridColor1"] = LanlaNor.AbstractGraphicWindow.GridColor1;
                row["GridColor2"] = LanlaNor.AbstractGraphicWindow.GridColor2;
                row["GridColor3"] = LanlaNor.AbstractGraphicWindow.GridColor3;
                row["FloorColor1"] = LanlaNor.AbstractGraphicWindow.FloorColor1;
                row["FloorColor2"] = LanlaNor.AbstractGraphicWindow.FloorColor2;
                row["FloorColor3"] = LanlaNor.AbstractGraphicWindow.FloorColor3;
                // The four radial-menu colours are a normal and a highlight back colour and a
                // normal and a highlight fore colour, saved in that column order.
                row["RadialMenuBackColor1"] = RadialMenuUnit.RadialMenuItem.fixedBackColor.ToArgb();
                row["RadialMenuBackColor2"] = RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor.ToArgb();
                row["RadialMenuForeColor1"] = RadialMenuUnit.RadialMenuItem.fixedForeColor.ToArgb();
                row["RadialMenuForeColor2"] = RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor.ToArgb();
                row["SmartTipsBackColor1"] = SmartTipsSystem.SmartTipsBackColor1.ToArgb();
                row["SmartTipsBackColor2"] = SmartTipsSystem.SmartTipsBackColor2.ToArgb();
                row["SmartTipsTextColor"] = SmartTipsSystem.SmartTipsTextColor.ToArgb();
                row["SmartTipsBackColorHighlight"] = SmartTipsSystem.SmartTipsBackColorHighlight.ToArgb();
                row["SmartTipsTextColorHighlight"] = SmartTipsSystem.SmartTipsTextColorHighlight.ToArgb();
                // The gizmo colours are static members of BaseGismo, so they are shared by every
                // gizmo rather than belonging to this window.
                row["XColor"] = BaseGismo.XColor.ToArgb();
                row["YColor"] = BaseGismo.YColor.ToArgb();
                row["ZColor"] = BaseGismo.ZColor.ToArgb();
                row["PivotColor"] = BaseGismo.PivotColor.ToArgb();
                row["HighlightColor"] = BaseGismo.HighlightColor.ToArgb();
                row["RotationOuterCircleColor"] = BaseGismo.RotationOuterCircleColor.ToArgb();
                row["RotationSphereColor"] = BaseGismo.RotationSphereColor.ToArgb();
                row["RotationAreaColor"] = BaseGismo.RotationAreaColor.ToArgb();
                // The three alpha values are stored as they are, without ToArgb. They are kept
                // separate from the RGB colours above them.
                row["HighlightColorAlpha"] = BaseGismo.HighlightColorAlpha;
                row["RotationSphereColorAlpha"] = BaseGismo.RotationSphereColorAlpha;
                row["RotationAreaColorAlpha"] = BaseGismo.RotationAreaColorAlpha;
                // RadialMenuItem.Opacity goes into the float column declared for it. A value the
                // column can't convert to float throws here.
                row["RadialMenuItemOpacity"] = RadialMenuUnit.RadialMenuItem.Opacity;
                row["modelHighlightColor2"] = LanlaNor.AbstractGraphicWindow.modelHighlightColor2.ToArgb();
                row["ViewGridAlpha"] = LanlaNor.AbstractGraphicWindow.ViewGridAlpha;
                row["FloorGridAlpha"] = Floor.FloorGridAlpha;
                row["WorkplaneGridAlpha"] = Floor.WorkplaneGridAlpha;
                // These are instance fields of this window, unlike the static class-level settings
                // above. The file therefore records this window's values for them.
                row["sceneWindowBackColor1"] = sceneWindowBackColor1.ToArgb();
                row["sceneWindowBackColor2"] = sceneWindowBackColor2.ToArgb();
                row["GlobalAmbientColor"] = GlobalAmbientColor.ToArgb();
                // This reads diffuse, ambient and specular from lights[0], lights[1] and
                // lights[2], so lights must hold at least three entries. With fewer entries the
                // index throws, the catch reports the error, and nothing is saved. Lights beyond
                // the third are not saved.
                row["FirstLightColor"] = lights[0].Diffuse.ToArgb();
                row["FirstLightColorAmbient"] = lights[0].Ambient.ToArgb();
                row["FirstLightColorSpecular"] = lights[0].Specular.ToArgb();
                row["SecondLightColor"] = lights[1].Diffuse.ToArgb();
                row["SecondLightColorAmbient"] = lights[1].Ambient.ToArgb();
                row["SecondLightColorSpecular"] = lights[1].Specular.ToArgb();
                row["ThirdLightColor"] = lights[2].Diffuse.ToArgb();
                row["ThirdLightColorAmbient"] = lights[2].Ambient.ToArgb();
                row["ThirdLightColorSpecular"] = lights[2].Specular.ToArgb();
                // floor.alphaValue is read from this window's floor instance, so floor must not be
                // null at save time, or the catch path runs.
                row["FloorAlpha"] = floor.alphaValue;
                row["modelVertexColor"] = modelVertexColor.ToArgb();
                row["modelSelectionColor"] = modelSelectionColor.ToArgb();
                row["modelSoftColor"] = modelSoftColor.ToArgb();
                row["modelSoftColor2"] = modelSoftColor2.ToArgb();
                row["modelBackFaceColor"] = modelBackFaceColor.ToArgb();
                // The UV-wrapping colours are static members of BaseCharacterHolder. Apart from
                // the opacity entry, each one is packed with ToArgb.
                row["UVWrapingLineColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingLineColorStatic.ToArgb();
                row["UVWrapingSeamColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingSeamColorStatic.ToArgb();
                row["UVWrapingBgColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingBgColorStatic.ToArgb();
                row["UVWrapingSelectionColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingSelectionColorStatic.ToArgb();
                row["UVWrapingSoftSelectionColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingSoftSelectionColorStatic.ToArgb();
                row["UVWrapingUnselectionColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingUnselectionColorStatic.ToArgb();
                row["UVWrapingGridColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingGridColorStatic.ToArgb();
                row["UVWrapingPeltControlColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingPeltControlColorStatic.ToArgb();
                row["UVWrapingPeltEdgeTensionColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingPeltEdgeTensionColorStatic.ToArgb();
                row["UVWrapingPeltEdgeTensionShrunkColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingPeltEdgeTensionShrunkColorStatic.ToArgb();
                row["UVWrapingPolyColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingPolyColorStatic.ToArgb();
                // Unlike its neighbours, the UV-wrapping poly opacity is stored as it is rather
                // than through ToArgb.
                row["UVWrapingPolyColorOpacityStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingPolyColorOpacityStatic;
                row["UVWrapingTileGridColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingTileGridColorStatic.ToArgb();
                row["UVWrapingTileGridColorNormalStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingTileGridColorNormalStatic.ToArgb();
                // The three workplane colours are stored as they are, in the same way as the grid
                // and floor colours.
                row["WorkplaneColor1"] = LanlaNor.AbstractGraphicWindow.WorkplaneColor1;
                row["WorkplaneColor2"] = LanlaNor.AbstractGraphicWindow.WorkplaneColor2;
                row["WorkplaneColor3"] = LanlaNor.AbstractGraphicWindow.WorkplaneColor3;
                row["PrimitiveObjectAmbientColor"] = primitiveObjectAmbientColor.ToArgb();
                row["PrimitiveObjectEmissiveColor"] = primitiveObjectEmissiveColor.ToArgb();
                row["PrimitiveObjectSpecularColor"] = primitiveObjectSpecularColor.ToArgb();
                row["PrimitiveObjectSpecularPower"] = primitiveObjectSpecularPower;
                // The column name and the source member differ here. Code that reads the file back
                // must use the column name transformationValueDisplayColor.
                row["transformationValueDisplayColor"] = LanlaNor.AbstractGraphicWindow.clrTransformationValueDisplay;
                row["CreaseEdgeThickColor"] = ModelDesigner.CreaseEdgeThickColor.ToArgb();
                row["CreaseEdgeThinColor"] = ModelDesigner.CreaseEdgeThinColor.ToArgb();
                // The edge-normal and UV-seam colours are stored as they are. The crease, open,
                // hard and creation edge colours around them go through ToArgb.
                row["EdgeNormalColor1"] = ModelDesigner.EdgeNormalColor1;
                row["EdgeNormalColor2"] = ModelDesigner.EdgeNormalColor2;
                row["EdgeNormalColorInactive"] = ModelDesigner.EdgeNormalColorInactive;
                row["EdgeUVSeamColor"] = ModelDesigner.EdgeUVSeamColor;
                row["OpenEdgeColor"] = ModelDesigner.OpenEdgeColor.ToArgb();
                row["HardEdgeColor"] = ModelDesigner.HardEdgeColor.ToArgb();
                // The column named HardEdgeColor2 holds
                // ModelDesigner.HardenSoftenFlaggedEdgeColor. Anything that reads this value back
                // has to look it up under HardEdgeColor2.
                row["HardEdgeColor2"] = ModelDesigner.HardenSoftenFlaggedEdgeColor.ToArgb();
                row["CreationEdgeColor"] = ModelDesigner.CreationEdgeColor.ToArgb();
                // The seven Curve colours are static members of LanlaNor.Curve, stored as they are
                // in int columns.
                row["CurveLineColor"] = LanlaNor.Curve.CurveLineColor;
                row["CurveLineHighLightColor"] = LanlaNor.Curve.CurveLineHighLightColor;
                row["CurvePointColorActive"] = LanlaNor.Curve.CurvePointColorActive;
                row["CurvePointColorInactive"] = LanlaNor.Curve.CurvePointColorInactive;
                row["CurvePointColorSelected"] = LanlaNor.Curve.CurvePointColorSelected;
                row["CurveTangentColorY"] = LanlaNor.Curve.CurveTangentColorY;
                row["CurveTangentColorXZ"] = LanlaNor.Curve.CurveTangentColorXZ;
                row["clrLastExecutedCommand"] = clrLastExecutedCommand;
                // The field clrKeyStates goes into the column spelled clrKeysTates. That spelling
                // is the key in the file and must be kept as it is.
                row["clrKeysTates"] = clrKeyStates;
                row["HUDColor"] = LanlaNor.AbstractGraphicWindow.HUDColor.ToArgb();
                row["GuidLineColor"] = ModelDesigner.GuidLineColor;
                // The three Instance edge-normal colours are the last ModelDesigner values saved,
                // and they are stored as they are.
                row["EdgeNormalColor1Instance"] = ModelDesigner.EdgeNormalColor1Instance;
                row["EdgeNormalColor2Instance"] = ModelDesigner.EdgeNormalColor2Instance;
                row["EdgeNormalColorInactiveInstance"] = ModelDesigner.EdgeNormalColorInactiveInstance;
                // The cast requires mainForm to be an AnimationDesignForm. Any other type throws
                // InvalidCastException. A null mainForm casts to null, and reading
                // AutoHideButtonColor from it then throws. Both cases end in the catch block.
                var autoHideButtonColor = ((AnimationDesignForm)this.mainForm).AutoHideButtonColor;
                // AutoHideButtonColor is the only optional value. When it is null, the column
                // stays DBNull and the rest of the file is still written.
                if (autoHideButtonColor != null)
                {
                    // The value is read through the object's color member and packed with ToArgb
                    // like the other colours.
                    row["AutoHideButtonColor"] = autoHideButtonColor.color.ToArgb();
                }

                // WriteSchema places the XSD inside the file, so reading it back restores the int
                // and float column types instead of treating every value as a string. WriteXml
                // creates fileName or replaces an existing file. A DBNull column, such as an unset
                // AutoHideButtonColor, is left out of the row element.
                ds.WriteXml(fileName, XmlWriteMode.WriteSchema);
            }
            catch (System.Exception err)
            {
                // Every failure is reported the same way, whether it comes from a conversion, an
                // index, a cast or file I/O. The caller is told that saving failed but not why.
                OnSettingSavingError();
                // The exception details are shown to the user only when the static debug flag is
                // set. Otherwise the error is reported only through OnSettingSavingError.
                if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(err.ToString());
                }
            }
        }
    }
}
