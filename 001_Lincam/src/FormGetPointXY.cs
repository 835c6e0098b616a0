/*
 * Modal picker that draws the mechanism as it stands in one motion row and turns a mouse click
 * into a result. The Load handler fixes the pixel mapping from the area passed in, Paint draws the
 * links and then the joints through that mapping, and MouseDown hands the pixel to the virtual
 * PickPoint. Subclasses override PickPoint to decide what a click selects, and setting
 * DialogResult inside it closes the dialog with that result.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Lincam
{
	/// <summary>
	/// 図上で点を指定: draws the mechanism at row IndexMotion, scaled to the drawing area, and a
	/// click returns the clicked point in model coordinates.
	/// </summary>
	public class FormGetPointXY : System.Windows.Forms.Form
	{
		protected ClassMech Mech;
		/// <summary>
		/// Maps between model coordinates and pixels of pictureBoxMain; it is protected so that a
		/// subclass's PickPoint uses the same mapping as the drawing.
		/// </summary>
		protected ClassTransImage TI;
		protected int IndexMotion;
		private ClassAreaImage AI;

		private System.Windows.Forms.PictureBox pictureBoxMain;
		private System.Windows.Forms.Button buttonCancel;
		public double X = 0;
		public double Y = 0;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormGetPointXY(ClassMech WorkMech, int WorkIndexMotion, ClassAreaImage WorkAI)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			Mech = WorkMech;
			IndexMotion = WorkIndexMotion;
			AI = WorkAI;
			// Created after InitializeComponent because it needs pictureBoxMain to exist; its
			// scale is set only later, in Load.
			TI = new ClassTransImage(pictureBoxMain);
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBoxMain = new System.Windows.Forms.PictureBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pictureBoxMain
			// 
			this.pictureBoxMain.BackColor = System.Drawing.Color.White;
			this.pictureBoxMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBoxMain.Location = new System.Drawing.Point(8, 8);
			this.pictureBoxMain.Name = "pictureBoxMain";
			this.pictureBoxMain.Size = new System.Drawing.Size(480, 480);
			this.pictureBoxMain.TabIndex = 0;
			this.pictureBoxMain.TabStop = false;
			this.pictureBoxMain.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxMain_Paint);
			this.pictureBoxMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMain_MouseDown);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(416, 496);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "キャンセル";
			// 
			// FormGetPointXY
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(496, 528);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.pictureBoxMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormGetPointXY";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "点を指定してください";
			this.Load += new System.EventHandler(this.FormGetPointXY_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The scale is taken from the area handed in, as Form1 does for the main view.
		/// </summary>
		private void FormGetPointXY_Load(object sender, System.EventArgs e)
		{
			TI.Margin = AI.Margin;
			TI.CalcField(AI.MaxX, AI.MaxY, AI.MinX, AI.MinY);
		}

		/// <summary>
		/// Links and joints are drawn in Form1's colours.
		/// </summary>
		private void pictureBoxMain_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			int i, j;
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			Pen		penLink = new Pen(Color.RoyalBlue, 3);
			Brush	brushPoint = new SolidBrush(Color.Blue);
			Brush	brushFix = new SolidBrush(Color.Black);

			for (i = 0; i < Mech.PointTotal; i++)
			{
				for (j = 0; j < Mech.PointProperty[i].NumberG; j++)
				{
					// Drawing only toward a higher index keeps a link that is listed under both of
					// its joints from being drawn twice; a link between joints 2 and 5 is drawn
					// while i is 2.
					if (Mech.LinkG[i, j] > i)
					{
						g.DrawLine(penLink, TI.ToX(Mech.Point[IndexMotion, i].X), TI.ToY(Mech.Point[IndexMotion, i].Y), TI.ToX(Mech.Point[IndexMotion, Mech.LinkG[i, j]].X), TI.ToY(Mech.Point[IndexMotion, Mech.LinkG[i, j]].Y));
					}
				}
			}

			// Joints are drawn in a second pass so they lie on top of every link; each is a
			// 10-pixel disc centred on its position, black when FixConst is set.
			for (i = 0; i < Mech.PointTotal; i++)
			{
				g.FillPie(Mech.PointProperty[i].FixConst ? brushFix : brushPoint, TI.ToX(Mech.Point[IndexMotion, i].X) - (float)5.0, TI.ToY(Mech.Point[IndexMotion, i].Y) - (float)5.0, 10, 10, 0, 360);
			}
		}

		private void pictureBoxMain_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PickPoint(e.X, e.Y);
		}

		/// <summary>
		/// Any click is taken: the pixel is turned back into model coordinates and the dialog
		/// closes with OK.
		/// </summary>
		protected virtual void PickPoint(int PX, int PY)
		{
			X = TI.XTo(PX);
			Y = TI.YTo(PY);
			this.DialogResult = DialogResult.OK;
		}
	}
}
