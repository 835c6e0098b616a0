/*
 * Solves the positions of a planar linkage frame by frame. Points are joined by fixed-length links
 * (LinkC, measured into Length by CalcLength) and by collinear triples (LinkL), and LinkG is the
 * combined neighbour list used for traversal. CalcStruct walks outward from placed points and
 * places each unplaced neighbour in the IndexTo frame by intersecting two circles, a circle and a
 * line, or two lines, keeping the branch nearest that point's IndexFrom position. When a point
 * cannot be placed directly, CalcConvergence guesses an angle for it and refines that angle by a
 * secant search on the mismatch that over-constrained points return. All solvers share the ReXY
 * scratch pair and the CheckFix flags, so CheckFix must mark the already placed points and Length
 * must be filled before CalcStruct runs.
 */
using System;

namespace Lincam
{
	public class ClassMech
	{
		/// <summary>
		/// Number of frames in the first dimension of Point; NextIndexMotion wraps frame indices at
		/// this count.
		/// </summary>
		private const int MAX_MOTION = 360;
		private const int MAX_POINT = 32;
		/// <summary>
		/// LinkL stores two indices per collinear constraint, so one point holds at most 16 of
		/// them.
		/// </summary>
		private const int MAX_LINK = 32;
		/// <summary>
		/// When true, CalcStruct stops at a point with three usable constraints and returns how far
		/// their pairwise solutions disagree instead of placing it; only CalcConvergence sets it,
		/// and it clears it on every exit.
		/// </summary>
		private bool CheckConvergence = false;

		/// <summary>
		/// Count of points in use; slots 0 to PointTotal-1 are valid in every per-point array.
		/// </summary>
		public int PointTotal;
		/// <summary>
		/// Positions indexed as [frame, point]; solving reads the IndexFrom frame as the previous
		/// pose and writes the IndexTo frame.
		/// </summary>
		public DPoint[,] Point = new DPoint[MAX_MOTION, MAX_POINT];
		/// <summary>
		/// Per-point counts of used entries in LinkG, LinkC and LinkL, where NumberL counts pairs.
		/// </summary>
		public DPointProperty[] PointProperty = new DPointProperty[MAX_POINT];
		/// <summary>
		/// Neighbours over both kinds of constraint; a collinear triple gives each line end one
		/// entry (the slider) and the slider two (both ends).
		/// </summary>
		public int[,] LinkG = new int[MAX_POINT, MAX_POINT];
		/// <summary>
		/// Each row lists the points joined to that point by a fixed-length link, stored on both
		/// sides.
		/// </summary>
		public int[,] LinkC = new int[MAX_POINT, MAX_POINT];
		/// <summary>
		/// Each row holds pairs: for a slider, the two ends of its line; for a line end, the other
		/// end and the slider. So every pair names the two other points of a collinear triple.
		/// </summary>
		public int[,] LinkL = new int[MAX_POINT, MAX_LINK];
		/// <summary>
		/// Symmetric link lengths; only entries for LinkC pairs are written, by CalcLength.
		/// </summary>
		public double[,] Length = new double[MAX_POINT, MAX_POINT];
		/// <summary>
		/// Marks points already placed in the frame being solved; CalcStruct only ever sets these,
		/// while CalcConvergence saves and restores them.
		/// </summary>
		public bool[] CheckFix = new bool[MAX_POINT];
		/// <summary>
		/// Codes set by the solvers are 1 for circle-circle, 2 for circle-line, 3 for a zero
		/// initial residual, 4 for non-convergence and 5 for parallel lines. They are never reset
		/// here.
		/// </summary>
		public int IndexError = 0;
		/// <summary>
		/// Scratch result shared by every intersection routine: slot 0 holds the chosen point and
		/// slot 1 a second candidate. Each call overwrites it, so results must be copied out before
		/// the next solver call.
		/// </summary>
		public DXY[] ReXY = new DXY[MAX_POINT];

		public ClassMech()
		{
		}

		/// <summary>
		/// Advances a frame index with wraparound, so 359 becomes 0.
		/// </summary>
		public int NextIndexMotion(int Index)
		{
			return (Index + 1) % MAX_MOTION;
		}

		public void CalcLength(int Index)
		{
			for (int I = 0; I < PointTotal; I++)
			{
				for (int J = 0; J < PointProperty[I].NumberC; J++)
				{
					if (LinkC[I, J] > I)
					{
						Length[I, LinkC[I, J]] = DistancePP(Point[Index, I].X, Point[Index, I].Y, Point[Index, LinkC[I, J]].X, Point[Index, LinkC[I, J]].Y);
						Length[LinkC[I, J], I] = Length[I, LinkC[I, J]];
					}
				}
			}
		}

		public int MaxPoint()
		{
			return MAX_POINT;
		}

		public int MaxLink()
		{
			return MAX_LINK;
		}

