/*
 * Turns a ModelInfo record into a CharacterHolder that the model designer can edit.
 * CreateCharacterHodlerFromModelInfo builds the holder and hands it to InitializeCharacterHolder.
 * It then walks each vertex of each component and replaces any infinite or NaN position or normal
 * coordinate with zero. InitializeCharacterHolder branches on the isCurveObject flag: curve models
 * are rebuilt by InitializeAsCurveModel as a CurveCharacter holding one Curve, and polygon meshes
 * copy a few flags and go through InitializeAsStandardModel. The holder passed down this chain
 * receives every result.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using SlimDX;
using Matrix = SlimDX.Matrix;
using SlimDX.Direct3D9;

using LanlaNor;
using D3D9 = SlimDX.Direct3D9;


using LanlaNor.FileManager;
using LanlaNor.FileManagerTwoPointThree;


namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
    {
		partial class SceneManager
		{
			#region ********** ObjectInfo ***********
			// ObjectInfo class for aggregating the components of a character object;
			partial class ObjectInfo : ChunkUnit
			{
				/// <summary>
				/// Returns a fully initialized holder whose vertex positions and smooth-group
				/// normals contain no infinite or NaN coordinates. Each bad coordinate is set to 0
				/// on its own, and the rest of the vector is left alone.
				/// </summary>
				CharacterHolder CreateCharacterHodlerFromModelInfo(ModelInfo modelInfo, string objectName)
				{
					// The holder is bound to the model designer owned by this object's scene
					// manager.
					CharacterHolder characterHolder = new CharacterHolder(sceneManager.modelDesigner);
					// Initialization runs first because the check below walks
					// characterHolder.components and the vertex arrays the initialization sets up.
					InitializeCharacterHolder(characterHolder, modelInfo, objectName);

					// Sanity check of all components' component geometry data;
					foreach (BaseComponent baseComponent in characterHolder.components)
					{
						// The geometry data must be properly specified, thus check their validity first;
						foreach (BaseVertex baseVertex in baseComponent.ar_Vertexs)
						{
							// Each of X, Y and Z is tested and reset separately, so a position of
							// (NaN, 1.5, +Infinity) becomes (0, 1.5, 0). Positions are reached
							// through baseVertex.component and the vertex's vertexIndexInArray,
							// while the normals below are reached through the enclosing
							// baseComponent.
							if (float.IsInfinity(baseVertex.component.ar_VertexGeometryInfos[baseVertex.vertexIndexInArray].vPos_XXX.X) ||
								float.IsNaN(baseVertex.component.ar_VertexGeometryInfos[baseVertex.vertexIndexInArray].vPos_XXX.X))
							{
								baseVertex.component.ar_VertexGeometryInfos[baseVertex.vertexIndexInArray].vPos_XXX.X = 0.0f;
							}
							if (float.IsInfinity(baseVertex.component.ar_VertexGeometryInfos[baseVertex.vertexIndexInArray].vPos_XXX.Y) ||
								float.IsNaN(baseVertex.component.ar_VertexGeometryInfos[baseVertex.vertexIndexInArray].vPos_XXX.Y))
							{
								baseVertex.component.ar_VertexGeometryInfos[baseVertex.vertexIndexInArray].vPos_XXX.Y = 0.0f;
							}
							if (float.IsInfinity(baseVertex.component.ar_VertexGeometryInfos[baseVertex.vertexIndexInArray].vPos_XXX.Z) ||
								float.IsNaN(baseVertex.component.ar_VertexGeometryInfos[baseVertex.vertexIndexInArray].vPos_XXX.Z))
							{
								baseVertex.component.ar_VertexGeometryInfos[baseVertex.vertexIndexInArray].vPos_XXX.Z = 0.0f;
							}
							// Smooth group 0 is stored in smoothGroup0, and group i (for i of 1 or
							// more) is stored in smoothGroupsExtended[i - 1]. With numSmoothGroups
							// = 3 the loop checks smoothGroup0, smoothGroupsExtended[0] and
							// smoothGroupsExtended[1]. With numSmoothGroups = 0 no normal is
							// checked.
							for (int i = 0; i < baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].numSmoothGroups; i++)
							{
								if (i == 0)
								{
									if (float.IsInfinity(baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroup0.normal.X) ||
										float.IsNaN(baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroup0.normal.X))
									{
										baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroup0.normal.X = 0.0f;
									}
									if (float.IsInfinity(baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroup0.normal.Y) ||
										float.IsNaN(baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroup0.normal.Y))
									{
										baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroup0.normal.Y = 0.0f;
									}
									if (float.IsInfinity(baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroup0.normal.Z) ||
										float.IsNaN(baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroup0.normal.Z))
									{
										baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroup0.normal.Z = 0.0f;
									}
								}
								else
								{
									if (float.IsInfinity(baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.X) ||
										float.IsNaN(baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.X))
									{
										baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.X = 0.0f;
									}
									if (float.IsInfinity(baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.Y) ||
										float.IsNaN(baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.Y))
									{
										baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.Y = 0.0f;
									}
									if (float.IsInfinity(baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.Z) ||
										float.IsNaN(baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.Z))
									{
										baseComponent.ar_VertexSmoothGroupInfos[baseVertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.Z = 0.0f;
									}
								}
							}

							// The attaching-group entry is passed by ref so that
							// CheckUVValueValidity can write its corrections straight into the
							// array slot.
							VertexAttachingGroupInfo.CheckUVValueValidity(ref baseVertex.component.ar_VertexAttachingGroupInfos[baseVertex.vertexIndexInArray]);
						}
					}

					// The holder is returned even when no coordinate needed repair; the check
					// never rejects a model.
					return characterHolder;
				}

				/// <summary>
				/// Fills the holder either as a curve object or as a polygon mesh, depending on
				/// modelInfo.modelMiscInfo.isCurveObject.
				/// </summary>
				void InitializeCharacterHolder(CharacterHolder character, ModelInfo modelInfo, string objectName)
				{
					if (modelInfo.modelMiscInfo.isCurveObject)
					{
						InitializeAsCurveModel(character, modelInfo, objectName);
					}
					else // polygon mesh object;
					{
						// autoSubdCrease and isOrganicType are copied only on the mesh path; curve
						// holders keep their defaults.
						character.autoSubdCrease = modelInfo.modelMiscInfo.autoSubdCrease;
						character.isOrganicType = modelInfo.modelMiscInfo.isOrganicType;

						InitializeAsStandardModel(character, modelInfo, objectName);

						// character.character may still be null after standard initialization, so
						// the image-plane flag is set only when it exists.
						if (character.character != null)
						{
							character.character.isImagePlane = modelInfo.modelMiscInfo.isImagePlane;
						}

						// These flags are raised after InitializeAsStandardModel so that they also
						// reach the frames it created. Every frame in allFrames is marked as
						// transformed in skin mode.
						character.changeFlags.boneTransformed = true;
						foreach (FrameDerived frame in character.CharacterObject.allFrames)
						{
							frame.designPurposeProperties.transormedInSkinMode = true;
						}
					}
				}

				/// <summary>
				/// Rebuilds a curve model: it creates a CurveCharacter, fills one Curve from
				/// curveInfo, installs it as the holder's CharacterObject, then applies the stored
				/// model matrix and scale and recomputes the profile data.
				/// </summary>
				private void InitializeAsCurveModel(CharacterHolder character, ModelInfo modelInfo, string objectName)
				{
					// Marks the holder as a non-mesh object for code that tests isMeshObject.
					character.isMeshObject = false;

					// A new GUID string is generated on each call, so two loads of the same
					// ModelInfo produce characters with distinct identifiers.
					CurveCharacter curveCharacter = new CurveCharacter(-1, -1, null, false, objectName, null, null, Guid.NewGuid().ToString(), false, null, null, character.modelDesigner.graphicWindow, false, false);
					curveCharacter.genericName = objectName;
					curveCharacter.InitializeCharacter(character.modelDesigner.graphicWindow.device);
					curveCharacter.Build();
					curveCharacter.lineList = modelInfo.curveInfo.lineList;  // Note: THIS IS CRITICAL before the creation of the single Curve below!

					Curve curve = new Curve(curveCharacter);
					curve.isSelectedForAnimationDesign = true;
					curve.isEnclosed = modelInfo.curveInfo.enclosed;
					curve.refColor = modelInfo.curveInfo.refColor;
					curve.isSplineNormalProjection = modelInfo.curveInfo.isSplineNormalProjection;
					curve.isSplineSnapNormalProjection = modelInfo.curveInfo.isSplineSnapNormalProjection;
					curve.lineListFlowStyle = modelInfo.curveInfo.lineListFlowStyle;
					curve.autoAdjustTangentFlow = modelInfo.curveInfo.autoAdjustTangentFlow;
					// Auto-naturalizing is turned off here whatever the stored data says.
					curve.isCurveAutoNatralizing = false; // to avoid unexpected 'natural' line profile effect!

					// The break points are copied into a fresh ArrayList, so the curve does not
					// share the ModelInfo list. When breakPts is null, the curve's own breakPts
					// field is left as the constructor set it.
					if (modelInfo.curveInfo.breakPts != null)
					{
						curve.breakPts = new ArrayList();
						foreach (int pt in modelInfo.curveInfo.breakPts)
						{
							curve.breakPts.Add(pt);
						}
					}

					// Each stored point becomes a CubicPoint and is appended in file order, so
					// point indices in the curve match indices in curvePointInfos.
					if (modelInfo.curveInfo.curvePointInfos != null)
					{
						foreach (ModelCurvePointInfo modelCurvePointInfo in modelInfo.curveInfo.curvePointInfos)
						{
							CubicPoint cubicPoint = new CubicPoint(new Vector3(modelCurvePointInfo.x,
																			   modelCurvePointInfo.y,
																			   modelCurvePointInfo.z));
							cubicPoint.inTangent = new Vector3(modelCurvePointInfo.inTgnX,
															   modelCurvePointInfo.inTgnY,
															   modelCurvePointInfo.inTgnZ);
							cubicPoint.outTangent = new Vector3(modelCurvePointInfo.outTgnX,
																modelCurvePointInfo.outTgnY,
																modelCurvePointInfo.outTgnZ);

							cubicPoint.isCBSubPt = modelCurvePointInfo.isCBSubPt;

							cubicPoint.inTwist = modelCurvePointInfo.inTwist;
							cubicPoint.outTwist = modelCurvePointInfo.outTwist;
							// A zero vector counts as "not stored": the matching ReferenceVector3
							// field is left unset rather than set to zero. The same rule applies
							// to outBiTangent, refSnapNormal, refTangentNormal and
							// refCuspPtTangent below.
							if (modelCurvePointInfo.inBiTangent != Vector3.Zero)
							{
								// Note: this memory resource is NOT necessary to save to a file as it can be derived from the tangent vector;
								cubicPoint.inBiTangent = new ReferenceVector3(modelCurvePointInfo.inBiTangent);
							}
							if (modelCurvePointInfo.outBiTangent != Vector3.Zero)
							{
								// Note: this memory resource is NOT necessary to save to a file as it can be derived from the tangent vector;
								cubicPoint.outBiTangent = new ReferenceVector3(modelCurvePointInfo.outBiTangent);
							}

							if (modelCurvePointInfo.refSnapNormal != Vector3.Zero)
							{
								// this normal data needs to saved to a file;
								cubicPoint.refSnapNormal = new ReferenceVector3(modelCurvePointInfo.refSnapNormal);
							}
							if (modelCurvePointInfo.refTangentNormal != Vector3.Zero)
							{
								// this normal data needs to saved to a file;
								cubicPoint.refTangentNormal = new ReferenceVector3(modelCurvePointInfo.refTangentNormal);
							}
							if (modelCurvePointInfo.refCuspPtTangent != Vector3.Zero)
							{
								// this normal data needs to saved to a file;
								cubicPoint.refCuspPtTangent = new ReferenceVector3(modelCurvePointInfo.refCuspPtTangent);
							}

							// The segment index and position within the segment are restored as
							// stored, not recomputed from the point coordinates.
							cubicPoint.splineSegmentIndex = modelCurvePointInfo.splineSegmentIndex;
							cubicPoint.posInSplineSegment = modelCurvePointInfo.posInSplineSegment;
							cubicPoint.inTangentCutomedInternal = modelCurvePointInfo.inTangentCutomed;
							cubicPoint.outTangentCutomedInternal = modelCurvePointInfo.outTangentCutomed;
							cubicPoint.snappedToSymmetryCenter = modelCurvePointInfo.snappedToSymmetryCenter;

							cubicPoint.isIniCubicPt = modelCurvePointInfo.isIniCubicPt;
							cubicPoint.vScale = modelCurvePointInfo.vScale;

							cubicPoint.rotationAngle = modelCurvePointInfo.rotationAngle;
							cubicPoint.useRotatedOrientation = modelCurvePointInfo.useRotatedOrientation;
							cubicPoint.scale = modelCurvePointInfo.scale;

							curve.points.Add(cubicPoint);
						}
					}

					// As with breakPts, a null CBCurvePointInfos leaves curveCBPts untouched, and
					// a non-null one replaces it with a new list in stored order.
					if (modelInfo.curveInfo.CBCurvePointInfos != null)
					{
						curve.curveCBPts = new ArrayList();
						foreach (CBCurvePointInfo cbCurvePointInfo in modelInfo.curveInfo.CBCurvePointInfos)
						{
							curve.curveCBPts.Add(new CBCurvePoint(new Vector3(cbCurvePointInfo.x,
																			  cbCurvePointInfo.y,
																			  cbCurvePointInfo.z),
																  cbCurvePointInfo.tangentTwist,
																  cbCurvePointInfo.isCirclePt,
																  cbCurvePointInfo.isControlPt));
						}
					}

					// Each unit keeps its start and end indices into the curve's CB point list and
					// point list, so these lists must be filled in the same order they were saved.
					if (modelInfo.curveInfo.CBCurveUnitInfos != null)
					{
						curve.curveUnits = new ArrayList();
						foreach (CBCurveUnitInfo cbCurveUnitInfo in modelInfo.curveInfo.CBCurveUnitInfos)
						{
							CBCurveUnit cbCurveUnit = new CBCurveUnit();
							cbCurveUnit.startCBIndexInCurve = cbCurveUnitInfo.startCBIndexInCurve;
							cbCurveUnit.endCBIndexInCurve = cbCurveUnitInfo.endCBIndexInCurve;
							cbCurveUnit.startIndexInCurve = cbCurveUnitInfo.startIndexInCurve;
							cbCurveUnit.endIndexInCurve = cbCurveUnitInfo.endIndexInCurve;
							curve.curveUnits.Add(cbCurveUnit);
						}
					}

					// Attachment data is copied only when a holder name was stored. The cpA and
					// cpB connection fields below are copied unconditionally.
					if (modelInfo.curveInfo.attachedCharacterHolderName != null)
					{
						curveCharacter.attachedCharacterHolderName = modelInfo.curveInfo.attachedCharacterHolderName;
						curveCharacter.attachedComponentName = modelInfo.curveInfo.attachedComponentName;
						curveCharacter.attachedVertices2 = modelInfo.curveInfo.attachedVertices;
						curveCharacter.attachedVertexPositionsInCurve2 = modelInfo.curveInfo.attachedVertexPositionsInCurve;
					}
					curveCharacter.cpACharacterHolderName = modelInfo.curveInfo.cpACharacterHolderName;
					curveCharacter.cpAComponentName = modelInfo.curveInfo.cpAComponentName;
					curveCharacter.cpAVertexIndex = modelInfo.curveInfo.cpAVertexIndex;
					curveCharacter.cpAEdgeIndex = modelInfo.curveInfo.cpAEdgeIndex;
					curveCharacter.cpBCharacterHolderName = modelInfo.curveInfo.cpBCharacterHolderName;
					curveCharacter.cpBComponentName = modelInfo.curveInfo.cpBComponentName;
					curveCharacter.cpBVertexIndex = modelInfo.curveInfo.cpBVertexIndex;
					curveCharacter.cpBEdgeIndex = modelInfo.curveInfo.cpBEdgeIndex;

					// Clearing first leaves exactly one curve at index 0, which is the index
					// SetupCurveSegment is given next.
					curveCharacter.curves.Clear();
					curveCharacter.curves.Add(curve);

					// Runs after the curve is in the curves list, because it is called with that
					// list index.
					CurveCharacter.SetupCurveSegment(curveCharacter, 0);

					// The curve character becomes the holder's object before InitializeBasicInfo
					// and the matrix updates, which act through CharacterObject.
					character.CharacterObject = curveCharacter;
					character.CharacterObject.isInModeling = true;
					character.CharacterObject.InitializeBasicInfo();

					// Set the matrix to transform from curve (model) to world coordinate;
					Matrix matrix = Matrix.Identity;
					// The sixteen stored elements are copied one by one into a matrix that starts
					// as Identity, so every element is overwritten by the stored value.
					matrix.M11 = modelInfo.modelMiscInfo.ModelMatrixM11;
					matrix.M12 = modelInfo.modelMiscInfo.ModelMatrixM12;
					matrix.M13 = modelInfo.modelMiscInfo.ModelMatrixM13;
					matrix.M14 = modelInfo.modelMiscInfo.ModelMatrixM14;
					matrix.M21 = modelInfo.modelMiscInfo.ModelMatrixM21;
					matrix.M22 = modelInfo.modelMiscInfo.ModelMatrixM22;
					matrix.M23 = modelInfo.modelMiscInfo.ModelMatrixM23;
					matrix.M24 = modelInfo.modelMiscInfo.ModelMatrixM24;
					matrix.M31 = modelInfo.modelMiscInfo.ModelMatrixM31;
					matrix.M32 = modelInfo.modelMiscInfo.ModelMatrixM32;
					matrix.M33 = modelInfo.modelMiscInfo.ModelMatrixM33;
					matrix.M34 = modelInfo.modelMiscInfo.ModelMatrixM34;
					matrix.M41 = modelInfo.modelMiscInfo.ModelMatrixM41;
					matrix.M42 = modelInfo.modelMiscInfo.ModelMatrixM42;
					matrix.M43 = modelInfo.modelMiscInfo.ModelMatrixM43;
					matrix.M44 = modelInfo.modelMiscInfo.ModelMatrixM44;
					// RegulateMatrix adjusts the matrix in place (by ref) before it becomes the
					// object's baseMatrix.
					SceneManager.RegulateMatrix(ref matrix);
					(character.CharacterObject as BasicVisibleObject).baseMatrix = matrix;

					// Set the xyz scale factor which magnifies the model from curve to world coordinate space;
					(character.character as BasicVisibleObject).vScale = new Vector3(modelInfo.modelMiscInfo.ModelScaleX,
																					modelInfo.modelMiscInfo.ModelScaleY,
																					modelInfo.modelMiscInfo.ModelScaleZ);

					(character.CharacterObject as BasicVisibleObject).UpdateFrameMatrices();
					(character.CharacterObject as BasicVisibleObject).UpdateFrameMatrices();

					// Fix the projectedCurve part of the curveCharacter object;
					character.ComputeProfileData();
				}
            }
			#endregion
		}
	}
}
