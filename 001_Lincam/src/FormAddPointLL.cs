/*
 * Dialog with no logic of its own: for each of the two lines it offers a choice between two link
 * types. The caller reads the four public radio buttons after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lincam
{
	/// <summary>
	/// 2直線の交点にジョイントを追加: for each of the two lines, whether the new joint is held by
	/// two rigid links or slides on it.
	/// </summary>
	public class FormAddPointLL : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.GroupBox groupBox12;
		private System.Windows.Forms.GroupBox groupBox34;
		/// <summary>
		/// Each pair sits in its own group box, so a choice for one line never clears the other;
		/// the C button of each pair starts checked.
		/// </summary>
		public System.Windows.Forms.RadioButton radioButton12C;
		public System.Windows.Forms.RadioButton radioButton12L;
		public System.Windows.Forms.RadioButton radioButton34C;
		public System.Windows.Forms.RadioButton radioButton34L;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormAddPointLL()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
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
			this.groupBox12 = new System.Windows.Forms.GroupBox();
			this.groupBox34 = new System.Windows.Forms.GroupBox();
			this.radioButton12C = new System.Windows.Forms.RadioButton();
			this.radioButton12L = new System.Windows.Forms.RadioButton();
			this.radioButton34C = new System.Windows.Forms.RadioButton();
			this.radioButton34L = new System.Windows.Forms.RadioButton();
			this.groupBox12.SuspendLayout();
			this.groupBox34.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(8, 168);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(88, 168);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "キャンセル";
			// 
			// groupBox12
			// 
			this.groupBox12.Controls.Add(this.radioButton12C);
			this.groupBox12.Controls.Add(this.radioButton12L);
			this.groupBox12.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox12.Location = new System.Drawing.Point(8, 8);
			this.groupBox12.Name = "groupBox12";
			this.groupBox12.Size = new System.Drawing.Size(152, 72);
			this.groupBox12.TabIndex = 0;
			this.groupBox12.TabStop = false;
			this.groupBox12.Text = "1点目-2点目の直線";
			// 
			// radioButton12C
			// 
			this.radioButton12C.Checked = true;
			this.radioButton12C.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButton12C.Location = new System.Drawing.Point(8, 16);
			this.radioButton12C.Name = "radioButton12C";
			this.radioButton12C.TabIndex = 0;
			this.radioButton12C.TabStop = true;
			this.radioButton12C.Text = "剛体";
			// 
			// radioButton12L
			// 
			this.radioButton12L.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButton12L.Location = new System.Drawing.Point(8, 40);
			this.radioButton12L.Name = "radioButton12L";
			this.radioButton12L.TabIndex = 1;
			this.radioButton12L.Text = "スライド";
			// 
			// groupBox34
			// 
			this.groupBox34.Controls.Add(this.radioButton34C);
			this.groupBox34.Controls.Add(this.radioButton34L);
			this.groupBox34.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox34.Location = new System.Drawing.Point(8, 88);
			this.groupBox34.Name = "groupBox34";
			this.groupBox34.Size = new System.Drawing.Size(152, 72);
			this.groupBox34.TabIndex = 1;
			this.groupBox34.TabStop = false;
			this.groupBox34.Text = "3点目-4点目の直線";
			// 
			// radioButton34C
			// 
			this.radioButton34C.Checked = true;
			this.radioButton34C.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButton34C.Location = new System.Drawing.Point(8, 16);
			this.radioButton34C.Name = "radioButton34C";
			this.radioButton34C.TabIndex = 0;
			this.radioButton34C.TabStop = true;
			this.radioButton34C.Text = "剛体";
			// 
			// radioButton34L
			// 
			this.radioButton34L.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButton34L.Location = new System.Drawing.Point(8, 40);
			this.radioButton34L.Name = "radioButton34L";
			this.radioButton34L.TabIndex = 1;
			this.radioButton34L.Text = "スライド";
			// 
			// FormAddPointLL
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(170, 200);
			this.Controls.Add(this.groupBox34);
			this.Controls.Add(this.groupBox12);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAddPointLL";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "2直線の交点にジョイントを追加";
			this.groupBox12.ResumeLayout(false);
			this.groupBox34.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
