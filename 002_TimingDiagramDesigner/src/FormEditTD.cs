/*
 * Modal dialog that edits one moving segment: a cam curve picked from a drop-down list, start and
 * end angles in degrees, and start and end displacements typed as text. The curve list is public
 * and has no items of its own, so the caller fills it and selects an entry. The four numbers go
 * through properties that write text on set and parse it on get. Tab order runs curve, the four
 * fields, OK, then Cancel, and Enter and Esc press OK and Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TimingDiagramDesigner
{
	/// <summary>
	/// 区間の編集: curve, start and end angle, start and end displacement of one moving segment.
	/// </summary>
	public class FormEditTD : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		public System.Windows.Forms.ComboBox comboBoxCurve;
		private System.Windows.Forms.TextBox textBoxStartT;
		private System.Windows.Forms.TextBox textBoxEndT;
		private System.Windows.Forms.TextBox textBoxStartS;
		private System.Windows.Forms.TextBox textBoxEndS;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormEditTD()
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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.comboBoxCurve = new System.Windows.Forms.ComboBox();
			this.textBoxStartT = new System.Windows.Forms.TextBox();
			this.textBoxEndT = new System.Windows.Forms.TextBox();
			this.textBoxStartS = new System.Windows.Forms.TextBox();
			this.textBoxEndS = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(8, 136);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(96, 24);
			this.buttonOK.TabIndex = 5;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(112, 136);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(96, 24);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "キャンセル";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "カム曲線";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "開始角度[°]";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 16);
			this.label3.TabIndex = 0;
			this.label3.Text = "終了角度[°]";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 80);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 16);
			this.label4.TabIndex = 0;
			this.label4.Text = "開始変位";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 104);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(88, 16);
			this.label5.TabIndex = 0;
			this.label5.Text = "終了変位";
			// 
			// comboBoxCurve
			// 
			this.comboBoxCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCurve.Location = new System.Drawing.Point(96, 8);
			this.comboBoxCurve.Name = "comboBoxCurve";
			this.comboBoxCurve.Size = new System.Drawing.Size(112, 20);
			this.comboBoxCurve.TabIndex = 0;
			// 
			// textBoxStartT
			// 
			this.textBoxStartT.Location = new System.Drawing.Point(96, 32);
			this.textBoxStartT.Name = "textBoxStartT";
			this.textBoxStartT.Size = new System.Drawing.Size(112, 19);
			this.textBoxStartT.TabIndex = 1;
			this.textBoxStartT.Text = "0";
			// 
			// textBoxEndT
			// 
			this.textBoxEndT.Location = new System.Drawing.Point(96, 56);
			this.textBoxEndT.Name = "textBoxEndT";
			this.textBoxEndT.Size = new System.Drawing.Size(112, 19);
			this.textBoxEndT.TabIndex = 2;
			this.textBoxEndT.Text = "0";
			// 
			// textBoxStartS
			// 
			this.textBoxStartS.Location = new System.Drawing.Point(96, 80);
			this.textBoxStartS.Name = "textBoxStartS";
			this.textBoxStartS.Size = new System.Drawing.Size(112, 19);
			this.textBoxStartS.TabIndex = 3;
			this.textBoxStartS.Text = "0";
			// 
			// textBoxEndS
			// 
			this.textBoxEndS.Location = new System.Drawing.Point(96, 104);
			this.textBoxEndS.Name = "textBoxEndS";
			this.textBoxEndS.Size = new System.Drawing.Size(112, 19);
			this.textBoxEndS.TabIndex = 4;
			this.textBoxEndS.Text = "0";
			// 
			// FormEditTD
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(218, 168);
			this.Controls.Add(this.comboBoxCurve);
			this.Controls.Add(this.textBoxStartT);
			this.Controls.Add(this.textBoxEndT);
			this.Controls.Add(this.textBoxStartS);
			this.Controls.Add(this.textBoxEndS);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEditTD";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "区間を編集";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Text that does not parse reads as 0.
		/// </summary>
		private double ParseText(TextBox WorkTextBox)
		{
			// All four getters share this and run it on every read. The current culture sets the
			// decimal separator, as it does in the setters, and nothing checks that EndT exceeds
			// StartT.
			double d = 0;
			try{
				d = double.Parse(WorkTextBox.Text);
			}
			catch(Exception){
			}
			return d;
		}

		public double StartT{
			set{
				textBoxStartT.Text = value.ToString();
			}
			get{
				return ParseText(textBoxStartT);
			}
		}

		public double EndT{
			set{
				textBoxEndT.Text = value.ToString();
			}
			get{
				return ParseText(textBoxEndT);
			}
		}

		public double StartS{
			set{
				textBoxStartS.Text = value.ToString();
			}
			get{
				return ParseText(textBoxStartS);
			}
		}

		public double EndS{
			set{
				textBoxEndS.Text = value.ToString();
			}
			get{
				return ParseText(textBoxEndS);
			}
		}
	}
}
