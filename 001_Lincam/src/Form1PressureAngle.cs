using System;

namespace Lincam
{
	public partial class Form1
	{
		/// <summary>
		/// Fills PressureAngle from the 360 rows CalcMotion left in Mech.Point. At row i the cam is
		/// turned by i * Lambda degrees, as DrawCam draws it; t is the centerline's tangent at the
		/// follower and v the follower's motion, both in the fixed frame and taken from the
		/// neighbouring rows. tan α = (t·v) / (t×v), signed so that it is positive while the
		/// follower moves away from the cam centre. Only rows outside a dwell count for the
		/// maximum and minimum.
		/// </summary>
		private void CalcPressureAngle()
		{
			int i, prev, next;
			double theta, dX, dY, tX, tY, vX, vY;
			bool IsFirst = true;

			MaxPressureAngle = 0;
			MinPressureAngle = 0;

			for (i = 0; i < 360; i++)
			{
				prev = (i + 359) % 360;
				next = (i + 1) % 360;

				// 中心線の接線 (固定座標系)
				theta = i * Math.PI / 180.0 * Lambda;
				dX = CamCenterline[next].X - CamCenterline[prev].X;
				dY = CamCenterline[next].Y - CamCenterline[prev].Y;
				tX = dX * Math.Cos(theta) - dY * Math.Sin(theta);
				tY = dX * Math.Sin(theta) + dY * Math.Cos(theta);

				// フォロアの移動方向
				vX = Mech.Point[next, IndexFollower].X - Mech.Point[prev, IndexFollower].X;
				vY = Mech.Point[next, IndexFollower].Y - Mech.Point[prev, IndexFollower].Y;

				// The tangent runs the other way round when the cam turns CW, hence Lambda.
				PressureAngle[i] = Math.Atan((tX * vX + tY * vY) / (tX * vY - tY * vX) * Lambda);

				if (CurveFromAngle(i / 180.0 * Math.PI) != "None")
				{
					if (IsFirst || PressureAngle[i] > MaxPressureAngle) MaxPressureAngle = PressureAngle[i];
					if (IsFirst || PressureAngle[i] < MinPressureAngle) MinPressureAngle = PressureAngle[i];
					IsFirst = false;
				}
			}
		}
	}
}
