/*
 * Saves this operation's brush settings into a DataSet as a one-row table named "TweakOp", then
 * passes the same DataSet to the base class. The table has float columns for twelve brush radii.
 * For a general set and eleven per-mode sets, it also has three viewport values in each of four
 * numbered slots. Radii come from instance fields. Viewport values are read from twelve lookup
 * tables keyed by the graphic window's present targets, and a target's position in that list picks
 * the slot digit. The base call runs last, after this table and its row are complete.
 */
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Media;
using SlimDX;
using SlimDX.Direct3D9;
using BoundingBox = SlimDX.BoundingBox;
using BoundingSphere = SlimDX.BoundingSphere;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using Timer = System.Windows.Forms.Timer;

namespace LanlaNor.AnimationDesign
{
	public partial class TweakOp : BaseModelingOperation
	{
        /// <summary>
        /// Works in three stages: declare the whole column schema, add and fill the single row,
        /// then delegate to the base implementation. A null ds fails at the first ds.Tables access
        /// with a NullReferenceException. If the DataSet already holds a table named "TweakOp" in
        /// the same namespace, ds.Tables.Add throws DuplicateNameException. So each call needs a
        /// DataSet that does not yet contain this table, and calling it twice on one DataSet fails
        /// on the second call.
        /// </summary>
        public override void SavePrimitiveSettings(DataSet ds)
        {
            // The table name is the key under which this block of settings sits in the DataSet.
            // Any reader has to ask for exactly this string.
            DataTable dataTable = new DataTable("TweakOp");
            // The table is attached before it has any columns, which DataTable allows. The order
            // matters only for position: this table comes before anything the base call adds to
            // ds.Tables at the end.
            ds.Tables.Add(dataTable);
            // Columns 0 to 11 (zero-based ordinals) are the radii: the general one first, then
            // pull, push, inflate, cave, relax, relaxUV, move, flatten, pinch, extend and morph.
            // The viewport groups below follow the same mode order. Every column in this table is
            // typed float.
            dataTable.Columns.Add(new DataColumn("paintRadius",typeof(float)));
            dataTable.Columns.Add(new DataColumn("paintRadius_pull", typeof(float)));
            dataTable.Columns.Add(new DataColumn("paintRadius_push", typeof(float)));
            dataTable.Columns.Add(new DataColumn("paintRadius_inflate", typeof(float)));
            dataTable.Columns.Add(new DataColumn("paintRadius_cave", typeof(float)));
            dataTable.Columns.Add(new DataColumn("paintRadius_relax", typeof(float)));
            dataTable.Columns.Add(new DataColumn("paintRadius_relaxUV", typeof(float)));
            dataTable.Columns.Add(new DataColumn("paintRadius_move", typeof(float)));
            dataTable.Columns.Add(new DataColumn("paintRadius_flatten", typeof(float)));
            dataTable.Columns.Add(new DataColumn("paintRadius_pinch", typeof(float)));
            dataTable.Columns.Add(new DataColumn("paintRadius_extend", typeof(float)));
            dataTable.Columns.Add(new DataColumn("paintRadius_morph", typeof(float)));

            // Ordinals 12 to 23 are the general viewport values, read from viewportScaleInfoTable
            // and named without a mode infix. Each slot is a triple of eyeLineLength, scale and
            // size. The trailing digit is the index of the present target in the graphic window's
            // list at save time. It ties values to list position, not to any property of the
            // target.
            dataTable.Columns.Add(new DataColumn("eyeLineLength0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size0", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size1", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size2", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size3", typeof(float)));


            // Pull occupies ordinals 24 to 35. Within any mode group, a column's ordinal is the
            // group start plus three times the slot plus 0, 1 or 2 for eyeLineLength, scale or
            // size. Example: size_pull2 is 24 + 3*2 + 2 = 32.
            dataTable.Columns.Add(new DataColumn("eyeLineLength_pull0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_pull0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_pull0", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_pull1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_pull1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_pull1", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_pull2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_pull2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_pull2", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_pull3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_pull3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_pull3", typeof(float)));

           
            // Push occupies ordinals 36 to 47, so after this group the table has 48 columns.
            // eyeLineLength_push0 is at 36 and size_push3 at 36 + 9 + 2 = 47.
            dataTable.Columns.Add(new DataColumn("eyeLineLength_push0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_push0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_push0", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_push1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_push1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_push1", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_push2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_push2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_push2", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_push3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_push3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_push3", typeof(float)));
           
            
          
            // Inflate occupies ordinals 48 to 59. Each mode group adds exactly twelve columns:
            // four slots times three values.
            dataTable.Columns.Add(new DataColumn("eyeLineLength_inflate0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_inflate0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_inflate0", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_inflate1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_inflate1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_inflate1", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_inflate2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_inflate2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_inflate2", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_inflate3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_inflate3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_inflate3", typeof(float)));

    
           
            // Cave occupies ordinals 60 to 71. Its names follow the same field_mode plus digit
            // pattern, e.g. scale_cave1 at 60 + 3 + 1 = 64.
            dataTable.Columns.Add(new DataColumn("eyeLineLength_cave0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_cave0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_cave0", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_cave1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_cave1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_cave1", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_cave2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_cave2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_cave2", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_cave3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_cave3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_cave3", typeof(float)));

      
        
           
            // Relax occupies ordinals 72 to 83. These columns are distinct from the relaxUV group
            // that follows, which has its own radius and table.
            dataTable.Columns.Add(new DataColumn("eyeLineLength_relax0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_relax0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_relax0", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_relax1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_relax1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_relax1", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_relax2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_relax2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_relax2", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_relax3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_relax3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_relax3", typeof(float)));

          


            // RelaxUV occupies ordinals 84 to 95. "relaxUV" is the whole mode infix, so the names
            // read like eyeLineLength_relaxUV0.
            dataTable.Columns.Add(new DataColumn("eyeLineLength_relaxUV0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_relaxUV0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_relaxUV0", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_relaxUV1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_relaxUV1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_relaxUV1", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_relaxUV2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_relaxUV2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_relaxUV2", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_relaxUV3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_relaxUV3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_relaxUV3", typeof(float)));

          

            // Move occupies ordinals 96 to 107. After this group, 108 of the table's columns are
            // declared.
            dataTable.Columns.Add(new DataColumn("eyeLineLength_move0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_move0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_move0", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_move1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_move1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_move1", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_move2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_move2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_move2", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_move3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_move3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_move3", typeof(float)));

          


            // Flatten occupies ordinals 108 to 119, e.g. size_flatten1 at 108 + 3 + 2 = 113.
            dataTable.Columns.Add(new DataColumn("eyeLineLength_flatten0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_flatten0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_flatten0", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_flatten1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_flatten1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_flatten1", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_flatten2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_flatten2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_flatten2", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_flatten3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_flatten3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_flatten3", typeof(float)));

         


            // Pinch occupies ordinals 120 to 131.
            dataTable.Columns.Add(new DataColumn("eyeLineLength_pinch0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_pinch0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_pinch0", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_pinch1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_pinch1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_pinch1", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_pinch2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_pinch2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_pinch2", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_pinch3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_pinch3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_pinch3", typeof(float)));


          

            // Extend occupies ordinals 132 to 143.
            dataTable.Columns.Add(new DataColumn("eyeLineLength_extend0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_extend0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_extend0", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_extend1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_extend1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_extend1", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_extend2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_extend2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_extend2", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_extend3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_extend3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_extend3", typeof(float)));



            // Morph occupies ordinals 144 to 155, which brings the total to 156 columns: 12 radii,
            // 12 general viewport values and 11 modes times 4 slots times 3 values. The fill code
            // below writes to these names, so a column renamed or removed here makes the matching
            // assignment throw ArgumentException for an unknown column.
            dataTable.Columns.Add(new DataColumn("eyeLineLength_morph0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_morph0", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_morph0", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_morph1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_morph1", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_morph1", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_morph2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_morph2", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_morph2", typeof(float)));

            dataTable.Columns.Add(new DataColumn("eyeLineLength_morph3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("scale_morph3", typeof(float)));
            dataTable.Columns.Add(new DataColumn("size_morph3", typeof(float)));



            // NewRow gives a row shaped by all 156 columns. Every field starts as DBNull because
            // none of the columns sets a default value. The row belongs to no table's Rows until
            // the next line adds it.
            DataRow row = dataTable.NewRow();
            // The row is added while still empty and filled afterwards; assigning through its
            // indexer still writes into the table's row. This is the only row ever added, so the
            // table carries exactly one set of settings.
            dataTable.Rows.Add(row);
            // The general radius is taken from paintRadiusInternal2 and each mode radius from the
            // field with that mode's name plus a trailing 2. All twelve are written
            // unconditionally, so no radius column is left DBNull. Each is cast to float to match
            // the column type.
            row["paintRadius"] = (float)this.paintRadiusInternal2;
            row["paintRadius_pull"] = (float)this.paintRadius_pull2;
            row["paintRadius_push"] = (float)this.paintRadius_push2;
            row["paintRadius_inflate"] = (float)this.paintRadius_inflate2;

            // The remaining mode radii are written in the same order their columns were declared,
            // one field per column with no checks.
            row["paintRadius_cave"] = (float)this.paintRadius_cave2;
            row["paintRadius_relax"] = (float)this.paintRadius_relax2;
            row["paintRadius_relaxUV"] = (float)this.paintRadius_relaxUV2;
            row["paintRadius_move"] = (float)this.paintRadius_move2;
            row["paintRadius_flatten"] = (float)this.paintRadius_flatten2;
            row["paintRadius_pinch"] = (float)this.paintRadius_pinch2;
            row["paintRadius_extend"] = (float)this.paintRadius_extend2;
            row["paintRadius_morph"] = (float)this.paintRadius_morph2;
            // The loop goes by index rather than by element, because the index picks the column
            // suffix. The target list is reached through the same cast on every test of the loop
            // condition and again in the body. With an empty list the body never runs and only the
            // radii are saved. Targets at index 4 or higher match no branch, so their viewport
            // values are not written.
            for (int i = 0; i < ((AbstractGraphicWindow)modelDesigner.graphicWindow).presentTargets.Count; i++)
            {
               
                // The element is cast to PresentTarget and then used as the key into all twelve
                // viewport tables, so one target has an independent scale record per mode.
                AbstractGraphicWindow.PresentTarget pt = (AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)modelDesigner.graphicWindow).presentTargets[i];
                // The four branches differ only in the digit at the end of every column name.
                // Example: with two targets, i = 0 fills the columns ending in 0 and i = 1 those
                // ending in 1. Everything ending in 2 or 3 stays DBNull.
                if (i == 0)
                {
                    // A null entry skips just this triple, leaving eyeLineLength0, scale0 and
                    // size0 as DBNull. Each of the twelve tables is tested on its own, so one
                    // target can have saved values for some modes and none for others.
                    if (viewportScaleInfoTable[pt] != null)
                    {
                        // The entry is cast to ViewportScaleInfo separately for each of its three
                        // fields. Each field is narrowed to float before it is stored.
                        row["eyeLineLength0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable[pt]).eyeLineLength;
                        row["scale0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable[pt]).scale;
                        row["size0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable[pt]).size;
                    }

                    // Same null rule for pull: only a non-null entry writes the three _pull0
                    // columns.
                    if (viewportScaleInfoTable_pull[pt] != null)
                    {
                        row["eyeLineLength_pull0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pull[pt]).eyeLineLength;
                        row["scale_pull0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pull[pt]).scale;
                        row["size_pull0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pull[pt]).size;
                    }
                    // Push, inflate, cave and the remaining checks repeat the pattern in
                    // column-declaration order. Each writes only its own mode's three columns for
                    // slot 0.
                    if (viewportScaleInfoTable_push[pt] != null)
                    {
                        row["eyeLineLength_push0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_push[pt]).eyeLineLength;
                        row["scale_push0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_push[pt]).scale;
                        row["size_push0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_push[pt]).size;
                    }
                    if (viewportScaleInfoTable_inflate[pt] != null)
                    {
                        row["eyeLineLength_inflate0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_inflate[pt]).eyeLineLength;
                        row["scale_inflate0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_inflate[pt]).scale;
                        row["size_inflate0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_inflate[pt]).size;
                    }
                    if (viewportScaleInfoTable_cave[pt] != null)
                    {
                        row["eyeLineLength_cave0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_cave[pt]).eyeLineLength;
                        row["scale_cave0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_cave[pt]).scale;
                        row["size_cave0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_cave[pt]).size;
                    }
                    if (viewportScaleInfoTable_relax[pt] != null)
                    {
                        row["eyeLineLength_relax0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relax[pt]).eyeLineLength;
                        row["scale_relax0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relax[pt]).scale;
                        row["size_relax0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relax[pt]).size;
                    }
                    if (viewportScaleInfoTable_relaxUV[pt] != null)
                    {
                        row["eyeLineLength_relaxUV0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relaxUV[pt]).eyeLineLength;
                        row["scale_relaxUV0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relaxUV[pt]).scale;
                        row["size_relaxUV0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relaxUV[pt]).size;
                    }
                    // The move entry for this target, if present, fills ordinals 96, 97 and 98:
                    // the slot-0 triple of the move group.
                    if (viewportScaleInfoTable_move[pt] != null)
                    {
                        row["eyeLineLength_move0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_move[pt]).eyeLineLength;
                        row["scale_move0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_move[pt]).scale;
                        row["size_move0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_move[pt]).size;
                    }
                    if (viewportScaleInfoTable_flatten[pt] != null)
                    {
                        row["eyeLineLength_flatten0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_flatten[pt]).eyeLineLength;
                        row["scale_flatten0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_flatten[pt]).scale;
                        row["size_flatten0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_flatten[pt]).size;
                    }
                    if (viewportScaleInfoTable_pinch[pt] != null)
                    {
                        row["eyeLineLength_pinch0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pinch[pt]).eyeLineLength;
                        row["scale_pinch0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pinch[pt]).scale;
                        row["size_pinch0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pinch[pt]).size;
                    }
                    if (viewportScaleInfoTable_extend[pt] != null)
                    {
                        row["eyeLineLength_extend0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_extend[pt]).eyeLineLength;
                        row["scale_extend0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_extend[pt]).scale;
                        row["size_extend0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_extend[pt]).size;
                    }
                    // Morph is the last mode checked for slot 0. Its non-null entry fills ordinals
                    // 144 to 146.
                    if (viewportScaleInfoTable_morph[pt] != null)
                    {
                        row["eyeLineLength_morph0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_morph[pt]).eyeLineLength;
                        row["scale_morph0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_morph[pt]).scale;
                        row["size_morph0"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_morph[pt]).size;
                    }

                }
                else if (i == 1)
                {
                    // Second present target: the same twelve checks, writing the columns whose
                    // names end in 1. That is ordinals 15 to 17 for the general triple and group
                    // start plus 3 to 5 for each mode.
                    if (viewportScaleInfoTable[pt] != null)
                    {
                        row["eyeLineLength1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable[pt]).eyeLineLength;
                        row["scale1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable[pt]).scale;
                        row["size1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable[pt]).size;
                    }

                    // The pull triple for slot 1 lands at ordinals 27, 28 and 29.
                    if (viewportScaleInfoTable_pull[pt] != null)
                    {
                        row["eyeLineLength_pull1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pull[pt]).eyeLineLength;
                        row["scale_pull1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pull[pt]).scale;
                        row["size_pull1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pull[pt]).size;
                    }
                    if (viewportScaleInfoTable_push[pt] != null)
                    {
                        row["eyeLineLength_push1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_push[pt]).eyeLineLength;
                        row["scale_push1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_push[pt]).scale;
                        row["size_push1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_push[pt]).size;
                    }
                    if (viewportScaleInfoTable_inflate[pt] != null)
                    {
                        row["eyeLineLength_inflate1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_inflate[pt]).eyeLineLength;
                        row["scale_inflate1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_inflate[pt]).scale;
                        row["size_inflate1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_inflate[pt]).size;
                    }
                    if (viewportScaleInfoTable_cave[pt] != null)
                    {
                        row["eyeLineLength_cave1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_cave[pt]).eyeLineLength;
                        row["scale_cave1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_cave[pt]).scale;
                        row["size_cave1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_cave[pt]).size;
                    }
                    if (viewportScaleInfoTable_relax[pt] != null)
                    {
                        row["eyeLineLength_relax1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relax[pt]).eyeLineLength;
                        row["scale_relax1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relax[pt]).scale;
                        row["size_relax1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relax[pt]).size;
                    }
                    if (viewportScaleInfoTable_relaxUV[pt] != null)
                    {
                        row["eyeLineLength_relaxUV1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relaxUV[pt]).eyeLineLength;
                        row["scale_relaxUV1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relaxUV[pt]).scale;
                        row["size_relaxUV1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relaxUV[pt]).size;
                    }
                    if (viewportScaleInfoTable_move[pt] != null)
                    {
                        row["eyeLineLength_move1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_move[pt]).eyeLineLength;
                        row["scale_move1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_move[pt]).scale;
                        row["size_move1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_move[pt]).size;
                    }
                    if (viewportScaleInfoTable_flatten[pt] != null)
                    {
                        row["eyeLineLength_flatten1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_flatten[pt]).eyeLineLength;
                        row["scale_flatten1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_flatten[pt]).scale;
                        row["size_flatten1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_flatten[pt]).size;
                    }
                    if (viewportScaleInfoTable_pinch[pt] != null)
                    {
                        row["eyeLineLength_pinch1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pinch[pt]).eyeLineLength;
                        row["scale_pinch1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pinch[pt]).scale;
                        row["size_pinch1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pinch[pt]).size;
                    }
                    if (viewportScaleInfoTable_extend[pt] != null)
                    {
                        row["eyeLineLength_extend1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_extend[pt]).eyeLineLength;
                        row["scale_extend1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_extend[pt]).scale;
                        row["size_extend1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_extend[pt]).size;
                    }
                    // Morph for slot 1 fills ordinals 147 to 149.
                    if (viewportScaleInfoTable_morph[pt] != null)
                    {
                        row["eyeLineLength_morph1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_morph[pt]).eyeLineLength;
                        row["scale_morph1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_morph[pt]).scale;
                        row["size_morph1"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_morph[pt]).size;
                    }
               }
                else if (i == 2)
                {
                    // Third present target: every column written here ends in 2. That is group
                    // start plus 6 to 8, e.g. 18 to 20 for the general triple.
                    if (viewportScaleInfoTable[pt] != null)
                    {
                        row["eyeLineLength2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable[pt]).eyeLineLength;
                        row["scale2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable[pt]).scale;
                        row["size2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable[pt]).size;
                    }

                    // The pull triple for slot 2 lands at ordinals 30 to 32.
                    if (viewportScaleInfoTable_pull[pt] != null)
                    {
                        row["eyeLineLength_pull2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pull[pt]).eyeLineLength;
                        row["scale_pull2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pull[pt]).scale;
                        row["size_pull2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pull[pt]).size;
                    }
                    if (viewportScaleInfoTable_push[pt] != null)
                    {
                        row["eyeLineLength_push2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_push[pt]).eyeLineLength;
                        row["scale_push2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_push[pt]).scale;
                        row["size_push2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_push[pt]).size;
                    }
                    if (viewportScaleInfoTable_inflate[pt] != null)
                    {
                        row["eyeLineLength_inflate2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_inflate[pt]).eyeLineLength;
                        row["scale_inflate2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_inflate[pt]).scale;
                        row["size_inflate2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_inflate[pt]).size;
                    }
                    if (viewportScaleInfoTable_cave[pt] != null)
                    {
                        row["eyeLineLength_cave2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_cave[pt]).eyeLineLength;
                        row["scale_cave2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_cave[pt]).scale;
                        row["size_cave2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_cave[pt]).size;
                    }
                    if (viewportScaleInfoTable_relax[pt] != null)
                    {
                        row["eyeLineLength_relax2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relax[pt]).eyeLineLength;
                        row["scale_relax2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relax[pt]).scale;
                        row["size_relax2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relax[pt]).size;
                    }
                    if (viewportScaleInfoTable_relaxUV[pt] != null)
                    {
                        row["eyeLineLength_relaxUV2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relaxUV[pt]).eyeLineLength;
                        row["scale_relaxUV2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relaxUV[pt]).scale;
                        row["size_relaxUV2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relaxUV[pt]).size;
                    }
                    if (viewportScaleInfoTable_move[pt] != null)
                    {
                        row["eyeLineLength_move2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_move[pt]).eyeLineLength;
                        row["scale_move2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_move[pt]).scale;
                        row["size_move2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_move[pt]).size;
                    }
                    if (viewportScaleInfoTable_flatten[pt] != null)
                    {
                        row["eyeLineLength_flatten2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_flatten[pt]).eyeLineLength;
                        row["scale_flatten2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_flatten[pt]).scale;
                        row["size_flatten2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_flatten[pt]).size;
                    }
                    if (viewportScaleInfoTable_pinch[pt] != null)
                    {
                        row["eyeLineLength_pinch2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pinch[pt]).eyeLineLength;
                        row["scale_pinch2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pinch[pt]).scale;
                        row["size_pinch2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pinch[pt]).size;
                    }
                    if (viewportScaleInfoTable_extend[pt] != null)
                    {
                        row["eyeLineLength_extend2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_extend[pt]).eyeLineLength;
                        row["scale_extend2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_extend[pt]).scale;
                        row["size_extend2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_extend[pt]).size;
                    }
                    // Morph for slot 2 fills ordinals 150 to 152.
                    if (viewportScaleInfoTable_morph[pt] != null)
                    {
                        row["eyeLineLength_morph2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_morph[pt]).eyeLineLength;
                        row["scale_morph2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_morph[pt]).scale;
                        row["size_morph2"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_morph[pt]).size;
                    }
                }
                else if (i == 3)
                {
                    // Fourth present target, suffix 3: the highest slot the schema has columns
                    // for. The triples sit at group start plus 9 to 11.
                    if (viewportScaleInfoTable[pt] != null)
                    {
                        row["eyeLineLength3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable[pt]).eyeLineLength;
                        row["scale3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable[pt]).scale;
                        row["size3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable[pt]).size;
                    }

                    // The pull triple for slot 3 lands at ordinals 33 to 35, the last pull
                    // columns.
                    if (viewportScaleInfoTable_pull[pt] != null)
                    {
                        row["eyeLineLength_pull3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pull[pt]).eyeLineLength;
                        row["scale_pull3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pull[pt]).scale;
                        row["size_pull3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pull[pt]).size;
                    }
                    if (viewportScaleInfoTable_push[pt] != null)
                    {
                        row["eyeLineLength_push3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_push[pt]).eyeLineLength;
                        row["scale_push3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_push[pt]).scale;
                        row["size_push3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_push[pt]).size;
                    }
                    if (viewportScaleInfoTable_inflate[pt] != null)
                    {
                        row["eyeLineLength_inflate3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_inflate[pt]).eyeLineLength;
                        row["scale_inflate3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_inflate[pt]).scale;
                        row["size_inflate3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_inflate[pt]).size;
                    }
                    if (viewportScaleInfoTable_cave[pt] != null)
                    {
                        row["eyeLineLength_cave3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_cave[pt]).eyeLineLength;
                        row["scale_cave3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_cave[pt]).scale;
                        row["size_cave3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_cave[pt]).size;
                    }
                    if (viewportScaleInfoTable_relax[pt] != null)
                    {
                        row["eyeLineLength_relax3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relax[pt]).eyeLineLength;
                        row["scale_relax3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relax[pt]).scale;
                        row["size_relax3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relax[pt]).size;
                    }
                    if (viewportScaleInfoTable_relaxUV[pt] != null)
                    {
                        row["eyeLineLength_relaxUV3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relaxUV[pt]).eyeLineLength;
                        row["scale_relaxUV3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relaxUV[pt]).scale;
                        row["size_relaxUV3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_relaxUV[pt]).size;
                    }
                    if (viewportScaleInfoTable_move[pt] != null)
                    {
                        row["eyeLineLength_move3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_move[pt]).eyeLineLength;
                        row["scale_move3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_move[pt]).scale;
                        row["size_move3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_move[pt]).size;
                    }
                    if (viewportScaleInfoTable_flatten[pt] != null)
                    {
                        row["eyeLineLength_flatten3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_flatten[pt]).eyeLineLength;
                        row["scale_flatten3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_flatten[pt]).scale;
                        row["size_flatten3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_flatten[pt]).size;
                    }
                    if (viewportScaleInfoTable_pinch[pt] != null)
                    {
                        row["eyeLineLength_pinch3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pinch[pt]).eyeLineLength;
                        row["scale_pinch3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pinch[pt]).scale;
                        row["size_pinch3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_pinch[pt]).size;
                    }
                    if (viewportScaleInfoTable_extend[pt] != null)
                    {
                        row["eyeLineLength_extend3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_extend[pt]).eyeLineLength;
                        row["scale_extend3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_extend[pt]).scale;
                        row["size_extend3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_extend[pt]).size;
                    }
                    // Morph for slot 3 fills ordinals 153 to 155, the final three columns of the
                    // table.
                    if (viewportScaleInfoTable_morph[pt] != null)
                    {
                        row["eyeLineLength_morph3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_morph[pt]).eyeLineLength;
                        row["scale_morph3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_morph[pt]).scale;
                        row["size_morph3"] = (float)((ViewportScaleInfo)viewportScaleInfoTable_morph[pt]).size;
                    }
                }
            }
            // The base implementation gets the same DataSet only after this table and its row are
            // complete. Whatever it writes therefore follows the TweakOp table. If any step above
            // throws, the base call is never reached, but the partly built TweakOp table stays in
            // ds.
            base.SavePrimitiveSettings(ds);
		}
    }
}