		/// <summary>
		/// X is the distance from the first centre along the centre line to the common chord, and Y
		/// is half the chord; the two results mirror across that line before being rotated by the
		/// centre-line angle and shifted. Example: centres (0,0) and (6,0), both with radius 5,
		/// give D = 6, X = 3 and Y = 4, so (3,4) and (3,-4). Circles that do not meet make the
		/// square root negative and yield NaN.
		/// </summary>
		public void CalcCrossCC(double X0, double Y0, double R0, double X1, double Y1, double R1)
		{
			double DX = X1 - X0;
			double DY = Y1 - Y0;
			double D = Math.Sqrt(DX * DX + DY * DY);
			double X;
			double Y; 
			double XX;
			double YY;
            double XXX;
            double YYY;
			double Theta = PIAtan(DY, DX);
			double Cos = Math.Cos(Theta);
			double Sin = Math.Sin(Theta);
			X = ((R0 + R1) * (R0 - R1) + D * D) / (2 * D);
			Y = Math.Sqrt((R0 + X) * (R0 - X));
			XX = X * Cos - Y * Sin;
			YY = X * Sin + Y * Cos;
			XXX = X * Cos + Y * Sin;
			YYY = X * Sin - Y * Cos;
			XX += X0;
			YY += Y0;
			XXX += X0;
			YYY += Y0;
			ReXY[0].X = XX;
			ReXY[0].Y = YY;
			ReXY[1].X = XXX;
			ReXY[1].Y = YYY;
		}

        /// <summary>
        /// Intersects the line through A and B with the circle of radius R0 about C, keeping the
        /// crossing nearer the reference point D in ReXY[0]. The line is y = A·x + B, XX is the
        /// foot of the perpendicular from C measured along the line from (0, B), and the crossings
        /// lie Dist either side of it. Example: A(0,0), B(10,0), C(3,4) and R0 = 5 give D = 4, XX =
        /// 3 and Dist = 3, so (0,0) or (6,0).
        /// </summary>
        public void CalcCrossCL(double AX, double AY, double BX, double BY, double CX, double CY, double DX, double DY, double R0)
		{
			double A;
			double B;
			double XX;
			double D;
			double Theta = 0;
			double Sin, Cos;
			// A nearly vertical line has no slope, so B is 0, the direction points straight up and
			// XX becomes CY; the x value is restored to AX at the end.
			if (Math.Abs(AX - BX) > 0.0000000001)
			{
				A = (BY - AY) / (BX - AX);
				B = (AY * BX - AX * BY) / (BX - AX);
				D = Math.Abs(A * CX - CY + B) / Math.Sqrt(A * A + 1);
				Theta = PIAtan(BY - AY, BX - AX);
				Cos = Math.Cos(Theta);
				Sin = Math.Sin(Theta);
			}
			else 
			{
				B = 0;
				D = Math.Abs(CX - AX);
				Cos = 0;
				Sin = 1;
			}
			XX = (CY - B) * Sin + CX * Cos;
			// A radius shorter than the distance D by more than the tolerance means the circle
			// misses the line; this is flagged, but a point is still produced below.
			if (1 - R0 / D > 0.0000000001)
			{
				IndexError = 2;
				Console.WriteLine("Error CL");
			}
			// Tangent or missing circles fall back to the foot of the perpendicular, and ReXY[1]
			// is left untouched.
			if (1 - R0 / D > -0.0000000001)
			{
				ReXY[0].X = XX * Cos;
				ReXY[0].Y = XX * Sin + B;
			}
			else 
			{
				double Dist = Math.Sqrt((R0 + D) * (R0 - D));
				ReXY[0].X = (XX - Dist) * Cos;
				ReXY[0].Y = (XX - Dist) * Sin + B;
				ReXY[1].X = (XX + Dist) * Cos;
				ReXY[1].Y = (XX + Dist) * Sin + B;
				// Keeps the crossing nearer D, which callers pass as the previous position, so the
				// solution stays on one branch from frame to frame.
				if ((DX - ReXY[0].X) * (DX - ReXY[0].X) + (DY - ReXY[0].Y) * (DY - ReXY[0].Y) > (DX - ReXY[1].X) * (DX - ReXY[1].X) + (DY - ReXY[1].Y) * (DY - ReXY[1].Y))
				{
					ReXY[0].X = ReXY[1].X;
					ReXY[0].Y = ReXY[1].Y;
				}
			}
			// For a vertical line every result has x equal to AX, which the Cos = 0 formulas above
			// cannot give.
			if (!(Math.Abs(AX - BX) > 0.0000000001))
			{
				ReXY[0].X = AX;
			}
		}

        /// <summary>
        /// Intersects line AB with line CD. Parallel lines divide by zero, which flags error 5.
        /// </summary>
        public void CalcCrossLL(double AX, double AY, double BX, double BY, double CX, double CY, double DX, double DY)
		{
			// Rate is the crossing's position along AB as a fraction of AB. Example: A(0,0),
			// B(2,0), C(1,-1) and D(1,1) give -2 / -4 = 0.5, so the result is (1,0).
			double Rate = ((DX - CX) * (CY - AY) - (DY - CY) * (CX - AX)) / ((DX - CX) * (BY - AY) - (DY - CY) * (BX - AX));
			if (double.IsInfinity(Rate) || double.IsNaN(Rate))
			{
				IndexError = 5;
				Console.WriteLine("Error LL");
			}
			ReXY[0].X = AX + (BX - AX) * Rate;
			ReXY[0].Y = AY + (BY - AY) * Rate;
		}

