/*
 * Modal dialog that shows a joint's x and y coordinates as read-only labels and lets the user
 * change only its fixed flag. The caller sets X, Y and FixConst before showing it and reads
 * FixConst back afterwards. OK and Cancel close it with the matching DialogResult, and Enter and
 * Esc press them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lincam
{
	/// <summary>
	/// ジョイントを設定: shows the joint's coordinates and whether it is fixed.
	/// </summary>
	public class FormSetPoint : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelX;
		private System.Windows.Forms.Label labelY;
		private System.Windows.Forms.CheckBox checkBoxFixConst;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormSetPoint()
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
			this.labelX = new System.Windows.Forms.Label();
			this.labelY = new System.Windows.Forms.Label();
			this.checkBoxFixConst = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(8, 88);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(88, 88);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "キャンセル";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "x座標";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "y座標";
			// 
			// labelX
			// 
			this.labelX.Location = new System.Drawing.Point(64, 8);
			this.labelX.Name = "labelX";
			this.labelX.Size = new System.Drawing.Size(96, 16);
			this.labelX.TabIndex = 0;
			this.labelX.Text = "*";
			// 
			// labelY
			// 
			this.labelY.Location = new System.Drawing.Point(64, 32);
			this.labelY.Name = "labelY";
			this.labelY.Size = new System.Drawing.Size(96, 16);
			this.labelY.TabIndex = 0;
			this.labelY.Text = "*";
			// 
			// checkBoxFixConst
			// 
			this.checkBoxFixConst.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxFixConst.Location = new System.Drawing.Point(8, 56);
			this.checkBoxFixConst.Name = "checkBoxFixConst";
			this.checkBoxFixConst.Size = new System.Drawing.Size(152, 24);
			this.checkBoxFixConst.TabIndex = 0;
			this.checkBoxFixConst.Text = "固定";
			// 
			// FormSetPoint
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(170, 120);
			this.Controls.Add(this.checkBoxFixConst);
			this.Controls.Add(this.labelY);
			this.Controls.Add(this.labelX);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSetPoint";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ジョイントを設定";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The coordinates are only shown, rounded as the other dialogs show them.
		/// </summary>
		public double X{
			// Set-only: the value is rounded to two decimals and formatted with the current
			// culture, so 12.3456 shows as 12.35. There is no getter, so the coordinate cannot be
			// read back from the dialog.
			set{
				labelX.Text = Math.Round(value, 2).ToString();
			}
		}

		public double Y{
			set{
				labelY.Text = Math.Round(value, 2).ToString();
			}
		}

		public bool FixConst{
			set{
				checkBoxFixConst.Checked = value;
			}
			get{
				return checkBoxFixConst.Checked;
			}
		}
	}
}
