/*
 * Modal dialog that lets the user pick one 2D point in one of four ways: opening FormGetPointXY,
 * typing x and y, giving an angle and distance from a center, or intersecting two circles around
 * two centers. Each way stores its result in ReX and ReY, exposed through X and Y, and then sets
 * DialogResult to OK, which closes the modal form. The center buttons open a nested FormGetPoint
 * on left click or a FormGetPointXY on right click, and pass on the same Mech, IndexMotion and AI.
 * Centers chosen that way stay in this instance's fields until the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lincam
{
	/// <summary>
	/// 点指定
	/// </summary>
	public class FormGetPoint : System.Windows.Forms.Form
	{
        /// <summary>
        /// Passed on to every nested dialog; buttonCC_Click also calls CalcCrossCC on it and reads
        /// the answer from its ReXY.
        /// </summary>
        ClassMech Mech;	// Mechのコピー
        ClassAreaImage AI;
        int IndexMotion;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button buttonDirect;
        private System.Windows.Forms.GroupBox groupBoxRectangular;
        private System.Windows.Forms.Button buttonRectangular;
        private System.Windows.Forms.GroupBox groupBoxPolar;
        private System.Windows.Forms.Button buttonPolar;
        private System.Windows.Forms.GroupBox groupBoxCC;
        private System.Windows.Forms.Button buttonCC;
        private System.Windows.Forms.TextBox textBoxCCDistance2;
        private System.Windows.Forms.TextBox textBoxCCDistance1;
        private System.Windows.Forms.Button buttonCCCenter1;
        private System.Windows.Forms.Button buttonCCCenter2;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox textBoxRectangularX;
        private System.Windows.Forms.TextBox textBoxRectangularY;
        private System.Windows.Forms.TextBox textBoxPolorDistance;
        private System.Windows.Forms.TextBox textBoxPolorAngle;
        private System.Windows.Forms.Button buttonPolorCenter;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set only just before DialogResult becomes OK, so callers should read X and Y only after
        /// an OK result; otherwise they may still be 0.
        /// </summary>
        public double ReX = 0;
        public double ReY = 0;

        /// <param name="WorkMech">Mechのコピー</param>
        public FormGetPoint(ClassMech WorkMech, int WorkIndexMotion, ClassAreaImage WorkAI)
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            Mech = WorkMech;
            IndexMotion = WorkIndexMotion;
            AI = WorkAI;

            // Replaces the designer's "* , *" placeholder with the starting centers, so the
            // buttons match the fields from the first display.
            DrawTextXY(buttonPolorCenter, PolorCenterX, PolorCenterY);
            DrawTextXY(buttonCCCenter1, CCCenter1X, CCCenter1Y);
            DrawTextXY(buttonCCCenter2, CCCenter2X, CCCenter2Y);
        }

        /// <summary>
        /// 使用されているすべてのリソースをクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード 
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonDirect = new System.Windows.Forms.Button();
            this.groupBoxRectangular = new System.Windows.Forms.GroupBox();
            this.buttonRectangular = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxRectangularY = new System.Windows.Forms.TextBox();
            this.textBoxRectangularX = new System.Windows.Forms.TextBox();
            this.groupBoxPolar = new System.Windows.Forms.GroupBox();
            this.buttonPolar = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxPolorDistance = new System.Windows.Forms.TextBox();
            this.textBoxPolorAngle = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.buttonPolorCenter = new System.Windows.Forms.Button();
            this.groupBoxCC = new System.Windows.Forms.GroupBox();
            this.buttonCC = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxCCDistance2 = new System.Windows.Forms.TextBox();
            this.textBoxCCDistance1 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.buttonCCCenter1 = new System.Windows.Forms.Button();
            this.buttonCCCenter2 = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxRectangular.SuspendLayout();
            this.groupBoxPolar.SuspendLayout();
            this.groupBoxCC.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonDirect
            // 
            this.buttonDirect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonDirect.Location = new System.Drawing.Point(8, 8);
            this.buttonDirect.Name = "buttonDirect";
            this.buttonDirect.Size = new System.Drawing.Size(168, 24);
            this.buttonDirect.TabIndex = 0;
            this.buttonDirect.Text = "直接指定...";
            this.buttonDirect.Click += new System.EventHandler(this.buttonDirect_Click);
            // 
            // groupBoxRectangular
            // 
            this.groupBoxRectangular.Controls.Add(this.buttonRectangular);
            this.groupBoxRectangular.Controls.Add(this.label2);
            this.groupBoxRectangular.Controls.Add(this.label1);
            this.groupBoxRectangular.Controls.Add(this.textBoxRectangularY);
            this.groupBoxRectangular.Controls.Add(this.textBoxRectangularX);
            this.groupBoxRectangular.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxRectangular.Location = new System.Drawing.Point(8, 40);
            this.groupBoxRectangular.Name = "groupBoxRectangular";
            this.groupBoxRectangular.Size = new System.Drawing.Size(168, 96);
            this.groupBoxRectangular.TabIndex = 1;
            this.groupBoxRectangular.TabStop = false;
            this.groupBoxRectangular.Text = "直交座標指定";
            // 
            // buttonRectangular
            // 
            this.buttonRectangular.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonRectangular.Location = new System.Drawing.Point(8, 64);
            this.buttonRectangular.Name = "buttonRectangular";
            this.buttonRectangular.Size = new System.Drawing.Size(152, 24);
            this.buttonRectangular.TabIndex = 2;
            this.buttonRectangular.Text = "直交座標指定";
            this.buttonRectangular.Click += new System.EventHandler(this.buttonRectangular_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "y座標";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "x座標";
            // 
            // textBoxRectangularY
            // 
            this.textBoxRectangularY.Location = new System.Drawing.Point(64, 40);
            this.textBoxRectangularY.Name = "textBoxRectangularY";
            this.textBoxRectangularY.Size = new System.Drawing.Size(96, 19);
            this.textBoxRectangularY.TabIndex = 1;
            this.textBoxRectangularY.Text = "0";
            // 
            // textBoxRectangularX
            // 
            this.textBoxRectangularX.Location = new System.Drawing.Point(64, 16);
            this.textBoxRectangularX.Name = "textBoxRectangularX";
            this.textBoxRectangularX.Size = new System.Drawing.Size(96, 19);
            this.textBoxRectangularX.TabIndex = 0;
            this.textBoxRectangularX.Text = "0";
            // 
            // groupBoxPolar
            // 
            this.groupBoxPolar.Controls.Add(this.buttonPolar);
            this.groupBoxPolar.Controls.Add(this.label3);
            this.groupBoxPolar.Controls.Add(this.label4);
            this.groupBoxPolar.Controls.Add(this.textBoxPolorDistance);
            this.groupBoxPolar.Controls.Add(this.textBoxPolorAngle);
            this.groupBoxPolar.Controls.Add(this.label5);
            this.groupBoxPolar.Controls.Add(this.buttonPolorCenter);
            this.groupBoxPolar.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxPolar.Location = new System.Drawing.Point(8, 144);
            this.groupBoxPolar.Name = "groupBoxPolar";
            this.groupBoxPolar.Size = new System.Drawing.Size(168, 136);
            this.groupBoxPolar.TabIndex = 2;
            this.groupBoxPolar.TabStop = false;
            this.groupBoxPolar.Text = "極座標指定";
            // 
            // buttonPolar
            // 
            this.buttonPolar.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonPolar.Location = new System.Drawing.Point(8, 104);
            this.buttonPolar.Name = "buttonPolar";
            this.buttonPolar.Size = new System.Drawing.Size(152, 24);
            this.buttonPolar.TabIndex = 3;
            this.buttonPolar.Text = "極座標指定";
            this.buttonPolar.Click += new System.EventHandler(this.buttonPolar_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "角度[°]";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 16);
            this.label4.TabIndex = 2;
            this.label4.Text = "中心";
            // 
            // textBoxPolorDistance
            // 
            this.textBoxPolorDistance.Location = new System.Drawing.Point(64, 72);
            this.textBoxPolorDistance.Name = "textBoxPolorDistance";
            this.textBoxPolorDistance.Size = new System.Drawing.Size(96, 19);
            this.textBoxPolorDistance.TabIndex = 2;
            this.textBoxPolorDistance.Text = "1";
            // 
            // textBoxPolorAngle
            // 
            this.textBoxPolorAngle.Location = new System.Drawing.Point(64, 48);
            this.textBoxPolorAngle.Name = "textBoxPolorAngle";
            this.textBoxPolorAngle.Size = new System.Drawing.Size(96, 19);
            this.textBoxPolorAngle.TabIndex = 1;
            this.textBoxPolorAngle.Text = "0";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 72);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 16);
            this.label5.TabIndex = 3;
            this.label5.Text = "距離";
            // 
            // buttonPolorCenter
            // 
            this.buttonPolorCenter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonPolorCenter.Location = new System.Drawing.Point(64, 16);
            this.buttonPolorCenter.Name = "buttonPolorCenter";
            this.buttonPolorCenter.Size = new System.Drawing.Size(96, 24);
            this.buttonPolorCenter.TabIndex = 0;
            this.buttonPolorCenter.TabStop = false;
            this.buttonPolorCenter.Text = "* , *";
            this.buttonPolorCenter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonPolorCenter_MouseDown);
            // 
            // groupBoxCC
            // 
            this.groupBoxCC.Controls.Add(this.buttonCC);
            this.groupBoxCC.Controls.Add(this.label6);
            this.groupBoxCC.Controls.Add(this.label7);
            this.groupBoxCC.Controls.Add(this.textBoxCCDistance2);
            this.groupBoxCC.Controls.Add(this.textBoxCCDistance1);
            this.groupBoxCC.Controls.Add(this.label8);
            this.groupBoxCC.Controls.Add(this.buttonCCCenter1);
            this.groupBoxCC.Controls.Add(this.buttonCCCenter2);
            this.groupBoxCC.Controls.Add(this.label9);
            this.groupBoxCC.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxCC.Location = new System.Drawing.Point(8, 288);
            this.groupBoxCC.Name = "groupBoxCC";
            this.groupBoxCC.Size = new System.Drawing.Size(168, 160);
            this.groupBoxCC.TabIndex = 3;
            this.groupBoxCC.TabStop = false;
            this.groupBoxCC.Text = "2点からの距離指定";
            // 
            // buttonCC
            // 
            this.buttonCC.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCC.Location = new System.Drawing.Point(8, 128);
            this.buttonCC.Name = "buttonCC";
            this.buttonCC.Size = new System.Drawing.Size(152, 24);
            this.buttonCC.TabIndex = 4;
            this.buttonCC.Text = "2点からの距離指定";
            this.buttonCC.Click += new System.EventHandler(this.buttonCC_Click);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 104);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 16);
            this.label6.TabIndex = 3;
            this.label6.Text = "距離2";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 16);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(56, 16);
            this.label7.TabIndex = 2;
            this.label7.Text = "中心1";
            // 
            // textBoxCCDistance2
            // 
            this.textBoxCCDistance2.Location = new System.Drawing.Point(64, 104);
            this.textBoxCCDistance2.Name = "textBoxCCDistance2";
            this.textBoxCCDistance2.Size = new System.Drawing.Size(96, 19);
            this.textBoxCCDistance2.TabIndex = 3;
            this.textBoxCCDistance2.Text = "1";
            // 
            // textBoxCCDistance1
            // 
            this.textBoxCCDistance1.Location = new System.Drawing.Point(64, 48);
            this.textBoxCCDistance1.Name = "textBoxCCDistance1";
            this.textBoxCCDistance1.Size = new System.Drawing.Size(96, 19);
            this.textBoxCCDistance1.TabIndex = 1;
            this.textBoxCCDistance1.Text = "1";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 48);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(56, 16);
            this.label8.TabIndex = 3;
            this.label8.Text = "距離1";
            // 
            // buttonCCCenter1
            // 
            this.buttonCCCenter1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCCCenter1.Location = new System.Drawing.Point(64, 16);
            this.buttonCCCenter1.Name = "buttonCCCenter1";
            this.buttonCCCenter1.Size = new System.Drawing.Size(96, 24);
            this.buttonCCCenter1.TabIndex = 0;
            this.buttonCCCenter1.TabStop = false;
            this.buttonCCCenter1.Text = "* , *";
            this.buttonCCCenter1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonCCCenter1_MouseDown);
            // 
            // buttonCCCenter2
            // 
            this.buttonCCCenter2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCCCenter2.Location = new System.Drawing.Point(64, 72);
            this.buttonCCCenter2.Name = "buttonCCCenter2";
            this.buttonCCCenter2.Size = new System.Drawing.Size(96, 24);
            this.buttonCCCenter2.TabIndex = 2;
            this.buttonCCCenter2.TabStop = false;
            this.buttonCCCenter2.Text = "* , *";
            this.buttonCCCenter2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonCCCenter2_MouseDown);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 72);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(56, 16);
            this.label9.TabIndex = 2;
            this.label9.Text = "中心2";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancel.Location = new System.Drawing.Point(8, 456);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(168, 24);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "キャンセル";
            // 
            // FormGetPoint
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(186, 486);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBoxRectangular);
            this.Controls.Add(this.buttonDirect);
            this.Controls.Add(this.groupBoxPolar);
            this.Controls.Add(this.groupBoxCC);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGetPoint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "点を指定";
            this.groupBoxRectangular.ResumeLayout(false);
            this.groupBoxPolar.ResumeLayout(false);
            this.groupBoxCC.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        // 公開プロパティ
        public double X
        {
            // Read-only views of ReX and ReY for the code that showed the dialog.
            get { return ReX; }
        }
        public double Y
        {
            get { return ReY; }
        }
        
        /// <summary>
        /// With center 2 at (1,0), the two default circle centers differ by 1, and the default
        /// distances of 1 and 1 give a valid intersection at (0.5, about ±0.866).
        /// </summary>
        private double PolorCenterX = 0;
        private double PolorCenterY = 0;
        private double CCCenter1X = 0;
        private double CCCenter1Y = 0;
        private double CCCenter2X = 1;
        private double CCCenter2Y = 0;

        private void DrawTextXY(System.Windows.Forms.Button WorkButton, double X, double Y)
        {
            // Rounding affects only the label, and the fields keep full precision; 1.23456 shows
            // as "1.23". ToString uses the current culture's decimal separator.
            WorkButton.Text = Math.Round(X, 2).ToString() + " , " + Math.Round(Y, 2).ToString();
        }


        private void buttonDirect_Click(object sender, System.EventArgs e)
        {
            FormGetPointXY f = new FormGetPointXY(Mech, IndexMotion, AI);
            // Only an OK result copies the point. Setting this form's DialogResult then closes it
            // as well, so a single choice finishes both dialogs.
            DialogResult result = f.ShowDialog();
            if (result == DialogResult.OK)
            {
                ReX = f.X;
                ReY = f.Y;

                this.DialogResult = DialogResult.OK;
            }
            // ShowDialog does not dispose the form when it closes, so the nested dialog is
            // released here on both the OK and cancel paths.
            f.Dispose();
        }

        private void buttonRectangular_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A parse failure from empty text, letters or overflow lands in the catch, and the
                // dialog stays open. If x parses but y fails, ReX has already changed even though
                // OK is never set.
                ReX = double.Parse(textBoxRectangularX.Text);
                ReY = double.Parse(textBoxRectangularY.Text);
                this.DialogResult = DialogResult.OK;
            }
            catch
            {
                MessageBox.Show("計算できません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonPolar_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Degrees are converted to radians. With center (1,1), angle 90 and distance 2,
                // the result is (1 + 2·cos 90°, 1 + 2·sin 90°) ≈ (1, 3).
                double WorkAngle = double.Parse(textBoxPolorAngle.Text) / 180 * Math.PI;
                double WorkDistance = double.Parse(textBoxPolorDistance.Text);
                ReX = PolorCenterX + WorkDistance * Math.Cos(WorkAngle);
                ReY = PolorCenterY + WorkDistance * Math.Sin(WorkAngle);

                this.DialogResult = DialogResult.OK;
            }
            catch
            {
                MessageBox.Show("計算できません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonCC_Click(object sender, System.EventArgs e)
        {
            try
            {
                double WorkDistance1 = double.Parse(textBoxCCDistance1.Text);
                double WorkDistance2 = double.Parse(textBoxCCDistance2.Text);
                // Distance between the two centers, against which the two radii are tested.
                double WorkDistanceP = Mech.DistancePP(CCCenter1X, CCCenter1Y, CCCenter2X, CCCenter2Y);

                // Rejects radii that are too short to reach each other (d1 + d2 < dp) or where one
                // circle lies inside the other (|d1 − d2| > dp), with a small relative tolerance.
                // For example, dp = 1 and d1 = d2 = 0.4 gives 1 − 0.8 = 0.2, which is rejected.
                // When dp is 0 and the radii differ, the division gives infinity, so this message
                // appears before the same-point check.
                if (1 - (WorkDistance1 + WorkDistance2) / WorkDistanceP > 1e-10 ||
                        1 - Math.Abs(WorkDistance1 - WorkDistance2) / WorkDistanceP < -1e-10)
                {
                    MessageBox.Show("交わりません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Reached with coincident centers only when the radii are equal, because 0/0 is
                // NaN and every comparison above is false.
                if (WorkDistanceP < 1e-10)
                {
                    MessageBox.Show("同一点です。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // CalcCrossCC fills Mech.ReXY, and only entry 0 is taken, so the user gets a
                // single one of the intersection candidates.
                Mech.CalcCrossCC(CCCenter1X, CCCenter1Y, WorkDistance1, CCCenter2X, CCCenter2Y, WorkDistance2);
                ReX = Mech.ReXY[0].X;
                ReY = Mech.ReXY[0].Y;

                this.DialogResult = DialogResult.OK;
            }
            catch
            {
                MessageBox.Show("計算できません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Left click picks the center with any of the four methods through a nested FormGetPoint,
        /// and right click goes straight to direct entry. Other mouse buttons do nothing, and a
        /// cancel leaves the old center in place.
        /// </summary>
        private void buttonPolorCenter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    FormGetPoint f1 = new FormGetPoint(Mech, IndexMotion, AI);
                    if (f1.ShowDialog() == DialogResult.OK)
                    {
                        PolorCenterX = f1.X;
                        PolorCenterY = f1.Y;

                        DrawTextXY(buttonPolorCenter, PolorCenterX, PolorCenterY);
                    }
                    f1.Dispose();
                    break;
                case MouseButtons.Right:
                    FormGetPointXY f2 = new FormGetPointXY(Mech, IndexMotion, AI);
                    if (f2.ShowDialog() == DialogResult.OK)
                    {
                        PolorCenterX = f2.X;
                        PolorCenterY = f2.Y;

                        DrawTextXY(buttonPolorCenter, PolorCenterX, PolorCenterY);
                    }
                    f2.Dispose();
                    break;
            }
        }

        /// <summary>
        /// Same pattern as the polar center, but for the first circle center.
        /// </summary>
        private void buttonCCCenter1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    FormGetPoint f1 = new FormGetPoint(Mech, IndexMotion, AI);
                    if (f1.ShowDialog() == DialogResult.OK)
                    {
                        CCCenter1X = f1.X;
                        CCCenter1Y = f1.Y;

                        DrawTextXY(buttonCCCenter1, CCCenter1X, CCCenter1Y);
                    }
                    f1.Dispose();
                    break;
                case MouseButtons.Right:
                    FormGetPointXY f2 = new FormGetPointXY(Mech, IndexMotion, AI);
                    if (f2.ShowDialog() == DialogResult.OK)
                    {
                        CCCenter1X = f2.X;
                        CCCenter1Y = f2.Y;

                        DrawTextXY(buttonCCCenter1, CCCenter1X, CCCenter1Y);
                    }
                    f2.Dispose();
                    break;
            }
        }

        /// <summary>
        /// Same pattern for the second circle center, whose default of (1,0) is replaced only on an
        /// OK result.
        /// </summary>
        private void buttonCCCenter2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    FormGetPoint f1 = new FormGetPoint(Mech, IndexMotion, AI);
                    if (f1.ShowDialog() == DialogResult.OK)
                    {
                        CCCenter2X = f1.X;
                        CCCenter2Y = f1.Y;

                        DrawTextXY(buttonCCCenter2, CCCenter2X, CCCenter2Y);
                    }
                    f1.Dispose();
                    break;
                case MouseButtons.Right:
                    FormGetPointXY f2 = new FormGetPointXY(Mech, IndexMotion, AI);
                    if (f2.ShowDialog() == DialogResult.OK)
                    {
                        CCCenter2X = f2.X;
                        CCCenter2Y = f2.Y;

                        DrawTextXY(buttonCCCenter2, CCCenter2X, CCCenter2Y);
                    }
                    f2.Dispose();
                    break;
            }
        }
    }
}