        /// <summary>
        /// Places C at Length[A,C] from A and Length[B,C] from B using the IndexTo positions of A
        /// and B, and uses C's IndexFrom position to choose between the two solutions.
        /// </summary>
        private void CalcStructCC(int IndexA, int IndexB, int IndexC, int IndexFrom, int IndexTo)
		{
			double LengthAC = Length[IndexA, IndexC];
			double LengthBC = Length[IndexB, IndexC];
			double LengthAB = DistancePP(Point[IndexTo, IndexA].X, 
				Point[IndexTo, IndexA].Y, 
				Point[IndexTo, IndexB].X, 
				Point[IndexTo, IndexB].Y);
			// Error 1 when the stored lengths cannot form a triangle with the current A–B
			// distance, either because they are too short to reach (AC + BC < AB) or because one
			// circle lies inside the other (|AC - BC| > AB).
			if ((1 - (LengthAC + LengthBC) / LengthAB > 0.0000000001) || (1 - Math.Abs(LengthAC - LengthBC) / LengthAB < -0.0000000001))
			{
				IndexError = 1;
				Console.WriteLine("Error CC");
			}
			// The reversed tolerances also catch nearly flat triangles, where the circles barely
			// touch or miss; C is then kept on line AB instead of going to CalcCrossCC.
			if ((1 - (LengthAC + LengthBC) / LengthAB > -0.0000000001) || (1 - Math.Abs(LengthAC - LengthBC) / LengthAB < 0.0000000001)) 
			{
				// When A, B and C differ on both axes in the IndexFrom frame, C keeps its old
				// offset from A on each axis, scaled by how far B moved relative to A; otherwise
				// the circle about A with radius AC is cut with line AB.
				if (Math.Abs(Point[IndexFrom, IndexB].X - Point[IndexFrom, IndexA].X) > 0.0000000001 && 
					Math.Abs(Point[IndexFrom, IndexB].Y - Point[IndexFrom, IndexA].Y) > 0.0000000001 && 
					Math.Abs(Point[IndexFrom, IndexC].X - Point[IndexFrom, IndexA].X) > 0.0000000001 && 
					Math.Abs(Point[IndexFrom, IndexC].Y - Point[IndexFrom, IndexA].Y) > 0.0000000001)
				{
					ReXY[0].X = (Point[IndexTo, IndexB].X - Point[IndexTo, IndexA].X) * (Point[IndexFrom, IndexC].X - Point[IndexFrom, IndexA].X) / (Point[IndexFrom, IndexB].X - Point[IndexFrom, IndexA].X) + Point[IndexTo, IndexA].X;
					ReXY[0].Y = (Point[IndexTo, IndexB].Y - Point[IndexTo, IndexA].Y) * (Point[IndexFrom, IndexC].Y - Point[IndexFrom, IndexA].Y) / (Point[IndexFrom, IndexB].Y - Point[IndexFrom, IndexA].Y) + Point[IndexTo, IndexA].Y;
				}
				else
				{
					CalcCrossCL(Point[IndexTo, IndexA].X, Point[IndexTo, IndexA].Y, Point[IndexTo, IndexB].X, Point[IndexTo, IndexB].Y, Point[IndexTo, IndexA].X, Point[IndexTo, IndexA].Y, Point[IndexFrom, IndexC].X, Point[IndexFrom, IndexC].Y, LengthAC);
				}
			}
			else 
			{
				CalcCrossCC(Point[IndexTo, IndexA].X, Point[IndexTo, IndexA].Y, LengthAC, Point[IndexTo, IndexB].X, Point[IndexTo, IndexB].Y, LengthBC);
				// Takes the intersection nearer C's previous position.
				if ((Point[IndexFrom, IndexC].X - ReXY[0].X) * (Point[IndexFrom, IndexC].X - ReXY[0].X) + (Point[IndexFrom, IndexC].Y - ReXY[0].Y) * (Point[IndexFrom, IndexC].Y - ReXY[0].Y) > (Point[IndexFrom, IndexC].X - ReXY[1].X) * (Point[IndexFrom, IndexC].X - ReXY[1].X) + (Point[IndexFrom, IndexC].Y - ReXY[1].Y) * (Point[IndexFrom, IndexC].Y - ReXY[1].Y))
				{
					ReXY[0].X = ReXY[1].X;
					ReXY[0].Y = ReXY[1].Y;
				}
			}
		}

        /// <summary>
        /// Uses the line through B and C and the circle about A with radius Length[A,D], both in
        /// the IndexTo frame; the result nearest D's IndexFrom position goes to ReXY[0].
        /// </summary>
        private void CalcStructCL(int IndexA, int IndexB, int IndexC, int IndexD, int IndexFrom, int IndexTo)
		{
			CalcCrossCL(Point[IndexTo, IndexB].X, Point[IndexTo, IndexB].Y, Point[IndexTo, IndexC].X, Point[IndexTo, IndexC].Y, Point[IndexTo, IndexA].X, Point[IndexTo, IndexA].Y, Point[IndexFrom, IndexD].X, Point[IndexFrom, IndexD].Y, Length[IndexA, IndexD]);
		}

        /// <summary>
        /// Same parametric intersection as CalcCrossLL for lines AB and CD in the IndexTo frame,
        /// but without the parallel-line check.
        /// </summary>
        private void CalcStructLL(int IndexA, int IndexB, int IndexC, int IndexD, int IndexFrom, int IndexTo)
		{
			double AX = Point[IndexTo, IndexA].X;
			double AY = Point[IndexTo, IndexA].Y;
			double BX = Point[IndexTo, IndexB].X;
			double BY = Point[IndexTo, IndexB].Y;
			double CX = Point[IndexTo, IndexC].X;
			double CY = Point[IndexTo, IndexC].Y;
			double DX = Point[IndexTo, IndexD].X;
			double DY = Point[IndexTo, IndexD].Y;
			double Rate = ((DX - CX) * (CY - AY) - (DY - CY) * (CX - AX)) / ((DX - CX) * (BY - AY) - (DY - CY) * (BX - AX));
			ReXY[0].X = AX + (BX - AX) * Rate;
			ReXY[0].Y = AY + (BY - AY) * Rate;
		}

