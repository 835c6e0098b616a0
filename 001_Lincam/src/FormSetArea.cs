/*
 * Dialog that edits the four bounds of the drawing area as text. The caller writes MaxX, MaxY,
 * MinX and MinY before ShowDialog and reads them back after OK. Each getter parses its text box at
 * the moment it is read, so it reflects whatever the user typed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lincam
{
	/// <summary>
	/// 描画領域を設定
	/// </summary>
	public class FormSetArea : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxMaxX;
		private System.Windows.Forms.TextBox textBoxMaxY;
		private System.Windows.Forms.TextBox textBoxMinX;
		private System.Windows.Forms.TextBox textBoxMinY;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormSetArea()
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
			this.textBoxMaxX = new System.Windows.Forms.TextBox();
			this.textBoxMaxY = new System.Windows.Forms.TextBox();
			this.textBoxMinX = new System.Windows.Forms.TextBox();
			this.textBoxMinY = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(8, 112);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(88, 112);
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
			this.label1.Text = "x最大";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "y最大";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 16);
			this.label3.TabIndex = 0;
			this.label3.Text = "x最小";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 80);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 16);
			this.label4.TabIndex = 0;
			this.label4.Text = "y最小";
			// 
			// textBoxMaxX
			// 
			this.textBoxMaxX.Location = new System.Drawing.Point(72, 8);
			this.textBoxMaxX.Name = "textBoxMaxX";
			this.textBoxMaxX.Size = new System.Drawing.Size(88, 19);
			this.textBoxMaxX.TabIndex = 0;
			this.textBoxMaxX.Text = "0";
			// 
			// textBoxMaxY
			// 
			this.textBoxMaxY.Location = new System.Drawing.Point(72, 32);
			this.textBoxMaxY.Name = "textBoxMaxY";
			this.textBoxMaxY.Size = new System.Drawing.Size(88, 19);
			this.textBoxMaxY.TabIndex = 1;
			this.textBoxMaxY.Text = "0";
			// 
			// textBoxMinX
			// 
			this.textBoxMinX.Location = new System.Drawing.Point(72, 56);
			this.textBoxMinX.Name = "textBoxMinX";
			this.textBoxMinX.Size = new System.Drawing.Size(88, 19);
			this.textBoxMinX.TabIndex = 2;
			this.textBoxMinX.Text = "0";
			// 
			// textBoxMinY
			// 
			this.textBoxMinY.Location = new System.Drawing.Point(72, 80);
			this.textBoxMinY.Name = "textBoxMinY";
			this.textBoxMinY.Size = new System.Drawing.Size(88, 19);
			this.textBoxMinY.TabIndex = 3;
			this.textBoxMinY.Text = "0";
			// 
			// FormSetArea
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(170, 144);
			this.Controls.Add(this.textBoxMaxX);
			this.Controls.Add(this.textBoxMaxY);
			this.Controls.Add(this.textBoxMinX);
			this.Controls.Add(this.textBoxMinY);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSetArea";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "描画領域を設定";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Text that does not parse reads as 0.
		/// </summary>
		private float ParseText(TextBox WorkTextBox)
		{
			float f = 0;
			try{
				// Uses the current culture's number format; if the text is empty or malformed, the
				// exception is swallowed and f keeps 0, so a blank box reads as 0.
				f = float.Parse(WorkTextBox.Text);
			}
			catch(Exception){
			}
			return f;
		}

		public float MaxX{
			set{
				// The text boxes start at "0", so a bound that is not set before ShowDialog reads
				// back as 0.
				textBoxMaxX.Text = value.ToString();
			}
			get{
				return ParseText(textBoxMaxX);
			}
		}

		public float MaxY{
			set{
				textBoxMaxY.Text = value.ToString();
			}
			get{
				return ParseText(textBoxMaxY);
			}
		}

		public float MinX{
			set{
				textBoxMinX.Text = value.ToString();
			}
			get{
				return ParseText(textBoxMinX);
			}
		}

		public float MinY{
			set{
				textBoxMinY.Text = value.ToString();
			}
			get{
				return ParseText(textBoxMinY);
			}
		}
	}
}
