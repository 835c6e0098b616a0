/*
 * A modal dialog that collects the settings of one output motion: free, straight or rotary motion,
 * whether it is defined by a timing-diagram file or the mouse, a direction or rotation centre, a
 * joint index and a file path. The caller can preset the public fields and the TypeOMMotion,
 * TypeOMDefine and PathTD properties, show the dialog, and read them back after OK. The
 * CheckedChanged handlers enable or disable the settings groups to match the radio buttons. The
 * point and joint pickers are child dialogs built from the Mech, IndexMotion and AI references
 * passed to the constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace Lincam
{
	// 出力運動を設定するフォーム
	public class FormSetOutMotion : System.Windows.Forms.Form
	{
		// 外から取得できる値
		public int IndexOM = 0;
		/// <summary>
		/// The default direction (1, 1) is written on buttonDirection when the form loads, unless
		/// the caller assigns other values first.
		/// </summary>
		public double DirectionX = 1.0;
		public double DirectionY = 1.0;
		public double CenterX = 0.0;
		public double CenterY = 0.0;

		const string FILE_TDD = "TimingDiagramDesigner.exe";

		/// <summary>
		/// These three references are not read here; they are only forwarded to the picker dialogs.
		/// </summary>
		ClassMech Mech;
		ClassAreaImage AI;
		int IndexMotion;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label3;
		private GroupBox groupBoxTypeMotion;
		private GroupBox groupBoxSetRevolution;
		private GroupBox groupBoxSetTD;
		private TextBox textBoxPathTD;
		private Button buttonSelectTD;
		private Button buttonStartTDD;
		private Button buttonOutPoint;
		private RadioButton radioButtonStraight;
		private RadioButton radioButtonRevolution;
		private GroupBox groupBoxSetStraight;
		private Button buttonDirection;
		private Button buttonCenter;
		private RadioButton radioButtonTD;
		private RadioButton radioButtonMouse;
		private RadioButton radioButtonFree;
		private OpenFileDialog openFileDialog1;
		private GroupBox groupBoxTypeDefine;

		// 必要なデザイナ変数です。
		private System.ComponentModel.Container components = null;

		// 初期化
		public FormSetOutMotion(ClassMech WorkMech, int WorkIndexMotion, ClassAreaImage WorkAI)
		{
			// デザイナ設定の各情報を取得
			InitializeComponent();

			// メイン情報を取得
			this.Mech = WorkMech;
			this.IndexMotion = WorkIndexMotion;
			this.AI = WorkAI;
		}

		// 後処理
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		// デザイナはこの部分を修正
		private void InitializeComponent()
		{
			this.groupBoxTypeMotion = new System.Windows.Forms.GroupBox();
			this.radioButtonStraight = new System.Windows.Forms.RadioButton();
			this.radioButtonRevolution = new System.Windows.Forms.RadioButton();
			this.radioButtonFree = new System.Windows.Forms.RadioButton();
			this.groupBoxSetStraight = new System.Windows.Forms.GroupBox();
			this.buttonDirection = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxSetRevolution = new System.Windows.Forms.GroupBox();
			this.buttonCenter = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxTypeDefine = new System.Windows.Forms.GroupBox();
			this.radioButtonTD = new System.Windows.Forms.RadioButton();
			this.radioButtonMouse = new System.Windows.Forms.RadioButton();
			this.groupBoxSetTD = new System.Windows.Forms.GroupBox();
			this.buttonStartTDD = new System.Windows.Forms.Button();
			this.buttonSelectTD = new System.Windows.Forms.Button();
			this.textBoxPathTD = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.buttonOutPoint = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.groupBoxTypeMotion.SuspendLayout();
			this.groupBoxSetStraight.SuspendLayout();
			this.groupBoxSetRevolution.SuspendLayout();
			this.groupBoxTypeDefine.SuspendLayout();
			this.groupBoxSetTD.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxTypeMotion
			// 
			this.groupBoxTypeMotion.Controls.Add(this.radioButtonStraight);
			this.groupBoxTypeMotion.Controls.Add(this.radioButtonRevolution);
			this.groupBoxTypeMotion.Controls.Add(this.radioButtonFree);
			this.groupBoxTypeMotion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxTypeMotion.Location = new System.Drawing.Point(8, 8);
			this.groupBoxTypeMotion.Name = "groupBoxTypeMotion";
			this.groupBoxTypeMotion.Size = new System.Drawing.Size(200, 96);
			this.groupBoxTypeMotion.TabIndex = 0;
			this.groupBoxTypeMotion.TabStop = false;
			this.groupBoxTypeMotion.Text = "運動の種類";
			// 
			// radioButtonStraight
			// 
			this.radioButtonStraight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonStraight.Location = new System.Drawing.Point(8, 40);
			this.radioButtonStraight.Name = "radioButtonStraight";
			this.radioButtonStraight.TabIndex = 0;
			this.radioButtonStraight.Text = "直線運動";
			this.radioButtonStraight.CheckedChanged += new System.EventHandler(this.radioButtonStraight_CheckedChanged);
			// 
			// radioButtonRevolution
			// 
			this.radioButtonRevolution.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonRevolution.Location = new System.Drawing.Point(8, 64);
			this.radioButtonRevolution.Name = "radioButtonRevolution";
			this.radioButtonRevolution.TabIndex = 0;
			this.radioButtonRevolution.Text = "回転運動";
			this.radioButtonRevolution.CheckedChanged += new System.EventHandler(this.radioButtonRevolution_CheckedChanged);
			// 
			// radioButtonFree
			// 
			this.radioButtonFree.Checked = true;
			this.radioButtonFree.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonFree.Location = new System.Drawing.Point(8, 16);
			this.radioButtonFree.Name = "radioButtonFree";
			this.radioButtonFree.TabIndex = 0;
			this.radioButtonFree.TabStop = true;
			this.radioButtonFree.Text = "自由運動";
			this.radioButtonFree.CheckedChanged += new System.EventHandler(this.radioButtonFree_CheckedChanged);
			// 
			// groupBoxSetStraight
			// 
			this.groupBoxSetStraight.Controls.Add(this.buttonDirection);
			this.groupBoxSetStraight.Controls.Add(this.label1);
			this.groupBoxSetStraight.Enabled = false;
			this.groupBoxSetStraight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxSetStraight.Location = new System.Drawing.Point(8, 192);
			this.groupBoxSetStraight.Name = "groupBoxSetStraight";
			this.groupBoxSetStraight.Size = new System.Drawing.Size(200, 48);
			this.groupBoxSetStraight.TabIndex = 2;
			this.groupBoxSetStraight.TabStop = false;
			this.groupBoxSetStraight.Text = "直線運動の設定";
			// 
			// buttonDirection
			// 
			this.buttonDirection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonDirection.Location = new System.Drawing.Point(48, 16);
			this.buttonDirection.Name = "buttonDirection";
			this.buttonDirection.Size = new System.Drawing.Size(144, 24);
			this.buttonDirection.TabIndex = 1;
			this.buttonDirection.TabStop = false;
			this.buttonDirection.Text = "* , *";
			this.buttonDirection.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonDirection_MouseDown);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "方向";
			// 
			// groupBoxSetRevolution
			// 
			this.groupBoxSetRevolution.Controls.Add(this.buttonCenter);
			this.groupBoxSetRevolution.Controls.Add(this.label2);
			this.groupBoxSetRevolution.Enabled = false;
			this.groupBoxSetRevolution.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxSetRevolution.Location = new System.Drawing.Point(8, 248);
			this.groupBoxSetRevolution.Name = "groupBoxSetRevolution";
			this.groupBoxSetRevolution.Size = new System.Drawing.Size(200, 48);
			this.groupBoxSetRevolution.TabIndex = 3;
			this.groupBoxSetRevolution.TabStop = false;
			this.groupBoxSetRevolution.Text = "回転運動の設定";
			// 
			// buttonCenter
			// 
			this.buttonCenter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCenter.Location = new System.Drawing.Point(48, 16);
			this.buttonCenter.Name = "buttonCenter";
			this.buttonCenter.Size = new System.Drawing.Size(144, 24);
			this.buttonCenter.TabIndex = 1;
			this.buttonCenter.TabStop = false;
			this.buttonCenter.Text = "* , *";
			this.buttonCenter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonCenter_MouseDown);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "中心";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(8, 432);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(96, 23);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(112, 432);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(96, 24);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "キャンセル";
			// 
			// groupBoxTypeDefine
			// 
			this.groupBoxTypeDefine.Controls.Add(this.radioButtonTD);
			this.groupBoxTypeDefine.Controls.Add(this.radioButtonMouse);
			this.groupBoxTypeDefine.Enabled = false;
			this.groupBoxTypeDefine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxTypeDefine.Location = new System.Drawing.Point(8, 112);
			this.groupBoxTypeDefine.Name = "groupBoxTypeDefine";
			this.groupBoxTypeDefine.Size = new System.Drawing.Size(200, 72);
			this.groupBoxTypeDefine.TabIndex = 1;
			this.groupBoxTypeDefine.TabStop = false;
			this.groupBoxTypeDefine.Text = "運動定義の種類";
			// 
			// radioButtonTD
			// 
			this.radioButtonTD.Checked = true;
			this.radioButtonTD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonTD.Location = new System.Drawing.Point(8, 16);
			this.radioButtonTD.Name = "radioButtonTD";
			this.radioButtonTD.TabIndex = 0;
			this.radioButtonTD.TabStop = true;
			this.radioButtonTD.Text = "タイミング線図";
			this.radioButtonTD.CheckedChanged += new System.EventHandler(this.radioButtonTD_CheckedChanged);
			// 
			// radioButtonMouse
			// 
			this.radioButtonMouse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonMouse.Location = new System.Drawing.Point(8, 40);
			this.radioButtonMouse.Name = "radioButtonMouse";
			this.radioButtonMouse.TabIndex = 0;
			this.radioButtonMouse.Text = "マウス";
			// 
			// groupBoxSetTD
			// 
			this.groupBoxSetTD.Controls.Add(this.buttonStartTDD);
			this.groupBoxSetTD.Controls.Add(this.buttonSelectTD);
			this.groupBoxSetTD.Controls.Add(this.textBoxPathTD);
			this.groupBoxSetTD.Controls.Add(this.label3);
			this.groupBoxSetTD.Enabled = false;
			this.groupBoxSetTD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxSetTD.Location = new System.Drawing.Point(8, 304);
			this.groupBoxSetTD.Name = "groupBoxSetTD";
			this.groupBoxSetTD.Size = new System.Drawing.Size(200, 88);
			this.groupBoxSetTD.TabIndex = 4;
			this.groupBoxSetTD.TabStop = false;
			this.groupBoxSetTD.Text = "タイミング線図の設定";
			// 
			// buttonStartTDD
			// 
			this.buttonStartTDD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonStartTDD.Location = new System.Drawing.Point(8, 56);
			this.buttonStartTDD.Name = "buttonStartTDD";
			this.buttonStartTDD.Size = new System.Drawing.Size(184, 24);
			this.buttonStartTDD.TabIndex = 2;
			this.buttonStartTDD.Text = "Timing Diagram Designerを実行...";
			this.buttonStartTDD.Click += new System.EventHandler(this.buttonStartTDD_Click);
			// 
			// buttonSelectTD
			// 
			this.buttonSelectTD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonSelectTD.Location = new System.Drawing.Point(168, 32);
			this.buttonSelectTD.Name = "buttonSelectTD";
			this.buttonSelectTD.Size = new System.Drawing.Size(24, 19);
			this.buttonSelectTD.TabIndex = 1;
			this.buttonSelectTD.Text = "...";
			this.buttonSelectTD.Click += new System.EventHandler(this.buttonSelectTD_Click);
			// 
			// textBoxPathTD
			// 
			this.textBoxPathTD.Location = new System.Drawing.Point(8, 32);
			this.textBoxPathTD.Name = "textBoxPathTD";
			this.textBoxPathTD.Size = new System.Drawing.Size(160, 19);
			this.textBoxPathTD.TabIndex = 0;
			this.textBoxPathTD.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(117, 16);
			this.label3.TabIndex = 0;
			this.label3.Text = "タイミング線図ファイル";
			// 
			// buttonOutPoint
			// 
			this.buttonOutPoint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOutPoint.Location = new System.Drawing.Point(8, 400);
			this.buttonOutPoint.Name = "buttonOutPoint";
			this.buttonOutPoint.Size = new System.Drawing.Size(200, 24);
			this.buttonOutPoint.TabIndex = 5;
			this.buttonOutPoint.Text = "出力端を選択...";
			this.buttonOutPoint.Click += new System.EventHandler(this.buttonOutPoint_Click);
			// 
			// FormSetOutMotion
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(218, 464);
			this.Controls.Add(this.buttonOutPoint);
			this.Controls.Add(this.groupBoxSetTD);
			this.Controls.Add(this.groupBoxTypeDefine);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxSetRevolution);
			this.Controls.Add(this.groupBoxSetStraight);
			this.Controls.Add(this.groupBoxTypeMotion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSetOutMotion";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "出力運動を設定";
			this.Load += new System.EventHandler(this.FormSetOutMotion_Load);
			this.groupBoxTypeMotion.ResumeLayout(false);
			this.groupBoxSetStraight.ResumeLayout(false);
			this.groupBoxSetRevolution.ResumeLayout(false);
			this.groupBoxTypeDefine.ResumeLayout(false);
			this.groupBoxSetTD.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		// このフォームが読み込まれたときの処理
		private void FormSetOutMotion_Load(object sender, System.EventArgs e)
		{
			// Load runs when the form is shown, after the caller had a chance to set the fields,
			// so the buttons show those values instead of the designer text "* , *".
			DrawTextXY(this.buttonDirection, this.DirectionX, this.DirectionY);
			DrawTextXY(this.buttonCenter, this.CenterX, this.CenterY);
		}

		// 直線運動ラジオボタンの状態が変わったとき
		private void radioButtonStraight_CheckedChanged(object sender, System.EventArgs e)
		{
			this.groupBoxSetStraight.Enabled = this.radioButtonStraight.Checked;
		}

		// 回転運動ラジオボタンの状態が変わったとき
		private void radioButtonRevolution_CheckedChanged(object sender, System.EventArgs e)
		{
			this.groupBoxSetRevolution.Enabled = this.radioButtonRevolution.Checked;
		}

		// タイミング線図ラジオボタンの状態が変わったとき
		private void radioButtonTD_CheckedChanged(object sender, System.EventArgs e)
		{
			this.groupBoxSetTD.Enabled = this.radioButtonTD.Checked;
		}

		// 自由運動ラジオボタンの状態が変わったとき
		private void radioButtonFree_CheckedChanged(object sender, System.EventArgs e)
		{
			// Leaving free motion restores groupBoxSetTD from radioButtonTD, because
			// radioButtonTD_CheckedChanged does not fire when only the motion type changes.
			if(radioButtonFree.Checked)
			{
				this.groupBoxTypeDefine.Enabled = false;
				this.groupBoxSetTD.Enabled = false;
			}
			else
			{
				this.groupBoxTypeDefine.Enabled = true;
				this.groupBoxSetTD.Enabled = this.radioButtonTD.Checked;
			}
		}

		// ボタンに座標を表示
		private void DrawTextXY(System.Windows.Forms.Button WorkButton, double X, double Y)
		{
			// Rounds to two decimals before concatenating, so X = 1.23456 and Y = -0.5 show as
			// "1.23 , -0.5" in the current culture's number format.
			WorkButton.Text = Math.Round(X, 2) + " , " + Math.Round(Y, 2);
		}

		// 方向を決めるボタンがマウスで押されたとき
		private void buttonDirection_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A left click opens FormGetPoint and a right click opens FormGetPointXY; both return
			// X and Y. Any other mouse button does nothing.
			switch(e.Button)
			{
					// 左ボタン
				case MouseButtons.Left:
				{
					Lincam.FormGetPoint FormGetPoint1 = new Lincam.
						FormGetPoint(Mech, IndexMotion, AI);

					if(FormGetPoint1.ShowDialog() == DialogResult.OK)
					{
						// 値をもらう
						DirectionX = FormGetPoint1.X;
						DirectionY = FormGetPoint1.Y;

						// ボタンに表示
						DrawTextXY(this.buttonDirection, this.DirectionX, this.DirectionY);
					}
					// ShowDialog does not dispose the form when it closes, so it is disposed here
					// whether or not OK was pressed.
					FormGetPoint1.Dispose();
				}
					break;

				// 右ボタン
				case MouseButtons.Right:
				{
					Lincam.FormGetPointXY FormGetPointXY1 = new Lincam.
						FormGetPointXY(Mech, IndexMotion, AI);

					if(FormGetPointXY1.ShowDialog() == DialogResult.OK)
					{
						// 値をもらう
						DirectionX = FormGetPointXY1.X;
						DirectionY = FormGetPointXY1.Y;

						// ボタンに表示
						DrawTextXY(this.buttonDirection, this.DirectionX, this.DirectionY);
					}
					FormGetPointXY1.Dispose();
				}
					break;
			}
		}

		// 回転中心を決めるボタンがマウスで押されたとき
		private void buttonCenter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Uses the same left and right button pickers as the direction button, but stores the
			// result in the centre fields.
			switch(e.Button)
			{
					// 左ボタン
				case MouseButtons.Left:
				{
					Lincam.FormGetPoint FormGetPoint1 = new Lincam.
						FormGetPoint(Mech, IndexMotion, AI);

					if(FormGetPoint1.ShowDialog() == DialogResult.OK)
					{
						// 値をもらう
						this.CenterX = FormGetPoint1.X;
						this.CenterY = FormGetPoint1.Y;

						// ボタンに表示
						DrawTextXY(this.buttonCenter, this.CenterX, this.CenterY);
					}
					FormGetPoint1.Dispose();
				}
					break;

					// 右ボタン
				case MouseButtons.Right:
				{
					Lincam.FormGetPointXY FormGetPointXY1 = new Lincam.
						FormGetPointXY(Mech, IndexMotion, AI);

					if(FormGetPointXY1.ShowDialog() == DialogResult.OK)
					{
						// 値をもらう
						this.CenterX = FormGetPointXY1.X;
						this.CenterY = FormGetPointXY1.Y;

						// ボタンに表示
						DrawTextXY(this.buttonCenter, this.CenterX, this.CenterY);
					}
					FormGetPointXY1.Dispose();
				}
					break;
			}
		}

		// 出力端を決めるボタンが押されたとき
		private void buttonOutPoint_Click(object sender, System.EventArgs e)
		{
			Lincam.FormGetPointIndex FormGetPointIndex1 = new Lincam.
					FormGetPointIndex(Mech, IndexMotion, AI);
			FormGetPointIndex1.Text = "ジョイントを指定してください";

			// On cancel, IndexOM keeps its previous value, which is 0 unless set before.
			if(FormGetPointIndex1.ShowDialog() == DialogResult.OK)
			{
				// 値をもらう
				this.IndexOM = FormGetPointIndex1.Index;
			}
			FormGetPointIndex1.Dispose();
		}

		// タイミング線図ファイルを探すボタンが押されたとき
		private void buttonSelectTD_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.Filter = "Timing Diagram files (*.td)|*.td|All files (*.*)|*.*" ;
			// FilterIndex is 1-based, so 1 preselects the *.td filter.
			openFileDialog1.FilterIndex = 1 ;
			openFileDialog1.Title = "タイミング線図データ";

			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				this.textBoxPathTD.Text = openFileDialog1.FileName;
			}
		}

		// タイミング線図エディタを実行するボタンが押されたとき
		private void buttonStartTDD_Click(object sender, System.EventArgs e)
		{
			// エディタを起動する
			try
			{
				// The editor is looked up next to this program's executable, not on the PATH. Any
				// exception from Process.Start is caught and reported in a message box.
				System.Diagnostics.Process.Start(Application.StartupPath + "\\" + FILE_TDD);
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show(FILE_TDD + " が実行できません。", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		// 外から運動の種類を取得させるプロパティ
		public int TypeOMMotion
		{
			get
			{
				// Only three results are possible: 0 for free, 1 for straight, and 2 for anything
				// else, which is the revolution button.
				if(radioButtonFree.Checked)
				{
					return(0);
				}
				else if(radioButtonStraight.Checked)
				{
					return(1);
				}
				else
				{
					return(2);
				}
			}
			set
			{
				// Setting Checked raises the CheckedChanged handlers, so the enabled groups update
				// too. A value outside 0 to 2 leaves the selection unchanged.
				switch(value)
				{
					case 0:
						radioButtonFree.Checked = true;
						break;

					case 1:
						radioButtonStraight.Checked = true;
						break;

					case 2:
						radioButtonRevolution.Checked = true;
						break;
				}
			}
		}

		// 外から運動定義の種類を取得させるプロパティ
		public int TypeOMDefine
		{
			get
			{
				// Returns 0 for the timing diagram and 1 otherwise, which means the mouse option.
				if(radioButtonTD.Checked)
				{
					return(0);
				}
				else
				{
					return(1);
				}
			}
			set
			{
				// Values other than 0 and 1 are ignored and leave the current choice as it is.
				switch(value)
				{
					case 0:
						radioButtonTD.Checked = true;
						break;

					case 1:
						radioButtonMouse.Checked = true;
						break;
				}
			}
		}

		// 外からタイミング線図ファイルパスを取得させるプロパティ
		public string PathTD
		{
			get
			{
				// The path is the text box contents as typed or picked, with no check that the
				// file exists.
				return(this.textBoxPathTD.Text);
			}
			set
			{
				this.textBoxPathTD.Text = value;
			}
		}
	}
}
