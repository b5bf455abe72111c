/*
 * Runs a mesh boolean between two components. Component A is split into block units, and each unit
 * is paired in turn with one unit built from B, or from a copy of B. The short overload fills in
 * defaults and calls the long one. The long one resets shared timing fields, optimizes polygons
 * and prepares face info and spare geometry room on both units. It then hands each pair to the
 * unit-level DoMeshBoolean. Afterwards, boolean arrays, cached faces and copies are cleared,
 * whether the operation succeeds, fails or is skipped.
 */
namespace LanlaNor.AnimationDesign {
	using SlimDX;
	using System;
	using System.Collections;

	public partial class Util {

		/// <summary>
		/// Optimizes only when the static OptimizeComponentBeforeBooleanOperation switch is on, and
		/// drops the cached faces whenever OptimizePolygons reports true.
		/// </summary>
		static void OptimizePolygonsForBoolean(Component c) {
			if (OptimizeComponentBeforeBooleanOperation) {
				if (Component.OptimizePolygons(c, false)) {
					c.faces = null;
				}
			}
		}

		// fullConnectionLines:指定联合或相交操作中两个独立物体的相交线是否包括完全封闭的线
		// copyB:确定是否应生成ComponentB的副本，而不是修改ComponentB
		// add:确定是否应添加ComponentB的副本（如果copyB与true相比）或ComponentB而不是进行布尔操作
		// union:确定是否执行联合布尔运算
		// intersect:确定是否执行相交布尔运算
		// subtractAB:确定是否执行A-B布尔运算
		// subtractBA:确定是否执行B-A布尔运算
		// chop:确定是否应沿切口将组件B切成块并分开
		// cut:确定是否应沿切口将组件A和B切成块
		// refine:确定是否应将饼干线插入组件A和B
		// split:确定是否应将组件分割成两个部分，切口内外一个
		// removeInside:确定是否应该清除切口中的组件A
		// removeOutside:确定是否应将组件A清除在切口之外
		// adpaptComponentAMaterial:确定是否应执行组件A的纹理特征以匹配组件B的纹理特征
		public static void DoMeshBoolean(Component componentA, Component componentB, bool fullConnectionLines, bool copyB, bool add, bool union, bool intersect, bool subtractAB, bool subtractBA,
									bool chop, bool cut, bool refine, bool split, bool removeInside, bool removeOutside, bool adpaptComponentAMaterial) {
			// Passes unconditional as false, so a disabled or subdivided A or B gets no boolean
			// work. Chamfer is turned off, with zero segments and zero radius.
			DoMeshBoolean(false, false, 0, 0, componentA, componentB, fullConnectionLines, copyB, add, union, intersect, subtractAB, subtractBA,
							chop, cut, refine, split, removeInside, removeOutside, adpaptComponentAMaterial);

		}
		// fullConnectionLines:指定联合或相交操作中两个独立物体的相交线是否包括完全封闭的线
		// copyB:确定是否应生成ComponentB的副本，而不是修改ComponentB
		// add:确定是否应添加ComponentB的副本（如果copyB与true相比）或ComponentB而不是进行布尔操作
		// union:确定是否执行联合布尔运算
		// intersect:确定是否执行相交布尔运算
		// subtractAB:确定是否执行A-B布尔运算
		// subtractBA:确定是否执行B-A布尔运算
		// chop:确定是否应沿切口将组件B切成块并分开
		// cut:确定是否应沿切口将组件A和B切成块
		// refine:确定是否应将饼干线插入组件A和B
		// split:确定是否应将组件分割成两个部分，切口内外一个
		// removeInside:确定是否应该清除切口中的组件A
		// removeOutside:确定是否应将组件A清除在切口之外
		// adpaptComponentAMaterial:确定是否应执行组件A的纹理特征以匹配组件B的纹理特征
		public static void DoMeshBoolean(bool unconditional, bool isForPathChamfer, int chamferSegs, float chamferRadius, Component componentA, Component componentB, bool fullConnectionLines, bool copyB, bool add, bool union, bool intersect, bool subtractAB, bool subtractBA,
									bool chop, bool cut, bool refine, bool split, bool removeInside, bool removeOutside, bool adpaptComponentAMaterial) {
			// These timing fields are static and shared, so each call starts them from zero.
			// Below, each one is overwritten at its checkpoint rather than summed.
			boolean_TotalTime = 0;
			boolean_UnitCreateTime = 0;
			boolean_BuildFaceTime1 = 0;
			boolean_BuildFaceTime2 = 0;
			boolean_UnitProcessTimea1 = 0;
			boolean_UnitProcessTimea = 0;
			boolean_UnitProcessTime = 0;
			boolean_ProjTestTime1 = 0;
			boolean_ProjTestTime = 0;
			boolean_CutRouteProcessTime1 = 0;
			boolean_CutRouteProcessTime = 0;
			boolean_MeshOpTime1 = 0;
			boolean_MeshOpTime = 0;
			DateTime startTime1 = DateTime.Now;

			BooleanFullConnectionLines = fullConnectionLines;
			// Each copy of B made below is collected here so it can be disposed at the end or in
			// the failure path.
			ArrayList copies = new ArrayList();

			// When this test fails, no boolean work is done, but the cleanup after the if still
			// runs.
			if (unconditional || ((!componentA.Disabled && !componentA.Subdivided) &&
				(!componentB.Disabled && !componentB.Subdivided))) {
				Component c = componentB;
			
				try {
					bool doCopy = false;
					// Add, copyB and union all work on a new copy of B instead of on B itself.
					if (add || copyB || union) {
						doCopy = true;
					}
					// Add mode skips polygon optimization of both A and the B side.
					if (!add) {
						OptimizePolygonsForBoolean(componentA);
					}
					// A is split with the flag !chop, while B's unit below is always built with
					// true.
					ArrayList cells = BooleanBlockUnit.BuildBooleanBlockUnits(componentA, !chop);
				
					bool optimizedB = false;
					// B is optimized here only when it is used in place. When it is copied, the
					// copy is optimized on the first pass instead, and optimizedB prevents
					// optimizing twice.
					if (!add && !doCopy) {
						OptimizePolygonsForBoolean(c);
						optimizedB = true;
					}
					Component newComponent = null;
					BooleanBlockUnit newUnit = null;

					for (int i = 0; i < cells.Count; i++) {
						// The copy, or the reuse of B, is set up only once. Later passes rebuild a
						// unit from the same newComponent after the unit-level call has run on it.
						if (i == 0) {
							if (doCopy) {
								newComponent = CopyComponent(c);
								c.CopyBooleanArray(newComponent);
								copies.Add(newComponent);
							}
							else {
								newComponent = c;
							}

							if (!add && !optimizedB) {
								OptimizePolygonsForBoolean(newComponent);
							}
						}

						// Only the first unit returned for B is used.
						newUnit = (BooleanBlockUnit)(BooleanBlockUnit.BuildBooleanBlockUnits(newComponent, true)[0]);

						BooleanBlockUnit cell = (BooleanBlockUnit)(cells[i]);

						// On the first pass, this span also covers the optimizations and the
						// building of A's cells.
						DateTime endTime1 = DateTime.Now;
						TimeSpan diff = endTime1 - startTime1;
						startTime1 = endTime1;
						boolean_UnitCreateTime = (int)(diff.TotalMilliseconds);

						// Before the boolean runs, both units have their world positions filled
						// and refreshed, old face info dropped and fresh face-info fields created.
						cell.PopulateVertexWorldPositionArray();
						newUnit.PopulateVertexWorldPositionArray();

						cell.UpdateVertexWorldPosition();
						newUnit.UpdateVertexWorldPosition();

						cell.RemoveFaceInfoData();
						newUnit.RemoveFaceInfoData();

						cell.component.CreateVertexFaceInfoFields();
						cell.component.CreateEdgeFaceInfoFields();
						cell.component.CreatePolygonFaceInfoFields();

						newUnit.component.CreateVertexFaceInfoFields();
						newUnit.component.CreateEdgeFaceInfoFields();
						newUnit.component.CreatePolygonFaceInfoFields();

						// Meshes under 500 polygons reserve five times their counts for new
						// geometry. For example, 100 vertices, 150 edges and 60 polygons reserve
						// 500, 750 and 300. Larger meshes reserve only their current counts.
						if (cell.component.totalNumPolys < 500) {
							cell.component.AllocateNewGeometryInMemory(5 * cell.component.totalNumVertexs, 5 * cell.component.totalNumEdges, 5 * cell.component.totalNumPolys);
						} 
						else {
							cell.component.AllocateNewGeometryInMemory(cell.component.totalNumVertexs, cell.component.totalNumEdges, cell.component.totalNumPolys);
						}

						if (newUnit.component.totalNumPolys < 500) {
							newUnit.component.AllocateNewGeometryInMemory(5 * newUnit.component.totalNumVertexs, 5 * newUnit.component.totalNumEdges, 5 * newUnit.component.totalNumPolys);
						} 
						else {
							newUnit.component.AllocateNewGeometryInMemory(newUnit.component.totalNumVertexs, newUnit.component.totalNumEdges, newUnit.component.totalNumPolys);
						}

						DateTime endTime2 = DateTime.Now;
						diff = endTime2 - startTime1;
						startTime1 = endTime2;
						boolean_UnitProcessTimea = (int)(diff.TotalMilliseconds);
						boolean_UnitProcessTime = (int)(diff.TotalMilliseconds);

						// The unit-level overload performs the chosen operation on this cell and
						// B's unit.
						DoMeshBoolean(cell, newUnit, doCopy, add, union, intersect, subtractAB, subtractBA, chop, cut, refine, split, removeInside, removeOutside, adpaptComponentAMaterial, isForPathChamfer, chamferSegs, chamferRadius);

						// Both units are tidied, refreshed and stripped of face info and cached
						// faces, so the next cell starts from a clean state.
						cell.component.TidyUpSubobjectArrays();
						newUnit.component.TidyUpSubobjectArrays();

						cell.UpdateVertexWorldPosition();
						newUnit.UpdateVertexWorldPosition();

						cell.RemoveFaceInfoData();
						newUnit.RemoveFaceInfoData();
						
						cell.component.faces = null;
						newUnit.component.faces = null;

						DateTime endTime3 = DateTime.Now;
						diff = endTime3 - startTime1;
						startTime1 = endTime3;
						boolean_TotalTime = (int)(diff.TotalMilliseconds);
					}

					RemoveFaceInfoData(componentA);

					// c is B itself, not the copy.
					RemoveFaceInfoData(c);

				}
				catch (Exception e) {
					componentA.modelDesigner.graphicWindow.strOperationError = "Boolean operation failed for unkown reason";
					if (AbstractGraphicWindow.DebugingStatic) {
						System.Windows.Forms.MessageBox.Show(e.ToString());
					}
					RemoveFaceInfoData(componentA);

					RemoveFaceInfoData(c);

					componentA.ClearBooleanArrays();
					componentB.ClearBooleanArrays();
					componentA.faces = null;
					componentB.faces = null;
					foreach (Component copy in copies) {
						copy.Dispose();
					}

					// Throws a bare Exception that does not carry the original. The cleanup after
					// the if is not reached, since the catch has already done it.
					throw new Exception();
				}
			}

			// Reached after success or when the work was skipped. Copies of B are disposed here
			// because they are not returned.
			componentA.ClearBooleanArrays();
			componentB.ClearBooleanArrays();
			componentA.faces = null;
			componentB.faces = null;

			foreach (Component c in copies) {
				c.Dispose();
			}
		}
	}
}
