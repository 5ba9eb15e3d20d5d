/*
 * Checks the Bezier helpers against closed forms at four fixed control points: the quadratic
 * clamps its point to t in [0, 1] but not its derivative, while the cubic clamps both.
 */
using UnityEngine;
using Xunit;

public class BezierTests {
  static readonly Vector3 p0 = new Vector3( 0, 0, 0 ), p1 = new Vector3( 2, 4, 0 ), p2 = new Vector3( 4, 0, 2 ), p3 = new Vector3( 8, 8, 8 );

  /// <summary>
  /// Compares each axis to four decimal places, because the float sums in the Vector3 operators
  /// need not match the closed forms bit for bit.
  /// </summary>
  static void Same( Vector3 expected, Vector3 actual ) {
    Assert.Equal( expected.x, actual.x, 4 );
    Assert.Equal( expected.y, actual.y, 4 );
    Assert.Equal( expected.z, actual.z, 4 );
  }

  [Fact]
  public void QuadraticClampsThePointButNotTheDerivative() {
    Same( .25f * p0 + .5f * p1 + .25f * p2, Bezier.GetPoint( p0, p1, p2, .5f ) );
    Same( p0, Bezier.GetPoint( p0, p1, p2, -1 ) );
    Same( p2, Bezier.GetPoint( p0, p1, p2, 2 ) );
    Same( 2f * ( p2 - p1 ), Bezier.GetFirstDerivative( p0, p1, p2, 1 ) );
    // At t = 2 the unclamped derivative 2(1 - t)(p1 - p0) + 2t(p2 - p1) becomes -2(p1 - p0) + 4(p2
    // - p1).
    Same( -2f * ( p1 - p0 ) + 4f * ( p2 - p1 ), Bezier.GetFirstDerivative( p0, p1, p2, 2 ) );
  }

  [Fact]
  public void CubicClampsPointAndDerivative() {
    Same( .125f * ( p0 + 3f * p1 + 3f * p2 + p3 ), Bezier.GetPoint( p0, p1, p2, p3, .5f ) );
    Same( p0, Bezier.GetPoint( p0, p1, p2, p3, -3 ) );
    Same( p3, Bezier.GetPoint( p0, p1, p2, p3, 1.5f ) );
    // t = -1 is clamped to 0, where the cubic tangent is 3(p1 - p0).
    Same( 3f * ( p1 - p0 ), Bezier.GetFirstDerivative( p0, p1, p2, p3, -1 ) );
    Same( 3f * ( p3 - p2 ), Bezier.GetFirstDerivative( p0, p1, p2, p3, 2 ) );
  }
}
