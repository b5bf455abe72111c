/*
 * Places copies of a group of source characters around a ring or ellipse about one local axis of a
 * transform, writing each copy's base matrix and returning the copies grouped per ring position.
 * The group's world-space average bounding-box center sets the reference frame and, optionally,
 * the ring's origin or offsets. When even spacing on an oval is requested, a sampled closed curve
 * is built first; each instance angle is then remapped through that curve. Instance units passed
 * in by the caller are reused before any new instance is created, and both ref lists are replaced
 * on return.
 */
using System;
using LanlaNor;
using SlimDX;
using System.Collections;

namespace LanlaNor.AnimationDesign {
	public partial class ModelDesigner: IVertexSelector {
		private partial class InstanceCreationOptionsDerived: InstanceCreationOptions {
			/// <summary>
			/// On entry instanceUnitsRadial holds previously built units to reuse, and on return it
			/// holds one unit per placed position. instanceCharactersInCreation receives the flat
			/// list of all their characters. rotationAxis 0, 1 and 2 select local X, Y and Z, with
			/// any other value treated as Z. Angles are in radians.
			/// </summary>
			public static void CreateInstanceRadial(
				ModelDesigner modelDesigner,
				LanlaNor.ReferenceMatrix refReferenceMat,
				out Matrix referenceMat,
				Matrix matTransform,
				bool IncludeObjectAtZeroRadial,
				bool UseObjectCenterRadial,
				bool UseObjectSpaceRadial,
				ArrayList sourceCharacters,
				float ScaleRadial,
				ref ArrayList instanceUnitsRadial,
				ref ArrayList instanceCharactersInCreation,
				float xOffset,
				float yOffset,
				float zOffset,
				bool UseObjectPositionAsOffsetX,
				bool UseObjectPositionAsOffsetY,
				bool UseObjectPositionAsOffsetZ,
				bool EllipseStyle,
				bool EvenSpacingEllipse,
				float Oval,
				int rotationAxis,
				int numRadialInstances,
				bool MaintainObjectOrientation,
				float angleInterval,
				float angleOffset,
				bool autoSetRadiusFromSourceObject,
				bool isRadialStyle) {

				// Output slot for the curve lookup, overwritten on every instance that uses the
				// curve.
				Vector3 instanceCenterPoint = new Vector3();
				// Collects every placed character across all units, in placement order.
				ArrayList tempNewInstanceCharactersInCreation = new ArrayList();

				//instance created at zero, thus doesn't need any transformation
				bool IncludeObjectAtZero = IncludeObjectAtZeroRadial;
				bool UseObjectCenter = UseObjectCenterRadial;

				Vector3 avgSourceCenter = Vector3.Zero;

				// Instances are measured through their own instance matrix and the source's
				// bounding box, and plain objects through their object matrix, so all centers are
				// averaged in world space.
				foreach (CharacterHolder ch in sourceCharacters) {
					if (ch.isInstance) {
						avgSourceCenter += Vector3.TransformCoordinate(
							ch.instanceSourceCharacterHolder.boundingBoxCenterPoint,
							ch.instanceBaseMatrix);
					} else {
						avgSourceCenter += Vector3.TransformCoordinate(
							ch.boundingBoxCenterPoint,
							((BasicVisibleObject)ch.CharacterObject).ObjectMatrix);
					}
				}
				// sourceCharacters must be non-empty, because this divides by its count.
				avgSourceCenter *= 1.0f / sourceCharacters.Count;

				// Matrix is a value type, so editing matCenter leaves matTransform untouched.
				Matrix matCenter = matTransform;

				// Rows 1 to 3 of the matrix are treated as the frame's X, Y and Z axes and row 4
				// as its origin. Only the two axes perpendicular to rotationAxis are rebuilt.
				if (!UseObjectCenter && autoSetRadiusFromSourceObject) {
					//this adjusts the Radial part of the space matrix so that Z points
					//towards the avgCenter, since it would be weird if the space
					//doesn't  use object center, and Z aligned with object
					Vector3 transformX = new Vector3(matCenter.M11, matCenter.M12, matCenter.M13);
					Vector3 transformY = new Vector3(matCenter.M21, matCenter.M22, matCenter.M23);
					Vector3 transformZ = new Vector3(matCenter.M31, matCenter.M32, matCenter.M33);

					switch (rotationAxis) {
						case 0:
							// These flags are by-value parameters, so forcing them only makes the
							// later offset step read the two in-plane offsets from the source
							// center.
							UseObjectPositionAsOffsetY = true;
							UseObjectPositionAsOffsetZ = true;
							// Takes the direction from the frame origin to the source center and
							// removes its component along X, the rotation axis. New Y is
							// perpendicular to X and aims at the center, and Z = X × Y completes a
							// right-handed basis.
							transformY = avgSourceCenter - new Vector3(matCenter.M41, matCenter.M42, matCenter.M43);
							transformY = My3DUtil.NormalizeVector3(transformY - Vector3.Dot(transformY, transformX) * transformX);
							// If the center lies on the rotation axis line, the projection is zero
							// and the frame keeps its original orientation.
							if (transformY != Vector3.Zero) {
								transformZ = Vector3.Cross(transformX, transformY);

								matCenter.M11 = transformX.X;
								matCenter.M12 = transformX.Y;
								matCenter.M13 = transformX.Z;

								matCenter.M21 = transformY.X;
								matCenter.M22 = transformY.Y;
								matCenter.M23 = transformY.Z;

								matCenter.M31 = transformZ.X;
								matCenter.M32 = transformZ.Y;
								matCenter.M33 = transformZ.Z;
							}
							break;
						case 1:
							UseObjectPositionAsOffsetX = true;
							UseObjectPositionAsOffsetZ = true;
							// Same construction for rotation about Y, aiming Z at the center, with
							// X = Y × Z.
							transformZ = avgSourceCenter - new Vector3(matCenter.M41, matCenter.M42, matCenter.M43);
							transformZ = My3DUtil.NormalizeVector3(transformZ - Vector3.Dot(transformZ, transformY) * transformY);
							if (transformZ != Vector3.Zero) {
								transformX = Vector3.Cross(transformY, transformZ);

								matCenter.M11 = transformX.X;
								matCenter.M12 = transformX.Y;
								matCenter.M13 = transformX.Z;

								matCenter.M21 = transformY.X;
								matCenter.M22 = transformY.Y;
								matCenter.M23 = transformY.Z;

								matCenter.M31 = transformZ.X;
								matCenter.M32 = transformZ.Y;
								matCenter.M33 = transformZ.Z;
							}
							break;
						case 2:
							UseObjectPositionAsOffsetX = true;
							UseObjectPositionAsOffsetY = true;
							// Same construction for rotation about Z, aiming X at the center, with
							// Y = Z × X.
							transformX = avgSourceCenter - new Vector3(matCenter.M41, matCenter.M42, matCenter.M43);
							transformX = My3DUtil.NormalizeVector3(transformX - Vector3.Dot(transformX, transformZ) * transformZ);
							if (transformX != Vector3.Zero) {
								transformY = Vector3.Cross(transformZ, transformX);

								matCenter.M11 = transformX.X;
								matCenter.M12 = transformX.Y;
								matCenter.M13 = transformX.Z;

								matCenter.M21 = transformY.X;
								matCenter.M22 = transformY.Y;
								matCenter.M23 = transformY.Z;

								matCenter.M31 = transformZ.X;
								matCenter.M32 = transformZ.Y;
								matCenter.M33 = transformZ.Z;
							}
							break;
					}
				}

				Matrix referenceMatrix2 = matCenter;
				// Source base matrices are later expressed relative to this frame. Without a
				// supplied reference it is the adjusted frame moved to the source center, so
				// scaling happens about that center.
				if (refReferenceMat != null) {
					referenceMatrix2 = refReferenceMat.matrix;
				} else {
					referenceMatrix2 = matCenter;
					referenceMatrix2.M41 = avgSourceCenter.X;
					referenceMatrix2.M42 = avgSourceCenter.Y;
					referenceMatrix2.M43 = avgSourceCenter.Z;
				}
				Matrix invReferenceMatrix2 = Matrix.Invert(referenceMatrix2);
				// Reported to the caller so the same reference can be reused.
				referenceMat = referenceMatrix2;



				// Ring frame. With UseObjectCenter the ring is centered on the sources, otherwise
				// on the transform's own origin.
				Matrix radialReferenceMatrix = matCenter;
				if (UseObjectCenter) {
					radialReferenceMatrix.M41 = avgSourceCenter.X;
					radialReferenceMatrix.M42 = avgSourceCenter.Y;
					radialReferenceMatrix.M43 = avgSourceCenter.Z;
				}


				// Uniform scale applied to every instance, taken straight from ScaleRadial.
				float sixteenthRadius = ScaleRadial;
				int instancesCreated = 0;

				// Snapshot of earlier units, so they can be reused before the ref list is replaced
				// with a fresh one. Any units left over once numRadialInstances is reached are not
				// carried into the new list.
				ArrayList includeInstance = new ArrayList();
				if (instanceUnitsRadial != null) {
					foreach (InstanceCreationOptionsDerived.InstanceUnit iu in instanceUnitsRadial) {
						includeInstance.Add(iu);
					}
				}
				instanceUnitsRadial = new ArrayList();

				float xOffsetLocal = xOffset;
				float yOffsetLocal = yOffset;
				float zOffsetLocal = zOffset;
				// The source center expressed in the ring frame. With UseObjectCenter this is the
				// zero vector, so any flagged offset becomes 0. Otherwise, a center at local
				// (0,3,4) gives y and z offsets of 3 and 4.
				Vector3 vectLocalOrigin = Vector3.TransformCoordinate(avgSourceCenter, Matrix.Invert(radialReferenceMatrix));
				if (UseObjectPositionAsOffsetX) {
					xOffsetLocal = vectLocalOrigin.X;
				}
				if (UseObjectPositionAsOffsetY) {
					yOffsetLocal = vectLocalOrigin.Y;
				}
				if (UseObjectPositionAsOffsetZ) {
					zOffsetLocal = vectLocalOrigin.Z;
				}

				bool ellipseStyle = EllipseStyle;
				bool evenSpacingEllipse = EvenSpacingEllipse;
				CharacterHolder scriptCurve = null;

				// The even-spacing curve is only needed for a true oval. An Oval of exactly 1 uses
				// plain angle steps.
				if (evenSpacingEllipse && Oval != 1f) {
					ArrayList va = new ArrayList();

					if (ellipseStyle) {

						// Samples 4 quarters of 11 points each, 44 in all, with a base step of
						// (π/2)/11 per point.
						int quarterDegree360 = 11;
						float quarterDegree90 = (float)System.Math.PI * 0.5f / quarterDegree360;
						// Holds the 10 warped interior angles of the first quarter, which are
						// mirrored or copied for the other three quarters.
						float[] quarterDegree90f = new float[quarterDegree360 - 1];

						for (int i = 0; i < 4; i++) {
							float beginAngleRad = 0f;
							for (int j = 0; j < quarterDegree360; j++) {
								int index = i * quarterDegree360 + j;
								float thApos;

								if (j == 0) {
									// The first point of quarter i sits at i·11·step, which is
									// exactly i·π/2.
									thApos = beginAngleRad = index * quarterDegree90;
								} else {

									float localdIntervalRad;


									if (i == 0) {
										localdIntervalRad = j * quarterDegree90;

										// Warps the quarter's angles by a power of Oval, so the
										// sample density shifts along the oval. For Oval above 1
										// the warp is applied from the 90° end by mirroring,
										// warping with 1/Oval, and mirroring back.
										if (Oval < 1f) {
											localdIntervalRad *= (float)System.Math.Pow(Oval, Geometry.DegreeToRadian(90) - localdIntervalRad);
										} else {
											localdIntervalRad = Geometry.DegreeToRadian(90) - localdIntervalRad;
											localdIntervalRad *= (float)System.Math.Pow(1f / Oval, Geometry.DegreeToRadian(90) - localdIntervalRad);
											localdIntervalRad = Geometry.DegreeToRadian(90) - localdIntervalRad;
										}
                                       

                                        quarterDegree90f[j - 1] = localdIntervalRad;
									} else {
										// Quarters 1 and 3 use the table reversed and mirrored
										// about 90°. Quarter 2 repeats it as is, so the pattern is
										// symmetric around the oval.
										switch (i) {
											case 1:
												localdIntervalRad = Geometry.DegreeToRadian(90) - quarterDegree90f[quarterDegree360 - j - 1];
												break;
											case 2:
												localdIntervalRad = quarterDegree90f[j - 1];
												break;
											case 3:
											default:
												localdIntervalRad = Geometry.DegreeToRadian(90) - quarterDegree90f[quarterDegree360 - j - 1];
												break;
										}
									}

									thApos = beginAngleRad + localdIntervalRad;
								}


								Matrix matt = radialReferenceMatrix;

								float localOval = Oval;

								switch (rotationAxis) {
									case 0:
										thApos = -thApos;

										// These samples use a unit base radius. Only a sample's
										// direction matters later, because the looked-up point is
										// turned back into an angle.
										Vector2 rev2 = new Vector2(1f, 0f);
										float rad2 = rev2.Length();
										rev2 = My3DUtil.NormalizeVector2(rev2);
										if (ellipseStyle && rad2 > My3DUtil.VolumeScaleSnapRange) {
											float baseLength = rad2;
											float radiusRatio = localOval * rad2;
											// Polar radius of an ellipse with semi-axes 1 at angle
											// 0 and Oval at 90°. For example, Oval 0.5 at θ = 90°
											// gives 0.5/√(0 + 1) = 0.5.
											rad2 = baseLength * radiusRatio / (float)System.Math.Sqrt(radiusRatio * radiusRatio * System.Math.Cos(thApos) * System.Math.Cos(thApos) + baseLength * baseLength * System.Math.Sin(thApos) * System.Math.Sin(thApos));
											if (!float.IsNaN(rad2) && !float.IsInfinity(rad2)) {
												rev2 = My3DUtil.NormalizeVector2(rev2);
												rev2 *= rad2;
											}
										}

										// Row-vector order: offset along the local Y, then rotate
										// about X, then place in the ring frame, so row 4 is the
										// world-space sample point.
										matt = Matrix.Translation(new Vector3(0f, rad2, 0f)) * Matrix.RotationX(thApos) * matt;
										break;
									case 1:
										thApos = -thApos;

										rev2 = new Vector2(0f, 1f);
										rad2 = rev2.Length();
										rev2 = My3DUtil.NormalizeVector2(rev2);
										if (ellipseStyle && rad2 > My3DUtil.VolumeScaleSnapRange) {
											float baseLength = rad2;
											float radiusRatio = localOval * rad2;
											rad2 = baseLength * radiusRatio / (float)System.Math.Sqrt(radiusRatio * radiusRatio * System.Math.Cos(thApos) * System.Math.Cos(thApos) + baseLength * baseLength * System.Math.Sin(thApos) * System.Math.Sin(thApos));
											if (!float.IsNaN(rad2) && !float.IsInfinity(rad2)) {
												rev2 = My3DUtil.NormalizeVector2(rev2);
												rev2 *= rad2;
											}
										}
										matt = Matrix.Translation(new Vector3(0f, 0f, rad2)) * Matrix.RotationY(thApos) * matt;
										break;
									case 2:
									default:
										thApos = thApos;

										rev2 = new Vector2(1f, 0f);
										rad2 = rev2.Length();
										rev2 = My3DUtil.NormalizeVector2(rev2);
										if (ellipseStyle && rad2 > My3DUtil.VolumeScaleSnapRange) {
											float baseLength = rad2;
											float radiusRatio = localOval * rad2;
											rad2 = baseLength * radiusRatio / (float)System.Math.Sqrt(radiusRatio * radiusRatio * System.Math.Cos(thApos) * System.Math.Cos(thApos) + baseLength * baseLength * System.Math.Sin(thApos) * System.Math.Sin(thApos));
											if (!float.IsNaN(rad2) && !float.IsInfinity(rad2)) {
												rev2 = My3DUtil.NormalizeVector2(rev2);
												rev2 *= rad2;
											}
										}
										matt = Matrix.Translation(new Vector3(rad2, 0f, 0f)) * Matrix.RotationZ(thApos) * matt;
										break;
								}
								// Only the translation row is kept as the curve's control point.
								va.Add(new Vector3(matt.M41, matt.M42, matt.M43));
							}
						}

					} else {
                        //produce curve for circle ellipse
                        int ddegree = 44;
                        // Without ellipse style, the curve uses 44 evenly spaced angles over a
                        // full turn.
                        float dInterval = (float)System.Math.PI * 2.0f / ddegree;

						for (int i = 0; i < ddegree; i++) {
							Matrix matt = radialReferenceMatrix;
							float thApos = i * dInterval;

							float localOval = Oval;

							switch (rotationAxis) {
								case 0:
									thApos = -thApos;

									Vector2 rev2 = new Vector2(yOffsetLocal, zOffsetLocal);
									float rad2 = rev2.Length();
									rev2 = My3DUtil.NormalizeVector2(rev2);
									// The radius comes from the in-plane offsets, scaled by
									// √(cos²θ + Oval·sin²θ). For example, offsets (3,4) give 5,
									// and at θ = 90° with Oval 0.25 that becomes 5·0.5 = 2.5.
									rad2 *= (float)System.Math.Sqrt(System.Math.Cos(thApos) * System.Math.Cos(thApos) + localOval * System.Math.Sin(thApos) * System.Math.Sin(thApos));
									rev2 *= rad2;

									matt = Matrix.Translation(new Vector3(0f, rad2, 0f)) * Matrix.RotationX(thApos) * matt;
									break;
								case 1:
									thApos = -thApos;

									rev2 = new Vector2(zOffsetLocal, xOffsetLocal);
									rad2 = rev2.Length();
									rev2 = My3DUtil.NormalizeVector2(rev2);
									rad2 *= (float)System.Math.Sqrt(System.Math.Cos(thApos) * System.Math.Cos(thApos) + localOval * System.Math.Sin(thApos) * System.Math.Sin(thApos));
									rev2 *= rad2;
									matt = Matrix.Translation(new Vector3(0f, 0f, rad2)) * Matrix.RotationY(thApos) * matt;
									break;
								case 2:
								default:
									thApos = thApos;

									rev2 = new Vector2(xOffsetLocal, yOffsetLocal);
									rad2 = rev2.Length();
									rev2 = My3DUtil.NormalizeVector2(rev2);
									rad2 *= (float)System.Math.Sqrt(System.Math.Cos(thApos) * System.Math.Cos(thApos) + localOval * System.Math.Sin(thApos) * System.Math.Sin(thApos));
									rev2 *= rad2;
									matt = Matrix.Translation(new Vector3(rad2, 0f, 0f)) * Matrix.RotationZ(thApos) * matt;
									break;
							}

							va.Add(new Vector3(matt.M41, matt.M42, matt.M43));
						}
					}

					// If the curve or its character was not produced, scriptCurve ends up null and
					// placement falls back to the plain angle steps below.
					scriptCurve = CreateCurveOp.CreateCurveObject(modelDesigner, va, true);
					if (scriptCurve != null) {
						if (scriptCurve.character == null) {
							scriptCurve = null;
						} else {
							((BasicVisibleObject)scriptCurve.character).UpdateFrameMatrices();
						}
					}
				}

                // Index 0 is the position at the starting angle and is skipped unless the caller
                // asks to include it.
                for (int i = 0; i < numRadialInstances; i++) {
                    if (i == 0 && !IncludeObjectAtZero) {
                        continue;
                    }

                    Matrix matRadialT = radialReferenceMatrix;
					// For example, with angleInterval π/2 and angleOffset 0, instance 2 sits at π.
					float thApos = i * angleInterval + angleOffset;
					Vector3 refPoint = Vector3.Zero;

					if (evenSpacingEllipse && scriptCurve != null) {
						// Converts the angle into a fraction of a full turn for the curve lookup.
						// For example, π/2 becomes 0.25.
						thApos /= (float)System.Math.PI * 2f;
						((CurveCharacter)scriptCurve.character).GetPoint(0, thApos, true, out instanceCenterPoint, out refPoint);
						// The curve point is moved into the ring frame and turned back into an
						// angle about the rotation axis. This evenly spaced angle replaces the raw
						// one for the radius and rotation below.
						instanceCenterPoint = Vector3.TransformCoordinate(instanceCenterPoint, Matrix.Invert(matRadialT));
						switch (rotationAxis) {
							case 0:
								thApos = My3DUtil.GetAngleBetweenTwoVectors(instanceCenterPoint, new Vector3(0f, 1f, 0f), new Vector3(1f, 0f, 0f));
								break;
							case 1:
								thApos = My3DUtil.GetAngleBetweenTwoVectors(instanceCenterPoint, new Vector3(0f, 0f, 1f), new Vector3(0f, 1f, 0f));
								break;
							case 2:
							default:
								thApos = My3DUtil.GetAngleBetweenTwoVectors(instanceCenterPoint, new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f));
								break;
						}
					}

					Vector2 rev;
					float rad;
					float localOval = Oval;
					float offsetRotRad;
					Vector3 axis = Vector3.Zero;

					switch (rotationAxis) {
						case 0:
							thApos = -thApos;

							// The ring radius for X rotation is the length of the Y and Z offsets.
							rev = new Vector2(yOffsetLocal, zOffsetLocal);
							rad = rev.Length();
							rev = My3DUtil.NormalizeVector2(rev);

							if (ellipseStyle) {

								if (rad > My3DUtil.VolumeScaleSnapRange) {
									float baseLength = rad;
									float radiusRatio = localOval * rad;
									// Polar ellipse radius with semi-axes rad at angle 0 and
									// Oval·rad at 90°. For example, rad 2 and Oval 0.5 at θ = 90°
									// give 2·1/√(0 + 4) = 1.
									rad = baseLength * radiusRatio / (float)System.Math.Sqrt(radiusRatio * radiusRatio * System.Math.Cos(thApos) * System.Math.Cos(thApos) + baseLength * baseLength * System.Math.Sin(thApos) * System.Math.Sin(thApos));
									if (!float.IsNaN(rad) && !float.IsInfinity(rad)) {
										rev = My3DUtil.NormalizeVector2(rev);
										rev *= rad;
									} else {
										// A NaN or infinite result falls back to the unscaled
										// radius.
										rad = baseLength;
									}
								}

							} else {
								// For example, rad 2 with Oval 0.25 at θ = 90° gives 2·√0.25 = 1.
								rad *= (float)System.Math.Sqrt(System.Math.Cos(thApos) * System.Math.Cos(thApos) + localOval * System.Math.Sin(thApos) * System.Math.Sin(thApos));
								rev *= rad;
							}
							// Angle from local Y to the offset direction, measured about X, so the
							// ring starts where the offset points rather than on the Y axis.
							offsetRotRad = My3DUtil.GetAngleBetweenTwoVectors(
								new Vector3(0f, 1f, 0f),
								new Vector3(0f, yOffsetLocal, zOffsetLocal),
								new Vector3(1f, 0f, 0f));
							// xOffsetLocal shifts every instance along the rotation axis, while
							// rad sets its distance from that axis.
							matRadialT = Matrix.Translation(new Vector3(xOffsetLocal, rad, 0f)) * Matrix.RotationX(thApos + offsetRotRad) * matRadialT;
							// The ring frame's Y direction in world space, used by the
							// curve-alignment step below.
							axis = Vector3.TransformNormal(new Vector3(0f, 1f, 0f), radialReferenceMatrix);
							break;
						case 1:
							thApos = -thApos;

							rev = new Vector2(zOffsetLocal, xOffsetLocal);
							rad = rev.Length();
							rev = My3DUtil.NormalizeVector2(rev);
							if (ellipseStyle) {
								if (rad > My3DUtil.VolumeScaleSnapRange) {
									float baseLength = rad;
									float radiusRatio = localOval * rad;
									rad = baseLength * radiusRatio / (float)System.Math.Sqrt(radiusRatio * radiusRatio * System.Math.Cos(thApos) * System.Math.Cos(thApos) + baseLength * baseLength * System.Math.Sin(thApos) * System.Math.Sin(thApos));
									if (!float.IsNaN(rad) && !float.IsInfinity(rad)) {
										rev = My3DUtil.NormalizeVector2(rev);
										rev *= rad;
									} else {
										rad = baseLength;
									}
								}

							} else {
								rad *= (float)System.Math.Sqrt(System.Math.Cos(thApos) * System.Math.Cos(thApos) + localOval * System.Math.Sin(thApos) * System.Math.Sin(thApos));
								rev *= rad;
							}
							offsetRotRad = My3DUtil.GetAngleBetweenTwoVectors(
								new Vector3(0f, 0f, 1f),
								new Vector3(xOffsetLocal, 0f, zOffsetLocal),
								new Vector3(0f, 1f, 0f));
							// With isRadialStyle the offset along the Y axis ramps linearly. For
							// example, 5 instances with a y offset of 8 get 0, 2, 4, 6 and 8.
							// Index 0 is handled separately, so a single instance never divides by
							// zero.
							float offSettoZ = yOffsetLocal;
							if (isRadialStyle) {
								if (i == 0) {
									offSettoZ = 0f;
								} else {
									offSettoZ = yOffsetLocal * i / (numRadialInstances - 1);
								}
							}
							matRadialT = Matrix.Translation(new Vector3(0f, offSettoZ, rad)) * Matrix.RotationY(thApos + offsetRotRad) * matRadialT;
							axis = Vector3.TransformNormal(new Vector3(0f, 0f, 1f), radialReferenceMatrix);
							break;
						case 2:
						default:
							// For Z rotation the angle is used without negation, unlike the X and
							// Y cases.
							thApos = thApos;

							rev = new Vector2(xOffsetLocal, yOffsetLocal);
							rad = rev.Length();
							rev = My3DUtil.NormalizeVector2(rev);
							if (ellipseStyle) {
								if (rad > My3DUtil.VolumeScaleSnapRange) {
									float baseLength = rad;
									float radiusRatio = localOval * rad;
									rad = baseLength * radiusRatio / (float)System.Math.Sqrt(radiusRatio * radiusRatio * System.Math.Cos(thApos) * System.Math.Cos(thApos) + baseLength * baseLength * System.Math.Sin(thApos) * System.Math.Sin(thApos));
									if (!float.IsNaN(rad) && !float.IsInfinity(rad)) {
										rev = My3DUtil.NormalizeVector2(rev);
										rev *= rad;
									} else {
										rad = baseLength;
									}
								}

							} else {
								rad *= (float)System.Math.Sqrt(System.Math.Cos(thApos) * System.Math.Cos(thApos) + localOval * System.Math.Sin(thApos) * System.Math.Sin(thApos));
								rev *= rad;
							}
							offsetRotRad = My3DUtil.GetAngleBetweenTwoVectors(
								new Vector3(1f, 0f, 0f),
								new Vector3(xOffsetLocal, yOffsetLocal, 0f),
								new Vector3(0f, 0f, 1f));
							// zOffsetLocal shifts every instance along the Z rotation axis.
							matRadialT = Matrix.Translation(new Vector3(rad, 0f, zOffsetLocal)) * Matrix.RotationZ(thApos + offsetRotRad) * matRadialT;
							axis = Vector3.TransformNormal(new Vector3(1f, 0f, 0f), radialReferenceMatrix);
							break;
                    }

                        
					// Characters placed at this ring position.
					ArrayList newSourceCharacters = new ArrayList();

					// Earlier units are consumed from the last one backwards, one per position,
					// before any new characters are created.
					if (includeInstance.Count - instancesCreated > 0) {
                        foreach (CharacterHolder ch in ((InstanceCreationOptionsDerived.InstanceUnit)includeInstance[includeInstance.Count - 1 - instancesCreated]).characters)
                        {
							newSourceCharacters.Add(ch);
							tempNewInstanceCharactersInCreation.Add(ch);
						}
						instancesCreated++;
					} else {
						foreach (CharacterHolder charh in sourceCharacters) {
							CharacterHolder newCharHolder;
							// A source that is already an instance is cloned, and any other source
							// gets a new instance of itself.
							if (charh.isInstance) {
								newCharHolder = charh.Clone();
							} else {
								newCharHolder = charh.CreateInstance(false);
							}

							newSourceCharacters.Add(newCharHolder);
							tempNewInstanceCharactersInCreation.Add(newCharHolder);
						}
					}


					// Computes the full placement, but then keeps only its translation and
					// restores the source's own base matrix. Instances move around the ring
					// without turning.
					if (MaintainObjectOrientation == true) {
						foreach (CharacterHolder charh in newSourceCharacters) {
							Matrix matOut = matRadialT;
							Matrix matOut2;

							if (UseObjectCenter) {
								matOut2 = ((BasicVisibleObject)charh.instanceSourceCharacterHolder.CharacterObject).baseMatrix * invReferenceMatrix2 * Matrix.Scaling(sixteenthRadius, sixteenthRadius, sixteenthRadius) * matOut;
							} else {
								matOut2 = Matrix.Scaling(sixteenthRadius, sixteenthRadius, sixteenthRadius) * ((BasicVisibleObject)charh.instanceSourceCharacterHolder.CharacterObject).baseMatrix * invReferenceMatrix2 * matOut;
							}

							charh.instanceBaseMatrix = My3DUtil.NormalizeMatrix(matOut2);
							matOut = ((BasicVisibleObject)charh.instanceSourceCharacterHolder.character).baseMatrix;
							matOut.M41 = charh.instanceBaseMatrix.M41;
							matOut.M42 = charh.instanceBaseMatrix.M42;
							matOut.M43 = charh.instanceBaseMatrix.M43;
							charh.instanceBaseMatrix = matOut;
						}

					} else if (evenSpacingEllipse && scriptCurve != null) {
						Matrix newBase = matRadialT;
						// axis is taken into the reference frame, and refPoint into the local
						// frame of this placement.
						axis = Vector3.TransformNormal(axis, Matrix.Invert(referenceMatrix2));
						refPoint = Vector3.TransformNormal(refPoint, Matrix.Invert(newBase));

						// (refPoint × axis) × refPoint is the part of axis perpendicular to
						// refPoint, scaled by the square of refPoint's length.
						Vector3 calibrateAxis = Vector3.Cross(refPoint, axis);
						calibrateAxis = Vector3.Cross(calibrateAxis, refPoint);
						Vector3 calibrateRotationAxis = My3DUtil.NormalizeVector3(Vector3.Cross(axis, calibrateAxis));
						float calibrateRotationAngle = My3DUtil.GetAngleBetweenTwoVectors(axis, calibrateAxis);

						// Rotates about axis × calibrateAxis by the angle between them, which
						// carries axis onto that perpendicular direction.
						newBase = Matrix.RotationAxis(calibrateRotationAxis, calibrateRotationAngle) * newBase;

						foreach (CharacterHolder charh in newSourceCharacters) {
							Matrix matOut2;

							// With UseObjectCenter, scaling follows the move into the reference
							// frame, so spacing shrinks about the reference origin. Otherwise,
							// scaling comes first and acts in the source's own local space.
							if (UseObjectCenter) {
								matOut2 = ((BasicVisibleObject)charh.instanceSourceCharacterHolder.CharacterObject).baseMatrix * invReferenceMatrix2 * Matrix.Scaling(sixteenthRadius, sixteenthRadius, sixteenthRadius) * newBase;
							} else {
								matOut2 = Matrix.Scaling(sixteenthRadius, sixteenthRadius, sixteenthRadius) * ((BasicVisibleObject)charh.instanceSourceCharacterHolder.CharacterObject).baseMatrix * invReferenceMatrix2 * newBase;
							}

							charh.instanceBaseMatrix = My3DUtil.NormalizeMatrix(matOut2);
						}
					} else {
						// Default mode uses the ring placement directly, so instances turn with
						// their angle.
						Matrix matOut = matRadialT;
						foreach (CharacterHolder charh in newSourceCharacters) {
							Matrix matOut2;

							if (UseObjectCenter) {
								matOut2 = ((BasicVisibleObject)charh.instanceSourceCharacterHolder.CharacterObject).baseMatrix * invReferenceMatrix2 * Matrix.Scaling(sixteenthRadius, sixteenthRadius, sixteenthRadius) * matOut;
							} else {
								matOut2 = Matrix.Scaling(sixteenthRadius, sixteenthRadius, sixteenthRadius) * ((BasicVisibleObject)charh.instanceSourceCharacterHolder.CharacterObject).baseMatrix * invReferenceMatrix2 * matOut;
							}

							charh.instanceBaseMatrix = My3DUtil.NormalizeMatrix(matOut2);
						}
					}

					// Every placed character records the ring scale and has all flips cleared,
					// reused characters included.
					foreach (CharacterHolder charh in newSourceCharacters) {
						charh.instanceScale = ScaleRadial;
						charh.instanceFlipX = false;
						charh.instanceFlipY = false;
						charh.instanceFlipZ = false;
					}


					// One unit per placed position. Skipping index 0 leaves one unit fewer than
					// numRadialInstances.
					InstanceCreationOptionsDerived.InstanceUnit iu = new InstanceCreationOptionsDerived.InstanceUnit();
					iu.characters = newSourceCharacters;
					instanceUnitsRadial.Add(iu);
				}

				// Replaces the caller's list rather than appending to it.
				instanceCharactersInCreation = tempNewInstanceCharactersInCreation;

				// Refreshes every view after the instance matrices change.
				modelDesigner.graphicWindow.UpdateAllViews();
			}
		}
	}
}