        /// <summary>
        /// CalcCC, CalcCL and CalcLL run the matching solver and write ReXY[0] into the unknown
        /// point's IndexTo position.
        /// </summary>
        private void CalcCC(int IndexA, int IndexB, int IndexC, int IndexFrom, int IndexTo)
		{
			CalcStructCC(IndexA, IndexB, IndexC, IndexFrom, IndexTo);
			Point[IndexTo, IndexC].X = ReXY[0].X;
			Point[IndexTo, IndexC].Y = ReXY[0].Y;
		}

		private void CalcCL(int IndexA, int IndexB, int IndexC, int IndexD, int IndexFrom, int IndexTo)
		{
			CalcStructCL(IndexA, IndexB, IndexC, IndexD, IndexFrom, IndexTo);
			Point[IndexTo, IndexD].X = ReXY[0].X;
			Point[IndexTo, IndexD].Y = ReXY[0].Y;
		}

		private void CalcLL(int IndexA, int IndexB, int IndexC, int IndexD, int IndexE, int IndexFrom, int IndexTo)
		{
			CalcStructLL(IndexA, IndexB, IndexC, IndexD, IndexFrom, IndexTo);
			Point[IndexTo, IndexE].X = ReXY[0].X;
			Point[IndexTo, IndexE].Y = ReXY[0].Y;
		}

