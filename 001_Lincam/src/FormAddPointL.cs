/*
 * Dialog that collects a centre point, a distance and a link type. The caller sets CenterX and
 * CenterY before ShowDialog, and after OK reads CenterX, CenterY, Distance and the two public
 * radio buttons. The centre can be replaced through one of two point-picking dialogs, each given
 * the same mechanism, motion row and area this dialog was built with. The button text is redrawn
 * only when a picker returns OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lincam
{
	/// <summary>
	/// 直線上にジョイントを追加: the new joint lies on the line at Distance from the centre, and is
	/// held on it either by two rigid links or by sliding on the line.
	/// </summary>
	public class FormAddPointL : System.Windows.Forms.Form
	{
		/// <summary>
		/// Mech, IndexMotion and AI are only passed on to the point pickers opened from
		/// buttonCenter; this form never reads them itself.
		/// </summary>
		private ClassMech Mech;
		private ClassAreaImage AI;
		private int IndexMotion;

		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonCenter;
		private System.Windows.Forms.TextBox textBoxDistance;
		private System.Windows.Forms.GroupBox groupBoxTypeLink;
		/// <summary>
		/// Public so the caller can read the chosen link type; both buttons sit in
		/// groupBoxTypeLink, so checking one clears the other, and radioButtonC starts checked.
		/// </summary>
		public System.Windows.Forms.RadioButton radioButtonC;
		public System.Windows.Forms.RadioButton radioButtonL;
		/// <summary>
		/// Model coordinates of the centre; they stay 0,0 unless the caller or an accepted picker
		/// sets them.
		/// </summary>
		public double CenterX = 0;
		public double CenterY = 0;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormAddPointL(ClassMech WorkMech, int WorkIndexMotion, ClassAreaImage WorkAI)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			Mech = WorkMech;
			IndexMotion = WorkIndexMotion;
			AI = WorkAI;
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
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonCenter = new System.Windows.Forms.Button();
			this.textBoxDistance = new System.Windows.Forms.TextBox();
			this.groupBoxTypeLink = new System.Windows.Forms.GroupBox();
			this.radioButtonC = new System.Windows.Forms.RadioButton();
			this.radioButtonL = new System.Windows.Forms.RadioButton();
			this.groupBoxTypeLink.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(8, 144);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(88, 144);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "キャンセル";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "中心";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "距離";
			// 
			// buttonCenter
			// 
			this.buttonCenter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCenter.Location = new System.Drawing.Point(56, 8);
			this.buttonCenter.Name = "buttonCenter";
			this.buttonCenter.Size = new System.Drawing.Size(104, 24);
			this.buttonCenter.TabIndex = 0;
			this.buttonCenter.TabStop = false;
			this.buttonCenter.Text = "* , *";
			this.buttonCenter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonCenter_MouseDown);
			// 
			// textBoxDistance
			// 
			this.textBoxDistance.Location = new System.Drawing.Point(56, 40);
			this.textBoxDistance.Name = "textBoxDistance";
			this.textBoxDistance.Size = new System.Drawing.Size(104, 19);
			this.textBoxDistance.TabIndex = 1;
			this.textBoxDistance.Text = "0";
			// 
			// groupBoxTypeLink
			// 
			this.groupBoxTypeLink.Controls.Add(this.radioButtonC);
			this.groupBoxTypeLink.Controls.Add(this.radioButtonL);
			this.groupBoxTypeLink.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxTypeLink.Location = new System.Drawing.Point(8, 64);
			this.groupBoxTypeLink.Name = "groupBoxTypeLink";
			this.groupBoxTypeLink.Size = new System.Drawing.Size(152, 72);
			this.groupBoxTypeLink.TabIndex = 2;
			this.groupBoxTypeLink.TabStop = false;
			this.groupBoxTypeLink.Text = "結合の種類";
			// 
			// radioButtonC
			// 
			this.radioButtonC.Checked = true;
			this.radioButtonC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonC.Location = new System.Drawing.Point(8, 16);
			this.radioButtonC.Name = "radioButtonC";
			this.radioButtonC.TabIndex = 0;
			this.radioButtonC.TabStop = true;
			this.radioButtonC.Text = "剛体";
			// 
			// radioButtonL
			// 
			this.radioButtonL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonL.Location = new System.Drawing.Point(8, 40);
			this.radioButtonL.Name = "radioButtonL";
			this.radioButtonL.TabIndex = 1;
			this.radioButtonL.Text = "スライド";
			// 
			// FormAddPointL
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(170, 176);
			this.Controls.Add(this.groupBoxTypeLink);
			this.Controls.Add(this.textBoxDistance);
			this.Controls.Add(this.buttonCenter);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAddPointL";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "直線上にジョイントを追加";
			this.Load += new System.EventHandler(this.FormAddPointL_Load);
			this.groupBoxTypeLink.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void DrawTextXY(Button WorkButton, double X, double Y)
		{
			// Each coordinate is rounded to two decimals before formatting, e.g. 12.3456 and -7
			// give "12.35 , -7".
			WorkButton.Text = Math.Round(X, 2).ToString() + " , " + Math.Round(Y, 2).ToString();
		}

		/// <summary>
		/// The centre set by the caller before ShowDialog is shown here.
		/// </summary>
		private void FormAddPointL_Load(object sender, System.EventArgs e)
		{
			DrawTextXY(buttonCenter, CenterX, CenterY);
		}

		/// <summary>
		/// A left click builds the centre with FormGetPoint and a right click picks it on the
		/// drawing.
		/// </summary>
		private void buttonCenter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Middle clicks and other buttons match no case, so the centre is left unchanged.
			switch(e.Button){
			case System.Windows.Forms.MouseButtons.Left:
				FormGetPoint Fg = new FormGetPoint(Mech, IndexMotion, AI);
				if(Fg.ShowDialog()==System.Windows.Forms.DialogResult.OK){
					CenterX = Fg.X;
					CenterY = Fg.Y;
					DrawTextXY(buttonCenter, CenterX, CenterY);
				}
				// The picker is disposed after ShowDialog returns, whether it was accepted or
				// cancelled, because a form shown modally is not disposed when it closes.
				Fg.Dispose();
				break;

			case System.Windows.Forms.MouseButtons.Right:
				FormGetPointXY Fgxy = new FormGetPointXY(Mech, IndexMotion, AI);
				if(Fgxy.ShowDialog()==System.Windows.Forms.DialogResult.OK){
					CenterX = Fgxy.X;
					CenterY = Fgxy.Y;
					DrawTextXY(buttonCenter, CenterX, CenterY);
				}
				Fgxy.Dispose();
				break;
			}
		}

		public double Distance{
			set{
				// Only the text box is set; the getter parses whatever text the box holds at the
				// time it is read.
				textBoxDistance.Text = value.ToString();
			}
			get{
				double d = 0;
				try{
					// Text that does not parse gives 0.
					d = double.Parse(textBoxDistance.Text);
				}
				catch(Exception){
				}
				return d;
			}
		}
	}
}
