using System;
using System.Windows.Forms;

namespace Lincam
{
	/// <summary>
	/// ジョイントを指定: the same drawing as FormGetPointXY, but only a click on a joint is taken.
	/// The caller sets Text and may show the same instance several times.
	/// </summary>
	public class FormGetPointIndex : FormGetPointXY
	{
		public int Index = 0;

		public FormGetPointIndex(ClassMech WorkMech, int WorkIndexMotion, ClassAreaImage WorkAI)
			: base(WorkMech, WorkIndexMotion, WorkAI)
		{
		}

		/// <summary>
		/// Hit test in screen pixels, as Form1.pictureBoxMain_MouseDown does: within 5 pixels of a
		/// joint's drawn centre, the first in index order. A click elsewhere does nothing.
		/// </summary>
		protected override void PickPoint(int PX, int PY)
		{
			for (int i = 0; i < Mech.PointTotal; i++)
			{
				if (Mech.DistancePP(PX, PY, TI.ToX(Mech.Point[IndexMotion, i].X), TI.ToY(Mech.Point[IndexMotion, i].Y)) < 5)
				{
					Index = i;
					this.DialogResult = DialogResult.OK;
					return;
				}
			}
		}
	}
}
