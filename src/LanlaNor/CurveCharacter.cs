/*
 * Stores a curve object made of several cubic curves and provides static operations on them, each
 * taking the CurveCharacter and a curve index. The curves list and the animation's curveActions
 * list are kept index-aligned: adding or removing a curve changes both, and removal re-targets the
 * attach indices of vertex actions. Animation data is saved by flattening curve actions, their
 * vertex actions and those actions' steps into three tables of a DataSet written as XML. It is
 * loaded by reading that XML into the same schema and regrouping the rows in the order they were
 * written. Point edits convert world positions into the curve's local frame. They then recompute
 * either the whole curve, when auto-naturalizing, or only the affected tangents or segments, and
 * finally refresh the object radius from curve 0.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml.Serialization;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
    /// <summary>
    /// 封闭的三次方曲线；
    /// 对曲线进行各种操作；
    /// </summary>
    [Character("CurveObject", IsPlayVisible = false, CanHaveMultipleSkin = false)]
    public partial class CurveCharacter : Character, ICurveHolder
    {
        #region 静态变量

        /// 曲线切线操作中, 补偿法线的方向参考；
        public static Vector3 snapPointDir = Vector3.Zero;

        /// 曲线切线操作中, 补偿副法线的方向参考；
        public static ReferenceVector3 snapPointBiDir = null;

        /// 是否保持（以相同颜色）高亮显示；
        public bool alwaysHighlighted = false;
        public static bool AutoNaturalizeOnSelectedAdjSplinePointTransformingSuppressed = false;

        /// <summary>
        /// Static, so one LineContainer is shared by every CurveCharacter instance, whereas
        /// curveLine below belongs to each instance and starts out null.
        /// </summary>
        private static LineContainer curveLineContainer = new LineContainer();
        private SlimDX.Direct3D9.Line curveLine = null;

        /// 是否用线条集表示当前曲线；（可批量绘制同一曲线实例--曲线线条上下文环境中相应的标记会先被清除掉）
        public bool lineList = false;

        /// 曲线构建辅助线；
        public Curve guideLineCurve = null;

        /// 当前曲线实例现实时的那条曲线对象；
        public Curve presentCurve = null;

        /// 当前曲线实例是否在编辑模式下；（不绘制控制点、控制器对象是否可见由顶层CurveObject控制，此此依赖于CurveObject的相应外部标志）
        public bool isInCurveEditMode = false;

        /// 当前曲线实例是否禁界了曲线点的绘制；
        public bool drawPointSuppressed = false;

        /// 曲线爆炸动画的参数；
        public float explodeSpinSpeed = 0;
        public Vector3 explodeSpinDir = Vector3.Zero;
        public Vector3 explodeInfluenceDir = Vector3.Zero;
        public Matrix explodeMatrice = Matrix.Identity;
        public Vector3 explodeInfluenceCenter = Vector3.Zero;
        protected float explosionSize = 1;

        /// 曲线更新外部的进程开关是否阻止了曲线每帧实时更新曲线上各点的绑定位置；
        public bool updatePointsFromeBoneActionSupressed = false;

        public bool canUpdate = true;

        #region 曲线的绑定对象--字段

        /// 绑定到某角色组件上的曲线各顶点与角色组件某相应顶点相绑定；
        public BaseCharacterHolder attachedCharacterHolder = null;
        public BaseComponent attachedComponent = null;
        public BaseVertex[] attachedVertices = null;
        public float[] attachedVertexPositionsInCurve = null;

        public string attachedCharacterHolderName;
        public string attachedComponentName;

        /// 绑定到网格物体上的情形
        public ArrayList attachedVertices2 = null;
        public ArrayList attachedVertexPositionsInCurve2 = null;

        /// 作为拓扑线被绑定在拓扑网格物体上时
        public string cpACharacterHolderName;
        public string cpAComponentName;
        public string cpBCharacterHolderName;
        public string cpBComponentName;

        /// 绑定相关：是否是为拓扑面片而画的拓扑线；
        public bool isForRetopo = false;

        /// 是否正在进行拓扑曲线重叠渲染；
        public bool renderingRetopoLineInGroup = false;

        /// 是否是组合多根拓扑曲线的一根辅助标识曲线；
        public bool isRetopoGroupLine = false;

        #endregion

        #endregion
        #region 动态数据集合和相关方法

        /// <summary>
        /// 设置序列动作数据；
        /// </summary>
        /// <param name="characterIn">特定角色实例</param>
        /// <param name="st">数据缓冲区</param>
        /// <param name="boneAction">当前表示动画的BoneAction实例</param>
        /// <param name="txUser">贴图使用者对象(本例设为null)</param>
        /// <param name="txCharacterGuid">贴图包贮存在角色上的关联Guid(本例设为null)</param>
        /// <param name="txMeshGuid">贴图包贮存在物体上的关联Guid(本例设为null)</param>
        private static void SetSpecialAnimationData(Character characterIn, MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid)
        {
            // All three texture-pack outputs are null on return, because curve animation data
            // never assigns them after this point.
            txUser = null;
            txCharacterGuid = null;
            txMeshGuid = null;
            // Both casts throw InvalidCastException for any other character or action type, so the
            // method only handles curve characters and curve animations.
            CurveCharacter curveCharacter = (CurveCharacter)characterIn;
            CurveCharacterAnimation curveCharacterAnimation = (CurveCharacterAnimation)boneAction;

            // The schema is built before reading, so ReadXml, which ignores any inline schema,
            // fills columns already typed int, float and bool. That typing is what allows the
            // direct unboxing casts further down.
            DataSet ds = GenerateAnimationSepecialDataSet(curveCharacter.TypeName);
            ds.ReadXml(st, XmlReadMode.IgnoreSchema);

            // Tables are looked up by the names set in GenerateAnimationSepecialDataSet, and the
            // DataTableCollection indexer gives null for an unknown name.
            DataTable sccTable = ds.Tables["CurveActionTable"];
            DataTable svacTable = ds.Tables["CurveVertexActionTable"];
            DataTable svacStepTable = ds.Tables["CurveVertexActionStepTable"];

            // When there are no vertex-action rows, the existing curveActions are left untouched,
            // and that includes their enclosed and auto-naturalizing flags.
            if (svacTable.Rows.Count > 0)
            {
                curveCharacterAnimation.curveActionObject.curveActions.Clear();
                // Loop state works as follows. curveIndex and vertexIndex track the current group,
                // curveActionIn and vertexActionsIn collect that curve's vertex actions, and k is
                // the first step row not yet consumed. Rows are expected in the order
                // GetAnimationSepecialDataSetStream writes them: grouped by curve, and within each
                // curve by vertex action.
                int curveIndex = -1;
                int vertexIndex = -1;
                CurveAction curveActionIn = null;
                ArrayList vertexActionsIn = null;
                int k = 0;
                for (int i = 0; i < svacTable.Rows.Count; i++)
                {
                    #region 为曲线构建控制动作数据组

                    //创建新的曲线控制器；
                    if (curveIndex != (int)svacTable.Rows[i]["CurveIndex"])
                    {
                        // A change of CurveIndex closes the previous group, copying its collected
                        // vertex actions into that CurveAction's fixed-size curveVertexActions
                        // array.
                        if (curveActionIn != null)
                        {
                            curveActionIn.curveVertexActions = new CurveVertexAction[vertexActionsIn.Count];
                            for (int k1 = 0; k1 < curveActionIn.curveVertexActions.Length; k1++)
                            {
                                curveActionIn.curveVertexActions[k1] = (CurveVertexAction)vertexActionsIn[k1];
                            }
                        }

                        curveIndex = (int)svacTable.Rows[i]["CurveIndex"];
                        // The VertexIndex column counts vertex actions within one curve, so it
                        // restarts at 0 for every new curve.
                        vertexIndex = 0;
                        // Curves that have no vertex-action rows appear only in CurveActionTable,
                        // so placeholders are inserted here to put the new CurveAction at position
                        // curveIndex. Example: rows for curves 0 and 2 build the list [action0,
                        // placeholder, action2].
                        while (curveCharacterAnimation.curveActionObject.curveActions.Count < curveIndex)
                        {
                            curveCharacterAnimation.curveActionObject.curveActions.Add(new CurveAction(curveCharacterAnimation));
                        }
                        // A fresh CurveAction is appended at index curveIndex, and vertexActionsIn
                        // restarts to collect this curve's vertex actions.
                        curveActionIn = new CurveAction(curveCharacterAnimation);
                        curveCharacterAnimation.curveActionObject.curveActions.Add(curveActionIn);
                        vertexActionsIn = new ArrayList();
                    }
                    #endregion

                    if (curveActionIn != null)
                    {
                        #region 添加一个当前曲线上的新控制器

                        CurveVertexAction curveVertexActionIn = new CurveVertexAction(curveCharacterAnimation);
                        vertexActionsIn.Add(curveVertexActionIn);
                        // curveAttachToIndex is a curve index, which RemoveCurve keeps in step
                        // with removals; there -1 marks a detached action.
                        curveVertexActionIn.curveAttachToIndex = (int)svacTable.Rows[i]["CurveAttachToIndex"];

                        // Step rows are consumed in order starting at k. The scan stops at the
                        // first row that belongs to another curve or vertex and moves k there, so
                        // the next vertex action resumes from that row. A vertex action without
                        // step rows gets an empty steps list, because the first row it checks
                        // already mismatches.
                        for (int j = k; j < svacStepTable.Rows.Count; j++)
                        {
                            DataRow dr1 = svacStepTable.Rows[j];
                            if ((int)dr1["CurveIndex"] == curveIndex && (int)dr1["VertexIndex"] == vertexIndex)
                            {
                                // Each matching row is rebuilt into a CubicPoint holding position,
                                // in-tangent and out-tangent, followed by the step's timing and
                                // softening values.
                                CubicPoint cubicPoint = new CubicPoint();
                                cubicPoint.vPos = new Vector3((float)dr1["vPosX"], (float)dr1["vPosY"], (float)dr1["vPosZ"]);
                                cubicPoint.inTangent = new Vector3((float)dr1["inTangentX"], (float)dr1["inTangentY"], (float)dr1["inTangentZ"]);
                                cubicPoint.outTangent = new Vector3((float)dr1["outTangentX"], (float)dr1["outTangentY"], (float)dr1["outTangentZ"]);
                                CurveVertexActionStep curveVertexActionStepIn = new CurveVertexActionStep(curveVertexActionIn, cubicPoint);
                                curveVertexActionStepIn.curveAttachingPos = (float)dr1["curveAttachingPos"];
                                curveVertexActionStepIn.timeScaleReading = (int)dr1["TimeScaleReading"];
                                curveVertexActionStepIn.softingStart = (bool)dr1["SoftingStart"];
                                curveVertexActionStepIn.softingFinish = (bool)dr1["SoftingFinish"];
                                curveVertexActionStepIn.smothStart = (bool)dr1["SmothStart"];
                                curveVertexActionStepIn.smothFinish = (bool)dr1["SmothFinish"];
                                curveVertexActionStepIn.softTf = (float)dr1["SoftTf"];
                                curveVertexActionStepIn.softTfm = (float)dr1["SoftTfm"];
                                curveVertexActionStepIn.softTr = (float)dr1["SoftTr"];
                                curveVertexActionStepIn.softTrm = (float)dr1["SoftTrm"];

                                curveVertexActionIn.steps.Add(curveVertexActionStepIn);

                            }
                            else
                            {
                                k = j;
                                break;
                            }
                        }
                        #endregion

                    }

                    // Incremented after every vertex-action row, which matches the j counter the
                    // writer stores in VertexIndex.
                    vertexIndex++;
                }

                // The last group has no later change of CurveIndex to close it, so its vertex
                // actions are copied into the array here.
                if (curveActionIn != null)
                {
                    curveActionIn.curveVertexActions = new CurveVertexAction[vertexActionsIn.Count];
                    for (int k1 = 0; k1 < curveActionIn.curveVertexActions.Length; k1++)
                    {
                        curveActionIn.curveVertexActions[k1] = (CurveVertexAction)vertexActionsIn[k1];
                    }
                }

                // Trailing curves without vertex actions are padded in, giving at least one entry
                // per CurveActionTable row; the flag loop below indexes both in parallel.
                while (curveCharacterAnimation.curveActionObject.curveActions.Count < sccTable.Rows.Count)
                {
                    curveCharacterAnimation.curveActionObject.curveActions.Add(new CurveAction(curveCharacterAnimation));
                }

                // Row i of CurveActionTable holds the flags of curve i, because the writer adds
                // one row per curve in list order.
                for (int i = 0; i < curveCharacterAnimation.curveActionObject.curveActions.Count; i++)
                {
                    ((CurveAction)curveCharacterAnimation.curveActionObject.curveActions[i]).isCurveEnclosed = (bool)sccTable.Rows[i]["IsEnclosed"];
                    ((CurveAction)curveCharacterAnimation.curveActionObject.curveActions[i]).isCurveAutoNatralizing = (bool)sccTable.Rows[i]["IsAutoNatralizing"];
                }
            }

            ds.Dispose();
        }


        /// <summary>
        /// 生成数据内存缓冲区；
        /// </summary>
        /// <param name="characterIn">指定的角色实例</param>
        /// <returns></returns>
        private static MemoryStream GetAnimationSepecialDataSetStream(Character characterIn)
        {
            // Flattens the curve animation into three tables: one row per curve with its flags,
            // one row per vertex action tagged with its curve index, and one row per step tagged
            // with curve and vertex index. SetSpecialAnimationData depends on this row ordering to
            // regroup the data.
            CurveCharacter curveCharacter = (CurveCharacter)characterIn;
            CurveCharacterAnimation curveCharacterAnimation = (CurveCharacterAnimation)curveCharacter.boneAction;

            DataSet ds = GenerateAnimationSepecialDataSet(curveCharacter.TypeName);

            DataTable sccTable = ds.Tables["CurveActionTable"];
            DataTable svacTable = ds.Tables["CurveVertexActionTable"];
            DataTable svacStepTable = ds.Tables["CurveVertexActionStepTable"];

            for (int i = 0; i < curveCharacterAnimation.curveActionObject.curveActions.Count; i++)
            {
                CurveAction curveActionIn = (CurveAction)curveCharacterAnimation.curveActionObject.curveActions[i];
                DataRow sccDataRow = sccTable.NewRow();
                // The row is added before its fields are set; the columns have no constraints, so
                // filling it afterwards writes into the row already in the table.
                sccTable.Rows.Add(sccDataRow);
                sccDataRow["IsEnclosed"] = curveActionIn.isCurveEnclosed;
                sccDataRow["IsAutoNatralizing"] = curveActionIn.isCurveAutoNatralizing;

                #region 统计各曲线控制器数据

                // A curve whose curveVertexActions is null still gets its CurveActionTable row, so
                // its flags are saved even without vertex actions.
                if( curveActionIn.curveVertexActions !=null)
                {
                    for (int j = 0; j < curveActionIn.curveVertexActions.Length; j++)
                    {
                        CurveVertexAction curveVertexActionIn = curveActionIn.curveVertexActions[j];
                        DataRow svacDataRow = svacTable.NewRow();
                        svacTable.Rows.Add(svacDataRow);
                        // CurveIndex is the list position i, so reloading restores each action at
                        // the same index.
                        svacDataRow["CurveIndex"] = i;
                        svacDataRow["CurveAttachToIndex"] = curveVertexActionIn.curveAttachToIndex;

                        #region 统计当前控制器的各阶段帧数据

                        foreach (CurveVertexActionStep curveVertexActionStep in curveVertexActionIn.steps)
                        {
                            DataRow svacsDataRow = svacStepTable.NewRow();
                            svacStepTable.Rows.Add(svacsDataRow);
                            svacsDataRow["CurveIndex"] = i;
                            // VertexIndex is j, the position of the vertex action within its
                            // curve, not a point index on the curve.
                            svacsDataRow["VertexIndex"] = j;
                            svacsDataRow["vPosX"] = curveVertexActionStep.point.vPos.X;
                            svacsDataRow["vPosY"] = curveVertexActionStep.point.vPos.Y;
                            svacsDataRow["vPosZ"] = curveVertexActionStep.point.vPos.Z;
                            svacsDataRow["inTangentX"] = curveVertexActionStep.point.inTangent.X;
                            svacsDataRow["inTangentY"] = curveVertexActionStep.point.inTangent.Y;
                            svacsDataRow["inTangentZ"] = curveVertexActionStep.point.inTangent.Z;
                            svacsDataRow["outTangentX"] = curveVertexActionStep.point.outTangent.X;
                            svacsDataRow["outTangentY"] = curveVertexActionStep.point.outTangent.Y;
                            svacsDataRow["outTangentZ"] = curveVertexActionStep.point.outTangent.Z;
                            svacsDataRow["curveAttachingPos"] = curveVertexActionStep.curveAttachingPos;

                            svacsDataRow["TimeScaleReading"] = curveVertexActionStep.timeScaleReading;
                            svacsDataRow["SoftingStart"] = curveVertexActionStep.softingStart;
                            svacsDataRow["SoftingFinish"] = curveVertexActionStep.softingFinish;
                            svacsDataRow["SmothStart"] = curveVertexActionStep.smothStart;
                            svacsDataRow["SmothFinish"] = curveVertexActionStep.smothFinish;
                            svacsDataRow["SoftTf"] = curveVertexActionStep.softTf;
                            svacsDataRow["SoftTfm"] = curveVertexActionStep.softTfm;
                            svacsDataRow["SoftTr"] = curveVertexActionStep.softTr;
                            svacsDataRow["SoftTrm"] = curveVertexActionStep.softTrm;
                        }
                        #endregion
                    }
                }

                #endregion

            }

            // After WriteXml the MemoryStream position is at its end, so a reader has to rewind it
            // before handing it to ReadXml.
            MemoryStream st = new MemoryStream();

            ds.WriteXml(st, XmlWriteMode.IgnoreSchema);

            return st;
        }

        /// <summary>
        /// 生成包含特定骨骼动作数据的数据集；
        /// </summary>
        /// <param name="characterTypeName">角色类型名</param>
        /// <returns>包含特定骨骼动作数据的数据集</returns>
        private static DataSet GenerateAnimationSepecialDataSet(string characterTypeName)
        {
            // Builds the empty three-table schema shared by the writer and the reader, and the
            // DataSet name becomes the root element of the written XML. Column names must match
            // the string keys used in both methods, so a new saved field needs a column here plus
            // a line in each method.
            DataSet ds = new DataSet(characterTypeName);
            DataTable sccTable = new DataTable("CurveActionTable");
            DataTable svacTable = new DataTable("CurveVertexActionTable");
            DataTable svacStepTable = new DataTable("CurveVertexActionStepTable");

            ds.Tables.Add(sccTable);
            ds.Tables.Add(svacTable);
            ds.Tables.Add(svacStepTable);

            #region 设置表的结构

            // CurveActionTable has no index column: a curve is identified only by the position of
            // its row.
            sccTable.Columns.Add(new DataColumn("IsEnclosed", typeof(bool)));
            sccTable.Columns.Add(new DataColumn("IsAutoNatralizing", typeof(bool)));

            svacTable.Columns.Add(new DataColumn("CurveIndex", typeof(int)));
            svacTable.Columns.Add(new DataColumn("CurveAttachToIndex", typeof(int)));

            svacStepTable.Columns.Add(new DataColumn("CurveIndex", typeof(int)));
            svacStepTable.Columns.Add(new DataColumn("VertexIndex", typeof(int)));
            svacStepTable.Columns.Add(new DataColumn("TimeScaleReading", typeof(int)));
            svacStepTable.Columns.Add(new DataColumn("SoftingStart", typeof(bool)));
            svacStepTable.Columns.Add(new DataColumn("SoftingFinish", typeof(bool)));
            svacStepTable.Columns.Add(new DataColumn("SmothStart", typeof(bool)));
            svacStepTable.Columns.Add(new DataColumn("SmothFinish", typeof(bool)));
            svacStepTable.Columns.Add(new DataColumn("SoftTf", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("SoftTfm", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("SoftTr", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("SoftTrm", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("vPosX", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("vPosY", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("vPosZ", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("inTangentX", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("inTangentY", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("inTangentZ", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("outTangentX", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("outTangentY", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("outTangentZ", typeof(float)));
            svacStepTable.Columns.Add(new DataColumn("curveAttachingPos", typeof(float)));
            #endregion

            return ds;
        }

        #endregion
        #region 公共方法

        #region 曲线类成员

        #region 曲线对象

        /// <summary>
        /// A new curve is started only once the last curve has at least one point; otherwise the
        /// method returns -1 and adds nothing. The CurveAction is appended together with the Curve
        /// so both lists stay index-aligned. The return value is the new index, for example 2 when
        /// two curves already existed.
        /// </summary>
        public static int AddNewCurve(CurveCharacter curveCharacter)
        {
            if (((Curve)curveCharacter.curves[curveCharacter.curves.Count - 1]).points.Count == 0)
            {
                return -1;
            }

            ((CurveCharacterAnimation)curveCharacter.boneAction).curveActionObject.curveActions.Add(new CurveAction((CurveCharacterAnimation)curveCharacter.boneAction));
            curveCharacter.curves.Add(new Curve(curveCharacter));
            return curveCharacter.curves.Count - 1;
        }

        /// <summary>
        /// Removes the curve and the CurveAction at the same index, then repairs curveAttachToIndex
        /// in the remaining vertex actions. Example: removing curve 2 sets an attach index of 2 to
        /// -1, turns 4 into 3 and leaves 1 unchanged. An out-of-range index throws from the first
        /// RemoveAt before anything changes.
        /// </summary>
        public static void RemoveCurve(CurveCharacter curveCharacter, int curveIndex)
        {
            curveCharacter.curves.RemoveAt(curveIndex);

            ((CurveCharacterAnimation)curveCharacter.boneAction).curveActionObject.curveActions.RemoveAt(curveIndex);

            //同时清理相关联的曲线控制器对绑定的曲线的绑定引用关系；
            foreach (CurveAction curveAction in ((CurveCharacterAnimation)curveCharacter.boneAction).curveActionObject.curveActions)
            {
                // A curve without vertex actions has no attach indices to repair.
                if (curveAction.curveVertexActions == null)
                {
                    continue;
                }
                foreach (CurveVertexAction curveVertexAction in curveAction.curveVertexActions)
                {
                    if (curveVertexAction.curveAttachToIndex == curveIndex)
                    {
                        curveVertexAction.curveAttachToIndex = -1;
                    }
                    else if (curveVertexAction.curveAttachToIndex > curveIndex)
                    {
                        curveVertexAction.curveAttachToIndex--;
                    }
                }
            }
        }

        /// <summary>
        /// Removes every curve without points except curve 0, which is never removed because the
        /// scan starts at 1. It removes the first empty curve it finds and then calls itself, since
        /// each removal shifts later indices; recursion ends once no empty curve remains. Selection
        /// and highlight flags are cleared on all curves first, and selection is cleared again at
        /// the end.
        /// </summary>
        public static void ClearEmptyCurve(CurveCharacter curveCharacter)
        {
            SetAnimationDesignCurve(curveCharacter, -1);

            int emptyCurveIndex = -1;
            for (int i = 1; i < curveCharacter.curves.Count; i++)
            {
                if (((Curve)curveCharacter.curves[i]).points.Count == 0)
                {
                    emptyCurveIndex = i;
                    break;
                }
            }
            if (emptyCurveIndex != -1)
            {
                RemoveCurve(curveCharacter, emptyCurveIndex);
                ClearEmptyCurve(curveCharacter);
            }

            foreach (Curve curve in curveCharacter.curves)
            {
                curve.isSelectedForAnimationDesign = false;
            }
        }

        /// <summary>
        /// Clears the animation-design selection and the highlight on every curve, then selects the
        /// curve at curveIndex only when GetCurve returns one. Highlights stay cleared.
        /// </summary>
        public static void SetAnimationDesignCurve(CurveCharacter curveCharacter, int curveIndex)
        {
            foreach (Curve curve in curveCharacter.curves)
            {
                curve.isSelectedForAnimationDesign = false;
                curve.highLightingCurveLine = false;
            }

            Curve curve1 = curveCharacter.GetCurve(curveIndex);
            if (curve1 != null)
            {
                curve1.isSelectedForAnimationDesign = true;
            }
        }

        /// <summary>
        /// With alwaysHighlighted set, any request counts as highlighting. The guide and present
        /// curves always follow the resulting flag. Highlighting sets only the curve at curveIndex
        /// and leaves the others as they were, while un-highlighting clears every curve, so
        /// curveIndex matters only when highlighted is true.
        /// </summary>
        public static void SetCurveHighlightStatus(CurveCharacter curveCharacter, int curveIndex, bool highlighted)
        {
            if (curveCharacter != null && curveCharacter.alwaysHighlighted)
            {
                highlighted = true;
            }
            if (curveCharacter != null)
            {
                if (curveCharacter.guideLineCurve != null)
                {
                    curveCharacter.guideLineCurve.highLightingCurveLine = highlighted;
                }
                if (curveCharacter.presentCurve != null)
                {
                    curveCharacter.presentCurve.highLightingCurveLine = highlighted;
                }
                if (highlighted)
                {
                    curveCharacter.GetCurve(curveIndex).highLightingCurveLine = highlighted;
                }
                else
                {
                    foreach (Curve curve in curveCharacter.curves)
                    {
                        curve.highLightingCurveLine = highlighted;
                    }
                }
            }
        }

        public static bool IsLastPointTemperary(CurveCharacter curveCharacter, int curveIndex)
        {
            Curve curve = curveCharacter.GetCurve(curveIndex);
            return curve.LastPointIsTemperary;
        }

        public static ArrayList GetCurvePointScreenPositions(CurveCharacter curveCharacter, int curveIndex)
        {
            Curve curve = curveCharacter.GetCurve(curveIndex);
            return curve.curvePointScreenPositions;
        }

        /// <summary>
        /// Examines only curve 0. It returns true as soon as any point is a line segment, has
        /// either control point, is snapped to a spline vertex or has customized tangents. A null
        /// character or an empty curve gives false.
        /// </summary>
        public static bool CurveContainsCusomeControlShape(CurveCharacter curveCharacter)
        {
            if (curveCharacter != null)
            {
                foreach (CubicPoint cubicPoint in ((Curve)curveCharacter.curves[0]).points)
                {
                    if (cubicPoint.isLineSegment || cubicPoint.ctrlPtA != null || cubicPoint.ctrlPtB != null || cubicPoint.snappedToSplineVertex || cubicPoint.tangentCustomized)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The stricter counterpart, also limited to curve 0: every point must be a line segment
        /// with no control points and no customized tangents, and snapping is not checked. A null
        /// character or a curve without points yields true.
        /// </summary>
        public static bool IsCurveAllLineSegments(CurveCharacter curveCharacter)
        {
            if (curveCharacter != null)
            {
                foreach (CubicPoint cubicPoint in ((Curve)curveCharacter.curves[0]).points)
                {
                    if (!cubicPoint.isLineSegment || cubicPoint.ctrlPtA != null || cubicPoint.ctrlPtB != null || cubicPoint.tangentCustomized)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 计算曲线整体的模型半径和碰撞半径
        /// </summary>
        /// <param name="curveCharacter"></param>
        public static void ComputeObjectRadius(CurveCharacter curveCharacter, int curveIndex)
        {
            // Only curve 0 sets the object radius, so calls for any other index change nothing.
            if (curveIndex == 0)
            {
                Curve curve = curveCharacter.GetCurve(curveIndex);
                if (curve.points.Count > 1)
                {
                    #region //计算当前曲线物体的模型半径和碰撞半径

                    // The center is the mean of the control-point positions, and the radius is the
                    // largest distance from it. Example: points (0,0,0) and (4,0,0) give center
                    // (2,0,0) and radius 2.
                    Vector3 center = Vector3.Zero;
                    foreach (CubicPoint point in curve.points)
                    {
                        center += point.vPos;
                    }
                    center *= 1.0f / curve.points.Count;

                    curveCharacter.objectRadius = 0.0f;
                    foreach (CubicPoint point in curve.points)
                    {
                        Vector3 v = point.vPos - center;
                        float length = v.Length();
                        if (length > curveCharacter.objectRadius)
                        {
                            curveCharacter.objectRadius = length;
                        }
                    }

                    #endregion
                }
                else
                {
                    // With zero or one point there is no spread to measure, so the default is 50
                    // times the window's volumeScale.
                    curveCharacter.objectRadius = 50f * curveCharacter.graphicWindow.volumeScale;
                }
            }
        }

        #endregion

        #region 与曲线点操作相关的方法

        /// <summary>
        /// 清空当前曲线上的所有点；
        /// </summary>
        /// <param name="curveCharacter"></param>
        public static bool Clear(CurveCharacter curveCharacter, int curveIndex)
        {
            // Convenience overload that discards the list of deleted indices.
            System.Collections.ArrayList deletedPointsIndexes;
            return Clear(curveCharacter, curveIndex, out deletedPointsIndexes);
        }

        /// <summary>
        /// 清空当前曲线上的所有点；
        /// </summary>
        /// <param name="curveCharacter"></param>
        public static bool Clear(CurveCharacter curveCharacter, int curveIndex, out System.Collections.ArrayList deletedPointsIndexes)
        {
            // Returns true only if the curve had points; deletedPointsIndexes then lists 0 to n-1
            // (e.g. 0,1,2 for three points) and otherwise stays null. Clearing also reopens the
            // curve, drops the temporary-point flag and sets the radius to a fixed 50.
            deletedPointsIndexes = null;
            if (curveCharacter != null)
            {
                Curve curve = curveCharacter.GetCurve(curveIndex);
                if (curve.points.Count > 0)
                {
                    deletedPointsIndexes = new System.Collections.ArrayList();
                    for (int i = 0; i < curve.points.Count;i++ )
                    {
                        deletedPointsIndexes.Add(i);
                    }

                    curve.points.Clear();
                    curve.segments.Clear();
                    curve.lastPointIsTemperary = false;
                    curve.isEnclosed = false;
                    curveCharacter.objectRadius = 50;

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 曲线增加一点；
        /// </summary>
        /// <param name="vPt">增加点的位置坐标值</param>
        public static bool AddPoint(CurveCharacter curveCharacter, int curveIndex, Vector3 vPt, bool isTemperaryPoint, out int newPointIndex, out ArrayList modifiedPointsIndexes)
        {
            // Short form with no control data or tangent overrides, and a null ptsOut, so a point
            // is actually added.
            return AddPoint(curveCharacter, curveIndex, vPt, null, isTemperaryPoint, null, null, null, null, false, null, null,out newPointIndex,out modifiedPointsIndexes);
        }

        public static bool AddPoint(CurveCharacter curveCharacter, int curveIndex, Vector3 vPt, CubicPoint cpIn, bool isTemperaryPoint, ReferenceVector3 inBiTangent, ReferenceVector3 outBiTangent, ReferenceBoolean inTangentCutomed, ReferenceBoolean outTangentCutomed, bool snappedToSplineVertex, ReferenceVector3 refInTangent, ReferenceVector3 refOutTangent, out int newPointIndex, out ArrayList modifiedPointsIndexes)
        {
            // Forwards with ptsOut null, which selects the adding branch of the full overload.
            return AddPoint(curveCharacter, curveIndex, vPt, cpIn, isTemperaryPoint, inBiTangent, outBiTangent, inTangentCutomed, outTangentCutomed, snappedToSplineVertex, refInTangent, refOutTangent, out newPointIndex, out modifiedPointsIndexes,null);
        }

        /// <summary>
        /// Reuses the ptsOut branch of AddPoint to copy the curve's point references into a new
        /// list without changing the curve; the position and flags passed are ignored on that
        /// branch.
        /// </summary>
        public static ArrayList GetCurvePts(CurveCharacter curveCharacter, int curveIndex)
        {
            ArrayList ptsOut = new ArrayList();
            ArrayList modifiedPointsIndexes;
            int newPointIndex;
            AddPoint(curveCharacter, curveIndex, Vector3.Zero, null, false, null, null, null, null, false, null, null, out newPointIndex, out modifiedPointsIndexes, ptsOut);
            return ptsOut;
        }

        /// <summary>
        /// 曲线增加一点；
        /// </summary>
        /// <param name="vPt">增加点的位置坐标值</param>
        public static bool AddPoint(CurveCharacter curveCharacter, int curveIndex, Vector3 vPt, CubicPoint cpIn, bool isTemperaryPoint, ReferenceVector3 inBiTangent, ReferenceVector3 outBiTangent, ReferenceBoolean inTangentCutomed, ReferenceBoolean outTangentCutomed, bool snappedToSplineVertex, ReferenceVector3 refInTangent, ReferenceVector3 refOutTangent, out int newPointIndex, out ArrayList modifiedPointsIndexes, ArrayList ptsOut)
        {
            // Locking on the type object makes this method run one call at a time across all
            // CurveCharacter instances and any other code locking the same object.
            lock (typeof(CurveCharacter))
            {
                newPointIndex = -1;
                modifiedPointsIndexes = null;
                // A non-null ptsOut turns the call into a read. The points are appended, and the
                // method returns false with newPointIndex -1 because nothing was added.
                if (ptsOut != null)
                {
                    Curve curveIn = curveCharacter.GetCurve(curveIndex);
                    for (int i = 0; i < curveIn.points.Count; i++)
                    {
                        ptsOut.Add(curveIn.points[i]);
                    }
                }
                else
                {
                    if (curveCharacter != null)
                    {
                        Curve curve = curveCharacter.GetCurve(curveIndex);
                        // Enclosed curves accept no new points, and the method returns false for
                        // them.
                        if (!curve.isEnclosed)
                        {
                            // A new temporary point replaces the previous temporary point and its
                            // last segment, so a curve carries at most one trailing temporary
                            // point while it is being drawn.
                            if (isTemperaryPoint && curve.lastPointIsTemperary)
                            {
                                if (curve.points.Count > 0)
                                {
                                    curve.points.RemoveAt(curve.points.Count - 1);
                                }
                                if (curve.segments.Count > 0)
                                {
                                    curve.segments.RemoveAt(curve.segments.Count - 1);
                                }
                            }
                            curve.lastPointIsTemperary = isTemperaryPoint;

                            // The world position is taken into local space with the inverse of the
                            // combined transform of frameRoot's first child, or of frameRoot when
                            // it has no child. DeleteTemperaryPoint applies the same matrix
                            // forward.
                            Matrix matrix = (curveCharacter.frameRoot.FirstChild != null ? (FrameDerived)curveCharacter.frameRoot.FirstChild : curveCharacter.frameRoot).CombinedTransformationMatrix;
                            CubicPoint point = new CubicPoint(Vector3.TransformCoordinate(vPt, Matrix.Invert(matrix)));

                            // Bitangents are wrapped in new ReferenceVector3 objects, so the point
                            // holds no reference to the caller's objects; the tangent overrides
                            // copy only their vector values.
                            if (inBiTangent != null)
                            {
                                point.inBiTangent = new ReferenceVector3(inBiTangent.v);
                            }
                            if (outBiTangent != null)
                            {
                                point.outBiTangent = new ReferenceVector3(outBiTangent.v);
                            }

                            if (inTangentCutomed != null)
                            {
                                point.inTangentCutomedInternal = inTangentCutomed.b;
                            }
                            if (outTangentCutomed != null)
                            {
                                point.outTangentCutomedInternal = outTangentCutomed.b;
                            }

                            if (refInTangent != null)
                            {
                                point.inTangent = refInTangent.v;
                            }
                            if (refOutTangent != null)
                            {
                                point.outTangent = refOutTangent.v;
                            }

                            point.snappedToSplineVertex = snappedToSplineVertex;

                            // A supplied cpIn replaces the point built above. vPt and all the
                            // override arguments are then set aside, and cpIn is added with its
                            // own position.
                            if (cpIn != null)
                            {
                                point = cpIn;
                            }

                            curve.points.Add(point);

                            // The new point is always appended last, so its index is Count - 1.
                            newPointIndex = curve.points.Count - 1;

                            // Outside modeling, with auto-naturalizing on, the whole curve is
                            // recomputed from all points and modifiedPointsIndexes stays null.
                            // Otherwise only the tangents for the new point are calculated.
                            if (!curveCharacter.isInModeling && curveCharacter.GetCurveAction(curveIndex) != null && curveCharacter.GetCurveAction(curveIndex).isCurveAutoNatralizing)
                            {
                                ComputeDataFromAllPoints(curveCharacter, curveIndex);
                            }
                            else
                            {
                                CalculateTangetsForNewPoint(curveCharacter, curveIndex, out modifiedPointsIndexes);

                                if (modifiedPointsIndexes != null)
                                {
                                    if (modifiedPointsIndexes.Count > 0)
                                    {
                                        // The last entry of the reported indices is removed, and
                                        // an emptied list becomes null, so callers get a list only
                                        // when indices remain.
                                        modifiedPointsIndexes.RemoveAt(modifiedPointsIndexes.Count - 1);
                                    }
                                    if (modifiedPointsIndexes.Count == 0)
                                    {
                                        modifiedPointsIndexes = null;
                                    }
                                }
                            }

                            ComputeObjectRadius(curveCharacter, curveIndex);

                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 曲线增加粘点
        /// </summary>
        /// <param name="vPts">增加一组点</param>
        /// <param name="newPtIndices">新增各点的索引</param>
        /// <returns></returns>
        public static bool AddPoints(CurveCharacter curveCharacter, int curveIndex, ArrayList vPts, out ArrayList newPtIndices)
        {
            // newPtIndices is always a list and stays empty when nothing was added, so callers can
            // iterate it without a null check.
            newPtIndices = new ArrayList();

            if (curveCharacter != null)
            {
                Curve curve = curveCharacter.GetCurve(curveIndex);
                if (!curve.isEnclosed)
                {
                    Matrix matrix = (curveCharacter.frameRoot.FirstChild != null ? (FrameDerived)curveCharacter.frameRoot.FirstChild : curveCharacter.frameRoot).CombinedTransformationMatrix;
                    foreach (Vector3 vPt in vPts)
                    {
                        CubicPoint point = new CubicPoint(Vector3.TransformCoordinate(vPt, Matrix.Invert(matrix)));
                        // Unlike AddPoint, points are appended with no tangent calculation,
                        // temporary-point handling or auto-naturalizing; new indices are Count - 1
                        // at each append.
                        curve.points.Add(point);

                        newPtIndices.Add(curve.points.Count - 1);
                    }
                    // Segments are rebuilt for the curve at curveIndex.
                    SetupCurveSegment(curveCharacter, curveIndex);
                    ComputeObjectRadius(curveCharacter, curveIndex);
                    return true;

                }
            }
            return false;
        }

        /// <summary>
        /// 确认临时点为正式点；
        /// </summary>
        /// <param name="curveCharacter"></param>
        public static bool ConfirmTemperaryPoint(CurveCharacter curveCharacter, int curveIndex)
        {
            // Only clears the flag: the point stays where it is and becomes a regular point.
            // Returns false when no temporary point exists.
            if (curveCharacter != null)
            {
                Curve curve = curveCharacter.GetCurve(curveIndex);
                if (curve.lastPointIsTemperary)
                {
                    curve.lastPointIsTemperary = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 删除算法中增加并刷新的临时点；
        /// </summary>
        /// <param name="curveCharacter"></param>
        /// <returns></returns>
        public static bool DeleteTemperaryPoint(CurveCharacter curveCharacter, int curveIndex, out Vector3 temperaryPoint)
        {
            // temperaryPoint is returned in world space, converted forward with the same matrix
            // AddPoint inverts, so the caller can re-add it at the same place.
            temperaryPoint = Vector3.Zero;
            if (curveCharacter != null)
            {
                Curve curve = curveCharacter.GetCurve(curveIndex);
                if (curve.lastPointIsTemperary)
                {
                    Matrix matrix = (curveCharacter.frameRoot.FirstChild != null ? (FrameDerived)curveCharacter.frameRoot.FirstChild : curveCharacter.frameRoot).CombinedTransformationMatrix;

                    temperaryPoint = ((CubicPoint)curve.points[curve.points.Count - 1]).vPos;
                    temperaryPoint = Vector3.TransformCoordinate(temperaryPoint, matrix);
                    curve.points.RemoveAt(curve.points.Count - 1);
                    if (curve.segments.Count > 0)
                    {
                        curve.segments.RemoveAt(curve.segments.Count - 1);
                    }
                    // The new last point is removed with its segment and re-added through AddPoint
                    // with cpIn, which keeps that same CubicPoint object and reruns the end-point
                    // tangent or auto-naturalize logic for it.
                    if (curve.points.Count > 0)
                    {
                        Vector3 v = ((CubicPoint)curve.points[curve.points.Count - 1]).vPos;
                        v = Vector3.TransformCoordinate(v, matrix);
                        CubicPoint cpIn = (CubicPoint)curve.points[curve.points.Count - 1];
                        curve.points.RemoveAt(curve.points.Count - 1);
                        if (curve.segments.Count > 0)
                        {
                            curve.segments.RemoveAt(curve.segments.Count - 1);
                        }
                        int newPointIndex;
                        ArrayList modifiedPointsIndexes;
                        // isTemperaryPoint is false here, so AddPoint removes nothing further and
                        // clears lastPointIsTemperary.
                        AddPoint(curveCharacter, curveIndex, v, cpIn, false, null, null, null, null, false, null, null, out newPointIndex, out modifiedPointsIndexes);
                    }
                    else
                    {
                        // With no points left, the radius falls back to the fixed 50, as in Clear.
                        curveCharacter.objectRadius = 50;
                    }
                    curve.lastPointIsTemperary = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 删除当前点并顺接前后点；
        /// </summary>
        /// <param name="curveCharacter"></param>
        /// <param name="index">顶点的索引</param>
        /// <param name="openingCurve">当封闭曲线删除一端点时是否需要打开成开放曲线(因为两端的距离可能挑出圆球，使计算FERMET插值计算随参数变化发生变异)；</param>
        public static bool DeletePoint(CurveCharacter curveCharacter, int curveIndex, int index, bool openingCurve)
        {
            if (curveCharacter != null)
            {
                Curve curve = curveCharacter.GetCurve(curveIndex);
                // An out-of-range index returns false and leaves the curve unchanged.
                if (-1 < index && index < curve.points.Count)
                {
                    curve.points.RemoveAt(index);

                    // A closed curve needs at least three points; with fewer it is reopened here,
                    // which also skips the rotation below.
                    if (curve.points.Count < 3 && curve.isEnclosed)
                    {
                        curve.isEnclosed = false;
                    }

                    if (openingCurve)
                    {
                        #region 删除顶点使封闭曲线变成非封闭
                        // The remaining points are rotated so that the point after the removed one
                        // becomes the start, opening the loop exactly at the gap. Example:
                        // enclosed A,B,C,D,E with index 2 removed leaves A,B,D,E, which becomes
                        // D,E,A,B, an open curve from D to B. Removing the last point leaves the
                        // order unchanged.
                        if (curve.isEnclosed)
                        {
                            curve.isEnclosed = false;
                            System.Collections.ArrayList pts = new System.Collections.ArrayList();
                            for (int i = index; i < curve.points.Count; i++)
                            {
                                pts.Add(curve.points[i]);
                            }
                            for (int i = 0; i < index; i++)
                            {
                                pts.Add(curve.points[i]);
                            }
                            // curve.points is replaced by a new list, so any reference held to the
                            // old list no longer sees later changes.
                            curve.points = pts;
                        }
                        #endregion
                    }


                    // Uses the same auto-naturalize test as AddPoint. The other path rebuilds all
                    // segments with SetupCurveSegment instead of calculating tangents for one
                    // point.
                    if (!curveCharacter.isInModeling && curveCharacter.GetCurveAction(curveIndex) != null && curveCharacter.GetCurveAction(curveIndex).isCurveAutoNatralizing)
                    {
                        ComputeDataFromAllPoints(curveCharacter, curveIndex);
                    }
                    else
                    {
                        SetupCurveSegment(curveCharacter, curveIndex);
                    }
                    ComputeObjectRadius(curveCharacter, curveIndex);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a curve parameter to the nearest point index. Only values strictly between 0 and 1
        /// are handled; 0, 1 or anything outside that range yields -1, and so does a segment index
        /// that is out of range.
        /// </summary>
        public static int GetNearPointIndex(CurveCharacter curveCharacter, int curveIndex, float lengthFromCurveStartPoint)
        {
            int index = -1;
            if (curveCharacter != null)
            {
                Curve curve = curveCharacter.GetCurve(curveIndex);
                if (0 < lengthFromCurveStartPoint && lengthFromCurveStartPoint < 1)
                {
                    Vector3 pt; Vector3 v; int segmentIndex;
                    curveCharacter.GetPoint(curveIndex, lengthFromCurveStartPoint, true, out pt, out v, out segmentIndex);

                    if (-1 < segmentIndex && segmentIndex < curve.segments.Count)
                    {
                        int i = segmentIndex;
                        // Segment i runs from point i to point i+1. On an enclosed curve the last
                        // segment wraps to point 0, and on an open curve the index is clamped to
                        // the last point. Example: five enclosed points and segment 4 give
                        // candidates 4 and 0.
                        index = segmentIndex + 1;
                        if (index > curve.points.Count - 1)
                        {
                            if (curve.isEnclosed)
                            {
                                index = 0;
                            }
                            else
                            {
                                index = curve.points.Count - 1;
                            }
                        }
                        // When clamping makes both candidates the same point there is nothing to
                        // compare, and that index is returned.
                        if (index != i)
                        {
                            // Positions are looked up on the curve at curveIndex. The end point of
                            // the segment nearer to the sampled point is returned.
                            Vector3 vPos1 = curveCharacter.GetPoint(curveIndex, lengthFromCurveStartPoint, true);

                            Vector3 vPos0;
                            curveCharacter.GetPointInfo(curveIndex, index, out vPos0);
                            Vector3 vPos00;
                            curveCharacter.GetPointInfo(curveIndex, i, out vPos00);

                            Vector3 vDir1 = vPos0 - vPos1; ;
                            // The comparison is strict, so the start point i wins only when it is
                            // closer; an equal distance returns the segment's end point.
                            if ((vPos00 - vPos1).Length() < vDir1.Length())
                            {
                                index = i;
                            }
                        }
                    }
                }
            }
            return index;
        }

        #endregion

        #endregion

        #endregion
    }
}