		/// <summary>
		/// Places Center if it can and then recurses through its LinkG neighbours, so one call from
		/// a placed point solves everything reachable. Ato is true while some caller still has
		/// neighbours left to try, which delays the convergence search to the last branch. Returns
		/// 0 normally; in convergence mode it returns the mismatch from the first over-constrained
		/// point reached.
		/// </summary>
		public double CalcStruct(int Center, int IndexFrom, int IndexTo, bool Ato)
		{
			int I;
			double DistanceMin = 0;
			int CountFix = 0;
			int CountConst = 0;
			int[] ListConst = new int[6];
			int[] ListChangable = new int[3];
			DXY[] TempPoint = new DXY[3];
			Console.WriteLine(Center.ToString());
			if (!CheckFix[Center])
			{
				// Collects up to three collinear constraints whose two other points are already
				// placed, stored as index pairs in ListConst.
				for (I = 0; I < PointProperty[Center].NumberL; I++)
				{
					if (CheckFix[LinkL[Center, I * 2]] && CheckFix[LinkL[Center, I * 2 + 1]])
					{
						if (CountConst == 3)
						{
							break;
						}
						ListConst[CountConst * 2] = LinkL[Center, I * 2];
						ListConst[CountConst * 2 + 1] = LinkL[Center, I * 2 + 1];
						CountConst++;
					}
				}
				// Fills the remaining slots, up to three constraints in total, with placed
				// fixed-length neighbours.
				for (I = 0; I < PointProperty[Center].NumberC; I++)
				{
					if (CountConst + CountFix == 3)
					{
						break;
					}
					if (CheckFix[LinkC[Center, I]])
					{
						ListChangable[CountFix] = LinkC[Center, I];
						CountFix++;
					}
				}
				// With fewer than three constraints, or outside convergence mode, the point is
				// placed from two of them: two circles first, then a circle and a line, then two
				// lines. With fewer than two constraints it stays unplaced.
				if (CountConst + CountFix < 3 || !CheckConvergence)
				{
					if (CountFix >= 2)
					{
						CalcCC(ListChangable[0], ListChangable[1], Center, IndexFrom, IndexTo);
						Console.WriteLine("CC " + ListChangable[0] + "," + ListChangable[1]);
						CheckFix[Center] = true;
					}
					else if (CountConst == 1 && CountFix == 1)
					{
						CalcCL(ListChangable[0], ListConst[0], ListConst[1], Center, IndexFrom, IndexTo);
						Console.WriteLine("LC " + ListChangable[0] + " , " + ListConst[0] + " , " + ListConst[1]);
						CheckFix[Center] = true;
					}
					else if (CountConst >= 2)
					{
						CalcLL(ListConst[0], ListConst[1], ListConst[2], ListConst[3], Center, IndexFrom, IndexTo);
						Console.WriteLine("LL " + ListConst[0] + " , " + ListConst[1] + " , " + ListConst[2] + " , " + ListConst[3]);
						CheckFix[Center] = true;
					}
				}
				else if (CheckConvergence)
				{
					// With exactly three constraints, each pair of them gives a candidate (the
					// case number counts the circles), and the perimeter of the candidates'
					// triangle is returned as the mismatch. It is zero when all three agree.
					// Example: candidates (0,0), (3,0) and (0,4) give 3 + 4 + 5 = 12.
					Console.WriteLine("Surplus " + Center);
					switch (CountFix)
					{
						case 0:
							CalcStructLL(ListConst[0], ListConst[1], ListConst[2], ListConst[3], IndexFrom, IndexTo);
							TempPoint[0].X = ReXY[0].X;
							TempPoint[0].Y = ReXY[0].Y;
							CalcStructLL(ListConst[0], ListConst[1], ListConst[4], ListConst[5], IndexFrom, IndexTo);
							TempPoint[1].X = ReXY[0].X;
							TempPoint[1].Y = ReXY[0].Y;
							CalcStructLL(ListConst[2], ListConst[3], ListConst[4], ListConst[5], IndexFrom, IndexTo);
							TempPoint[2].X = ReXY[0].X;
							TempPoint[2].Y = ReXY[0].Y;
							break;
						case 1:
							CalcStructCL(ListChangable[0], ListConst[0], ListConst[1], Center, IndexFrom, IndexTo);
							TempPoint[0].X = ReXY[0].X;
							TempPoint[0].Y = ReXY[0].Y;
							CalcStructCL(ListChangable[0], ListConst[2], ListConst[3], Center, IndexFrom, IndexTo);
							TempPoint[1].X = ReXY[0].X;
							TempPoint[1].Y = ReXY[0].Y;
							CalcStructLL(ListConst[0], ListConst[1], ListConst[2], ListConst[3], IndexFrom, IndexTo);
							TempPoint[2].X = ReXY[0].X;
							TempPoint[2].Y = ReXY[0].Y;
							break;
						case 2:
							CalcStructCC(ListChangable[0], ListChangable[1], Center, IndexFrom, IndexTo);
							TempPoint[0].X = ReXY[0].X;
							TempPoint[0].Y = ReXY[0].Y;
							CalcStructCL(ListChangable[0], ListConst[0], ListConst[1], Center, IndexFrom, IndexTo);
							TempPoint[1].X = ReXY[0].X;
							TempPoint[1].Y = ReXY[0].Y;
							CalcStructCL(ListChangable[1], ListConst[0], ListConst[1], Center, IndexFrom, IndexTo);
							TempPoint[2].X = ReXY[0].X;
							TempPoint[2].Y = ReXY[0].Y;
							break;
						case 3:
							CalcStructCC(ListChangable[0], ListChangable[1], Center, IndexFrom, IndexTo);
							TempPoint[0].X = ReXY[0].X;
							TempPoint[0].Y = ReXY[0].Y;
							CalcStructCC(ListChangable[0], ListChangable[2], Center, IndexFrom, IndexTo);
							TempPoint[1].X = ReXY[0].X;
							TempPoint[1].Y = ReXY[0].Y;
							CalcStructCC(ListChangable[1], ListChangable[2], Center, IndexFrom, IndexTo);
							TempPoint[2].X = ReXY[0].X;
							TempPoint[2].Y = ReXY[0].Y;
							break;
					}
					return DistancePP(TempPoint[0].X, TempPoint[0].Y, TempPoint[1].X, TempPoint[1].Y) 
						+ DistancePP(TempPoint[0].X, TempPoint[0].Y, TempPoint[2].X, TempPoint[2].Y) 
						+ DistancePP(TempPoint[1].X, TempPoint[1].Y, TempPoint[2].X, TempPoint[2].Y);
				}
			}
			// Once placed, Center hands the solve on to each unplaced neighbour; Ato stays true
			// for all but the last, so a neighbour that cannot be placed yet is left for a later
			// branch to reach.
			if (CheckFix[Center])
			{
				for (I = 0; I < PointProperty[Center].NumberG; I++)
				{
					if (!(CheckFix[LinkG[Center, I]]))
					{
						DistanceMin = CalcStruct(LinkG[Center, I], IndexFrom, IndexTo, Ato || I < (PointProperty[Center].NumberG - 1));
						// A positive value only arises in convergence mode and is passed straight
						// up to CalcConvergence.
						if (DistanceMin > 0)
						{
							return DistanceMin;
						}
					}
				}
			}
			else if (!Ato)
			{
				// Reached on the last branch with Center still unplaced because too few
				// constraints reached it, so its position is searched for numerically.
				Console.WriteLine("Contradict " + Center);
				if (CalcConvergence(IndexFrom, IndexTo, Center))
				{
					// Re-solves normally once CheckConvergence has been cleared.
					CalcStruct(Center, IndexFrom, IndexTo, false);
					return 0;
				}
			}
			return 0;
		}

