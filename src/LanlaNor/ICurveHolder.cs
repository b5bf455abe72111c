/*
 * Contract a curve's owner fulfils, supplying drawing resources, a holding transform, view-space
 * point advancing and highlight checks.
 */
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
  public interface ICurveHolder
  {
    Line GetDrawLine();
    AbstractGraphicWindow GetGraphicWindow();
    Matrix GetCurveHoldingMatrix();

    Vector3 AdvancePointInView(Vector3 vPos, Matrix matVP);

    bool IsFirstCurve(Curve curve);
    bool CanDrawHighlight();
  }
}
