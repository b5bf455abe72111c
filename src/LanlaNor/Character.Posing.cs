using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	public abstract partial class Character
	{
		#region inverse kinematics
		/// <summary>
		/// The chain the last FindIKFrames found: the moved end frame, the joint above it and
		/// the frame the chain turns from; and the plane the chain bends in.
		/// </summary>
		private static FrameDerived ikEndFrame, ikMiddleFrame, ikRootFrame;
		private static Vector3 ikPlaneNormal;

		public static bool FindIKFrames(float timeScaleReading, FrameDerived frame, bool halfFreeChild)
		{
			FrameDerived master, slave, fixedFrame, control;
			bool isCenterBoneOffSetRigging;
			return FindIKFrames(timeScaleReading, frame, halfFreeChild, out master, out slave, out fixedFrame, out control, out isCenterBoneOffSetRigging);
		}

		/// <summary>
		/// Finds the two-bone chain ending in the frame: slave is its parent (the knee),
		/// master the parent's parent (the hip) and fixedFrame the frame above that. With
		/// halfFreeChild the end keeps its own turn. False when the frame has no two bones
		/// above it; a chain starting at a centre bone is an offset rig.
		/// </summary>
		public static bool FindIKFrames(float timeScaleReading, FrameDerived frame, bool halfFreeChild,
			out FrameDerived masterRigFrame, out FrameDerived slaveRigFrame, out FrameDerived fixedRigFrame, out FrameDerived controlRigFrame, out bool isCenterBoneOffSetRigging)
		{
			masterRigFrame = slaveRigFrame = fixedRigFrame = null;
			controlRigFrame = frame;
			isCenterBoneOffSetRigging = false;
			ikEndFrame = ikMiddleFrame = ikRootFrame = null;
			if (frame == null || frame.parentFrame == null || frame.parentFrame.parentFrame == null)
			{
				return false;
			}
			slaveRigFrame = frame.parentFrame;
			masterRigFrame = slaveRigFrame.parentFrame;
			fixedRigFrame = masterRigFrame.parentFrame;
			isCenterBoneOffSetRigging = masterRigFrame.designPurposeProperties != null && masterRigFrame.designPurposeProperties.isSymmetryCenterFrame;
			ikEndFrame = frame;
			ikMiddleFrame = slaveRigFrame;
			ikRootFrame = masterRigFrame;
			DefinePlane(GetFramePosition(ikRootFrame), GetFramePosition(ikMiddleFrame), GetFramePosition(ikEndFrame));
			return true;
		}

		private static void DefinePlane(Vector3 root, Vector3 middle, Vector3 end)
		{
			Vector3 normal = Vector3.Cross(middle - root, end - middle);
			if (normal.Length() > 1e-6f)
			{
				normal.Normalize();
				ikPlaneNormal = normal;
			}
		}

		/// <summary>
		/// Records the plane the chain bends in from the chain as it is and the end's wanted
		/// position (with keepPlane the plane of the chain alone).
		/// </summary>
		public static void DefineOriginalIKPlane(FrameDerived frame, bool keepPlane, ReferenceVector3 originalPosition, ReferenceVector3 targetPosition)
		{
			if (ikEndFrame != frame)
			{
				FindIKFrames(0, frame, false);
			}
			if (ikRootFrame == null)
			{
				return;
			}
			Vector3 root = GetFramePosition(ikRootFrame), middle = GetFramePosition(ikMiddleFrame);
			DefinePlane(root, middle, keepPlane || targetPosition == null ? (originalPosition != null ? originalPosition.v : GetFramePosition(frame)) : targetPosition.v);
		}

		/// <summary>
		/// Turns the chain so that the end frame reaches the matrix's position, then gives the
		/// end the matrix's turn. True when the end got there.
		/// </summary>
		public static bool SetIKFramesPoses(FrameDerived frame, ReferenceMatrix targetMatrix, bool updateMatrices)
		{
			if (targetMatrix == null)
			{
				return false;
			}
			bool reached = SetIKFramesPoses_New(frame, targetMatrix, new ReferenceVector3(new Vector3(targetMatrix.matrix.M41, targetMatrix.matrix.M42, targetMatrix.matrix.M43)), updateMatrices);
			if (frame.parentFrame != null)
			{
				frame.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(frame, targetMatrix.matrix, frame.parentFrame.CombinedTransformationMatrix);
				frame.character.UpdateFrameMatricesDownward(frame);
			}
			return reached;
		}

		/// <summary>
		/// Turns the two joints above the frame, the lower first, until the frame's pivot is
		/// at the target position (or as near as the bones reach).
		/// </summary>
		public static bool SetIKFramesPoses_New(FrameDerived frame, ReferenceMatrix targetMatrix, ReferenceVector3 targetPosition, bool updateMatrices)
		{
			if (frame == null || targetPosition == null)
			{
				return false;
			}
			if (ikEndFrame != frame)
			{
				FindIKFrames(0, frame, false);
			}
			if (ikRootFrame == null)
			{
				return false;
			}
			Character character = frame.character;
			Vector3 target = targetPosition.v;
			float chainLength = (GetFramePosition(ikMiddleFrame) - GetFramePosition(ikRootFrame)).Length() + (GetFramePosition(frame) - GetFramePosition(ikMiddleFrame)).Length();
			float tolerance = Math.Max(1e-4f, chainLength * 0.001f);
			FrameDerived[] joints = { ikMiddleFrame, ikRootFrame };
			for (int iteration = 0; iteration < 30; iteration++)
			{
				foreach (FrameDerived joint in joints)
				{
					Vector3 pivot = GetFramePosition(joint);
					Vector3 toEnd = GetFramePosition(frame) - pivot;
					Vector3 toTarget = target - pivot;
					if (toEnd.Length() < 1e-6f || toTarget.Length() < 1e-6f)
					{
						continue;
					}
					Vector3 axis = Vector3.Cross(toEnd, toTarget);
					if (axis.Length() < 1e-8f)
					{
						continue;
					}
					axis.Normalize();
					float angle = (float)Math.Acos(Math.Max(-1f, Math.Min(1f, Vector3.Dot(Vector3.Normalize(toEnd), Vector3.Normalize(toTarget)))));
					Matrix turned = joint.CombinedTransformationMatrix * Matrix.Translation(-pivot) * Matrix.RotationAxis(axis, angle) * Matrix.Translation(pivot);
					Matrix parentCombined = joint.parentFrame != null ? joint.parentFrame.CombinedTransformationMatrix : character.ObjectMatrix;
					joint.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(joint, turned, parentCombined);
					character.UpdateFrameMatricesDownward(joint);
				}
				if ((GetFramePosition(frame) - target).Length() <= tolerance)
				{
					break;
				}
			}
			if (updateMatrices)
			{
				character.UpdateFrameMatrices();
			}
			return (GetFramePosition(frame) - target).Length() <= tolerance;
		}
		#endregion

		#region symmetry
		/// <summary>
		/// Marks frames as centre, left (a) or right (b) frames and links each side frame to
		/// its counterpart. The branches are named pairs of side root frames; frames in no
		/// branch are centre frames.
		/// </summary>
		public static void SetupFrameSymmetryInfo(Character character, ArrayList aBranches, ArrayList bBranches)
		{
			foreach (FrameDerived frame in character.allFrames)
			{
				EnsureDesignProperties(frame);
				frame.designPurposeProperties.isSymmetryCenterFrame = true;
				frame.designPurposeProperties.symmetryCounterPartFrame = null;
				frame.designPurposeProperties.isSymmetryLeft = frame.designPurposeProperties.isSymmetryRight = false;
			}
			for (int i = 0; i < Math.Min(aBranches.Count, bBranches.Count); i++)
			{
				FrameDerived a = character.GetFrame((string)aBranches[i]);
				FrameDerived b = character.GetFrame((string)bBranches[i]);
				if (a != null && b != null)
				{
					FindSymmetryCounterPartFrame(a, b, true);
				}
			}
		}

		/// <summary>
		/// Finds the side branches itself: sibling frames whose names differ only in a left
		/// and right mark (Left/Right, L/R).
		/// </summary>
		public static void SetupFrameSymmetryInfo(Character character)
		{
			ArrayList a = new ArrayList(), b = new ArrayList();
			foreach (FrameDerived frame in character.allFrames)
			{
				string counterName = MirrorName(frame.Name);
				if (counterName == null || a.Contains(frame.Name) || b.Contains(frame.Name))
				{
					continue;
				}
				FrameDerived counter = character.GetFrame(counterName);
				if (counter != null && counter.parentFrame == frame.parentFrame && !b.Contains(counterName))
				{
					a.Add(frame.Name);
					b.Add(counterName);
				}
			}
			SetupFrameSymmetryInfo(character, a, b);
		}

		private static string MirrorName(string name)
		{
			if (name == null)
			{
				return null;
			}
			string[,] marks = { { "Left", "Right" }, { "left", "right" }, { "_L", "_R" }, { "_l", "_r" }, { "L_", "R_" }, { ".L", ".R" } };
			for (int i = 0; i < marks.GetLength(0); i++)
			{
				if (name.Contains(marks[i, 0]))
				{
					return name.Replace(marks[i, 0], marks[i, 1]);
				}
			}
			return null;
		}

		/// <summary>
		/// The names of the centre frames and of the paired left and right frames.
		/// </summary>
		public static void GetFrameSymmetryInfo(Character character, out string[] centerNames, out string[] aNames, out string[] bNames)
		{
			ArrayList center = new ArrayList(), a = new ArrayList(), b = new ArrayList();
			foreach (FrameDerived frame in character.allFrames)
			{
				if (frame.designPurposeProperties == null || frame.designPurposeProperties.isSymmetryCenterFrame || frame.designPurposeProperties.symmetryCounterPartFrame == null)
				{
					center.Add(frame.Name);
				}
				else if (frame.designPurposeProperties.isSymmetryLeft)
				{
					a.Add(frame.Name);
					b.Add(frame.designPurposeProperties.symmetryCounterPartFrame.Name);
				}
			}
			centerNames = (string[])center.ToArray(typeof(string));
			aNames = (string[])a.ToArray(typeof(string));
			bNames = (string[])b.ToArray(typeof(string));
		}

		/// <summary>
		/// Links the two frames as counterparts (left and right); with recursive, their
		/// children too, pairwise in order.
		/// </summary>
		public static void FindSymmetryCounterPartFrame(FrameDerived left, FrameDerived right, bool recursive)
		{
			EnsureDesignProperties(left);
			EnsureDesignProperties(right);
			left.designPurposeProperties.symmetryCounterPartFrame = right;
			right.designPurposeProperties.symmetryCounterPartFrame = left;
			left.designPurposeProperties.isSymmetryCenterFrame = right.designPurposeProperties.isSymmetryCenterFrame = false;
			left.designPurposeProperties.isSymmetryLeft = left.designPurposeProperties.isLeftSide = true;
			right.designPurposeProperties.isSymmetryRight = true;
			right.designPurposeProperties.isLeftSide = false;
			if (recursive)
			{
				FrameDerived[] a = FrameDerived.FindDirectChildBoneFrames(left, false);
				FrameDerived[] b = FrameDerived.FindDirectChildBoneFrames(right, false);
				for (int i = 0; i < Math.Min(a.Length, b.Length); i++)
				{
					FindSymmetryCounterPartFrame(a[i], b[i], true);
				}
			}
		}

		public static void SetFrameSymmetricDirAxisStatus(Character character, Matrix centerMatrix, bool mirrorAxisIsZ)
		{
			foreach (FrameDerived frame in character.allFrames)
			{
				EnsureDesignProperties(frame);
				frame.designPurposeProperties.mirrorAxisIsZ = mirrorAxisIsZ;
			}
		}

		private static void EnsureDesignProperties(FrameDerived frame)
		{
			if (frame.designPurposeProperties == null)
			{
				frame.designPurposeProperties = new FrameDerived.DesignPurposeProperties(frame);
			}
		}

		/// <summary>
		/// The mirror plane between two counterpart frames, as a matrix whose X axis is the
		/// plane normal (from a to b) and whose origin is the midpoint of their pivots;
		/// commonParent is the nearest frame both hang below.
		/// </summary>
		public static Matrix GetDefaultParentSymmetricMatrix(FrameDerived a, FrameDerived b, out FrameDerived commonParent)
		{
			commonParent = null;
			if (a == null || b == null)
			{
				return Matrix.Identity;
			}
			ArrayList parentsOfB = FrameDerived.GetParentFrames(b);
			for (FrameDerived p = a.parentFrame; p != null; p = p.parentFrame)
			{
				if (parentsOfB.Contains(p))
				{
					commonParent = p;
					break;
				}
			}
			Vector3 pa = GetFramePosition(a), pb = GetFramePosition(b);
			Vector3 x = pb - pa;
			if (x.Length() < 1e-6f)
			{
				Matrix m = commonParent != null ? commonParent.CombinedTransformationMatrix : a.character.ObjectMatrix;
				x = new Vector3(m.M11, m.M12, m.M13);
			}
			x.Normalize();
			Vector3 up = Math.Abs(x.Y) < 0.99f ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1);
			Vector3 z = Vector3.Normalize(Vector3.Cross(x, up));
			Vector3 y = Vector3.Cross(z, x);
			Vector3 o = (pa + pb) * 0.5f;
			Matrix plane = Matrix.Identity;
			plane.M11 = x.X; plane.M12 = x.Y; plane.M13 = x.Z;
			plane.M21 = y.X; plane.M22 = y.Y; plane.M23 = y.Z;
			plane.M31 = z.X; plane.M32 = z.Y; plane.M33 = z.Z;
			plane.M41 = o.X; plane.M42 = o.Y; plane.M43 = o.Z;
			return plane;
		}

		/// <summary>
		/// The world matrix mirrored in the plane (the plane's X axis is its normal); the
		/// frame's own X axis is flipped back so the result keeps its handedness.
		/// </summary>
		private static Matrix MirrorMatrix(Matrix world, Matrix centerPlaneMatrix)
		{
			Matrix reflect = Matrix.Invert(centerPlaneMatrix) * Matrix.Scaling(-1, 1, 1) * centerPlaneMatrix;
			return Matrix.Scaling(-1, 1, 1) * world * reflect;
		}

		private static void SetWorldMatrix(FrameDerived frame, Matrix world)
		{
			Matrix parentCombined = frame.parentFrame != null ? frame.parentFrame.CombinedTransformationMatrix : frame.character.ObjectMatrix;
			frame.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(frame, world, parentCombined);
			frame.character.UpdateFrameMatricesDownward(frame);
		}

		/// <summary>
		/// Gives b the mirror of a's pose (and, unless isSymmetric, a the mirror of b's, so
		/// the two swap), then does the same for their children pairwise.
		/// </summary>
		public static void SwapMirrorMatricesForSymmetricalFrames(FrameDerived a, FrameDerived b, Matrix centerPlaneMatrix, FrameDerived parentFrame, bool isSymmetric, bool swapScale)
		{
			if (a == null || b == null)
			{
				return;
			}
			Matrix worldA = a.CombinedTransformationMatrix, worldB = b.CombinedTransformationMatrix;
			Vector3 scaleA = a.vScale, scaleB = b.vScale;
			if (swapScale)
			{
				b.vScale = scaleA;
				if (!isSymmetric) a.vScale = scaleB;
			}
			SetWorldMatrix(b, Matrix.Scaling(b.vScale) * Matrix.Invert(Matrix.Scaling(scaleA)) * MirrorMatrix(worldA, centerPlaneMatrix));
			if (!isSymmetric)
			{
				SetWorldMatrix(a, Matrix.Scaling(a.vScale) * Matrix.Invert(Matrix.Scaling(scaleB)) * MirrorMatrix(worldB, centerPlaneMatrix));
			}
			FrameDerived[] childrenA = FrameDerived.FindDirectChildBoneFrames(a, false);
			FrameDerived[] childrenB = FrameDerived.FindDirectChildBoneFrames(b, false);
			for (int i = 0; i < Math.Min(childrenA.Length, childrenB.Length); i++)
			{
				SwapMirrorMatricesForSymmetricalFrames(childrenA[i], childrenB[i], centerPlaneMatrix, parentFrame, isSymmetric, swapScale);
			}
		}

		/// <summary>
		/// Mirrors each of the selected centre frames onto itself.
		/// </summary>
		public static void MirrorSwapSelectedFramesForCenterBones(Character character, ArrayList selectedFrames, Matrix centerPlaneMatrix)
		{
			foreach (FrameDerived frame in selectedFrames)
			{
				if (frame.designPurposeProperties == null || frame.designPurposeProperties.symmetryCounterPartFrame == null)
				{
					SetWorldMatrix(frame, MirrorMatrix(frame.CombinedTransformationMatrix, centerPlaneMatrix));
				}
			}
			character.UpdateFrameMatrices();
		}

		/// <summary>
		/// Mirrors the whole pose: centre frames onto themselves, side frames swapped with
		/// their counterparts.
		/// </summary>
		public static void MirrorSwapFrameMatrixForWholeBody(Character character, Matrix centerPlaneMatrix, bool swapScale)
		{
			Hashtable worlds = new Hashtable(), scales = new Hashtable();
			foreach (FrameDerived frame in character.allFrames)
			{
				worlds[frame] = frame.CombinedTransformationMatrix;
				scales[frame] = frame.vScale;
			}
			foreach (FrameDerived frame in character.allFrames)
			{
				FrameDerived counter = frame.designPurposeProperties != null ? frame.designPurposeProperties.symmetryCounterPartFrame : null;
				FrameDerived source = counter ?? frame;
				Vector3 sourceScale = (Vector3)scales[source];
				if (swapScale)
				{
					frame.vScale = sourceScale;
				}
				SetWorldMatrix(frame, Matrix.Scaling(frame.vScale) * Matrix.Invert(Matrix.Scaling(sourceScale)) * MirrorMatrix((Matrix)worlds[source], centerPlaneMatrix));
			}
			character.UpdateFrameMatrices();
		}
		#endregion

		#region drawing
		/// <summary>
		/// Draws the bones of the character (with its gizmos).
		/// </summary>
		public void DrawBones()
		{
			this.DrawBonesAndGismos();
		}

		/// <summary>
		/// Draws a part of a frame's mesh from the given buffers with the frame's world matrix,
		/// the texture and the material (tinted by customColor when it has alpha).
		/// </summary>
		public void DrawInStandardMethod(FrameDerived frame, Device device, Texture texture, bool isLeftHand, bool isRightHand, Material material,
			int numVertices, int startIndex, int numFaces, IndexBuffer indexBuffer, VertexBuffer vertexBuffer, int stride,
			bool isFemale, bool isFat, bool isHand, bool isBody, bool isLowerBody, bool isUpperBody, Color4 customColor,
			float noBulge, float freshScaleLength, float animatedScaleLength, float animateFactor, bool wireFrame)
		{
			if (device == null || numFaces <= 0 || vertexBuffer == null)
			{
				return;
			}
			if (customColor.Alpha > 0)
			{
				material.Diffuse = customColor;
				material.Ambient = customColor;
			}
			float scale = freshScaleLength > 0 && animatedScaleLength > 0 ? 1f + (animatedScaleLength / freshScaleLength - 1f) * animateFactor : 1f;
			device.SetTransform(TransformState.World, Matrix.Scaling(scale, scale, scale) * frame.CombinedTransformationMatrix);
			device.Material = material;
			device.SetTexture(0, texture);
			device.SetRenderState(RenderState.FillMode, wireFrame ? FillMode.Wireframe : FillMode.Solid);
			device.SetStreamSource(0, vertexBuffer, 0, stride);
			device.Indices = indexBuffer;
			if (indexBuffer != null)
			{
				device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, numVertices, startIndex * 3, numFaces);
			}
			else
			{
				device.DrawPrimitives(PrimitiveType.TriangleList, startIndex * 3, numFaces);
			}
		}

		/// <summary>
		/// Works out from the materials which meshes have transparent and which solid parts.
		/// </summary>
		public void UpdateCharacterRenderMaterialContentAlphaFlags(BaseCharacterHolder characterHolder, bool textureAlphaToo)
		{
			bool any = false;
			foreach (MeshContainerDerived mc in this.GetMeshContainers())
			{
				mc.hasSolidRenderMtrl = false;
				mc.hasTransparentRenderMtrl = false;
				bool[] alphaStates = textureAlphaToo ? mc.GetTextureAlphaStates() : null;
				ExtendedMaterial[] materials = mc.GetMaterials();
				for (int i = 0; i < materials.Length; i++)
				{
					bool transparent = materials[i].MaterialD3D.Diffuse.Alpha < 254f / 255f || (alphaStates != null && i < alphaStates.Length && alphaStates[i]);
					mc.hasTransparentRenderMtrl |= transparent;
					mc.hasSolidRenderMtrl |= !transparent;
				}
				mc.hasTransparentMaterial = mc.hasTransparentRenderMtrl;
				any |= mc.hasTransparentRenderMtrl;
			}
			this.hasTransparentMaterial = any;
		}

		/// <summary>
		/// A small picture of the character: its mesh vertices (or bones) seen from the front,
		/// fitted into the picture.
		/// </summary>
		public virtual Bitmap GenerateThumbneilImage()
		{
			return this.GenerateThumbneilImage(false);
		}

		public Bitmap GenerateThumbneilImage(bool frozenObject)
		{
			const int size = 96;
			Bitmap bitmap = new Bitmap(size, size);
			ArrayList points = this.GetMeshVertexPositions();
			bool bones = points.Count == 0;
			if (bones)
			{
				Matrix toObject = Matrix.Invert(this.ObjectMatrix);
				foreach (FrameDerived frame in this.allFrames)
				{
					points.Add(Vector3.TransformCoordinate(GetFramePosition(frame), toObject));
				}
			}
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.FromArgb(64, 64, 64));
				if (points.Count == 0)
				{
					return bitmap;
				}
				float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
				foreach (Vector3 p in points)
				{
					minX = Math.Min(minX, p.X); maxX = Math.Max(maxX, p.X);
					minY = Math.Min(minY, p.Y); maxY = Math.Max(maxY, p.Y);
				}
				float extent = Math.Max(Math.Max(maxX - minX, maxY - minY), 1e-6f);
				float k = (size - 8) / extent;
				Brush brush = new SolidBrush(frozenObject ? Color.LightSteelBlue : Color.Gainsboro);
				foreach (Vector3 p in points)
				{
					float x = 4 + (p.X - minX) * k + (size - 8 - (maxX - minX) * k) / 2;
					float y = size - 4 - (p.Y - minY) * k - (size - 8 - (maxY - minY) * k) / 2;
					g.FillRectangle(brush, x, y, bones ? 3 : 1, bones ? 3 : 1);
				}
				brush.Dispose();
			}
			return bitmap;
		}
		#endregion
	}
}