		/// <summary>
		/// Keeps Center on a circle about its first placed fixed-length neighbour, at the IndexFrom
		/// distance R, and searches for the angle offset DD from its old direction TH. Each trial
		/// solves outward with CalcStruct and then restores CheckFix from CheckFix2, so every trial
		/// starts from the same set of placed points. Returns true when the mismatch drops below
		/// the tolerance within 20 secant steps.
		/// </summary>
		private bool CalcConvergence(int IndexFrom, int IndexTo, int Center)
		{
			int I;
			int J;
			double R = 0;
			double TH = 0;
			double DX = 0;
			// First trial offset, in radians.
			double DD = 0.01;
			double DS = 0;
			double S0 = 0; 
			double S1 = 0;
			int IndexFix = 0;
			bool[] CheckFix2 = new bool[MAX_POINT];
			CheckConvergence = true;
			// If no neighbour is placed, IndexFix, R and TH all stay 0.
			for (I = 0; I < PointProperty[Center].NumberC; I++)
			{
				if (CheckFix[LinkC[Center, I]])
				{
					IndexFix = LinkC[Center, I];
					R = DistancePP(Point[IndexFrom, Center].X, 
						Point[IndexFrom, Center].Y, 
						Point[IndexFrom, IndexFix].X, 
						Point[IndexFrom, IndexFix].Y);
					TH = PIAtan(Point[IndexFrom, Center].Y - Point[IndexFrom, IndexFix].Y, Point[IndexFrom, Center].X - Point[IndexFrom, IndexFix].X);
					break;
				}
			}
			// Center is marked placed before the snapshot, so it stays placed after every restore
			// and after the method returns.
			CheckFix[Center] = true;
			for (I = 0; I < PointTotal; I++)
			{
				CheckFix2[I] = CheckFix[I];
			}
			// The first guess moves Center rigidly with IndexFix, which keeps R and TH and so
			// matches offset 0.
			Point[IndexTo, Center].X = Point[IndexFrom, Center].X + Point[IndexTo, IndexFix].X - Point[IndexFrom, IndexFix].X;
			Point[IndexTo, Center].Y = Point[IndexFrom, Center].Y + Point[IndexTo, IndexFix].Y - Point[IndexFrom, IndexFix].Y;
			S1 = CalcStruct(Center, IndexFrom, IndexTo, false);
			for (I = 0; I < PointTotal; I++)
			{
				CheckFix[I] = CheckFix2[I];
			}
			// A zero mismatch at the first guess is reported as error 3 rather than accepted.
			if (S1 < 0.0000000001) 
			{
				IndexError = 3; 
				Console.WriteLine("Error EPS");
				CheckConvergence = false;
				return(false);
			}
			for (J = 0; J < 20; J++) 
			{
				Point[IndexTo, Center].X = Point[IndexTo, IndexFix].X + R * Math.Cos(TH + DD);
				Point[IndexTo, Center].Y = Point[IndexTo, IndexFix].Y + R * Math.Sin(TH + DD);
				S0 = CalcStruct(Center, IndexFrom, IndexTo, false);
				for (I = 0; I < PointTotal; I++)
				{
					CheckFix[I] = CheckFix2[I];
				}

				// Secant step to the root of the line through (DS, S1), the best offset and
				// mismatch so far, and (DD, S0). Example: S1 = 2 at offset 0 and S0 = 1 at 0.01
				// give DX = 0.02.
				DX = (DD * S1 - DS * S0) / (S1 - S0);
				// The newer trial replaces the best one only if it lowered the mismatch.
				if (S1 > S0) 
				{
					S1 = S0;
					DS = DD;
				}
				DD = DX;
				if (Math.Abs(S1) < 0.0000000001) 
				{
					CheckConvergence = false;
					return(true);
				}
			} 
			// Twenty steps without reaching a zero mismatch end in error 4.
			IndexError = 4;
			Console.WriteLine("Error Convergence");
			CheckConvergence = false;
			return(false);
		}

		/// <summary>
		/// Adds a fixed-length link by appending each point to the other's LinkG and LinkC lists.
		/// </summary>
		public void AddLinkC(int Index1, int Index2)
		{
			PointProperty[Index1].NumberG += 1;
			PointProperty[Index2].NumberG += 1;
			PointProperty[Index1].NumberC += 1;
			PointProperty[Index2].NumberC += 1;
			LinkG[Index1, PointProperty[Index1].NumberG - 1] = Index2;
			LinkG[Index2, PointProperty[Index2].NumberG - 1] = Index1;
			LinkC[Index1, PointProperty[Index1].NumberC - 1] = Index2;
			LinkC[Index2, PointProperty[Index2].NumberC - 1] = Index1;
		}

        /// <summary>
        /// Adds a collinear triple with Index3 as the slider between line ends Index1 and Index2.
        /// Each end gains the slider in LinkG, the slider gains both ends, and every point stores
        /// the other two as its LinkL pair.
        /// </summary>
        public void AddLinkL(int Index1, int Index2, int Index3)
		{
			PointProperty[Index1].NumberG += 1;
			PointProperty[Index2].NumberG += 1;
			PointProperty[Index3].NumberG += 2;
			PointProperty[Index1].NumberL += 1;
			PointProperty[Index2].NumberL += 1;
			PointProperty[Index3].NumberL += 1;
			LinkG[Index1, PointProperty[Index1].NumberG - 1] = Index3;
			LinkG[Index2, PointProperty[Index2].NumberG - 1] = Index3;
			LinkG[Index3, PointProperty[Index3].NumberG - 2] = Index1;
			LinkG[Index3, PointProperty[Index3].NumberG - 1] = Index2;
			LinkL[Index1, (PointProperty[Index1].NumberL - 1) * 2] = Index2;
			LinkL[Index1, (PointProperty[Index1].NumberL - 1) * 2 + 1] = Index3;
			LinkL[Index2, (PointProperty[Index2].NumberL - 1) * 2] = Index1;
			LinkL[Index2, (PointProperty[Index2].NumberL - 1) * 2 + 1] = Index3;
			LinkL[Index3, (PointProperty[Index3].NumberL - 1) * 2] = Index1;
			LinkL[Index3, (PointProperty[Index3].NumberL - 1) * 2 + 1] = Index2;
		}

