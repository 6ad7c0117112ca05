using SupplamentalCL.Silverlight.Interfaces;

namespace SilverlightShadowCasting
{
	/// <summary>
	/// Recursive shadow casting: walks the eight octants around a centre, row by row outwards, and
	/// marks every cell within the radius that is in sight. An opaque cell is seen itself but casts
	/// a shadow over what lies behind it.
	/// </summary>
	public static class ShadowCaster
	{
		// Each octant maps its (column, row) walk onto the grid as x = dx * xx + dy * xy and
		// y = dx * yx + dy * yy.
		private static readonly int[] s_xx = { 1, 0, 0, -1, -1, 0, 0, 1 };
		private static readonly int[] s_xy = { 0, 1, -1, 0, 0, -1, 1, 0 };
		private static readonly int[] s_yx = { 0, 1, 1, 0, 0, -1, -1, 0 };
		private static readonly int[] s_yy = { 1, 0, 0, 1, -1, 0, 0, -1 };

		public static void ComputeFieldOfView(IShadowCasterTarget a_target, IROPositional a_center, int a_nRadius)
		{
			a_target.Reset();
			a_target.SetInFieldOfView(a_center.PositionX, a_center.PositionY);

			for (int nOctant = 0; nOctant < 8; nOctant++)
				CastLight(a_target, a_center.PositionX, a_center.PositionY, 1, 1.0, 0.0, a_nRadius, nOctant);
		}

		/// <summary>
		/// Walks the field of view until the target stops it with a ShadoCasterStopException, and
		/// returns the exception's result; default when the walk ends without one.
		/// </summary>
		public static TResult SearchFieldOfView<TResult>(IShadowCasterTarget a_target, IROPositional a_center, int a_nRadius)
		{
			try
			{
				ComputeFieldOfView(a_target, a_center, a_nRadius);
			}
			catch (ShadoCasterStopException e)
			{
				return (TResult)e.Result;
			}
			return default(TResult);
		}

		/// <summary>
		/// Lights one octant from a_nRow outwards between the slopes a_dStart and a_dEnd (1 is the
		/// diagonal, 0 the straight line), recursing past each run of opaque cells.
		/// </summary>
		private static void CastLight(IShadowCasterTarget a_target, int a_nCenterX, int a_nCenterY, int a_nRow, double a_dStart, double a_dEnd, int a_nRadius, int a_nOctant)
		{
			if (a_dStart < a_dEnd) return;

			double dNewStart = 0.0;
			for (int nDistance = a_nRow; nDistance <= a_nRadius; nDistance++)
			{
				bool bBlocked = false;
				int nDY = -nDistance;
				for (int nDX = -nDistance; nDX <= 0; nDX++)
				{
					double dLeftSlope = (nDX - 0.5) / (nDY + 0.5);
					double dRightSlope = (nDX + 0.5) / (nDY - 0.5);
					if (a_dStart < dRightSlope) continue;
					if (a_dEnd > dLeftSlope) break;

					int nX = a_nCenterX + nDX * s_xx[a_nOctant] + nDY * s_xy[a_nOctant];
					int nY = a_nCenterY + nDX * s_yx[a_nOctant] + nDY * s_yy[a_nOctant];
					if (nDX * nDX + nDY * nDY <= a_nRadius * a_nRadius)
						a_target.SetInFieldOfView(nX, nY);

					bool bOpaque = a_target.GetIsOpaque(nX, nY);
					if (bBlocked)
					{
						if (bOpaque)
						{
							dNewStart = dRightSlope;
							continue;
						}
						bBlocked = false;
						a_dStart = dNewStart;
					}
					else if (bOpaque && nDistance < a_nRadius)
					{
						bBlocked = true;
						CastLight(a_target, a_nCenterX, a_nCenterY, nDistance + 1, a_dStart, dLeftSlope, a_nRadius, a_nOctant);
						dNewStart = dRightSlope;
					}
				}
				if (bBlocked) break;
			}
		}
	}
}
