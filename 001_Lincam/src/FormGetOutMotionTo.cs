/*
 * Modal dialog that collects how an output end should move: either straight to a target point, or
 * a rotation about a center by an angle in a chosen direction. The caller may preset
 * PointX/PointY, CenterX/CenterY, TypeMove, Angle and Lambda before showing the dialog, and reads
 * them back after OK. Only the settings group that matches the selected move type is enabled. The
 * mechanism, motion index and area image given to the constructor are passed on to the
 * point-picking dialogs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lincam
{
	/// <summary>
	/// FormGetOutMotionTo の概要の説明です。
	/// </summary>
	public class FormGetOutMotionTo : System.Windows.Forms.Form
	{
		/// <summary>
		/// These three values are not read by the form itself; they are only handed to FormGetPoint
		/// and FormGetPointXY.
		/// </summary>
		private ClassMech Mech;
		private ClassAreaImage AI;
		private int IndexMotion;

		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.GroupBox groupBoxTypeMove;
		public  System.Windows.Forms.RadioButton radioButtonStraight;
		public System.Windows.Forms.RadioButton radioButtonRevolution;
		private System.Windows.Forms.GroupBox groupBoxSetStraight;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBoxSetRevolution;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBoxLambda;
		private System.Windows.Forms.RadioButton radioButtonCCW;
		private System.Windows.Forms.RadioButton radioButtonCW;
		private System.Windows.Forms.Button buttonPoint;
		private System.Windows.Forms.Button buttonCenter;
		private System.Windows.Forms.TextBox textBoxAngle;
		/// <summary>
		/// Set these before ShowDialog so that Load shows them on the buttons; read them after OK.
		/// The straight move uses the Point pair and the revolution uses the Center pair.
		/// </summary>
		public double PointX = 0;
		public double PointY = 0;
		public double CenterX = 0;
		public double CenterY = 0;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormGetOutMotionTo(ClassMech WorkMech, int WorkIndexMotion, ClassAreaImage WorkAI)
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
			this.groupBoxTypeMove = new System.Windows.Forms.GroupBox();
			this.radioButtonRevolution = new System.Windows.Forms.RadioButton();
			this.radioButtonStraight = new System.Windows.Forms.RadioButton();
			this.groupBoxSetStraight = new System.Windows.Forms.GroupBox();
			this.buttonPoint = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxSetRevolution = new System.Windows.Forms.GroupBox();
			this.groupBoxLambda = new System.Windows.Forms.GroupBox();
			this.radioButtonCW = new System.Windows.Forms.RadioButton();
			this.radioButtonCCW = new System.Windows.Forms.RadioButton();
			this.textBoxAngle = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.buttonCenter = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBoxTypeMove.SuspendLayout();
			this.groupBoxSetStraight.SuspendLayout();
			this.groupBoxSetRevolution.SuspendLayout();
			this.groupBoxLambda.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(8, 320);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(88, 320);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "キャンセル";
			// 
			// groupBoxTypeMove
			// 
			this.groupBoxTypeMove.Controls.Add(this.radioButtonRevolution);
			this.groupBoxTypeMove.Controls.Add(this.radioButtonStraight);
			this.groupBoxTypeMove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxTypeMove.Location = new System.Drawing.Point(8, 8);
			this.groupBoxTypeMove.Name = "groupBoxTypeMove";
			this.groupBoxTypeMove.Size = new System.Drawing.Size(152, 72);
			this.groupBoxTypeMove.TabIndex = 0;
			this.groupBoxTypeMove.TabStop = false;
			this.groupBoxTypeMove.Text = "移動の種類";
			// 
			// radioButtonRevolution
			// 
			this.radioButtonRevolution.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonRevolution.Location = new System.Drawing.Point(8, 40);
			this.radioButtonRevolution.Name = "radioButtonRevolution";
			this.radioButtonRevolution.TabIndex = 1;
			this.radioButtonRevolution.Text = "回転移動";
			this.radioButtonRevolution.CheckedChanged += new System.EventHandler(this.radioButtonRevolution_CheckedChanged);
			// 
			// radioButtonStraight
			// 
			this.radioButtonStraight.Checked = true;
			this.radioButtonStraight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonStraight.Location = new System.Drawing.Point(8, 16);
			this.radioButtonStraight.Name = "radioButtonStraight";
			this.radioButtonStraight.TabIndex = 0;
			this.radioButtonStraight.TabStop = true;
			this.radioButtonStraight.Text = "直線移動";
			this.radioButtonStraight.CheckedChanged += new System.EventHandler(this.radioButtonStraight_CheckedChanged);
			// 
			// groupBoxSetStraight
			// 
			this.groupBoxSetStraight.Controls.Add(this.buttonPoint);
			this.groupBoxSetStraight.Controls.Add(this.label1);
			this.groupBoxSetStraight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxSetStraight.Location = new System.Drawing.Point(8, 88);
			this.groupBoxSetStraight.Name = "groupBoxSetStraight";
			this.groupBoxSetStraight.Size = new System.Drawing.Size(152, 56);
			this.groupBoxSetStraight.TabIndex = 1;
			this.groupBoxSetStraight.TabStop = false;
			this.groupBoxSetStraight.Text = "直線移動の設定";
			// 
			// buttonPoint
			// 
			this.buttonPoint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonPoint.Location = new System.Drawing.Point(56, 24);
			this.buttonPoint.Name = "buttonPoint";
			this.buttonPoint.Size = new System.Drawing.Size(88, 24);
			this.buttonPoint.TabIndex = 0;
			this.buttonPoint.TabStop = false;
			this.buttonPoint.Text = "* , *";
			this.buttonPoint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonPoint_MouseDown);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "移動先";
			// 
			// groupBoxSetRevolution
			// 
			this.groupBoxSetRevolution.Controls.Add(this.groupBoxLambda);
			this.groupBoxSetRevolution.Controls.Add(this.textBoxAngle);
			this.groupBoxSetRevolution.Controls.Add(this.label3);
			this.groupBoxSetRevolution.Controls.Add(this.buttonCenter);
			this.groupBoxSetRevolution.Controls.Add(this.label2);
			this.groupBoxSetRevolution.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxSetRevolution.Location = new System.Drawing.Point(8, 152);
			this.groupBoxSetRevolution.Name = "groupBoxSetRevolution";
			this.groupBoxSetRevolution.Size = new System.Drawing.Size(152, 160);
			this.groupBoxSetRevolution.TabIndex = 2;
			this.groupBoxSetRevolution.TabStop = false;
			this.groupBoxSetRevolution.Text = "回転移動の設定";
			// 
			// groupBoxLambda
			// 
			this.groupBoxLambda.Controls.Add(this.radioButtonCW);
			this.groupBoxLambda.Controls.Add(this.radioButtonCCW);
			this.groupBoxLambda.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxLambda.Location = new System.Drawing.Point(8, 80);
			this.groupBoxLambda.Name = "groupBoxLambda";
			this.groupBoxLambda.Size = new System.Drawing.Size(136, 72);
			this.groupBoxLambda.TabIndex = 2;
			this.groupBoxLambda.TabStop = false;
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
			// textBoxAngle
			// 
			this.textBoxAngle.Location = new System.Drawing.Point(56, 56);
			this.textBoxAngle.Name = "textBoxAngle";
			this.textBoxAngle.Size = new System.Drawing.Size(88, 19);
			this.textBoxAngle.TabIndex = 1;
			this.textBoxAngle.Text = "0";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 16);
			this.label3.TabIndex = 2;
			this.label3.Text = "角度[°]";
			// 
			// buttonCenter
			// 
			this.buttonCenter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCenter.Location = new System.Drawing.Point(56, 24);
			this.buttonCenter.Name = "buttonCenter";
			this.buttonCenter.Size = new System.Drawing.Size(88, 24);
			this.buttonCenter.TabIndex = 0;
			this.buttonCenter.TabStop = false;
			this.buttonCenter.Text = "* , *";
			this.buttonCenter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonCenter_MouseDown);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "中心";
			// 
			// FormGetOutMotionTo
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(170, 352);
			this.Controls.Add(this.groupBoxSetStraight);
			this.Controls.Add(this.groupBoxTypeMove);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxSetRevolution);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormGetOutMotionTo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "出力端を移動";
			this.Load += new System.EventHandler(this.FormGetOutMotionTo_Load);
			this.groupBoxTypeMove.ResumeLayout(false);
			this.groupBoxSetStraight.ResumeLayout(false);
			this.groupBoxSetRevolution.ResumeLayout(false);
			this.groupBoxLambda.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Rounding applies to the displayed text only, so the fields keep full precision; for
		/// example X=1.23456 and Y=7 display as "1.23 , 7".
		/// </summary>
		private void DrawTextXY(Button WorkButton, double X, double Y)
		{
			WorkButton.Text = Math.Round(X, 2).ToString() + " , " + Math.Round(Y, 2).ToString();
		}
		/// <summary>
		/// Load runs after the caller has set any properties, so the button captions and group
		/// enable states reflect the presets rather than the designer defaults.
		/// </summary>
		private void FormGetOutMotionTo_Load(object sender, System.EventArgs e)
		{
			DrawTextXY(buttonPoint, PointX, PointY);
			DrawTextXY(buttonCenter, CenterX, CenterY);

			groupBoxSetStraight.Enabled = radioButtonStraight.Checked;
			groupBoxSetRevolution.Enabled = radioButtonRevolution.Checked;
		}

		/// <summary>
		/// The left mouse button picks with FormGetPoint and the right with FormGetPointXY. Only an
		/// OK result overwrites the point, and any other mouse button does nothing. Each picker is
		/// disposed explicitly because a form shown with ShowDialog is not disposed when it closes.
		/// </summary>
		private void buttonPoint_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			switch(e.Button){
			case System.Windows.Forms.MouseButtons.Left:
				FormGetPoint Fg = new FormGetPoint(Mech, IndexMotion, AI);
				System.Windows.Forms.DialogResult dr = Fg.ShowDialog();
				if(dr==System.Windows.Forms.DialogResult.OK){
					PointX = Fg.X;
					PointY = Fg.Y;
					DrawTextXY(buttonPoint, PointX, PointY);
				}
				Fg.Dispose();
				break;

			case System.Windows.Forms.MouseButtons.Right:
				FormGetPointXY Fgxy = new FormGetPointXY(Mech, IndexMotion, AI);
				System.Windows.Forms.DialogResult drXY = Fgxy.ShowDialog();
				if(drXY==System.Windows.Forms.DialogResult.OK){
					PointX = Fgxy.X;
					PointY = Fgxy.Y;
					DrawTextXY(buttonPoint, PointX, PointY);
				}
				Fgxy.Dispose();
				break;
			}
		}

		/// <summary>
		/// Same flow as the point button, but it updates CenterX/CenterY.
		/// </summary>
		private void buttonCenter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			switch(e.Button){
			case System.Windows.Forms.MouseButtons.Left:
				FormGetPoint Fg = new FormGetPoint(Mech, IndexMotion, AI);
				System.Windows.Forms.DialogResult dr = Fg.ShowDialog();
				if(dr==System.Windows.Forms.DialogResult.OK){
					CenterX = Fg.X;
					CenterY = Fg.Y;
					DrawTextXY(buttonCenter, CenterX, CenterY);
				}
				Fg.Dispose();
				break;

			case System.Windows.Forms.MouseButtons.Right:
				FormGetPointXY Fgxy = new FormGetPointXY(Mech, IndexMotion, AI);
				System.Windows.Forms.DialogResult drXY = Fgxy.ShowDialog();
				if(drXY==System.Windows.Forms.DialogResult.OK){
					CenterX = Fgxy.X;
					CenterY = Fgxy.Y;
					DrawTextXY(buttonCenter, CenterX, CenterY);
				}
				Fgxy.Dispose();
				break;
			}
		}

		/// <summary>
		/// Each handler sets both groups from both radio buttons, so either event alone leaves the
		/// enable states correct.
		/// </summary>
		private void radioButtonStraight_CheckedChanged(object sender, System.EventArgs e)
		{
			groupBoxSetStraight.Enabled = radioButtonStraight.Checked;
			groupBoxSetRevolution.Enabled = radioButtonRevolution.Checked;
		}

		private void radioButtonRevolution_CheckedChanged(object sender, System.EventArgs e)
		{
			groupBoxSetStraight.Enabled = radioButtonStraight.Checked;
			groupBoxSetRevolution.Enabled = radioButtonRevolution.Checked;
		}

		/// <summary>
		/// Setting 1 selects straight and 2 selects revolution; any other value leaves the
		/// selection unchanged. The getter reports 2 whenever straight is not checked.
		/// </summary>
		public int TypeMove{
			set{
				switch(value){
				case 1:
					radioButtonStraight.Checked = true;
					break;
				case 2:
					radioButtonRevolution.Checked = true;
					break;
				}
			}

			get{
				if(radioButtonStraight.Checked){
					return 1;
				}
				else{
					// Revolution
					return 2;
				}
			}
		}

		public double Angle{
			set{
				// The value is in radians, as get returns it, and is shown in degrees.
				textBoxAngle.Text = (value * 180.0 / Math.PI).ToString();
			}
			// The text is read as degrees and returned in radians, so "90" gives π/2. Empty or
			// unparsable text returns 0 because the exception is swallowed.
			get{
				double d = 0;
				try{
					d = double.Parse(textBoxAngle.Text) / 180.0 * Math.PI;
				}
				catch(Exception){
				}
				return d;
			}
		}

		/// <summary>
		/// Setting 1 selects CCW and any other value selects CW, so the getter only ever returns 1
		/// or -1.
		/// </summary>
		public int Lambda{
			set{
				if(value==1){
					radioButtonCCW.Checked = true;
				}
				else{
					radioButtonCW.Checked = true;
				}
			}

			get{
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
