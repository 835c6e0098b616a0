/*
 * Dialog for the cam settings: the caller sets CenterX, CenterY, IndexFollower, Diameter and
 * Lambda before ShowDialog and reads them after OK. The centre is picked through one of two point
 * dialogs and the follower through a joint picker, all built with the mechanism, motion row and
 * area given to the constructor. Diameter and Lambda live in controls and are converted on each
 * get. The centre and follower are plain fields that the pickers overwrite only on OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lincam
{
	/// <summary>
	/// カムを設定: the cam's centre of rotation, the follower joint and diameter, and the direction
	/// of rotation.
	/// </summary>
	public class FormSetCam : System.Windows.Forms.Form
	{
		private ClassMech Mech;
		private ClassAreaImage AI;
		private int IndexMotion;

		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonCenter;
		private System.Windows.Forms.Button buttonFollower;
		private System.Windows.Forms.TextBox textBoxDiameter;
		private System.Windows.Forms.GroupBox groupBoxLambda;
		private System.Windows.Forms.RadioButton radioButtonCCW;
		private System.Windows.Forms.RadioButton radioButtonCW;
		public double CenterX = 0;
		public double CenterY = 0;
		/// <summary>
		/// Index of the follower joint in Mech, as returned by FormGetPointIndex; it stays 0 unless
		/// the caller or a pick sets it.
		/// </summary>
		public int IndexFollower = 0;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormSetCam(ClassMech WorkMech, int WorkIndexMotion, ClassAreaImage WorkAI)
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
			this.buttonFollower = new System.Windows.Forms.Button();
			this.textBoxDiameter = new System.Windows.Forms.TextBox();
			this.groupBoxLambda = new System.Windows.Forms.GroupBox();
			this.radioButtonCCW = new System.Windows.Forms.RadioButton();
			this.radioButtonCW = new System.Windows.Forms.RadioButton();
			this.groupBoxLambda.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(8, 176);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(96, 176);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "キャンセル";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "回転中心";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "フォロア直径";
			// 
			// buttonCenter
			// 
			this.buttonCenter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCenter.Location = new System.Drawing.Point(72, 8);
			this.buttonCenter.Name = "buttonCenter";
			this.buttonCenter.Size = new System.Drawing.Size(96, 24);
			this.buttonCenter.TabIndex = 0;
			this.buttonCenter.TabStop = false;
			this.buttonCenter.Text = "* , *";
			this.buttonCenter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonCenter_MouseDown);
			// 
			// buttonFollower
			// 
			this.buttonFollower.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonFollower.Location = new System.Drawing.Point(8, 40);
			this.buttonFollower.Name = "buttonFollower";
			this.buttonFollower.Size = new System.Drawing.Size(160, 24);
			this.buttonFollower.TabIndex = 1;
			this.buttonFollower.Text = "フォロアを選択...";
			this.buttonFollower.Click += new System.EventHandler(this.buttonFollower_Click);
			// 
			// textBoxDiameter
			// 
			this.textBoxDiameter.Location = new System.Drawing.Point(88, 72);
			this.textBoxDiameter.Name = "textBoxDiameter";
			this.textBoxDiameter.Size = new System.Drawing.Size(80, 19);
			this.textBoxDiameter.TabIndex = 2;
			this.textBoxDiameter.Text = "20";
			// 
			// groupBoxLambda
			// 
			this.groupBoxLambda.Controls.Add(this.radioButtonCW);
			this.groupBoxLambda.Controls.Add(this.radioButtonCCW);
			this.groupBoxLambda.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxLambda.Location = new System.Drawing.Point(8, 96);
			this.groupBoxLambda.Name = "groupBoxLambda";
			this.groupBoxLambda.Size = new System.Drawing.Size(160, 72);
			this.groupBoxLambda.TabIndex = 3;
			this.groupBoxLambda.TabStop = false;
			this.groupBoxLambda.Text = "回転方向";
			// 
			// radioButtonCW
			// 
			this.radioButtonCW.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonCW.Location = new System.Drawing.Point(8, 40);
			this.radioButtonCW.Name = "radioButtonCW";
			this.radioButtonCW.TabIndex = 1;
			this.radioButtonCW.Text = "CW";
			// 
			// radioButtonCCW
			// 
			this.radioButtonCCW.Checked = true;
			this.radioButtonCCW.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonCCW.Location = new System.Drawing.Point(8, 16);
			this.radioButtonCCW.Name = "radioButtonCCW";
			this.radioButtonCCW.TabIndex = 0;
			this.radioButtonCCW.TabStop = true;
			this.radioButtonCCW.Text = "CCW";
			// 
			// FormSetCam
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(176, 208);
			this.Controls.Add(this.groupBoxLambda);
			this.Controls.Add(this.textBoxDiameter);
			this.Controls.Add(this.buttonFollower);
			this.Controls.Add(this.buttonCenter);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSetCam";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "カムを設定";
			this.Load += new System.EventHandler(this.FormSetCam_Load);
			this.groupBoxLambda.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void DrawTextXY(Button WorkButton, double X, double Y)
		{
			WorkButton.Text = Math.Round(X, 2).ToString() + " , " + Math.Round(Y, 2).ToString();
		}

		private void FormSetCam_Load(object sender, System.EventArgs e)
		{
			// Only the centre is shown on load; the follower button keeps its fixed label.
			DrawTextXY(buttonCenter, CenterX, CenterY);
		}

		private void buttonCenter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Left and right clicks choose between the two pickers; any other button leaves the
			// centre as it was.
			switch(e.Button){
			case System.Windows.Forms.MouseButtons.Left:
				FormGetPoint Fg = new FormGetPoint(Mech, IndexMotion, AI);
				if(Fg.ShowDialog()==System.Windows.Forms.DialogResult.OK){
					CenterX = Fg.X;
					CenterY = Fg.Y;
					DrawTextXY(buttonCenter, CenterX, CenterY);
				}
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

		/// <summary>
		/// On cancel the follower stays as it was.
		/// </summary>
		private void buttonFollower_Click(object sender, System.EventArgs e)
		{
			FormGetPointIndex Fgi = new FormGetPointIndex(Mech, IndexMotion, AI);
			// Replaces the title inherited from FormGetPointXY before the dialog is shown.
			Fgi.Text = "フォロアのジョイントを指定してください";
			if(Fgi.ShowDialog()==System.Windows.Forms.DialogResult.OK){
				IndexFollower = Fgi.Index;
			}
			Fgi.Dispose();
		}

		public double Diameter{
			set{
				textBoxDiameter.Text = value.ToString();
			}
			get{
				double d = 0;
				try{
					// Text that does not parse gives 0.
					d = double.Parse(textBoxDiameter.Text);
				}
				catch(Exception){
				}
				return d;
			}
		}

		/// <summary>
		/// CCW maps to 1 and CW to -1, as in FormGetOutMotionTo.
		/// </summary>
		public int Lambda{
			set{
				// Any value other than 1, including 0, selects CW, so setting 0 and reading Lambda
				// back gives -1.
				if(value==1){
					radioButtonCCW.Checked = true;
				}
				else{
					radioButtonCW.Checked = true;
				}
			}

			get{
				// Both buttons share groupBoxLambda, so checking one clears the other; CCW starts
				// checked, so Lambda is 1 until changed.
				if(radioButtonCCW.Checked){
					return 1;
				}
				else{
					return -1;
				}
			}
		}
	}
}
