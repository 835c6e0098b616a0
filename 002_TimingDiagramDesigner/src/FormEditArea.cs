/*
 * Modal dialog for the vertical range of the drawing area, entered as free text starting at 100.
 * The caller writes RangeY before showing it and reads it back after OK, and Enter and Esc press
 * OK and Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TimingDiagramDesigner
{
	/// <summary>
	/// 描画領域を設定
	/// </summary>
	public class FormEditArea : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxRangeY;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormEditArea()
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
			this.textBoxRangeY = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(8, 40);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(88, 40);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "キャンセル";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "縦軸の範囲";
			// 
			// textBoxRangeY
			// 
			this.textBoxRangeY.Location = new System.Drawing.Point(80, 8);
			this.textBoxRangeY.Name = "textBoxRangeY";
			this.textBoxRangeY.Size = new System.Drawing.Size(80, 19);
			this.textBoxRangeY.TabIndex = 0;
			this.textBoxRangeY.Text = "100";
			// 
			// FormEditArea
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(170, 72);
			this.Controls.Add(this.textBoxRangeY);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEditArea";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "描画領域を設定";
			this.ResumeLayout(false);

		}
		#endregion

		public double RangeY{
			set{
				textBoxRangeY.Text = value.ToString();
			}
			get{
				// Parsing uses the current culture, which matches the setter's ToString. A
				// rejected entry becomes 0, and neither zero nor a negative range is refused here.
				double d = 0;
				try{
					// Text that does not parse gives 0.
					d = double.Parse(textBoxRangeY.Text);
				}
				catch(Exception){
				}
				return d;
			}
		}
	}
}