        /// <summary>
        /// The counts drop first, then each list closes the gap by shifting later entries one slot
        /// to the left.
        /// </summary>
        public void DelLinkC(int Index1, int Index2)
		{
			int I, J;
			PointProperty[Index1].NumberG -= 1;
			PointProperty[Index2].NumberG -= 1;
			PointProperty[Index1].NumberC -= 1;
			PointProperty[Index2].NumberC -= 1;
			for (I = 0; I < PointProperty[Index1].NumberG; I++)
			{
				if (LinkG[Index1, I] == Index2)
				{
					for (J = I; J < PointProperty[Index1].NumberG; J++)
					{
						LinkG[Index1, J] = LinkG[Index1, J + 1];
					}
				}
			}
			for (I = 0; I < PointProperty[Index2].NumberG; I++)
			{
				if (LinkG[Index2, I] == Index1)
				{
					for (J = I; J < PointProperty[Index2].NumberG; J++)
					{
						LinkG[Index2, J] = LinkG[Index2, J + 1];
					}
				}
			}
			for (I = 0; I < PointProperty[Index1].NumberC; I++)
			{
				if (LinkC[Index1, I] == Index2)
				{
					for (J = I; J < PointProperty[Index1].NumberC; J++)
					{
						LinkC[Index1, J] = LinkC[Index1, J + 1];
					}
				}
			}
			for (I = 0; I < PointProperty[Index2].NumberC; I++)
			{
				if (LinkC[Index2, I] == Index1)
				{
					for (J = I; J < PointProperty[Index2].NumberC; J++)
					{
						LinkC[Index2, J] = LinkC[Index2, J + 1];
					}
				}
			}
		}

        /// <summary>
        /// Undoes AddLinkL with the same argument order, so Index3 must be the slider. The slider
        /// loses both ends from LinkG, and each point loses the LinkL pair that names the other
        /// two.
        /// </summary>
        public void DelLinkL(int Index1, int Index2, int Index3)
		{
			int I, J;
			PointProperty[Index1].NumberG -= 1;
			PointProperty[Index2].NumberG -= 1;
			PointProperty[Index3].NumberG -= 2;
			PointProperty[Index1].NumberL -= 1;
			PointProperty[Index2].NumberL -= 1;
			PointProperty[Index3].NumberL -= 1;
			for (I = 0; I < PointProperty[Index1].NumberG; I++)
			{
				if (LinkG[Index1, I] == Index3)
				{
					for (J = I; J < PointProperty[Index1].NumberG; J++)
					{
						LinkG[Index1, J] = LinkG[Index1, J + 1]; 
					}
				}
			}
			for (I = 0; I < PointProperty[Index2].NumberG; I++)
			{
				if (LinkG[Index2, I] == Index3)
				{
					for (J = I; J < PointProperty[Index2].NumberG; J++)
					{
						LinkG[Index2, J] = LinkG[Index2, J + 1];
					}
				}
			}
			for (I = 0; I < PointProperty[Index3].NumberG + 1; I++)
			{
				if (LinkG[Index3, I] == Index1)
				{
					for (J = I; J < PointProperty[Index3].NumberG + 1; J++)
					{
						LinkG[Index3, J] = LinkG[Index3, J + 1];
					}
				}
			}
			for (I = 0; I < PointProperty[Index3].NumberG; I++)
			{
				if (LinkG[Index3, I] == Index2)
				{
					for (J = I; J < PointProperty[Index3].NumberG; J++)
					{
						LinkG[Index3, J] = LinkG[Index3, J + 1];
					}
				}
			}
			for (I = 0; I < PointProperty[Index1].NumberL; I++)
			{
				if (LinkL[Index1, I * 2] == Index3 || LinkL[Index1, I * 2 + 1] == Index3)
				{
					for (J = I; J < PointProperty[Index1].NumberL; J++)
					{
						LinkL[Index1, J * 2] = LinkL[Index1, J * 2 + 2]; 
						LinkL[Index1, J * 2 + 1] = LinkL[Index1, J * 2 + 3];
					}
				}
			}
			for (I = 0; I < PointProperty[Index2].NumberL; I++)
			{
				if (LinkL[Index2, I * 2] == Index3 || LinkL[Index2, I * 2 + 1] == Index3)
				{
					for (J = I; J < PointProperty[Index2].NumberL; J++)
					{
						LinkL[Index2, J * 2] = LinkL[Index2, J * 2 + 2]; 
						LinkL[Index2, J * 2 + 1] = LinkL[Index2, J * 2 + 3];
					}
				}
			}
			for (I = 0; I < PointProperty[Index3].NumberL; I++)
			{
				if (LinkL[Index3, I * 2] == Index1 || LinkL[Index3, I * 2] == Index2)
				{
					for (J = I; J < PointProperty[Index3].NumberL; J++)
					{
						LinkL[Index3, J * 2] = LinkL[Index3, J * 2 + 2]; 
						LinkL[Index3, J * 2 + 1] = LinkL[Index3, J * 2 + 3];
					}
				}
			}
		}

