using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	public abstract partial class Character
	{
		#region drawing helpers
		/// <summary>
		/// As the other overloads, but the line is cut to the view (all six planes of the view
		/// volume), and startPt and endPt get the world-space ends of the part left. Returns false,
		/// leaving them as they were, when nothing of the line is in view. With drawWireFrame true
		/// the line is not drawn (the mesh wireframe already shows it; line may then be null), only
		/// the visible ends are worked out.
		/// </summary>
		public static bool DrawLineFrom2PointsCliping(Line line, int color, AbstractGraphicWindow graphicWindow, Vector3 p1, Vector3 p2, Matrix world,
			bool renderToBack, bool beginEnd, bool drawWireFrame, ref Vector3 startPt, ref Vector3 endPt)
		{
			if (graphicWindow == null)
			{
				return false;
			}
			Vector3 w1 = Vector3.TransformCoordinate(p1, world);
			Vector3 w2 = Vector3.TransformCoordinate(p2, world);
			Matrix viewProj = graphicWindow.matView * graphicWindow.matProj;
			Vector4 c1 = Vector4.Transform(new Vector4(w1, 1f), viewProj);
			Vector4 c2 = Vector4.Transform(new Vector4(w2, 1f), viewProj);
			// Distances to the clip planes (-w<=x<=w, -w<=y<=w, 0<=z<=w), positive inside. Clip
			// space is linear in the world position, so the cut parameters hold for w1..w2 too.
			float[] d1 = new float[] { c1.W + c1.X, c1.W - c1.X, c1.W + c1.Y, c1.W - c1.Y, c1.Z, c1.W - c1.Z };
			float[] d2 = new float[] { c2.W + c2.X, c2.W - c2.X, c2.W + c2.Y, c2.W - c2.Y, c2.Z, c2.W - c2.Z };
			float t0 = 0f, t1 = 1f;
			for (int i = 0; i < d1.Length; i++)
			{
				if (d1[i] < 0f && d2[i] < 0f)
				{
					return false;
				}
				if (d1[i] < 0f)
				{
					t0 = Math.Max(t0, d1[i] / (d1[i] - d2[i]));
				}
				else if (d2[i] < 0f)
				{
					t1 = Math.Min(t1, d1[i] / (d1[i] - d2[i]));
				}
			}
			if (t0 > t1)
			{
				return false;
			}
			startPt = Vector3.Lerp(w1, w2, t0);
			endPt = Vector3.Lerp(w1, w2, t1);
			if (!drawWireFrame)
			{
				DrawScreenLine(line, color, graphicWindow, Vector3.TransformCoordinate(startPt, graphicWindow.matView), Vector3.TransformCoordinate(endPt, graphicWindow.matView), beginEnd);
			}
			return true;
		}
		#endregion
	}
}
