/*
 * Hosts the main window of a cam-mechanism designer: a linkage of joints and links held in Mech is
 * edited through menus, toolbar and mouse drags, solved row by row into Mech.Point, and drawn into
 * a shared back buffer that the picture box paints. Every edit passes through MakeChange, which
 * marks the design unsaved and discards any computed cam. Computing a cam runs three steps in
 * order: CalcMotion reads a timing diagram and drives the control joint through 360 rows; CalcCam
 * turns the follower's path into a centreline and an offset outline in the cam's own frame;
 * CalcPressureAngle then runs on the result. DrawAll is the single redraw path: it clears the
 * buffer unless afterimages are on, draws the linkage, draws the cam turned to the shown row, and
 * refreshes the picture box. Designs are read and written as line-based text files, and the cam
 * can be exported as DXF lines.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using TimingDiagramDesigner;

namespace Lincam
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		// 定数
		private const string FILE_HELP = "LINCAM.HLP";
		/// <summary>
		/// Margin handed to both TI and AI; InitializeNew sets it again.
		/// </summary>
		private const int	MARGIN = 50;
		/// <summary>
		/// Default drawing area, a 2000 by 2000 square centred on the origin; InitializeNew
		/// restores it and an opened file replaces it.
		/// </summary>
		private const float	MAX_X_DEFAULT = 1000;
		private const float	MAX_Y_DEFAULT = 1000;
		private const float	MIN_X_DEFAULT = -1000;
		private const float	MIN_Y_DEFAULT = -1000;
		/// <summary>
		/// Capacity of TD; OpenDataTD fills the first NumberTD entries.
		/// </summary>
		private const int	MAX_TD = 721;
		// TD座標データ構造体
		private struct DTD
		{
			/// <summary>
			/// Names a cam curve for CamCurve.F; the value "None" marks a segment that FSTD holds
			/// at a constant displacement and that CurveFromAngle reports as having no curve.
			/// </summary>
			public string	Curve;	// 曲線方向
			/// <summary>
			/// Angle in degrees; FSTD and CurveFromAngle pick the first row whose angle reaches the
			/// query, so rows must ascend for the right segment to be found.
			/// </summary>
			public double	X;		// 角度
			public double	Y;		// 変位
		}
		// X, Y座標構造体
		public struct DXY
		{
			public double	X;	// X
			public double	Y;	// Y
		}
		// オブジェクト
		private ClassMech		Mech;
		/// <summary>
		/// Maps model coordinates to picture-box pixels with ToX/ToY, maps back with XTo/YTo, and
		/// scales lengths by FieldScale; CalcField is called again whenever AI's bounds or the
		/// picture size change.
		/// </summary>
		private ClassTransImage	TI;
		/// <summary>
		/// Holds the drawing-area bounds that are edited, fitted, saved and loaded.
		/// </summary>
		private ClassAreaImage	AI;
		/// <summary>
		/// Evaluates the named cam curves that FSTD uses.
		/// </summary>
		private ClassCamCurve	CamCurve;
		// 制御点の条件
		private int		IndexOM = 0;										// インデックス
		/// <summary>
		/// 0 leaves the control joint free, 1 confines it to a line, and 2 confines it to a circle;
		/// ControlOMPoint, CalcMotion and DrawStruct switch on this value.
		/// </summary>
		private int		TypeOMMotion = 0;									// 運動の形式
		/// <summary>
		/// When this is 0 and a motion type is set, MouseMove refuses every drag.
		/// </summary>
		private int		TypeOMControl = 0;									// 制御の形式
		/// <summary>
		/// Used as a point, not a vector: the line runs through the control joint and
		/// (OMDirectionX, OMDirectionY), as ControlOMPoint and CalcOMImage compute it.
		/// </summary>
		private double	OMDirectionX = 1, OMDirectionY = 1;					// 直進運動の方向
		/// <summary>
		/// Circle radius, recomputed from the control joint's position to the centre whenever the
		/// output motion is set or a file is opened.
		/// </summary>
		private double	OMDistance;											// 回転運動の半径
		private double	OMCenterX = 0, OMCenterY = 0;						// 回転運動の中心点
		/// <summary>
		/// Pixel endpoints of the constraint line across the picture width; CalcOMImage fills them
		/// and DrawStruct draws them.
		/// </summary>
		private float	OMImageP1X, OMImageP1Y, OMImageP2X, OMImageP2Y;		// 幾何拘束線の始点，終点
		// カム形状の条件
		private double		CycleTime;								// カム周期
		/// <summary>
		/// Number of rows read into TD; with zero or one row, FSTD returns 0 and CurveFromAngle
		/// returns "None".
		/// </summary>
		private int			NumberTD;								// 線図数
		private DTD[]		TD = new DTD[MAX_TD];					// 線図の値
		/// <summary>
		/// Multiplies the cam's rotation per row, so row i is drawn at i·Lambda degrees; its sign
		/// also picks the side of the outline offset in CalcCam.
		/// </summary>
		private int			Lambda = 1;								// 転向数
		/// <summary>
		/// Signed: CalcCam uses the sign together with Lambda to choose the offset side, while
		/// drawing and fitting use the absolute value.
		/// </summary>
		private double		FollowerDiameter = 20;					// 直動フォロアの直径
		/// <summary>
		/// Joint whose path over the 360 rows becomes the cam centreline.
		/// </summary>
		private int			IndexFollower = 0;						// 直動フォロアのインデックス
		/// <summary>
		/// Cam rotation centre in model coordinates; CamCenterline and CamOutline are stored
		/// relative to it.
		/// </summary>
		private double		CamCenterX = 0, CamCenterY = 0;			// 原動節の回転中心
		/// <summary>
		/// Set only after a full cam calculation; MakeChange and InitializeNew clear it, and
		/// drawing, fitting, DXF export and the cam menus check it.
		/// </summary>
		private bool		IsCam = false;							// カム形状の計算の実行済みか
		/// <summary>
		/// One value per row, in radians; DrawCam colours the follower from it and DrawAll shows it
		/// in degrees.
		/// </summary>
		private double[]	PressureAngle = new double[360];		// 圧力角
		private double		MaxPressureAngle, MinPressureAngle;		// 最大/最小圧力角
		/// <summary>
		/// Follower centre at each row, taken relative to the cam centre and rotated back by that
		/// row's cam angle, so the 360 points form a closed curve fixed to the cam.
		/// </summary>
		private DXY[]		CamCenterline = new DXY[360];			// カムの中心線座標
		/// <summary>
		/// Centreline offset by half the follower diameter, in the same frame and with the same
		/// indexing.
		/// </summary>
		private DXY[]		CamOutline = new DXY[360];				// カムの輪郭線座標
		// ファイルの条件
		private string	NameLC;		// ファイル名
		/// <summary>
		/// Empty until a save or an open; while it is empty, Save falls through to Save As.
		/// </summary>
		private string	PathLC;		// ファイルの絶対パス
		/// <summary>
		/// Empty means no diagram, and the cam cannot be computed then.
		/// </summary>
		private string	PathTD;		// TDファイルの絶対パス
		private bool	IsChange;	// 値がファイルから変更されているか
		
		/// <summary>
		/// Row of Mech.Point that is shown and edited; edits, drawing and saves of a design without
		/// a computed cam all use this row.
		/// </summary>
		private int IndexMotion;
		private System.Windows.Forms.StatusBarPanel sbpXY;
		private System.Windows.Forms.StatusBarPanel sbpAngle;
		private System.Windows.Forms.StatusBarPanel sbpPressureAngle;
		/// <summary>
		/// Replay cursor for timer2; it starts at the first row recorded by the move command.
		/// </summary>
		private int IndexHead;
		/// <summary>
		/// Row where the recorded move ended; timer2 stops when IndexHead reaches it.
		/// </summary>
		private int IndexTail;
		/// <summary>
		/// First command-line argument, opened in Form1_Load once the back buffer exists.
		/// </summary>
		private string PathDragAndDrop = null;
		/// <summary>
		/// Joint grabbed by the last MouseDown, or -1 when no drag is active.
		/// </summary>
		private int IndexBase = -1;
		/// <summary>
		/// Back buffer for all drawing; Form1_SizeChanged recreates it at the picture-box size and
		/// Paint copies it to the screen.
		/// </summary>
		private static Bitmap bmp = null;

		private System.Windows.Forms.PictureBox pictureBoxMain;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.MenuItem menuItemFileNew;
		private System.Windows.Forms.MenuItem menuItemFileOpen;
		private System.Windows.Forms.MenuItem menuItemFileSave;
		private System.Windows.Forms.MenuItem menuItemFileSaveAs;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemView;
		private System.Windows.Forms.MenuItem menuItemViewSetArea;
		private System.Windows.Forms.MenuItem menuItemAdd;
		private System.Windows.Forms.MenuItem menuItemAddPoint;
		private System.Windows.Forms.MenuItem menuItemAddPointL;
		private System.Windows.Forms.MenuItem menuItemAddPointLL;
		private System.Windows.Forms.MenuItem menuItemAddLink;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemDel;
		private System.Windows.Forms.MenuItem menuItemDelPoint;
		private System.Windows.Forms.MenuItem menuItemDelLink;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemSet;
		private System.Windows.Forms.MenuItem menuItemSetPoint;
		private System.Windows.Forms.MenuItem menuItemSetOM;
		private System.Windows.Forms.MenuItem menuItemSetCam;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItemCalc;
		private System.Windows.Forms.MenuItem menuItemCalcCam;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemHelpTopic;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItemViewCamMotion;
		private System.Windows.Forms.MenuItem menuItemViewPoint;
		private System.Windows.Forms.MenuItem menuItemViewLink;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItemViewOutline;
		private System.Windows.Forms.MenuItem menuItemViewCenterline;
		private System.Windows.Forms.MenuItem menuItemViewFollower;
		private System.Windows.Forms.MenuItem menuItemViewOMControl;
		private System.Windows.Forms.MenuItem menuItemFileSaveDXF;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton toolBarButtonFileNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonFileOpen;
		private System.Windows.Forms.ToolBarButton toolBarButtonFileSave;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButtonAddPoint;
		private System.Windows.Forms.ToolBarButton toolBarButtonAddPointL;
		private System.Windows.Forms.ToolBarButton toolBarButtonAddPointLL;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelPoint;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelLink;
		private System.Windows.Forms.ToolBarButton toolBarButtonAddLink;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButtonSetPoint;
		private System.Windows.Forms.ToolBarButton toolBarButtonSetOM;
		private System.Windows.Forms.ToolBarButton toolBarButtonSetCam;
		private System.Windows.Forms.MenuItem menuItemViewCamCenter;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.MenuItem menuItemPersist;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItemCalcPressureAngle;
		private System.Windows.Forms.MenuItem menuItemCalcRadiusOfCurvature;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItemViewCamMotionAngle;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItemCalcMoveOMPoint;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.Timer timer2;
		private System.Windows.Forms.MenuItem menuItemCalcDistance;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItemViewFit;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Creates the helper objects and status panels; any file from the command line waits for
		/// Form1_Load, because opening one draws and needs the back buffer.
		/// </summary>
		public Form1(string[] args)
		{
			InitializeComponent();

			// Each toolbar button is bound to the menu item it stands for through Tag; positions
			// 3, 8 and 11 are separators and get no Tag.
			toolBar1.Buttons[0].Tag = menuItemFileNew;
			toolBar1.Buttons[1].Tag = menuItemFileOpen;
			toolBar1.Buttons[2].Tag = menuItemFileSave;
			toolBar1.Buttons[4].Tag = menuItemAddPoint;
			toolBar1.Buttons[5].Tag = menuItemAddPointL;
			toolBar1.Buttons[6].Tag = menuItemAddPointLL;
			toolBar1.Buttons[7].Tag = menuItemAddLink;
			toolBar1.Buttons[9].Tag = menuItemDelPoint;
			toolBar1.Buttons[10].Tag = menuItemDelLink;
			toolBar1.Buttons[12].Tag = menuItemSetPoint;
			toolBar1.Buttons[13].Tag = menuItemSetOM;
			toolBar1.Buttons[14].Tag = menuItemSetCam;

            Mech = new ClassMech();

			TI = new ClassTransImage(pictureBoxMain);
			TI.Margin = MARGIN;

			AI = new ClassAreaImage();
			AI.Margin = MARGIN;
			AI.MaxX = MAX_X_DEFAULT;
			AI.MaxY = MAX_Y_DEFAULT;
			AI.MinX = MIN_X_DEFAULT;
			AI.MinY = MIN_Y_DEFAULT;

			CamCurve = new ClassCamCurve();

			// Three panels show the cursor position, the cam angle and the pressure angle; the
			// last takes the remaining width.
			sbpXY = new StatusBarPanel();
			sbpAngle = new StatusBarPanel();
			sbpPressureAngle = new StatusBarPanel();
			sbpAngle.Width = 120;
			sbpPressureAngle.AutoSize = StatusBarPanelAutoSize.Spring;
            statusBar1.Panels.AddRange(new StatusBarPanel[] { sbpXY, sbpAngle, sbpPressureAngle });
			statusBar1.ShowPanels = true;

			if (args.Length != 0)
			{
				PathDragAndDrop = args[0];
			}
		}
		
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.pictureBoxMain = new System.Windows.Forms.PictureBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemFileNew = new System.Windows.Forms.MenuItem();
			this.menuItemFileOpen = new System.Windows.Forms.MenuItem();
			this.menuItemFileSave = new System.Windows.Forms.MenuItem();
			this.menuItemFileSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItemFileSaveDXF = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemViewSetArea = new System.Windows.Forms.MenuItem();
			this.menuItemViewFit = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemViewCamMotion = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItemViewCamMotionAngle = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItemViewPoint = new System.Windows.Forms.MenuItem();
			this.menuItemViewLink = new System.Windows.Forms.MenuItem();
			this.menuItemViewOMControl = new System.Windows.Forms.MenuItem();
			this.menuItemViewOutline = new System.Windows.Forms.MenuItem();
			this.menuItemViewCenterline = new System.Windows.Forms.MenuItem();
			this.menuItemViewCamCenter = new System.Windows.Forms.MenuItem();
			this.menuItemViewFollower = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItemPersist = new System.Windows.Forms.MenuItem();
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.menuItemAddPoint = new System.Windows.Forms.MenuItem();
			this.menuItemAddPointL = new System.Windows.Forms.MenuItem();
			this.menuItemAddPointLL = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemAddLink = new System.Windows.Forms.MenuItem();
			this.menuItemDel = new System.Windows.Forms.MenuItem();
			this.menuItemDelPoint = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemDelLink = new System.Windows.Forms.MenuItem();
			this.menuItemSet = new System.Windows.Forms.MenuItem();
			this.menuItemSetPoint = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemSetOM = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemSetCam = new System.Windows.Forms.MenuItem();
			this.menuItemCalc = new System.Windows.Forms.MenuItem();
			this.menuItemCalcCam = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItemCalcPressureAngle = new System.Windows.Forms.MenuItem();
			this.menuItemCalcRadiusOfCurvature = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItemCalcDistance = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItemCalcMoveOMPoint = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemHelpTopic = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButtonFileNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonFileOpen = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonFileSave = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAddPoint = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAddPointL = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAddPointLL = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAddLink = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelPoint = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelLink = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSetPoint = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSetOM = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSetCam = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// pictureBoxMain
			// 
			this.pictureBoxMain.BackColor = System.Drawing.Color.White;
			this.pictureBoxMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxMain.Location = new System.Drawing.Point(0, 36);
			this.pictureBoxMain.Name = "pictureBoxMain";
			this.pictureBoxMain.Size = new System.Drawing.Size(792, 487);
			this.pictureBoxMain.TabIndex = 0;
			this.pictureBoxMain.TabStop = false;
			this.pictureBoxMain.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxMain_Paint);
			this.pictureBoxMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMain_MouseUp);
			this.pictureBoxMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMain_MouseMove);
			this.pictureBoxMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMain_MouseDown);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItemFile,
																					   this.menuItemView,
																					   this.menuItemAdd,
																					   this.menuItemDel,
																					   this.menuItemSet,
																					   this.menuItemCalc,
																					   this.menuItemHelp});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemFileNew,
																						 this.menuItemFileOpen,
																						 this.menuItemFileSave,
																						 this.menuItemFileSaveAs,
																						 this.menuItem8,
																						 this.menuItemFileSaveDXF,
																						 this.menuItem1,
																						 this.menuItemExit});
			this.menuItemFile.Text = "ファイル(&F)";
			// 
			// menuItemFileNew
			// 
			this.menuItemFileNew.Index = 0;
			this.menuItemFileNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuItemFileNew.Text = "新規作成(&N)";
			this.menuItemFileNew.Click += new System.EventHandler(this.menuItemFileNew_Click);
			// 
			// menuItemFileOpen
			// 
			this.menuItemFileOpen.Index = 1;
			this.menuItemFileOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuItemFileOpen.Text = "開く(&O)...";
			this.menuItemFileOpen.Click += new System.EventHandler(this.menuItemFileOpen_Click);
			// 
			// menuItemFileSave
			// 
			this.menuItemFileSave.Index = 2;
			this.menuItemFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItemFileSave.Text = "上書き保存(&S)";
			this.menuItemFileSave.Click += new System.EventHandler(this.menuItemFileSave_Click);
			// 
			// menuItemFileSaveAs
			// 
			this.menuItemFileSaveAs.Index = 3;
			this.menuItemFileSaveAs.Text = "名前を付けて保存(&A)...";
			this.menuItemFileSaveAs.Click += new System.EventHandler(this.menuItemFileSaveAs_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 4;
			this.menuItem8.Text = "-";
			// 
			// menuItemFileSaveDXF
			// 
			this.menuItemFileSaveDXF.Index = 5;
			this.menuItemFileSaveDXF.Text = "カム形状をDXF形式で保存(&D)...";
			this.menuItemFileSaveDXF.Click += new System.EventHandler(this.menuItemFileSaveDXF_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 6;
			this.menuItem1.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 7;
			this.menuItemExit.Text = "終了(&X)";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemView
			// 
			this.menuItemView.Index = 1;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemViewSetArea,
																						 this.menuItemViewFit,
																						 this.menuItem7,
																						 this.menuItemViewCamMotion,
																						 this.menuItem11,
																						 this.menuItemViewCamMotionAngle,
																						 this.menuItem12,
																						 this.menuItemViewPoint,
																						 this.menuItemViewLink,
																						 this.menuItemViewOMControl,
																						 this.menuItemViewOutline,
																						 this.menuItemViewCenterline,
																						 this.menuItemViewCamCenter,
																						 this.menuItemViewFollower,
																						 this.menuItem9,
																						 this.menuItemPersist});
			this.menuItemView.Text = "表示(&V)";
			// 
			// menuItemViewSetArea
			// 
			this.menuItemViewSetArea.Index = 0;
			this.menuItemViewSetArea.Text = "描画領域を設定(&A)...";
			this.menuItemViewSetArea.Click += new System.EventHandler(this.menuItemViewSetArea_Click);
			// 
			// menuItemViewFit
			// 
			this.menuItemViewFit.Index = 1;
			this.menuItemViewFit.Text = "描画領域を最適化(F)";
			this.menuItemViewFit.Click += new System.EventHandler(this.menuItemViewFit_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "-";
			// 
			// menuItemViewCamMotion
			// 
			this.menuItemViewCamMotion.Index = 3;
			this.menuItemViewCamMotion.Text = "カム運動シミュレーション(&S)";
			this.menuItemViewCamMotion.Click += new System.EventHandler(this.menuItemViewCamMotion_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 4;
			this.menuItem11.Text = "-";
			// 
			// menuItemViewCamMotionAngle
			// 
			this.menuItemViewCamMotionAngle.Index = 5;
			this.menuItemViewCamMotionAngle.Text = "回転角を指定してカム機構を描画(&T)...";
			this.menuItemViewCamMotionAngle.Click += new System.EventHandler(this.menuItemViewCamMotionAngle_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 6;
			this.menuItem12.Text = "-";
			// 
			// menuItemViewPoint
			// 
			this.menuItemViewPoint.Checked = true;
			this.menuItemViewPoint.Index = 7;
			this.menuItemViewPoint.Text = "ジョイントを表示(&P)";
			this.menuItemViewPoint.Click += new System.EventHandler(this.menuItemViewPoint_Click);
			// 
			// menuItemViewLink
			// 
			this.menuItemViewLink.Checked = true;
			this.menuItemViewLink.Index = 8;
			this.menuItemViewLink.Text = "リンクを表示(&L)";
			this.menuItemViewLink.Click += new System.EventHandler(this.menuItemViewLink_Click);
			// 
			// menuItemViewOMControl
			// 
			this.menuItemViewOMControl.Checked = true;
			this.menuItemViewOMControl.Index = 9;
			this.menuItemViewOMControl.Text = "出力端の幾何拘束を表示(&M)";
			this.menuItemViewOMControl.Click += new System.EventHandler(this.menuItemViewOMControl_Click);
			// 
			// menuItemViewOutline
			// 
			this.menuItemViewOutline.Checked = true;
			this.menuItemViewOutline.Index = 10;
			this.menuItemViewOutline.Text = "カムの輪郭線を表示(&O)";
			this.menuItemViewOutline.Click += new System.EventHandler(this.menuItemViewOutline_Click);
			// 
			// menuItemViewCenterline
			// 
			this.menuItemViewCenterline.Checked = true;
			this.menuItemViewCenterline.Index = 11;
			this.menuItemViewCenterline.Text = "カムの中心線を表示(&C)";
			this.menuItemViewCenterline.Click += new System.EventHandler(this.menuItemViewCenterline_Click);
			// 
			// menuItemViewCamCenter
			// 
			this.menuItemViewCamCenter.Checked = true;
			this.menuItemViewCamCenter.Index = 12;
			this.menuItemViewCamCenter.Text = "カムの中心点を表示(&Q)";
			this.menuItemViewCamCenter.Click += new System.EventHandler(this.menuItemViewCamCenter_Click);
			// 
			// menuItemViewFollower
			// 
			this.menuItemViewFollower.Checked = true;
			this.menuItemViewFollower.Index = 13;
			this.menuItemViewFollower.Text = "フォロアを表示(&F)";
			this.menuItemViewFollower.Click += new System.EventHandler(this.menuItemViewFollower_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 14;
			this.menuItem9.Text = "-";
			// 
			// menuItemPersist
			// 
			this.menuItemPersist.Index = 15;
			this.menuItemPersist.Text = "残像を表示(&Z)";
			this.menuItemPersist.Click += new System.EventHandler(this.menuItemPersist_Click);
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Index = 2;
			this.menuItemAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemAddPoint,
																						 this.menuItemAddPointL,
																						 this.menuItemAddPointLL,
																						 this.menuItem2,
																						 this.menuItemAddLink});
			this.menuItemAdd.Text = "要素を追加(&A)";
			// 
			// menuItemAddPoint
			// 
			this.menuItemAddPoint.Index = 0;
			this.menuItemAddPoint.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.menuItemAddPoint.Text = "ジョイントを追加(&P)...";
			this.menuItemAddPoint.Click += new System.EventHandler(this.menuItemAddPoint_Click);
			// 
			// menuItemAddPointL
			// 
			this.menuItemAddPointL.Index = 1;
			this.menuItemAddPointL.Shortcut = System.Windows.Forms.Shortcut.F3;
			this.menuItemAddPointL.Text = "直線上にジョイントを追加(&Q)...";
			this.menuItemAddPointL.Click += new System.EventHandler(this.menuItemAddPointL_Click);
			// 
			// menuItemAddPointLL
			// 
			this.menuItemAddPointLL.Index = 2;
			this.menuItemAddPointLL.Shortcut = System.Windows.Forms.Shortcut.F4;
			this.menuItemAddPointLL.Text = "2直線の交点にジョイントを追加(&C)...";
			this.menuItemAddPointLL.Click += new System.EventHandler(this.menuItemAddPointLL_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 3;
			this.menuItem2.Text = "-";
			// 
			// menuItemAddLink
			// 
			this.menuItemAddLink.Index = 4;
			this.menuItemAddLink.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuItemAddLink.Text = "リンクを追加(&L)...";
			this.menuItemAddLink.Click += new System.EventHandler(this.menuItemAddLink_Click);
			// 
			// menuItemDel
			// 
			this.menuItemDel.Index = 3;
			this.menuItemDel.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemDelPoint,
																						 this.menuItem3,
																						 this.menuItemDelLink});
			this.menuItemDel.Text = "要素を削除(&D)";
			// 
			// menuItemDelPoint
			// 
			this.menuItemDelPoint.Index = 0;
			this.menuItemDelPoint.Text = "ジョイントを削除(&P)...";
			this.menuItemDelPoint.Click += new System.EventHandler(this.menuItemDelPoint_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Text = "-";
			// 
			// menuItemDelLink
			// 
			this.menuItemDelLink.Index = 2;
			this.menuItemDelLink.Text = "リンクを削除(&L)...";
			this.menuItemDelLink.Click += new System.EventHandler(this.menuItemDelLink_Click);
			// 
			// menuItemSet
			// 
			this.menuItemSet.Index = 4;
			this.menuItemSet.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemSetPoint,
																						 this.menuItem4,
																						 this.menuItemSetOM,
																						 this.menuItem5,
																						 this.menuItemSetCam});
			this.menuItemSet.Text = "要素を設定(&S)";
			// 
			// menuItemSetPoint
			// 
			this.menuItemSetPoint.Index = 0;
			this.menuItemSetPoint.Text = "ジョイントを設定(&P)...";
			this.menuItemSetPoint.Click += new System.EventHandler(this.menuItemSetPoint_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.Text = "-";
			// 
			// menuItemSetOM
			// 
			this.menuItemSetOM.Index = 2;
			this.menuItemSetOM.Text = "出力運動を設定(&M)...";
			this.menuItemSetOM.Click += new System.EventHandler(this.menuItemSetOM_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 3;
			this.menuItem5.Text = "-";
			// 
			// menuItemSetCam
			// 
			this.menuItemSetCam.Index = 4;
			this.menuItemSetCam.Text = "カムを設定(&C)...";
			this.menuItemSetCam.Click += new System.EventHandler(this.menuItemSetCam_Click);
			// 
			// menuItemCalc
			// 
			this.menuItemCalc.Index = 5;
			this.menuItemCalc.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemCalcCam,
																						 this.menuItem10,
																						 this.menuItemCalcPressureAngle,
																						 this.menuItemCalcRadiusOfCurvature,
																						 this.menuItem13,
																						 this.menuItemCalcDistance,
																						 this.menuItem14,
																						 this.menuItemCalcMoveOMPoint});
			this.menuItemCalc.Text = "計算(&C)";
			// 
			// menuItemCalcCam
			// 
			this.menuItemCalcCam.Index = 0;
			this.menuItemCalcCam.Text = "カム形状を計算(&C)";
			this.menuItemCalcCam.Click += new System.EventHandler(this.menuItemCalcCam_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 1;
			this.menuItem10.Text = "-";
			// 
			// menuItemCalcPressureAngle
			// 
			this.menuItemCalcPressureAngle.Index = 2;
			this.menuItemCalcPressureAngle.Text = "圧力角を計算(&A)...";
			this.menuItemCalcPressureAngle.Click += new System.EventHandler(this.menuItemCalcPressureAngle_Click);
			// 
			// menuItemCalcRadiusOfCurvature
			// 
			this.menuItemCalcRadiusOfCurvature.Index = 3;
			this.menuItemCalcRadiusOfCurvature.Text = "最小曲率半径を計算(&R)...";
			this.menuItemCalcRadiusOfCurvature.Click += new System.EventHandler(this.menuItemCalcRadiusOfCurvature_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 4;
			this.menuItem13.Text = "-";
			// 
			// menuItemCalcDistance
			// 
			this.menuItemCalcDistance.Index = 5;
			this.menuItemCalcDistance.Text = "2点間の距離を計算(&D)...";
			this.menuItemCalcDistance.Click += new System.EventHandler(this.menuItemCalcDistance_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 6;
			this.menuItem14.Text = "-";
			// 
			// menuItemCalcMoveOMPoint
			// 
			this.menuItemCalcMoveOMPoint.Index = 7;
			this.menuItemCalcMoveOMPoint.Text = "出力端を移動(&M)...";
			this.menuItemCalcMoveOMPoint.Click += new System.EventHandler(this.menuItemCalcMoveOMPoint_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 6;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemHelpTopic,
																						  this.menuItem6,
																						  this.menuItemAbout});
			this.menuItemHelp.Text = "ヘルプ(&H)";
			// 
			// menuItemHelpTopic
			// 
			this.menuItemHelpTopic.Index = 0;
			this.menuItemHelpTopic.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.menuItemHelpTopic.Text = "トピックの検索(&T)...";
			this.menuItemHelpTopic.Click += new System.EventHandler(this.menuItemHelpTopic_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 1;
			this.menuItem6.Text = "-";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 2;
			this.menuItemAbout.Text = "バージョン情報(&A)...";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// timer1
			// 
			this.timer1.Interval = 10;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButtonFileNew,
																						this.toolBarButtonFileOpen,
																						this.toolBarButtonFileSave,
																						this.toolBarButton1,
																						this.toolBarButtonAddPoint,
																						this.toolBarButtonAddPointL,
																						this.toolBarButtonAddPointLL,
																						this.toolBarButtonAddLink,
																						this.toolBarButton2,
																						this.toolBarButtonDelPoint,
																						this.toolBarButtonDelLink,
																						this.toolBarButton3,
																						this.toolBarButtonSetPoint,
																						this.toolBarButtonSetOM,
																						this.toolBarButtonSetCam});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(792, 36);
			this.toolBar1.TabIndex = 1;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButtonFileNew
			// 
			this.toolBarButtonFileNew.ImageIndex = 0;
			this.toolBarButtonFileNew.ToolTipText = "新規作成";
			// 
			// toolBarButtonFileOpen
			// 
			this.toolBarButtonFileOpen.ImageIndex = 1;
			this.toolBarButtonFileOpen.ToolTipText = "開く";
			// 
			// toolBarButtonFileSave
			// 
			this.toolBarButtonFileSave.ImageIndex = 2;
			this.toolBarButtonFileSave.ToolTipText = "上書き保存";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonAddPoint
			// 
			this.toolBarButtonAddPoint.ImageIndex = 3;
			this.toolBarButtonAddPoint.ToolTipText = "ジョイントを追加";
			// 
			// toolBarButtonAddPointL
			// 
			this.toolBarButtonAddPointL.ImageIndex = 4;
			this.toolBarButtonAddPointL.ToolTipText = "直線上にジョイントを追加";
			// 
			// toolBarButtonAddPointLL
			// 
			this.toolBarButtonAddPointLL.ImageIndex = 5;
			this.toolBarButtonAddPointLL.ToolTipText = "2直線の交点にジョイントを追加";
			// 
			// toolBarButtonAddLink
			// 
			this.toolBarButtonAddLink.ImageIndex = 6;
			this.toolBarButtonAddLink.ToolTipText = "リンクを追加";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonDelPoint
			// 
			this.toolBarButtonDelPoint.ImageIndex = 7;
			this.toolBarButtonDelPoint.ToolTipText = "ジョイントを削除";
			// 
			// toolBarButtonDelLink
			// 
			this.toolBarButtonDelLink.ImageIndex = 8;
			this.toolBarButtonDelLink.ToolTipText = "リンクを削除";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonSetPoint
			// 
			this.toolBarButtonSetPoint.ImageIndex = 9;
			this.toolBarButtonSetPoint.ToolTipText = "ジョイントを設定";
			// 
			// toolBarButtonSetOM
			// 
			this.toolBarButtonSetOM.ImageIndex = 10;
			this.toolBarButtonSetOM.ToolTipText = "出力運動を設定";
			// 
			// toolBarButtonSetCam
			// 
			this.toolBarButtonSetCam.ImageIndex = 11;
			this.toolBarButtonSetCam.ToolTipText = "カムを設定";
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(24, 24);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Purple;
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 523);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(792, 22);
			this.statusBar1.TabIndex = 2;
			this.statusBar1.Text = "statusBar1";
			// 
			// timer2
			// 
			this.timer2.Interval = 10;
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(792, 545);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pictureBoxMain,
																		  this.statusBar1,
																		  this.toolBar1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Lincam";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
            Application.EnableVisualStyles();
            Application.DoEvents();

            Application.Run(new Form1(args));
		}

		/// <summary>
		/// Rebuilds everything that depends on the picture size (the field mapping, the back buffer
		/// and the constraint-line endpoints) and then redraws.
		/// </summary>
		private void Form1_SizeChanged(object sender, System.EventArgs e)
		{
			pictureBoxMain.Width = this.Width - 200;

			// A minimised window gives a zero or negative size, and a Bitmap cannot be created
			// with that size, so nothing is rebuilt.
			if (pictureBoxMain.Width <= 0) return;
			if (pictureBoxMain.Height <= 0) return;

			TI.CalcField(AI.MaxX, AI.MaxY, AI.MinX, AI.MinY);

			// The old buffer is disposed before the replacement is assigned, because GDI+ bitmaps
			// hold unmanaged memory.
			if (Form1.bmp != null) Form1.bmp.Dispose();
			Form1.bmp = new Bitmap(pictureBoxMain.Width, pictureBoxMain.Height);

			CalcOMImage(IndexMotion);

			DrawAll(IndexMotion);
		}

		/// <summary>
		/// Draws the linkage at row Index onto the back buffer in three layers: links, then the
		/// control constraint, then joints; each layer is drawn only when its View menu item is
		/// checked.
		/// </summary>
		private void DrawStruct(int Index)
		{
			int i, j;

			Graphics	g = Graphics.FromImage(Form1.bmp);
			g.SmoothingMode = SmoothingMode.AntiAlias;

			Pen		penLink = new Pen(Color.RoyalBlue, 3);
			Pen		penOM = new Pen(Color.Tomato);
			Brush	brushPoint = new SolidBrush(Color.Blue);
			Brush	brushFix = new SolidBrush(Color.Black);
			Brush	brushOM = new SolidBrush(Color.Red);

			// リンクの描画
			if (menuItemViewLink.Checked)
			{
				for (i = 0; i < Mech.PointTotal; i++)
				{
					for (j = 0; j < Mech.PointProperty[i].NumberG; j++)
					{
						// Each link is drawn from its lower-indexed end, so a pair listed under
						// both joints is drawn only once.
						if (Mech.LinkG[i, j] > i)
						{
							g.DrawLine(penLink, TI.ToX(Mech.Point[Index, i].X), TI.ToY(Mech.Point[Index, i].Y), TI.ToX(Mech.Point[Index, Mech.LinkG[i, j]].X), TI.ToY(Mech.Point[Index, Mech.LinkG[i, j]].Y));
						}
					}
				}
			}

			// 制御点の幾何拘束線の描画
			if (menuItemViewOMControl.Checked)
			{
				// Case 1 draws the precomputed pixel line; case 2 draws the full circle of radius
				// OMDistance, with its bounding square scaled by FieldScale; type 0 draws nothing.
				switch (TypeOMMotion)
				{
					case 1:
						g.DrawLine(penOM, OMImageP1X, OMImageP1Y, OMImageP2X, OMImageP2Y);
						break;
					case 2:
						g.DrawArc(penOM, TI.ToX((float)(OMCenterX - OMDistance)), TI.ToY((float)(OMCenterY + OMDistance)), (float)(OMDistance * 2 * TI.FieldScale), (float)(OMDistance * 2 * TI.FieldScale), 0, 360);
						break;
				}
			}

			// ジョイントの描画
			if (menuItemViewPoint.Checked)
			{
				for (i = 0; i < Mech.PointTotal; i++)
				{
					// Fixed joints are drawn black and the others blue, each as a 10-pixel disc
					// centred on the joint.
					if (Mech.PointProperty[i].FixConst)
					{
						g.FillPie(brushFix, TI.ToX(Mech.Point[Index, i].X) - 5, TI.ToY(Mech.Point[Index, i].Y) - 5, 10, 10, 0, 360);
					}
					else
					{
                        g.FillPie(brushPoint, TI.ToX(Mech.Point[Index, i].X) - 5, TI.ToY(Mech.Point[Index, i].Y) - 5, 10, 10, 0, 360);
					}
                    // The control joint is painted red on top, so it stands out whatever its fixed
                    // state.
                    g.FillPie(brushOM, TI.ToX(Mech.Point[Index, IndexOM].X) - 5, TI.ToY(Mech.Point[Index, IndexOM].Y) - 5, 10, 10, 0, 360);
				}
			}

			penLink.Dispose();
			penOM.Dispose();
			brushPoint.Dispose();
			brushFix.Dispose();
			brushOM.Dispose();
			g.Dispose();
		}

		/// <summary>
		/// Draws the cam outline, centreline, rotation centre and follower for row Index, with the
		/// cam turned by Angle radians.
		/// </summary>
		private void DrawCam(int Index, double Angle)
		{
			int i;
			double red;
			PointF[] pt = new PointF[360];

			Graphics	g = Graphics.FromImage(Form1.bmp);
			g.SmoothingMode = SmoothingMode.AntiAlias;

			Pen		penOutline = new Pen(Color.Lime, 2);
			Pen		penCenterline = new Pen(Color.Chartreuse, 1);
			Brush	brushCenter = new SolidBrush(Color.Lime);

			// 輪郭線の描画
			if (menuItemViewOutline.Checked)
			{
				for (i = 0; i < 360; i++)
				{
					// Rotates the stored point by Angle and moves it to the cam centre. CalcCam
					// stored row i's follower point rotated by −i·Lambda degrees, and DrawAll
					// passes +Index·Lambda, so centreline point Index lands on the follower's
					// current position.
					pt[i].X = TI.ToX(CamOutline[i].X * Math.Cos(Angle) - CamOutline[i].Y * Math.Sin(Angle) + CamCenterX);
					pt[i].Y = TI.ToY(CamOutline[i].X * Math.Sin(Angle) + CamOutline[i].Y * Math.Cos(Angle) + CamCenterY);
				}

				for (i = 0; i < 360; i++)
				{
					// The modulo joins point 359 back to point 0 to close the curve.
					g.DrawLine(penOutline, pt[i], pt[(i + 1) % 360]);
				}
			}

			// 中心線の描画
			if (menuItemViewCenterline.Checked)
			{
				for (i = 0; i < 360; i++)
				{
					pt[i].X = TI.ToX(CamCenterline[i].X * Math.Cos(Angle) - CamCenterline[i].Y * Math.Sin(Angle) + CamCenterX);
					pt[i].Y = TI.ToY(CamCenterline[i].X * Math.Sin(Angle) + CamCenterline[i].Y * Math.Cos(Angle) + CamCenterY);
				}

				for (i = 0; i < 360; i++)
				{
					g.DrawLine(penCenterline, pt[i], pt[(i + 1) % 360]);
				}
			}

			// 原動節の回転中心の描画
			if (menuItemViewCamCenter.Checked)
			{
				g.FillPie(brushCenter, TI.ToX(CamCenterX) - 5, TI.ToY(CamCenterY) - 5, 10, 10, 0, 360);
			}

			// 直動フォロアの描画
			if (menuItemViewFollower.Checked)
			{
				// Outside any timing segment, where the curve is "None", the follower is drawn
				// magenta instead of being coloured by pressure angle.
				if (CurveFromAngle(Math.Abs(Angle)) != "None")
				{
					if (MaxPressureAngle > 1e-10)
					{
						// Maps the pressure angle to a red–blue blend. At the maximum, red is 1
						// and the colour is (255,0,0); at 0, red is 0.5 and the colour is
						// (127,0,127); at minus the maximum, red is 0 and the colour is pure blue.
						// Lower values are clamped to 0.
						red = PressureAngle[Index] / MaxPressureAngle * 0.5 + 0.5;
						if (red < 0) red = 0;
					}
					else
					{
						// With no positive maximum the ratio cannot be formed, so the middle
						// colour is used.
						red = 0.5;
					}
					Brush brushNormal = new SolidBrush(Color.FromArgb((int)(255.0 * red), 0, (int)(255.0 * (1 - red))));
					// A disc centred on the follower joint, whose diameter is the absolute
					// follower diameter converted to pixels.
					g.FillPie(brushNormal, TI.ToX(Mech.Point[Index, IndexFollower].X) - (float)(Math.Abs(FollowerDiameter) * 0.5 * TI.FieldScale), TI.ToY(Mech.Point[Index, IndexFollower].Y) - (float)(Math.Abs(FollowerDiameter) * 0.5 * TI.FieldScale), (float)Math.Abs(FollowerDiameter) * TI.FieldScale, (float)Math.Abs(FollowerDiameter) * TI.FieldScale, 0, 360);
					brushNormal.Dispose();
				}
				else
				{
					Brush brushNormal = new SolidBrush(Color.Magenta);
					g.FillPie(brushNormal, TI.ToX(Mech.Point[Index, IndexFollower].X) - (float)(Math.Abs(FollowerDiameter) * 0.5 * TI.FieldScale), TI.ToY(Mech.Point[Index, IndexFollower].Y) - (float)(Math.Abs(FollowerDiameter) * 0.5 * TI.FieldScale), (float)Math.Abs(FollowerDiameter) * TI.FieldScale, (float)Math.Abs(FollowerDiameter) * TI.FieldScale, 0, 360);
					brushNormal.Dispose();
				}
			}

			penOutline.Dispose();
			penCenterline.Dispose();
			brushCenter.Dispose();
			g.Dispose();
		}

		private void DrawClear()
		{
			Graphics g = Graphics.FromImage(Form1.bmp);

			g.Clear(Color.White);

			g.Dispose();
		}

		/// <summary>
		/// Single redraw path: everything is drawn into the back buffer, and Refresh then triggers
		/// Paint to copy it to the screen.
		/// </summary>
		private void DrawAll(int Index)
		{
			// With afterimages on, the buffer is not cleared, so earlier frames stay visible under
			// the new one.
			if (!menuItemPersist.Checked)
			{
				DrawClear();
			}

			// 機構の描画
			DrawStruct(Index);

			// カムの描画
			if (IsCam)
			{
				// Row Index maps to Index·Lambda degrees of cam rotation; for example, row 90 with
				// Lambda 2 turns the cam by π radians.
				DrawCam(Index, Index / 180.0 * Math.PI * Lambda);

				// The status bar shows the row number as the angle, without Lambda.
				sbpAngle.Text = "カム回転角[°] : " + Index;
				// The timing lookup here uses the row angle without Lambda, unlike the rotation
				// passed to DrawCam.
				if (CurveFromAngle((Index / 180.0 * Math.PI)) != "None")
				{
					sbpPressureAngle.Text = "圧力角[°] : " + Math.Round(PressureAngle[Index] / Math.PI * 180, 2);
				}
				else
				{
					sbpPressureAngle.Text = "圧力角[°] : NaN";
				}
			}
			else
			{
				sbpAngle.Text = "";
                sbpPressureAngle.Text = "";
			}

            pictureBoxMain.Refresh();
		}

		/// <summary>
		/// Copies the back buffer to the screen; all real drawing happens in DrawAll.
		/// </summary>
		private void pictureBoxMain_Paint(object sender, PaintEventArgs e)
		{
			e.Graphics.DrawImage(Form1.bmp, 0, 0);
		}

		/// <summary>
		/// Projects a requested position for the control joint onto its constraint. Type 0 returns
		/// the position unchanged, type 1 returns the foot of the perpendicular on the line, and
		/// type 2 returns the nearest point on the circle; any other type returns (0, 0).
		/// </summary>
		private DXY ControlOMPoint(double X, double Y)
		{
			double DistanceAP, AX, AY, ABX, ABY, PX, PY, cs = 0, sn = 0, PL;
			DXY re;

			re.X = 0; re.Y = 0;

			switch (TypeOMMotion)
			{
				case 0:
					re.X = X;
					re.Y = Y;
					break;

				// 直進運動
				case 1:
					// The line passes through the control joint's current position A and the point
					// (OMDirectionX, OMDirectionY).
					AX = Mech.Point[IndexMotion, IndexOM].X;
					AY = Mech.Point[IndexMotion, IndexOM].Y;
					ABX = OMDirectionX;
					ABY = OMDirectionY;
					PX = X;
					PY = Y;

					// When the two points share an X value the line is vertical, so the unit
					// direction is set to (0, 1) directly.
					if (Math.Abs(AX - ABX) > 1e-10)
					{
						cs = Math.Cos(Mech.PIAtan(ABY - AY, ABX - AX));
						sn = Math.Sin(Mech.PIAtan(ABY - AY, ABX - AX));
					}
					else
					{
						cs = 0;
						sn = 1;
					}

					// PL is the signed length of P−A along the unit direction (cs, sn), so A +
					// PL·(cs, sn) is the foot of the perpendicular. Example: A (5,0) and the point
					// (5,10) give (0,1); P (8,3) then gives PL 3 and the result (5,3).
					PL = (PY - AY) * sn + (PX - AX) * cs;

					re.X = AX + PL * cs;
					re.Y = AY + PL * sn;
					break;

				// 回転運動
				case 2:
					AX = OMCenterX;
					AY = OMCenterY;
					PX = X;
					PY = Y;

					// When P is exactly at the centre DistanceAP is zero and the result is NaN.
					DistanceAP = Mech.DistancePP(AX, AY, PX, PY);
					// Scales the ray from the centre through P to length OMDistance.
					re.X = AX + (PX - AX) * OMDistance / DistanceAP;
					re.Y = AY + (PY - AY) * OMDistance / DistanceAP;
					break;
			}

			return re;
		}

		/// <summary>
		/// Always shows the cursor position in model coordinates. While a drag is active, it moves
		/// the grabbed joint and solves the linkage into the next row, so each mouse move adds one
		/// row.
		/// </summary>
		private void pictureBoxMain_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int i;
			DXY Re;

			Re.X = 0; Re.Y = 0;

			// 座標表示
			sbpXY.Text = Math.Round(TI.XTo(e.X), 2) + " , " + Math.Round(TI.YTo(e.Y), 2);

			// No dragging while the recorded move is being replayed.
			if (timer2.Enabled) return;

			if (IndexBase < 0) return;
			// With a motion type set, dragging needs TypeOMControl to be nonzero and only the
			// control joint can be dragged; with type 0, any joint can be.
			if ((TypeOMControl == 0) && (TypeOMMotion != 0)) return;
			if ((IndexBase != IndexOM) && (TypeOMMotion != 0)) return;

			Re = ControlOMPoint(TI.XTo(e.X), TI.YTo(e.Y));

			// The next row starts as a copy of the current one, and CheckFix is reset to each
			// joint's fixed flag.
			for (i = 0; i < Mech.PointTotal; i++)
			{
				Mech.Point[Mech.NextIndexMotion(IndexMotion), i].X = Mech.Point[IndexMotion, i].X;
				Mech.Point[Mech.NextIndexMotion(IndexMotion), i].Y = Mech.Point[IndexMotion, i].Y;
				Mech.CheckFix[i] = Mech.PointProperty[i].FixConst;
			}

			// The dragged joint is placed at the constrained position and flagged in CheckFix
			// before CalcStruct solves the other joints.
			Mech.Point[Mech.NextIndexMotion(IndexMotion), IndexBase].X = Re.X;
			Mech.Point[Mech.NextIndexMotion(IndexMotion), IndexBase].Y = Re.Y;
			Mech.CheckFix[IndexBase] = true;

			Mech.IndexError = 0;
			Mech.CalcStruct(IndexBase, IndexMotion, Mech.NextIndexMotion(IndexMotion), false);

			// On failure the drag ends, so later moves do nothing until the next MouseDown, and
			// IndexMotion stays on the last good row.
			if (Mech.IndexError > 0)
			{
				IndexBase = -1;
                MessageBox.Show("計算できません。\nError : " + Mech.IndexError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// The solved row becomes the shown one only after a successful solve.
			IndexMotion = Mech.NextIndexMotion(IndexMotion);

			DrawAll(IndexMotion);
		}

		/// <summary>
		/// Starts a drag on the first joint, in index order, whose drawn position lies within 5
		/// pixels of the click; a click elsewhere leaves IndexBase as it was.
		/// </summary>
		public void pictureBoxMain_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			for (int i = 0; i < Mech.PointTotal; i++)
			{
				if (Mech.DistancePP(e.X, e.Y, TI.ToX(Mech.Point[IndexMotion, i].X), TI.ToY(Mech.Point[IndexMotion, i].Y)) < 5)
				{
					IndexBase = i;
					return;
				}
			}
		}

		/// <summary>
		/// Ends any drag.
		/// </summary>
		private void pictureBoxMain_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			IndexBase = -1;
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// The form may have been scaled to its font after the last SizeChanged, so the back
			// buffer is sized again to the picture box as it is now.
			Form1_SizeChanged(this, EventArgs.Empty);
			// InitializeNew draws, so it must follow the buffer creation above; the file from the
			// command line is opened last and replaces the blank design.
			InitializeNew();
			if (PathDragAndDrop != null)
			{
				FileOpen(PathDragAndDrop);
			}
		}

		/// <summary>
		/// Common step after every edit: it marks the design unsaved, discards any computed cam
		/// because the rows no longer match the design, stops both timers and the simulation check
		/// mark, and redraws.
		/// </summary>
		private void MakeChange()
		{
			IsChange = true;

			IsCam = false;

			// タイマー2の停止
			menuItemViewCamMotion.Checked = false;
			timer1.Enabled = false;
			timer2.Enabled = false;

			Text = NameLC + "* - Lincam";

			DrawAll(IndexMotion);
		}

		/// <summary>
		/// Computes the pixel endpoints of the constraint line through the control joint and the
		/// direction point, spanning the picture from its left edge to its right edge.
		/// </summary>
		private void CalcOMImage(int Index)
		{
			double AX, AY, ABX, ABY, XMax, XMin;

			AX = Mech.Point[IndexMotion, IndexOM].X;
			AY = Mech.Point[IndexMotion, IndexOM].Y;
			ABX = OMDirectionX;
			ABY = OMDirectionY;
			XMax = TI.XTo(pictureBoxMain.Width);
			XMin = TI.XTo(0);

			if (Math.Abs(OMDirectionX - AX) > 1e-10)
			{
				OMImageP1X = pictureBoxMain.Width;
				// Takes the line's Y at the model X of each edge. Example: joint (0,0) and point
				// (1,1), with edges at X 100 and −100, give Y 100 and −100.
				OMImageP1Y = TI.ToY(AY + (ABY - AY) * (XMax - AX) / (ABX - AX));
				OMImageP2X = 0;
				OMImageP2Y = TI.ToY(AY + (ABY - AY) * (XMin - AX) / (ABX - AX));
			}
			else
			{
				// Vertical line: it runs the full picture height at the joint's X.
				OMImageP1X = TI.ToX(AX);
				OMImageP1Y = 0;
				OMImageP2X = TI.ToX(AX);
				OMImageP2Y = pictureBoxMain.Height;
			}

			return;
		}

		/// <summary>
		/// Resets the view, empties the linkage and restores every output-motion and cam default,
		/// then draws and names the design Untitled.
		/// </summary>
		private void InitializeNew()
		{
			// 画面の拡大率等の初期化
			TI.Margin = MARGIN;
			AI.Margin = MARGIN;
			AI.MaxX = MAX_X_DEFAULT;
			AI.MaxY = MAX_Y_DEFAULT;
			AI.MinX = MIN_X_DEFAULT;
			AI.MinY = MIN_Y_DEFAULT;

			TI.CalcField(AI.MaxX, AI.MaxY, AI.MinX, AI.MinY);

			IndexMotion = 0;
			// ジョイントの数を0にする
			Mech.PointTotal = 0;

			// 制御点の条件の初期化
			IndexOM = 0;
			TypeOMMotion = 0;
			TypeOMControl = 0;
			OMDirectionX = 1;
			OMDirectionY = 1;
			OMCenterX = 0;
			OMCenterY = 0;

			// カム形状の条件の初期化
			Lambda = 1;
			FollowerDiameter = 20;
			IndexFollower = 0;
			CamCenterX = 0;
			CamCenterY = 0;
			IsCam = false;

			// カム運動シミュレーションを停止する
			menuItemViewCamMotion.Checked = false;
			timer1.Enabled = false;
			// タイマー2の停止
			timer2.Enabled = false;

			//描画
			DrawAll(IndexMotion);

			// ファイルの相関の初期化
			NameLC = "Untitled";
			// An empty PathLC makes the next Save ask for a file name.
			PathLC = "";
			PathTD = "";
			IsChange = false;
			Text = NameLC  + " - Lincam";
		}

		/// <summary>
		/// Reads a timing diagram: a row count, that many lines of curve,angle,displacement, then
		/// the cycle time. Example: the line None,0,0 gives Curve None, X 0 and Y 0. Any read or
		/// parse failure shows a message and returns false; rows read before the failure stay in
		/// TD.
		/// </summary>
		private bool OpenDataTD(string OpenPath)
		{
			int i;
			string Data;
			System.Text.Encoding enc = System.Text.Encoding.Default;

			try
			{
				using (System.IO.StreamReader sr = new System.IO.StreamReader(OpenPath, enc))
				{
					try
					{
						NumberTD = Int32.Parse(sr.ReadLine());
						for (i = 0; i < NumberTD; i++)
						{
							Data = sr.ReadLine();
							// Only the first two commas split the fields, so the curve name cannot
							// contain a comma and everything after the second comma must parse as
							// a number.
							TD[i].Curve = Data.Substring(0, Data.IndexOf(","));
							Data = Data.Substring(Data.IndexOf(",") + 1);
							TD[i].X = Double.Parse(Data.Substring(0, Data.IndexOf(",")));
							Data = Data.Substring(Data.IndexOf(",") + 1);
							TD[i].Y = Double.Parse(Data);
						}
						CycleTime = Double.Parse(sr.ReadLine());
					}
					catch
					{
						MessageBox.Show("タイミング線図が開けません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
			}
			catch
			{
				MessageBox.Show("タイミング線図が開けません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the diagram displacement at angle t in degrees. It finds the first row i ≥ 1
		/// with t ≤ TD[i].X; a None row gives TD[i].Y as a dwell. After a dwell, the curve runs
		/// forward from TD[i-1]; after another curve, it runs backward from TD[i]. Example: rows
		/// (None,0,0) and (curve,90,10) at t 45 give 0 + F(curve,0,0.5)·10. Past the last row it
		/// returns 0.
		/// </summary>
		private double FSTD(double t)
		{
			double re = 0;
			int i;

			for (i = 1; i < NumberTD; i++)
			{
				if (t <= TD[i].X)
				{
					if (TD[i].Curve != "None")
					{
						if (TD[i - 1].Curve == "None")
						{
							// The fraction (t − start) / (segment length) runs from 0 to 1 across
							// the segment and scales the rise TD[i].Y − TD[i-1].Y.
							re = TD[i - 1].Y + CamCurve.F(TD[i].Curve, 0, (t - TD[i - 1].X) / (TD[i].X - TD[i - 1].X)) * (TD[i].Y - TD[i - 1].Y);
						}
						else
						{
							// Here the fraction is measured back from the segment's end, so the
							// curve is applied from TD[i] toward TD[i-1].
							re = TD[i].Y + CamCurve.F(TD[i].Curve, 0, (TD[i].X - t) / (TD[i].X - TD[i - 1].X)) * (TD[i - 1].Y - TD[i].Y);
						}
					}
					else
					{
						re = TD[i].Y;
					}
					break;
				}
			}

			return re;
		}

		/// <summary>
		/// Fills 360 rows by driving the control joint with the timing diagram and solving the
		/// linkage at each step. Returns false when the diagram cannot be read or a step cannot be
		/// solved.
		/// </summary>
		private bool CalcMotion()
		{
			int i, j;
			double AX = 0, AY = 0, ABX = 0, ABY = 0, cs = 0, sn = 0, 
				plusX, plusY, Angle = 0;
			
			// タイミング線図の読み込み
			if (!OpenDataTD(PathTD)) return false;

			// 0°の状態に戻す
			Mech.ChangePoints(IndexMotion, 0);
			// From here on, rows are computed forward from row 0.
			IndexMotion = 0;

			switch (TypeOMMotion)
			{
				// 直進運動
				case 1:
					// For a line, A is the control joint at row 0 and (cs, sn) is the unit
					// direction toward the direction point, as in ControlOMPoint.
					AX = Mech.Point[IndexMotion, IndexOM].X;
					AY = Mech.Point[IndexMotion, IndexOM].Y;
					ABX = OMDirectionX;
					ABY = OMDirectionY;

					if (Math.Abs(AX - ABX) > 1e-10)
					{
						cs = Math.Cos(Mech.PIAtan(ABY - AY, ABX - AX));
						sn = Math.Sin(Mech.PIAtan(ABY - AY, ABX - AX));
					}
					else
					{
						cs = 0;
						sn = 1;
					}
					break;
					
				// 回転運動
				case 2:
					// For a circle, Angle is the control joint's starting angle about the centre.
					AX = OMCenterX;
					AY = OMCenterY;
					ABX = Mech.Point[IndexMotion, IndexOM].X;
					ABY = Mech.Point[IndexMotion, IndexOM].Y;
					
					Angle = Mech.PIAtan(ABY - AY, ABX - AX);
					break;
			}

			// 計算
			// Step i solves row i + 1, so it takes the diagram at i + 1 degrees; the last step
			// rewrites row 0 at 360 degrees.
			for (i = 0; i < 360; i++)
			{
				switch (TypeOMMotion)
				{
					// 直進運動
					case 1:
						// The joint moves FSTD units along the line from its row-0 position.
						plusX = FSTD(i + 1) * cs;
						plusY = FSTD(i + 1) * sn;
						break;

					// 回転運動
					case 2:
						// For rotation, the diagram value is read as degrees added to the starting
						// angle, at radius OMDistance.
						plusX = OMDistance * Math.Cos(Angle + Math.PI * FSTD(i + 1) / 180.0);
						plusY = OMDistance * Math.Sin(Angle + Math.PI * FSTD(i + 1) / 180.0);
						break;

					default:
						plusX = 0;
						plusY = 0;
						break;
				}

				// The previous row is copied forward, and then only the control joint is moved
				// before solving.
				for (j = 0; j < Mech.PointTotal; j++)
				{
					Mech.Point[Mech.NextIndexMotion(IndexMotion), j].X = Mech.Point[IndexMotion, j].X;
					Mech.Point[Mech.NextIndexMotion(IndexMotion), j].Y = Mech.Point[IndexMotion, j].Y;
					Mech.CheckFix[j] = Mech.PointProperty[j].FixConst;
				}

				Mech.Point[Mech.NextIndexMotion(IndexMotion), IndexOM].X = AX + plusX;
				Mech.Point[Mech.NextIndexMotion(IndexMotion), IndexOM].Y = AY + plusY;
				Mech.CheckFix[IndexOM] = true;

				Mech.IndexError = 0;
				Mech.CalcStruct(IndexOM, IndexMotion, Mech.NextIndexMotion(IndexMotion), false);

				// On failure, the rows up to the last solved one are kept and drawn, and the cam
				// stays uncomputed because the caller returns before setting IsCam.
				if (Mech.IndexError > 0)
				{
					IndexBase = -1;
                    MessageBox.Show("計算できません。\nError : " + Mech.IndexError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					DrawAll(IndexMotion);
					return false;
				}

				IndexMotion = Mech.NextIndexMotion(IndexMotion);
			}

			return true;
		}

		/// <summary>
		/// Builds the cam from the follower's path. Each row's follower point is taken relative to
		/// the cam centre and rotated by −i·Lambda degrees into the cam frame. Every centreline
		/// segment is then offset by half the diameter, and adjacent offset segments are
		/// intersected to give the outline points.
		/// </summary>
		private void CalcCam()
		{
			int i;
			double cX, cY, theta, L, OX1, OY1, ABX1, ABY1, 
				ABX2, ABY2, HX1 = 0, HY1 = 0, HX2 = 0, HY2 = 0;

			for (i = 0; i < 360; i++)
			{
				// 回転角の計算
				theta = -i * Math.PI / 180.0 * Lambda;

				// 変位
				cX = Mech.Point[i, IndexFollower].X - CamCenterX;
				cY = Mech.Point[i, IndexFollower].Y - CamCenterY;

				// 計算
				CamCenterline[i].X = cX * Math.Cos(theta) - cY * Math.Sin(theta);
				CamCenterline[i].Y = cX * Math.Sin(theta) + cY * Math.Cos(theta);
			}

			// The segment from point 359 to point 0 seeds the first "previous" segment, so the
			// loop can intersect across the wraparound.
			L = Mech.DistancePP(CamCenterline[359].X, CamCenterline[359].Y, CamCenterline[0].X, CamCenterline[0].Y);
			// The offset is the segment's unit normal scaled by half the diameter; Lambda's sign
			// picks the side. For a segment (0,0) to (10,0) with diameter 20 and Lambda 1, OX1 is
			// 0 and OY1 is -10, so both ends shift by (0, -10).
			OX1 = (CamCenterline[0].Y - CamCenterline[359].Y) * FollowerDiameter * 0.5 / L * Lambda;
			OY1 = (CamCenterline[0].X - CamCenterline[359].X) * FollowerDiameter * 0.5 / L * (-Lambda);
			ABX1 = CamCenterline[359].X + OX1;
			ABY1 = CamCenterline[359].Y + OY1;
			ABX2 = CamCenterline[0].X + OX1;
			ABY2 = CamCenterline[0].Y + OY1;

			for (i = 0; i < 360; i++)
			{
				// The previous offset segment is saved before the current one is computed; their
				// intersection is the outline point shared by both.
				HX1 = ABX1;
				HY1 = ABY1;
				HX2 = ABX2;
				HY2 = ABY2;

				L = Mech.DistancePP(CamCenterline[i].X, CamCenterline[i].Y, CamCenterline[(i + 1) % 360].X, CamCenterline[(i + 1) % 360].Y);
				OX1 = (CamCenterline[(i + 1) % 360].Y - CamCenterline[i].Y) * FollowerDiameter * 0.5 / L * Lambda;
				OY1 = (CamCenterline[(i + 1) % 360].X - CamCenterline[i].X) * FollowerDiameter * 0.5 / L * (-Lambda);
				ABX1 = CamCenterline[i].X + OX1;
				ABY1 = CamCenterline[i].Y + OY1;
				ABX2 = CamCenterline[(i + 1) % 360].X + OX1;
				ABY2 = CamCenterline[(i + 1) % 360].Y + OY1;

				// The first result in ReXY lies between the offsets of the segments before and
				// after centreline point i, so outline point i sits opposite centreline point i.
				Mech.CalcCrossLL(HX1, HY1, HX2, HY2, ABX1, ABY1, ABX2, ABY2);
				CamOutline[i].X = Mech.ReXY[0].X;
				CamOutline[i].Y = Mech.ReXY[0].Y;
			}
		}

		/// <summary>
		/// Each 10 ms tick advances one row and redraws, which animates the cam turning.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			IndexMotion = Mech.NextIndexMotion(IndexMotion);
			DrawAll(IndexMotion);
		}

		/// <summary>
		/// Applying new bounds goes through MakeChange, so a computed cam is discarded.
		/// </summary>
		private void menuItemViewSetArea_Click(object sender, System.EventArgs e)
		{
			FormSetArea fm = new FormSetArea();
			fm.MaxX = AI.MaxX;
			fm.MaxY = AI.MaxY;
			fm.MinX = AI.MinX;
			fm.MinY = AI.MinY;

			DialogResult dr = fm.ShowDialog();

			if (dr == DialogResult.OK)
			{
				AI.MaxX = fm.MaxX;
				AI.MaxY = fm.MaxY;
				AI.MinX = fm.MinX;
				AI.MinY = fm.MinY;

				TI.CalcField(AI.MaxX, AI.MaxY, AI.MinX, AI.MinY);
				CalcOMImage(IndexMotion);

				MakeChange();
			}
		}

		/// <summary>
		/// Fits the drawing area to everything the computed cam motion covers: every joint at all
		/// 360 rows, the follower disc at each row, and a circle about the cam centre as large as
		/// the farthest outline or centreline point.
		/// </summary>
		private void menuItemViewFit_Click(object sender, System.EventArgs e)
		{
			int i, j;
			double max, min;
			// The extremes start at the opposite limits, so the first value always replaces them.
			double MaxX = System.Double.MinValue, MinX = System.Double.MaxValue;
			double MaxY = System.Double.MinValue, MinY = System.Double.MaxValue;
			double MaxCamRadius = System.Double.MinValue;

			if (IsCam)
			{
				for (i = 0; i < 360; i++)
				{
					for (j = 0; j < Mech.PointTotal; j++)
					{
						if (Mech.Point[i, j].X > MaxX) MaxX = Mech.Point[i, j].X;
						if (Mech.Point[i, j].X < MinX) MinX = Mech.Point[i, j].X;
						if (Mech.Point[i, j].Y > MaxY) MaxY = Mech.Point[i, j].Y;
						if (Mech.Point[i, j].Y < MinY) MinY = Mech.Point[i, j].Y;
					}

					// Cam points are relative to the cam centre, so their distance from the origin
					// is a radius about that centre.
					max = Mech.DistancePP(CamOutline[i].X, CamOutline[i].Y, 0, 0);
					if (max > MaxCamRadius) MaxCamRadius = max;
					max = Mech.DistancePP(CamCenterline[i].X, CamCenterline[i].Y, 0, 0);
					if (max > MaxCamRadius) MaxCamRadius = max;

					max = Mech.Point[i, IndexFollower].X + Math.Abs(FollowerDiameter) * 0.5;
					if (max > MaxX) MaxX = max;
					min = Mech.Point[i, IndexFollower].X - Math.Abs(FollowerDiameter) * 0.5;
					if (min < MinX) MinX = min;
					max = Mech.Point[i, IndexFollower].Y + Math.Abs(FollowerDiameter) * 0.5;
					if (max > MaxY) MaxY = max;
					min = Mech.Point[i, IndexFollower].Y - Math.Abs(FollowerDiameter) * 0.5;
					if (min < MinY) MinY = min;
				}

				max = CamCenterX + MaxCamRadius;
				if (max > MaxX) MaxX = max;
				min = CamCenterX - MaxCamRadius;
				if (min < MinX) MinX = min;
				max = CamCenterY + MaxCamRadius;
				if (max > MaxY) MaxY = max;
				min = CamCenterY - MaxCamRadius;
				if (min < MinY) MinY = min;

				AI.MaxX = (float)MaxX;
				AI.MaxY = (float)MaxY;
				AI.MinX = (float)MinX;
				AI.MinY = (float)MinY;

				TI.CalcField(AI.MaxX, AI.MaxY, AI.MinX, AI.MinY);
				CalcOMImage(IndexMotion);

				// Sets the unsaved mark directly instead of calling MakeChange, which keeps IsCam
				// and any running simulation.
				IsChange = true;
				Text = NameLC  + "* - Lincam";

				DrawAll(IndexMotion);
			}
			else
			{
				MessageBox.Show("カム形状が計算されていません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Adds an unlinked, unfixed joint at the coordinates from the dialog; only the current row
		/// receives them.
		/// </summary>
		private void menuItemAddPoint_Click(object sender, System.EventArgs e)
		{
			if (Mech.PointTotal >= Mech.MaxPoint())
			{
				MessageBox.Show("ジョイントをこれ以上増やせません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			FormGetPoint fm = new FormGetPoint(Mech, IndexMotion, AI);

			DialogResult dr = fm.ShowDialog();

			if (dr == DialogResult.OK)
			{
				Mech.PointTotal++;

				Mech.Point[IndexMotion, Mech.PointTotal - 1].X = fm.X;
				Mech.Point[IndexMotion, Mech.PointTotal - 1].Y = fm.Y;
				Mech.PointProperty[Mech.PointTotal - 1].NumberG = 0;
				Mech.PointProperty[Mech.PointTotal - 1].NumberC = 0;
				Mech.PointProperty[Mech.PointTotal - 1].NumberL = 0;
				Mech.PointProperty[Mech.PointTotal - 1].FixConst = false;

				MakeChange();
			}
		}

		/// <summary>
		/// Adds a joint on the line through two chosen joints, using a centre and distance from a
		/// second dialog. The new joint is linked to both chosen joints, either by two separate
		/// links or by one AddLinkL entry naming both.
		/// </summary>
		private void menuItemAddPointL_Click(object sender, System.EventArgs e)
		{
			int SP, ED;

			if (Mech.PointTotal == Mech.MaxPoint())
			{
                MessageBox.Show("ジョイントをこれ以上増やせません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			FormGetPointIndex fm1 = new FormGetPointIndex(Mech, IndexMotion, AI);
			fm1.Text = "1点目を指定してください";
			DialogResult dr = fm1.ShowDialog();

			if (dr == DialogResult.OK)
			{
				SP = fm1.Index;
				fm1.Text = "2点目を指定してください";
				dr = fm1.ShowDialog();

				if (dr == DialogResult.OK)
				{
					ED = fm1.Index;

					if (SP == ED)
					{
                        MessageBox.Show("同一点です。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// Each end must have room for another entry in its LinkG list.
					if ((Mech.PointProperty[SP].NumberG >= Mech.MaxLink()) || (Mech.PointProperty[ED].NumberG >= Mech.MaxLink()))
					{
                        MessageBox.Show("この条件でジョイントを作成できません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					FormAddPointL fm2 = new FormAddPointL(Mech, IndexMotion, AI);
					// The dialog starts with distance 0 and the first joint as the centre.
					fm2.Distance = 0;
					fm2.CenterX = Mech.Point[IndexMotion, SP].X;
					fm2.CenterY = Mech.Point[IndexMotion, SP].Y;

					dr = fm2.ShowDialog();

					if (dr == DialogResult.OK)
					{
						Mech.IndexError = 0;
						// Mech.CalcCrossCL receives the line from SP to ED, the dialog's centre
						// and distance, and ED again; its first result in ReXY becomes the new
						// joint.
						Mech.CalcCrossCL(Mech.Point[IndexMotion, SP].X, Mech.Point[IndexMotion, SP].Y, Mech.Point[IndexMotion, ED].X, Mech.Point[IndexMotion, ED].Y, fm2.CenterX, fm2.CenterY, Mech.Point[IndexMotion, ED].X, Mech.Point[IndexMotion, ED].Y, fm2.Distance);

						if (Mech.IndexError > 0)
						{
							IndexBase = -1;
                            MessageBox.Show("計算できません。\nError : " + Mech.IndexError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}

						// The new joint takes the next free index before PointTotal grows.
						int i = Mech.PointTotal;

						//ジョイント座標を追加
						Mech.Point[IndexMotion, i].X = Mech.ReXY[0].X;
						Mech.Point[IndexMotion, i].Y = Mech.ReXY[0].Y;
						Mech.PointProperty[i].NumberG = 0;
						Mech.PointProperty[i].NumberC = 0;
						Mech.PointProperty[i].NumberL = 0;
						Mech.PointProperty[i].FixConst = false;

						//ジョイント数を増やす
						Mech.PointTotal++;

						//リンクの登録
						if (fm2.radioButtonC.Checked)
						{
							Mech.AddLinkC(SP, i);
							Mech.AddLinkC(ED, i);
						}
						else
						{
							Mech.AddLinkL(SP, ED, i);
						}

						// Link lengths are recomputed from the current row after the topology
						// changes.
						Mech.CalcLength(IndexMotion);

						MakeChange();
					}
				}
			}
		}

		/// <summary>
		/// Adds a joint where the line through joints 1 and 2 crosses the line through joints 3 and
		/// 4; all four joints must differ. Each pair is then linked to the new joint by two links
		/// or by one AddLinkL entry, as the dialog chooses.
		/// </summary>
		private void menuItemAddPointLL_Click(object sender, System.EventArgs e)
		{
			int P12SP, P12ED, P34SP, P34ED;

			if (Mech.PointTotal >= Mech.MaxPoint())
			{
                MessageBox.Show("ジョイントをこれ以上増やせません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			FormGetPointIndex fm1 = new FormGetPointIndex(Mech, IndexMotion, AI);
			fm1.Text = "1点目を指定してください";
			DialogResult dr = fm1.ShowDialog();

			if (dr == DialogResult.OK)
			{
				P12SP = fm1.Index;

				fm1.Text = "2点目を指定してください";
				dr = fm1.ShowDialog();
				if (dr == DialogResult.OK)
				{
					P12ED = fm1.Index;
					if (P12SP == P12ED)
					{
                        MessageBox.Show("同一点です。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					fm1.Text = "3点目を指定してください";
					dr = fm1.ShowDialog();
					if (dr == DialogResult.OK)
					{
						P34SP = fm1.Index;
						// Each new pick is checked against every earlier pick.
						if ((P12SP == P34SP) || (P12ED == P34SP))
						{
                            MessageBox.Show("同一点です。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}

						fm1.Text = "4点目を指定してください";
						dr = fm1.ShowDialog();
						if (dr == DialogResult.OK)
						{
							P34ED = fm1.Index;
							if ((P12SP == P34ED) || (P12ED == P34ED) || (P34SP == P34ED))
							{
                                MessageBox.Show("同一点です。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
	
							if ((Mech.PointProperty[P12SP].NumberG >= Mech.MaxLink()) || (Mech.PointProperty[P12ED].NumberG >= Mech.MaxLink()) || (Mech.PointProperty[P34SP].NumberG >= Mech.MaxLink()) || (Mech.PointProperty[P34ED].NumberG >= Mech.MaxLink()))
							{
                                MessageBox.Show("この条件でジョイントを作成できません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}

							FormAddPointLL	fm2 = new FormAddPointLL();

							dr = fm2.ShowDialog();
							if (dr == DialogResult.OK)
							{
								Mech.IndexError = 0;
								// The first intersection result in ReXY becomes the new joint.
								Mech.CalcCrossLL(Mech.Point[IndexMotion, P12SP].X, Mech.Point[IndexMotion, P12SP].Y, Mech.Point[IndexMotion, P12ED].X, Mech.Point[IndexMotion, P12ED].Y, Mech.Point[IndexMotion, P34SP].X, Mech.Point[IndexMotion, P34SP].Y, Mech.Point[IndexMotion, P34ED].X, Mech.Point[IndexMotion, P34ED].Y);

								if (Mech.IndexError > 0)
								{
									IndexBase = -1;
                                    MessageBox.Show("計算できません。\nError : " + Mech.IndexError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									return;
								}

								int i = Mech.PointTotal;

								//ジョイント座標を追加
								Mech.Point[IndexMotion, i].X = Mech.ReXY[0].X;
								Mech.Point[IndexMotion, i].Y = Mech.ReXY[0].Y;
								Mech.PointProperty[i].NumberG = 0;
								Mech.PointProperty[i].NumberC = 0;
								Mech.PointProperty[i].NumberL = 0;
								Mech.PointProperty[i].FixConst = false;

								//ジョイント数を増やす
								Mech.PointTotal++;

								//リンクの登録
								if (fm2.radioButton12C.Checked)
								{
									Mech.AddLinkC(P12SP, i);
									Mech.AddLinkC(P12ED, i);
								}
								else
								{
									Mech.AddLinkL(P12SP, P12ED, i);
								}
								if (fm2.radioButton34C.Checked)
								{
									Mech.AddLinkC(P34SP, i);
									Mech.AddLinkC(P34ED, i);
								}
								else
								{
									Mech.AddLinkL(P34SP, P34ED, i);
								}
								Mech.CalcLength(IndexMotion);

								MakeChange();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Links two distinct joints with AddLinkC and recomputes lengths at the current row.
		/// </summary>
		private void menuItemAddLink_Click(object sender, System.EventArgs e)
		{
			int SP, ED;

			FormGetPointIndex fm1 = new FormGetPointIndex(Mech, IndexMotion, AI);
			fm1.Text = "1点目を指定してください";
			DialogResult dr = fm1.ShowDialog();

			if (dr == DialogResult.OK)
			{
				SP = fm1.Index;
				fm1.Text = "2点目を指定してください";
				dr = fm1.ShowDialog();

				if (dr == DialogResult.OK)
				{
					ED = fm1.Index;

					if (SP == ED)
					{
                        MessageBox.Show("同一点です。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					if ((Mech.PointProperty[SP].NumberG >= Mech.MaxLink()) || (Mech.PointProperty[ED].NumberG >= Mech.MaxLink()))
					{
                        MessageBox.Show("この条件でリンクを作成できません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					Mech.AddLinkC(SP, ED);

					Mech.CalcLength(IndexMotion);

					MakeChange();
				}
			}
		}

		/// <summary>
		/// Deletes a chosen joint, first resetting the output-motion settings when it is the
		/// control joint.
		/// </summary>
		private void menuItemDelPoint_Click(object sender, System.EventArgs e)
		{
			int SP;

			FormGetPointIndex fm = new FormGetPointIndex(Mech, IndexMotion, AI);
			fm.Text = "ジョイントを指定してください";

			DialogResult dr = fm.ShowDialog();
			if (dr == DialogResult.OK)
			{
				SP = fm.Index;

				if (SP == IndexOM)
				{
					IndexOM = 0;
					TypeOMMotion = 0;
					TypeOMControl = 0;
					OMDirectionX = 1;
					OMDirectionY = 1;
					OMCenterX = 0;
					OMCenterY = 0;
				}
				// When the control joint is the last joint, IndexOM is set to the deleted joint's
				// index before Mech.DelPoint runs.
				if (IndexOM == (Mech.PointTotal - 1))
				{
					IndexOM = SP;
				}

				Mech.DelPoint(IndexMotion, SP);

				Mech.CalcLength(IndexMotion);

				MakeChange();
			}
		}

		/// <summary>
		/// Deletes the link between two chosen joints after confirming it exists.
		/// </summary>
		private void menuItemDelLink_Click(object sender, System.EventArgs e)
		{
			int SP, ED, i;
			bool IsLink = false;

			FormGetPointIndex fm1 = new FormGetPointIndex(Mech, IndexMotion, AI);
			fm1.Text = "1点目を指定してください";

			DialogResult dr = fm1.ShowDialog();
			if (dr == DialogResult.OK)
			{
				SP = fm1.Index;

				fm1.Text = "2点目を指定してください";
				dr = fm1.ShowDialog();
				if (dr == DialogResult.OK)
				{
					ED = fm1.Index;

					if (SP == ED)
					{
                        MessageBox.Show("同一点です。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// Only SP's LinkC list is searched for ED.
					for (i = 0; i < Mech.PointProperty[SP].NumberC; i++)
					{
						if (Mech.LinkC[SP, i] == ED)
						{
							IsLink = true;
							break;
						}
					}
					if (!IsLink)
					{
                        MessageBox.Show("削除可能なリンクがありません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					Mech.DelLinkC(SP, ED);

					Mech.CalcLength(IndexMotion);

					MakeChange();
				}
			}
		}

		/// <summary>
		/// Shows the joint's position and fixed flag; only the fixed flag is copied back.
		/// </summary>
		private void menuItemSetPoint_Click(object sender, System.EventArgs e)
		{
			int SP;

			FormGetPointIndex fm1 = new FormGetPointIndex(Mech, IndexMotion, AI);
			fm1.Text = "ジョイントを指定してください";

			DialogResult dr = fm1.ShowDialog();
			if (dr == DialogResult.OK)
			{
				SP = fm1.Index;

				FormSetPoint	fm2 = new FormSetPoint();
				fm2.X = Mech.Point[IndexMotion, SP].X;
				fm2.Y = Mech.Point[IndexMotion, SP].Y;
				fm2.FixConst = Mech.PointProperty[SP].FixConst;
			
				dr = fm2.ShowDialog();

				if (dr == DialogResult.OK)
				{
					Mech.PointProperty[SP].FixConst = fm2.FixConst;

					MakeChange();
				}
			}
		}

		private void menuItemSetOM_Click(object sender, System.EventArgs e)
		{
			FormSetOutMotion fm = new FormSetOutMotion(Mech, IndexMotion, AI);
			fm.IndexOM = IndexOM;
			fm.TypeOMMotion = TypeOMMotion;
			fm.TypeOMDefine = TypeOMControl;
			fm.DirectionX = OMDirectionX;
			fm.DirectionY = OMDirectionY;
			fm.CenterX = OMCenterX;
			fm.CenterY = OMCenterY;
			fm.PathTD = PathTD;

			DialogResult dr = fm.ShowDialog();

			if (dr == DialogResult.OK)
			{
				IndexOM = fm.IndexOM;
				TypeOMMotion = fm.TypeOMMotion;
				TypeOMControl = fm.TypeOMDefine;
				OMDirectionX = fm.DirectionX;
				OMDirectionY = fm.DirectionY;
				OMCenterX = fm.CenterX;
				OMCenterY = fm.CenterY;
				PathTD = fm.PathTD;
				// The circle radius is the control joint's present distance from the centre, so
				// rotary motion and dragging keep the joint on the circle it starts on.
				OMDistance = Mech.DistancePP(Mech.Point[IndexMotion,IndexOM].X, Mech.Point[IndexMotion,IndexOM].Y, OMCenterX, OMCenterY);

				// The line endpoints depend on the new joint and the new direction point.
				CalcOMImage(IndexMotion);

				MakeChange();
			}
		}

		private void menuItemSetCam_Click(object sender, System.EventArgs e)
		{
			FormSetCam fm = new FormSetCam(Mech, IndexMotion, AI);
			fm.CenterX = CamCenterX;
			fm.CenterY = CamCenterY;
			fm.IndexFollower = IndexFollower;
			fm.Diameter = FollowerDiameter;
			fm.Lambda = Lambda;

			DialogResult dr = fm.ShowDialog();

			if (dr == DialogResult.OK)
			{
				CamCenterX = fm.CenterX;
				CamCenterY = fm.CenterY;
				IndexFollower = fm.IndexFollower;
				FollowerDiameter = fm.Diameter;
				Lambda = fm.Lambda;

				MakeChange();
			}
		}

		/// <summary>
		/// Runs the cam pipeline in order: motion rows, then the shape from those rows, then
		/// pressure angles. IsCam is set only after all three, and row 0 is drawn.
		/// </summary>
		private void menuItemCalcCam_Click(object sender, System.EventArgs e)
		{
			if (PathTD == "")
			{
                MessageBox.Show("タイミング線図がありません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (!CalcMotion()) return;

			CalcCam();
			CalcPressureAngle();

			IsCam = true;

			DrawAll(0);
		}

		private void menuItemCalcPressureAngle_Click(object sender, System.EventArgs e)
		{
			if (IsCam)
			{
                // Converts MaxPressureAngle from radians to degrees, rounded to two places.
                MessageBox.Show("最大圧力角[°] : " + Math.Round(MaxPressureAngle / Math.PI * 180, 2), "圧力角", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
                MessageBox.Show("カム形状が計算されていません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Estimates the smallest radius of curvature on the convex and the concave parts of the
		/// outline, using the circle through each three consecutive points; a part that receives no
		/// points prints NaN.
		/// </summary>
		private void menuItemCalcRadiusOfCurvature_Click(object sender, System.EventArgs e)
		{
			int i;
			double Radius, Min1 = double.NaN, Min2 = double.NaN, Slope1, Slope2;
			string Min1S = "NaN", Min2S = "NaN";
			bool IsMin1 = false, IsMin2 = false;

			if (IsCam)
			{
				for (i = 0; i < 360; i++)
				{
					Radius = RadiusOfCurvature(CamOutline[i].X, CamOutline[i].Y, CamOutline[(i + 1) % 360].X, CamOutline[(i + 1) % 360].Y, CamOutline[(i + 2) % 360].X, CamOutline[(i + 2) % 360].Y);
					// When both steps move the same way in X, the slopes, scaled by Lambda, are
					// compared directly. Otherwise the X direction reverses at the middle point,
					// and the sign of |x1|−|x0| picks the part through fixed slopes 1 and 0.
					if ((CamOutline[(i + 1) % 360].X - CamOutline[i].X) * (CamOutline[(i + 2) % 360].X - CamOutline[(i + 1) % 360].X) > 0)
					{
						Slope1 = (CamOutline[(i + 1) % 360].Y - CamOutline[i].Y) / (CamOutline[(i + 1) % 360].X - CamOutline[i].X) * Lambda;
						Slope2 = (CamOutline[(i + 2) % 360].Y - CamOutline[(i + 1) % 360].Y) / (CamOutline[(i + 2) % 360].X - CamOutline[(i + 1) % 360].X) * Lambda;
					}
					else if ((Math.Abs(CamOutline[(i + 1) % 360].X) - Math.Abs(CamOutline[i].X)) > 0)
					{
						Slope2 = 0;
						Slope1 = 1;
					}
					else
					{
						Slope2 = 1;
						Slope1 = 0;
					}

					// A falling slope (times Lambda) counts as convex and goes to Min1. Example:
					// (0,0), (1,1), (2,1) with Lambda 1 give slopes 1 then 0, so the point counts
					// as convex.
					if (Slope2 < Slope1)
					{
						if (IsMin1)
						{
							if (Radius < Min1) Min1 = Radius;
						}
						else
						{
							Min1 = Radius;
							IsMin1 = true;
						}
					}
					else
					{
						if (IsMin2)
						{
							if (Radius < Min2) Min2 = Radius;
						}
						else
						{
							Min2 = Radius;
							IsMin2 = true;
						}
					}
				}

				// Only parts that received a point get a number.
				if (IsMin1)
				{
					Min1S = Math.Round(Min1, 2).ToString();
				}
				if (IsMin2)
				{
					Min2S = Math.Round(Min2, 2).ToString();
				}

                MessageBox.Show("凸部最小曲率半径 : " + Min1S + "\n凹部最小曲率半径 : " + Min2S, "最小曲率半径", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
                MessageBox.Show("カム形状が計算されていません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Shows the distance between two distinct joints at the current row, rounded to two
		/// places.
		/// </summary>
		private void menuItemCalcDistance_Click(object sender, System.EventArgs e)
		{
			int SP, ED;

			// 距離を求めたい1点目の選択
			FormGetPointIndex fm1 = new FormGetPointIndex(Mech, IndexMotion, AI);
			fm1.Text = "1点目を指定してください";
			DialogResult dr = fm1.ShowDialog();

			// 1点目を選択した
			if (dr == DialogResult.OK)
			{
				SP = fm1.Index;

				// 距離を求めたいもう1点の選択
				fm1.Text = "2点目を指定してください";
				dr = fm1.ShowDialog();

				// もう1点を選択した
				if (dr == DialogResult.OK)
				{
					ED = fm1.Index;

					// 同一点を指定している
					if (SP == ED)
					{
                        MessageBox.Show("同一点です。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// 2点間の距離を表示する
                    MessageBox.Show("2点間の距離 : " + Math.Round(Mech.DistancePP(Mech.Point[IndexMotion, SP].X, Mech.Point[IndexMotion, SP].Y, Mech.Point[IndexMotion, ED].X, Mech.Point[IndexMotion, ED].Y), 2), "2点間の距離", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Moves the control joint to a target from the dialog in 100 solved steps, recorded as
		/// consecutive rows, then replays those rows with timer2 from the first one.
		/// </summary>
		private void menuItemCalcMoveOMPoint_Click(object sender, System.EventArgs e)
		{
			int i, j;
			double X = 0, Y = 0, StepX = 0, StepY = 0, Dst = 0, Alpha = 0, Beta, Gamma = 0;
			DXY Re;
			Re.X = 0;
			Re.Y = 0;

			// 運動の指定
			FormGetOutMotionTo fm = new FormGetOutMotionTo(Mech, IndexMotion, AI);
			fm.TypeMove = TypeOMMotion;
			fm.CenterX = OMCenterX;
			fm.CenterY = OMCenterY;

			DialogResult dr = fm.ShowDialog();

			if (dr == DialogResult.OK)
			{
				// アニメーションの先頭を記憶する
				IndexHead = IndexMotion;

				// 直進 or 回転
				switch (fm.TypeMove)
				{
					case 1:
						X = Mech.Point[IndexMotion, IndexOM].X;
						Y = Mech.Point[IndexMotion, IndexOM].Y;
						// Straight move: the joint-to-target vector is split into 100 equal steps.
						StepX = (fm.PointX - Mech.Point[IndexMotion, IndexOM].X) / 100;
						StepY = (fm.PointY - Mech.Point[IndexMotion, IndexOM].Y) / 100;
						break;

					case 2:
						X = Mech.Point[IndexMotion, IndexOM].X;
						Y = Mech.Point[IndexMotion, IndexOM].Y;

						// Circular move: the joint keeps its distance Dst from the dialog's centre
						// while its angle walks from Alpha to Beta.
						Dst = Mech.DistancePP(X, Y, fm.CenterX, fm.CenterY);

						Alpha = ConvertPiAngle(Mech.PIAtan(Y - fm.CenterY, X - fm.CenterX));
						Beta = ConvertPiAngle(fm.Angle);
						// Lambda's sign picks the turning direction; when the direct difference
						// runs the other way, a full turn in that direction is added. Example:
						// Alpha π/2, Beta 0 and Lambda 1 give Gamma 1.5π/100, three quarters of a
						// turn anticlockwise; Lambda −1 gives −0.5π/100.
						if ((Beta - Alpha) * fm.Lambda > 0)
						{
							Gamma = (Beta - Alpha) / 100;
						}
						else
						{
							Gamma = (Beta - Alpha + 2 * Math.PI * fm.Lambda) / 100;
						}
						break;
				}

				// アニメーション
				for (i = 0; i < 100; i++)
				{
					switch (fm.TypeMove)
					{
						case 1:
							X += StepX;
							Y += StepY;

							// Each step's target still passes through ControlOMPoint, so it is
							// projected onto the configured constraint.
							Re = ControlOMPoint(X, Y);
							break;

						case 2:
							Alpha += Gamma;

							Re = ControlOMPoint(fm.CenterX + Dst * Math.Cos(Alpha), fm.CenterY + Dst * Math.Sin(Alpha));
							break;
					}

					for (j = 0; j < Mech.PointTotal; j++)
					{
						Mech.Point[Mech.NextIndexMotion(IndexMotion), j].X = Mech.Point[IndexMotion, j].X;
						Mech.Point[Mech.NextIndexMotion(IndexMotion), j].Y = Mech.Point[IndexMotion, j].Y;
						Mech.CheckFix[j] = Mech.PointProperty[j].FixConst;
					}

					Mech.Point[Mech.NextIndexMotion(IndexMotion), IndexOM].X = Re.X;
					Mech.Point[Mech.NextIndexMotion(IndexMotion), IndexOM].Y = Re.Y;
					Mech.CheckFix[IndexOM] = true;

					Mech.IndexError = 0;
					Mech.CalcStruct(IndexOM, IndexMotion, Mech.NextIndexMotion(IndexMotion), false);

					// A failed step stops the move: the rows solved so far stay, the last one is
					// shown, and no replay starts.
					if (Mech.IndexError > 0)
					{
						IndexBase = -1;
                        MessageBox.Show("計算できません。\nError : " + Mech.IndexError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						DrawAll(IndexMotion);
						return;
					}

					IndexMotion = Mech.NextIndexMotion(IndexMotion);
				}

				// アニメーションの終端を記憶する
				IndexTail = IndexMotion;
				
				// アニメーションの先頭に戻す
				IndexMotion = IndexHead;

				// アニメーション開始
				timer2.Enabled = true;
			}

			return;
		}

		/// <summary>
		/// Writes the design as text: a header line, the four area bounds, the joint count, and one
		/// line per joint of X,Y,NumberG,NumberC,NumberL,FixConst taken from row Index. Then come
		/// each joint's LinkG, LinkC and paired LinkL entries one per line, the output-motion
		/// settings, the timing-diagram path, the cam settings and IsCam. Example joint line:
		/// 10,20,1,1,0,False.
		/// </summary>
		private bool SaveData(string SavePath, int Index)
		{
			int i, j;
			
			System.Text.Encoding enc = System.Text.Encoding.Default;

			try
			{
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter(SavePath, false, enc))
				{
					// OpenData reads this header line and discards it.
					sw.WriteLine("Lincam files " + Application.ProductVersion);
					sw.WriteLine(AI.MaxX);
					sw.WriteLine(AI.MaxY);
					sw.WriteLine(AI.MinX);
					sw.WriteLine(AI.MinY);
					sw.WriteLine(Mech.PointTotal);

					for (i = 0; i < Mech.PointTotal; i++)
					{
						sw.WriteLine(Mech.Point[Index, i].X + "," + Mech.Point[Index, i].Y + "," + Mech.PointProperty[i].NumberG + "," + Mech.PointProperty[i].NumberC + "," + Mech.PointProperty[i].NumberL + "," + Mech.PointProperty[i].FixConst);
					}

					for (i = 0; i < Mech.PointTotal; i++)
					{
						for (j = 0; j < Mech.PointProperty[i].NumberG; j++)
						{
							sw.WriteLine("" + Mech.LinkG[i, j]);
						}

						for (j = 0; j < Mech.PointProperty[i].NumberC; j++)
						{
							sw.WriteLine("" + Mech.LinkC[i, j]);
						}

						for (j = 0; j < Mech.PointProperty[i].NumberL; j++)
						{
							sw.WriteLine("" + Mech.LinkL[i, j * 2]);
							sw.WriteLine("" + Mech.LinkL[i, j * 2 + 1]);
						}
					}

					sw.WriteLine(IndexOM);
					sw.WriteLine(TypeOMMotion);
					sw.WriteLine(TypeOMControl);
					sw.WriteLine(OMDirectionX);
					sw.WriteLine(OMDirectionY);
					sw.WriteLine(OMCenterX);
					sw.WriteLine(OMCenterY);
					if (PathTD != "")
					{
						// A diagram in the design's own folder is stored by file name only, and
						// OpenData resolves such a name against the opened file's folder; PathLC
						// must therefore already hold the target path.
						if (System.IO.Path.GetDirectoryName(PathLC) == System.IO.Path.GetDirectoryName(PathTD))
						{
							sw.WriteLine(System.IO.Path.GetFileName(PathTD));
						}
						else
						{
							sw.WriteLine(PathTD);
						}
					}
					else
					{
						// An empty line keeps the following lines in place when there is no
						// diagram.
						sw.WriteLine("");
					}
					sw.WriteLine(Lambda);
					sw.WriteLine(FollowerDiameter);
					sw.WriteLine(IndexFollower);
					sw.WriteLine(CamCenterX);
					sw.WriteLine(CamCenterY);
					sw.WriteLine(IsCam);
				}
			}
			catch
			{
                MessageBox.Show("保存できません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Loads a design and rebuilds what derives from it in dependency order: the mapping from
		/// the loaded bounds, link lengths from row 0, the circle radius, the constraint line, and
		/// then the cam when the file says one was computed.
		/// </summary>
		private void FileOpen(string FileName)
		{
			// A failed read returns before any path, timer or view change, though values read
			// before the failure are already applied.
			if (!OpenData(FileName)) return;

			// ファイルの相関設定
			PathLC = FileName;
			NameLC = System.IO.Path.GetFileName(PathLC);

			// シミュレーションの停止
			menuItemViewCamMotion.Checked = false;

			// タイマー停止
			timer1.Enabled = false;
			timer2.Enabled = false;

			// 0°に
			IndexMotion = 0;

			// 画面の更新(拡大率について)
			TI.CalcField(AI.MaxX, AI.MaxY, AI.MinX, AI.MinY);

			// 関節部の長さの更新
			Mech.CalcLength(IndexMotion);

			// 出力端の距離の更新
			OMDistance = Mech.DistancePP(Mech.Point[IndexMotion, IndexOM].X, Mech.Point[IndexMotion, IndexOM].Y, OMCenterX, OMCenterY);

			// 固定部の更新
			CalcOMImage(IndexMotion);

			// カム形状の更新
			if (IsCam)
			{
				// IsCam is cleared first so that it ends up true only if the recomputation
				// succeeds, which needs the diagram file to be readable again.
				IsCam = false;
				menuItemCalcCam.PerformClick();
			}

			//描画
			DrawAll(IndexMotion);

			// The recomputation does not count as an edit, so the design is marked saved.
			IsChange = false;
			Text = NameLC + " - Lincam";
		}

		/// <summary>
		/// Parses the SaveData layout into row 0 of Mech and into the form's fields; any missing
		/// line or bad number shows a message and returns false.
		/// </summary>
		private bool OpenData(string OpenPath)
		{
			int i, j;
			string Data;
			System.Text.Encoding enc = System.Text.Encoding.Default;

			try
			{
				using (System.IO.StreamReader sr = new System.IO.StreamReader(OpenPath, enc))
				{
					try
					{
						Data = sr.ReadLine();
						AI.MaxX = (float)Double.Parse(sr.ReadLine());
						AI.MaxY = (float)Double.Parse(sr.ReadLine());
						AI.MinX = (float)Double.Parse(sr.ReadLine());
						AI.MinY = (float)Double.Parse(sr.ReadLine());
						Mech.PointTotal = Int32.Parse(sr.ReadLine());

						for (i = 0; i < Mech.PointTotal; i++)
						{
							Data = sr.ReadLine();
							Mech.Point[0, i].X = Double.Parse(Data.Substring(0, Data.IndexOf(",")));
							Data = Data.Substring(Data.IndexOf(",") + 1);
							Mech.Point[0, i].Y = Double.Parse(Data.Substring(0, Data.IndexOf(",")));
							Data = Data.Substring(Data.IndexOf(",") + 1);
							Mech.PointProperty[i].NumberG = Int32.Parse(Data.Substring(0, Data.IndexOf(",")));
							Data = Data.Substring(Data.IndexOf(",") + 1);
							Mech.PointProperty[i].NumberC = Int32.Parse(Data.Substring(0, Data.IndexOf(",")));
							Data = Data.Substring(Data.IndexOf(",") + 1);
							Mech.PointProperty[i].NumberL = Int32.Parse(Data.Substring(0, Data.IndexOf(",")));
							Data = Data.Substring(Data.IndexOf(",") + 1);
							// FixConst is whatever follows the fifth comma, compared with "True",
							// which is how bool's ToString writes it.
							Mech.PointProperty[i].FixConst = (Data == Boolean.TrueString);
						}

						for (i = 0; i < Mech.PointTotal; i++)
						{
							for (j = 0; j < Mech.PointProperty[i].NumberG; j++)
							{
								Mech.LinkG[i, j] = Int32.Parse(sr.ReadLine());
							}
							for (j = 0; j < Mech.PointProperty[i].NumberC; j++)
							{
								Mech.LinkC[i, j] = Int32.Parse(sr.ReadLine());
							}
							for (j = 0; j < Mech.PointProperty[i].NumberL; j++)
							{
								Mech.LinkL[i, j * 2] = Int32.Parse(sr.ReadLine());
								Mech.LinkL[i, j * 2 + 1] = Int32.Parse(sr.ReadLine());
							}
						}

						IndexOM = Int32.Parse(sr.ReadLine());
						TypeOMMotion = Int32.Parse(sr.ReadLine());
						TypeOMControl = Int32.Parse(sr.ReadLine());
						OMDirectionX = Double.Parse(sr.ReadLine());
						OMDirectionY = Double.Parse(sr.ReadLine());
						OMCenterX = Double.Parse(sr.ReadLine());
						OMCenterY = Double.Parse(sr.ReadLine());
						PathTD = sr.ReadLine();
						// A relative path is taken as relative to the opened file's folder.
						if ((PathTD != "") && (!System.IO.Path.IsPathRooted(PathTD)))
						{
							PathTD = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(OpenPath), PathTD);
						}
						Lambda = Int32.Parse(sr.ReadLine());
						FollowerDiameter = Double.Parse(sr.ReadLine());
						IndexFollower = Int32.Parse(sr.ReadLine());
						CamCenterX = Double.Parse(sr.ReadLine());
						CamCenterY = Double.Parse(sr.ReadLine());
						IsCam = (sr.ReadLine() == Boolean.TrueString);
					}
					catch
					{
                        MessageBox.Show("開けません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
			}
			catch
			{
                MessageBox.Show("開けません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Exports the cam as a DXF drawing of straight lines in cam-frame coordinates. It writes a
		/// header, linetype and layer tables, then 360 outline segments on layer _0-1_ and 360
		/// centreline segments on _0-2_. On _0-3_ it adds one centre-type line from the cam origin
		/// to the centreline at each timing-diagram row angle.
		/// </summary>
		private void SaveDXF(string SavePath)
		{
			int i;
			System.Text.Encoding enc = System.Text.Encoding.Default;
			try
			{
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter(SavePath, false, enc))
				{
					// DXF alternates a group-code line with a value line; code 0 starts an entity
					// or section, and code 2 names it.
					sw.WriteLine("  0");
					sw.WriteLine("SECTION");
					sw.WriteLine("  2");
					sw.WriteLine("HEADER");
					sw.WriteLine("  9");
					sw.WriteLine("$ACADVER");
					sw.WriteLine("  1");
					sw.WriteLine("AC1009");
					sw.WriteLine("  9");
					sw.WriteLine("$INSBASE");
					sw.WriteLine(" 10");
					sw.WriteLine("0");
					sw.WriteLine(" 20");
					sw.WriteLine("0");
					sw.WriteLine(" 30");
					sw.WriteLine("0");
					sw.WriteLine("  9");
					sw.WriteLine("$LTSCALE");
					sw.WriteLine(" 40");
					sw.WriteLine("1");
					sw.WriteLine("  0");
					sw.WriteLine("ENDSEC");
					sw.WriteLine("  0");
					sw.WriteLine("SECTION");
					sw.WriteLine("  2");
					sw.WriteLine("TABLES");

					sw.WriteLine("  0");
					sw.WriteLine("TABLE");
					sw.WriteLine("  2");
					sw.WriteLine("LTYPE");
					sw.WriteLine(" 70");
					sw.WriteLine("  2");
					sw.WriteLine("  0");
					sw.WriteLine("LTYPE");
					sw.WriteLine("  2");
					sw.WriteLine("CONTINUOUS");
					sw.WriteLine(" 70");
					sw.WriteLine("    64");
					sw.WriteLine("  3");
					sw.WriteLine("実線");
					sw.WriteLine(" 72");
					sw.WriteLine("    65");
					sw.WriteLine(" 73");
					sw.WriteLine("     0");
					sw.WriteLine(" 40");
					sw.WriteLine("0.0");
					sw.WriteLine("  0");
					sw.WriteLine("LTYPE");
					sw.WriteLine("  2");
					sw.WriteLine("CENTER");
					sw.WriteLine(" 70");
					sw.WriteLine("    64");
					sw.WriteLine("  3");
					sw.WriteLine("----------  --  ----------  --  ");
					sw.WriteLine(" 72");
					sw.WriteLine("    65");
					sw.WriteLine(" 73");
					sw.WriteLine("     4");
					sw.WriteLine(" 40");
					sw.WriteLine("20.0");
					sw.WriteLine(" 49");
					sw.WriteLine("12.5");
					sw.WriteLine(" 49");
					sw.WriteLine("-2.5");
					sw.WriteLine(" 49");
					sw.WriteLine("2.5");
					sw.WriteLine(" 49");
					sw.WriteLine("-2.5");
					sw.WriteLine("  0");
					sw.WriteLine("ENDTAB");

					sw.WriteLine("  0");
					sw.WriteLine("TABLE");
					sw.WriteLine("  2");
					sw.WriteLine("LAYER");
					sw.WriteLine(" 70");
					sw.WriteLine("    3");
					sw.WriteLine("  0");
					sw.WriteLine("LAYER");
					sw.WriteLine("  2");
					sw.WriteLine("_0-1_");
					sw.WriteLine(" 70");
					sw.WriteLine("   64");
					sw.WriteLine(" 62");
					sw.WriteLine("    7");
					sw.WriteLine("  6");
					sw.WriteLine("CONTINUOUS");
					sw.WriteLine("  0");
					sw.WriteLine("LAYER");
					sw.WriteLine("  2");
					sw.WriteLine("_0-2_");
					sw.WriteLine(" 70");
					sw.WriteLine("   64");
					sw.WriteLine(" 62");
					sw.WriteLine("    7");
					sw.WriteLine("  6");
					sw.WriteLine("CONTINUOUS");
					sw.WriteLine("  0");
					sw.WriteLine("LAYER");
					sw.WriteLine("  2");
					sw.WriteLine("_0-3_");
					sw.WriteLine(" 70");
					sw.WriteLine("   64");
					sw.WriteLine(" 62");
					sw.WriteLine("    7");
					sw.WriteLine("  6");
					sw.WriteLine("CENTER");
					sw.WriteLine("  0");
					sw.WriteLine("ENDTAB");

					sw.WriteLine("  0");
					sw.WriteLine("ENDSEC");

					sw.WriteLine("  0");
					sw.WriteLine("SECTION");
					sw.WriteLine("  2");
					sw.WriteLine("ENTITIES");

					// Codes 10/20 are a line's start X/Y and 11/21 its end X/Y; the modulo closes
					// the curve.
					for (i = 0; i < 360; i++)
					{
						sw.WriteLine("  0");
						sw.WriteLine("LINE");
						sw.WriteLine("  8");
						sw.WriteLine("_0-1_");
						sw.WriteLine("  6");
						sw.WriteLine("CONTINUOUS");
						sw.WriteLine(" 62");
						sw.WriteLine("5");
						sw.WriteLine(" 10");
						sw.WriteLine(CamOutline[i].X);
						sw.WriteLine(" 20");
						sw.WriteLine(CamOutline[i].Y);
						sw.WriteLine(" 11");
						sw.WriteLine(CamOutline[(i + 1) % 360].X);
						sw.WriteLine(" 21");
						sw.WriteLine(CamOutline[(i + 1) % 360].Y);
					}

					for (i = 0; i < 360; i++)
					{
						sw.WriteLine("  0");
						sw.WriteLine("LINE");
						sw.WriteLine("  8");
						sw.WriteLine("_0-2_");
						sw.WriteLine("  6");
						sw.WriteLine("CONTINUOUS");
						sw.WriteLine(" 62");
						sw.WriteLine("7");
						sw.WriteLine(" 10");
						sw.WriteLine(CamCenterline[i].X);
						sw.WriteLine(" 20");
						sw.WriteLine(CamCenterline[i].Y);
						sw.WriteLine(" 11");
						sw.WriteLine(CamCenterline[(i + 1) % 360].X);
						sw.WriteLine(" 21");
						sw.WriteLine(CamCenterline[(i + 1) % 360].Y);
					}

					// Row angles are truncated to whole degrees and wrapped, so 360 maps to
					// centreline point 0.
					for (i = 1; i < NumberTD; i++)
					{
						sw.WriteLine("  0");
						sw.WriteLine("LINE");
						sw.WriteLine("  8");
						sw.WriteLine("_0-3_");
						sw.WriteLine("  6");
						sw.WriteLine("CENTER");
						sw.WriteLine(" 62");
						sw.WriteLine("7");
						sw.WriteLine(" 10");
						sw.WriteLine("0");
						sw.WriteLine(" 20");
						sw.WriteLine("0");
						sw.WriteLine(" 11");
						sw.WriteLine(CamCenterline[(int)TD[i].X % 360].X);
						sw.WriteLine(" 21");
						sw.WriteLine(CamCenterline[(int)TD[i].X % 360].Y);
					}

					sw.WriteLine("  0");
					sw.WriteLine("ENDSEC");
					sw.WriteLine("  0");
					sw.WriteLine("EOF");
				}
			}
			catch
			{
                // Errors are only reported; the caller gets no result.
                MessageBox.Show("保存できません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Returns false for Cancel, and for Yes when the design is still unsaved after the Save
		/// menu, which may show a Save As dialog.
		/// </summary>
		private bool CheckChange()
		{
			DialogResult dr;
			// An unchanged design always continues, and No continues without saving.
			if (IsChange)
			{
                dr = MessageBox.Show(NameLC + " は更新されています。保存しますか？", "Lincam", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
				switch (dr)
				{
					case DialogResult.No:
						break;
					case DialogResult.Yes:
                        menuItemFileSave.PerformClick();
						// A cancelled Save As or a failed save leaves the design unsaved.
						if (IsChange) return false;
						break;
					case DialogResult.Cancel:
						return false;
				}
			}
			return true;
		}

		private void menuItemFileNew_Click(object sender, System.EventArgs e)
		{
			if (!CheckChange()) return;

            InitializeNew();
		}

		private void menuItemFileOpen_Click(object sender, System.EventArgs e)
		{
			if (!CheckChange()) return;

			openFileDialog1.Filter = "Lincam files (*.lc)|*.lc|All files (*.*)|*.*";
			openFileDialog1.FilterIndex = 1;

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				this.FileOpen(openFileDialog1.FileName);
			}
		}

		private void menuItemFileSave_Click(object sender, System.EventArgs e)
		{
			if (PathLC == "")
			{
				// Without a path, Save becomes Save As; CheckChange then reads IsChange to see
				// whether that dialog saved.
				menuItemFileSaveAs.PerformClick();
				return;
			}

			// Saves row 0 when a cam is computed, otherwise the row being shown; the unsaved mark
			// is cleared only when the write succeeds.
			if (!SaveData(PathLC, IsCam ? 0 : IndexMotion)) return;
			
			IsChange = false;
			Text = NameLC  + " - Lincam";
		}

		private void menuItemFileSaveAs_Click(object sender, System.EventArgs e)
		{
			saveFileDialog1.Filter = "Lincam files (*.lc)|*.lc|All files (*.*)|*.*";
			saveFileDialog1.FilterIndex = 1;

			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				// The path is set before writing because SaveData compares the diagram's folder
				// with it.
				PathLC = saveFileDialog1.FileName;
				NameLC = System.IO.Path.GetFileName(PathLC);

				if (!SaveData(PathLC, IsCam ? 0 : IndexMotion)) return;

				IsChange = false;
				Text = NameLC  + " - Lincam";
			}
		}

		private void menuItemFileSaveDXF_Click(object sender, System.EventArgs e)
		{
			if (!IsCam)
			{
                MessageBox.Show("カム形状が計算されていません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// saveFileDialog1 is shared with Save As, so its filter is set each time.
			saveFileDialog1.Filter = "DXF files (*.dxf)|*.dxf|All files (*.*)|*.*";
			saveFileDialog1.FilterIndex = 1;

			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				SaveDXF(saveFileDialog1.FileName);
			}
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			// Closing goes through Form1_Closing, which asks about unsaved changes.
			this.Close();
		}

		private void menuItemHelpTopic_Click(object sender, System.EventArgs e)
		{
			try
			{
                // A failure to open the help file is shown as a message and not propagated.
                Help.ShowHelp(this, FILE_HELP);
			}
			catch
			{
                MessageBox.Show(FILE_HELP + " が開けません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
            MessageBox.Show("Lincam " + Application.ProductVersion + " Copyright (C) 2007 JalteVex", "Lincam のバージョン情報", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void menuItemViewCamMotion_Click(object sender, System.EventArgs e)
		{
			if (IsCam)
			{
				// Toggles the rotation animation; timer1 advances the row while the item is
				// checked.
				menuItemViewCamMotion.Checked = !menuItemViewCamMotion.Checked;
				timer1.Enabled = menuItemViewCamMotion.Checked;
			}
			else
			{
                MessageBox.Show("カム形状が計算されていません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void menuItemViewCamMotionAngle_Click(object sender, System.EventArgs e)
		{
			if (IsCam)
			{
				FormSetViewAngle fm = new FormSetViewAngle();
				fm.Angle = IndexMotion;

				DialogResult dr = fm.ShowDialog();

				// The entered angle is truncated and accepted only from 0 to 359, because it
				// becomes the row index; the view is redrawn either way.
				if ((dr == DialogResult.OK) && ((int)fm.Angle >= 0) && ((int)fm.Angle < 360))
				{
					IndexMotion = (int)fm.Angle;
				}
				DrawAll(IndexMotion);
			}
			else
			{
                MessageBox.Show("カム形状が計算されていません。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void menuItemViewPoint_Click(object sender, System.EventArgs e)
		{
			// Each View toggle flips its check mark and redraws; the drawing code reads the marks
			// directly.
			menuItemViewPoint.Checked = !menuItemViewPoint.Checked;
			DrawAll(IndexMotion);
		}

		private void menuItemViewLink_Click(object sender, System.EventArgs e)
		{
			menuItemViewLink.Checked = !menuItemViewLink.Checked;
			DrawAll(IndexMotion);
		}

		private void menuItemViewOMControl_Click(object sender, System.EventArgs e)
		{
			menuItemViewOMControl.Checked = !menuItemViewOMControl.Checked;
			DrawAll(IndexMotion);
		}

		private void menuItemViewOutline_Click(object sender, System.EventArgs e)
		{
			menuItemViewOutline.Checked = !menuItemViewOutline.Checked;
			DrawAll(IndexMotion);
		}

		private void menuItemViewCenterline_Click(object sender, System.EventArgs e)
		{
			menuItemViewCenterline.Checked = !menuItemViewCenterline.Checked;
			DrawAll(IndexMotion);
		}

		private void menuItemViewCamCenter_Click(object sender, System.EventArgs e)
		{
			menuItemViewCamCenter.Checked = !menuItemViewCamCenter.Checked;
			DrawAll(IndexMotion);
		}

		private void menuItemViewFollower_Click(object sender, System.EventArgs e)
		{
			menuItemViewFollower.Checked = !menuItemViewFollower.Checked;
			DrawAll(IndexMotion);
		}

		private void menuItemPersist_Click(object sender, System.EventArgs e)
		{
			menuItemPersist.Checked = !menuItemPersist.Checked;
			DrawAll(IndexMotion);
		}

		/// <summary>
		/// Runs the menu item the constructor stored in the button's Tag, so toolbar and menu share
		/// one handler.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			((MenuItem)e.Button.Tag).PerformClick();
		}

		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancels closing when the user cancels or the save does not complete.
			e.Cancel = !CheckChange();
		}

		/// <summary>
		/// Returns the curve name of the timing segment containing Angle, given in radians: the
		/// curve of the first row i ≥ 1 whose angle exceeds it. The strict comparison sends an
		/// angle exactly on a row boundary to the following segment, whereas FSTD's ≤ keeps it in
		/// the earlier one. Beyond the last row it returns "None".
		/// </summary>
		private string CurveFromAngle(double Angle)
		{
			int i;
			string Curve = "None";

			for (i = 1; i < NumberTD; i++)
			{
				if ((Angle / Math.PI * 180) < TD[i].X)
				{
					Curve = TD[i].Curve;
					break;
				}
			}

			return Curve;
		}

		/// <summary>
		/// Returns the radius of the circle through three points. The perpendicular bisectors of AB
		/// and BC are solved by Cramer's rule for the centre (RX, RY), and the centre's distance to
		/// A is the radius. Example: (1,0), (0,1), (−1,0) give centre (0,0) and radius 1. Collinear
		/// points make Determ zero, so the result is infinite or NaN.
		/// </summary>
		double RadiusOfCurvature(double AX, double AY, double BX, double BY, double CX, double CY)
		{
			double ABX = BX - AX;
			double ABY = BY - AY;
			double BCX = CX - BX;
			double BCY = CY - BY;

			double P11 = -ABY;
			double P12 = -BCY;
			double P13 = ABX;
			double P14 = BCX;

			double P21 = P13;
			double P22 = P14;

			double P31 = -P11;
			double P32 = -P12;

			// Each bisector has the form ABX·x + ABY·y = ABX·Mx + ABY·My for its midpoint M; R1
			// and R2 hold the right-hand sides negated.
			double R1 = P11 * (AY + BY) * 0.5 - P13 * (AX + BX) * 0.5;
			double R2 = P12 * (BY + CY) * 0.5 - P14 * (BX + CX) * 0.5;

			double Determ = P21 * P32 - P22 * P31;
			double RX = (P31 * R2 - P32 * R1) / Determ;
			double RY = (P22 * R1 - P21 * R2) / Determ;

			return (Math.Sqrt((AX - RX) * (AX - RX) + (AY - RY) * (AY - RY)));
		}

		/// <summary>
		/// Shifts an angle by one full turn when it lies outside [−π, π]; for example, 1.5π becomes
		/// −0.5π. Only one turn is added or removed, which brings any input between −3π and 3π into
		/// that range.
		/// </summary>
		private double ConvertPiAngle(double Angle)
		{
			if (Angle > Math.PI)
			{
				return Angle - 2 * Math.PI;
			}
			else if (Angle < -Math.PI)
			{
				return Angle + 2 * Math.PI;
			}
			return Angle;
		}

		/// <summary>
		/// Replays the recorded move one row per tick until the head reaches the tail, then stops
		/// the timer; MouseMove ignores drags meanwhile.
		/// </summary>
		private void timer2_Tick(object sender, System.EventArgs e)
		{
			if (IndexHead != IndexTail)
			{
				IndexHead = Mech.NextIndexMotion(IndexHead);
				IndexMotion = IndexHead;

				DrawAll(IndexMotion);
			}
			else
			{
				timer2.Enabled = false;
			}
		}
	}
}