        /// <summary>
        /// Deletes every constraint on Index, then moves the last point into its slot and renumbers
        /// every reference to the old last index. Only the IndexFrom frame's position is copied,
        /// and CheckFix and Length are not moved.
        /// </summary>
        public void DelPoint(int IndexFrom, int Index)
		{
			int Index2 = PointTotal - 1;
			int Count;
			int I;
			Count = PointProperty[Index].NumberC;
			// Each DelLinkC shifts the list left, so the first entry is always the next one to
			// remove; the collinear loop below relies on the same shift.
			for (I = 0; I < Count; I++)
			{
				DelLinkC(Index, LinkC[Index, 0]);
			}
			Count = PointProperty[Index].NumberL;
			for (I = 0; I < Count; I++)
			{
				// The slider's pair is the two line ends, and the first end lists (second end,
				// slider). A line end's pair is (other end, slider) instead.
				bool IsSlider = false;
				for (int J = 0; J < PointProperty[LinkL[Index, 0]].NumberL; J++)
				{
					if (LinkL[LinkL[Index, 0], J * 2] == LinkL[Index, 1] && LinkL[LinkL[Index, 0], J * 2 + 1] == Index)
					{
						IsSlider = true;
					}
				}
				if (IsSlider)
				{
					DelLinkL(LinkL[Index, 0], LinkL[Index, 1], Index);
				}
				else
				{
					DelLinkL(LinkL[Index, 0], Index, LinkL[Index, 1]);
				}
			}
			// Index2 still holds the old last index, and its data now fills slot Index.
			PointTotal--;
			Point[IndexFrom, Index].X = Point[IndexFrom, Index2].X;
			Point[IndexFrom, Index].Y = Point[IndexFrom, Index2].Y;
			for (I = 0; I < PointProperty[Index2].NumberG; I++)
			{
				LinkG[Index, I] = LinkG[Index2, I];
			}
			for (I = 0; I < PointProperty[Index2].NumberC; I++)
			{
				LinkC[Index, I] = LinkC[Index2, I];
			}
			for (I = 0; I < PointProperty[Index2].NumberL; I++)
			{
				LinkL[Index, I * 2] = LinkL[Index2, I * 2];
				LinkL[Index, I * 2 + 1] = LinkL[Index2, I * 2 + 1];
			}
			PointProperty[Index].NumberG = PointProperty[Index2].NumberG;
			PointProperty[Index].NumberC = PointProperty[Index2].NumberC;
			PointProperty[Index].NumberL = PointProperty[Index2].NumberL;
			PointProperty[Index].FixConst = PointProperty[Index2].FixConst;
			// Renumbering covers the reduced point range, which already includes the moved point
			// at Index.
			for (I = 0; I < PointTotal; I++)
			{
				int J;
				for (J = 0; J < PointProperty[I].NumberG; J++)
				{
					if (LinkG[I, J] == Index2)
					{
						LinkG[I, J] = Index;
					}
				}
				for (J = 0; J < PointProperty[I].NumberC; J++)
				{
					if (LinkC[I, J] == Index2)
					{
						LinkC[I, J] = Index;
					}
				}
				for (J = 0; J < PointProperty[I].NumberL; J++)
				{
					if (LinkL[I, J * 2] == Index2)
					{
						LinkL[I, J * 2] = Index;
					}
					if (LinkL[I, J * 2 + 1] == Index2)
					{
						LinkL[I, J * 2 + 1] = Index;
					}
				}
			}
		}

		public struct DPoint
		{
			public double X;
			public double Y;
		}

		public struct DPointProperty
		{
			public int NumberG;
			public int NumberC;
			public int NumberL;
			public bool FixConst;
		}

		public struct DXY
		{
			public double X;
			public double Y;
		}

		/// <summary>
		/// Returns the angle in radians in the range -π/2 to 3π/2; Atan covers the right
		/// half-plane, and π is added when DX &lt; 0. Example: DY = 1, DX = -1 gives -π/4 + π =
		/// 3π/4. A vertical vector gives π/2 when DY &gt; 0 and -π/2 otherwise, including for the
		/// zero vector.
		/// </summary>
		public double PIAtan(double DY, double DX)
		{
			if (Math.Abs(DX) < 0.0000000001)
			{
				if (DY > 0)
				{
					return(Math.PI/2);
				}
				else
				{
					return(-Math.PI/2);
				}
			}
			else
			{
				if (DX < 0)
				{
					return(Math.Atan(DY/DX)+Math.PI);
				}
				else
				{
					return(Math.Atan(DY/DX));
				}
			}
		}

		public double DistancePP(double AX, double AY, double BX, double BY)
		{
			return(Math.Sqrt((AX-BX)*(AX-BX)+(AY-BY)*(AY-BY)));
		}

		/// <summary>
		/// Distance from (X, Y) to the line through A and B, using y = A·x + B; lines within 1e-8
		/// of vertical use the x difference instead.
		/// </summary>
		public double DistanceCL(double AX, double AY, double BX, double BY, double X, double Y)
		{
			if (Math.Abs(AX-BX) > 0.00000001)
			{
				double A = (BY-AY)/(BX-AX);
				double B = (AY*BX-AX*BY)/(BX-AX);
				return(Math.Abs(A*X-Y+B)/Math.Sqrt(A*A+1));
			} 
			else
			{
				return(Math.Abs(X-AX));
			}
		}

        /// <summary>
        /// Copies the positions of all points in use from one frame to another.
        /// </summary>
        public void ChangePoints(int IndexFrom, int IndexTo)
		{
			for (int I = 0; I < PointTotal; I++)
			{
				Point[IndexTo, I].X = Point[IndexFrom, I].X;
				Point[IndexTo, I].Y = Point[IndexFrom, I].Y;
			}
		}

	}
}
