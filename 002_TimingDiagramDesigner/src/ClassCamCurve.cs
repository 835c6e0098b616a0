using System;

namespace TimingDiagramDesigner
{
	/// <summary>
	/// 無次元カム曲線。T = 0..1 で S(0) = 0, S(1) = 1。Order 0 は変位 S、1 は速度 dS/dT、
	/// 2 は加速度、3 は躍動。Lincam も同じファイルをコンパイルして使う。
	/// </summary>
	public class ClassCamCurve
	{
		public ClassCamCurve()
		{
		}

		/// <summary>
		/// Every curve here is point-symmetric about T = 0.5, so the second half is read from the
		/// first: S(T) = 1 - S(1 - T), V and J are mirrored, A changes sign.
		/// </summary>
		public double F(string Curve, int Order, double T)
		{
			if (T > 0.5)
			{
				switch (Order)
				{
					case 0:
						return 1 - F(Curve, 0, 1 - T);
					case 2:
						return -F(Curve, 2, 1 - T);
					default:
						return F(Curve, Order, 1 - T);
				}
			}

			switch (Curve)
			{
				case "MS":
					return FMS(Order, T);
				case "MT":
					return FMT(Order, T);
				case "CY":
					return FCY(Order, T);
			}
			return 0;
		}

		/// <summary>
		/// 変形正弦曲線: a quarter sine wave of period 1/2 up to T = 1/8, then a cosine of period
		/// 3/2; Am = 4π² / (π + 4).
		/// </summary>
		private double FMS(int Order, double T)
		{
			double Am = 4 * Math.PI * Math.PI / (Math.PI + 4);
			double W1 = 4 * Math.PI;
			double W2 = 4 * Math.PI / 3;
			double V1 = Am / W1;
			double S1 = Am / W1 * (0.125 - 1 / W1);
			double U = T - 0.125;

			if (T <= 0.125)
			{
				switch (Order)
				{
					case 0: return Am / W1 * (T - Math.Sin(W1 * T) / W1);
					case 1: return Am / W1 * (1 - Math.Cos(W1 * T));
					case 2: return Am * Math.Sin(W1 * T);
					default: return Am * W1 * Math.Cos(W1 * T);
				}
			}
			switch (Order)
			{
				case 0: return S1 + V1 * U + Am / (W2 * W2) * (1 - Math.Cos(W2 * U));
				case 1: return V1 + Am / W2 * Math.Sin(W2 * U);
				case 2: return Am * Math.Cos(W2 * U);
				default: return -Am * W2 * Math.Sin(W2 * U);
			}
		}

		/// <summary>
		/// 変形台形曲線: a quarter sine wave up to T = 1/8, constant acceleration up to 3/8, then a
		/// cosine of period 1/2; Am = 8π / (π + 2).
		/// </summary>
		private double FMT(int Order, double T)
		{
			double Am = 8 * Math.PI / (Math.PI + 2);
			double W = 4 * Math.PI;
			double V1 = Am / W;
			double S1 = Am / W * (0.125 - 1 / W);
			double V2 = V1 + Am * 0.25;
			double S2 = S1 + V1 * 0.25 + Am * 0.25 * 0.25 / 2;
			double U;

			if (T <= 0.125)
			{
				switch (Order)
				{
					case 0: return Am / W * (T - Math.Sin(W * T) / W);
					case 1: return Am / W * (1 - Math.Cos(W * T));
					case 2: return Am * Math.Sin(W * T);
					default: return Am * W * Math.Cos(W * T);
				}
			}
			if (T <= 0.375)
			{
				U = T - 0.125;
				switch (Order)
				{
					case 0: return S1 + V1 * U + Am * U * U / 2;
					case 1: return V1 + Am * U;
					case 2: return Am;
					default: return 0;
				}
			}
			U = T - 0.375;
			switch (Order)
			{
				case 0: return S2 + V2 * U + Am / (W * W) * (1 - Math.Cos(W * U));
				case 1: return V2 + Am / W * Math.Sin(W * U);
				case 2: return Am * Math.Cos(W * U);
				default: return -Am * W * Math.Sin(W * U);
			}
		}

		/// <summary>
		/// サイクロイド曲線: S = T - sin(2πT) / 2π.
		/// </summary>
		private double FCY(int Order, double T)
		{
			double W = 2 * Math.PI;

			switch (Order)
			{
				case 0: return T - Math.Sin(W * T) / W;
				case 1: return 1 - Math.Cos(W * T);
				case 2: return W * Math.Sin(W * T);
				default: return W * W * Math.Cos(W * T);
			}
		}
	}
}
