/*
 * Lets the user click out a timing diagram over one 0 to 360 degree cycle, alternating cam
 * segments and flat dwell segments. The diagram can then be viewed as a timing diagram or as
 * displacement, velocity, acceleration, jerk or inertia-torque plots. Points live in the TD array
 * and are drawn into a shared static bitmap that the picture box's Paint handler copies to the
 * screen; every Draw method writes to that bitmap and callers then call Refresh. TypeEdit
 * separates drawing mode, where clicks append points until the cycle reaches 360, from edit mode,
 * where clicking a cam segment opens a dialog to change it. Load must read CamProperty.csv before
 * any diagram is created or opened, because extremes, file validation and the curve list all index
 * into CamProperty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.IO;

using System.Drawing.Drawing2D;

namespace TimingDiagramDesigner
{
	/// <summary>
	/// Form1 の概要の説明です。
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.StatusBarPanel sbpXY;
		private System.Windows.Forms.StatusBarPanel sbpProperty;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.PictureBox pictureBoxMain;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemFileNew;
		private System.Windows.Forms.MenuItem menuItemFileOpen;
		private System.Windows.Forms.MenuItem menuItemFileSave;
		private System.Windows.Forms.MenuItem menuItemFileSaveAs;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemView;
		private System.Windows.Forms.MenuItem menuItemViewArea;
		private System.Windows.Forms.MenuItem menuItemViewFit;
		private System.Windows.Forms.MenuItem menuItemViewTypeSelect;
		private System.Windows.Forms.MenuItem menuItemSet;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemHelpTopic;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItemSetTime;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemViewTypeT;
		private System.Windows.Forms.MenuItem menuItemViewTypeS;
		private System.Windows.Forms.MenuItem menuItemViewTypeV;
		private System.Windows.Forms.MenuItem menuItemViewTypeA;
		private System.Windows.Forms.MenuItem menuItemViewTypeJ;
		private System.Windows.Forms.MenuItem menuItemViewTypeQ;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton toolBarButtonFileOpen;
		private System.Windows.Forms.ToolBarButton toolBarButtonFileSave;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButtonSetTime;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButtonViewTypeT;
		private System.Windows.Forms.ToolBarButton toolBarButtonViewTypeS;
		private System.Windows.Forms.ToolBarButton toolBarButtonViewTypeV;
		private System.Windows.Forms.ToolBarButton toolBarButtonViewTypeA;
		private System.Windows.Forms.ToolBarButton toolBarButtonViewTypeJ;
		private System.Windows.Forms.ToolBarButton toolBarButtonViewTypeQ;
		private System.Windows.Forms.ToolBarButton toolBarButtonFileNew;
		private System.Windows.Forms.MenuItem menuItem3;
		/// <summary>
		/// Supplies the values plotted by DrawS, DrawV, DrawA, DrawJ and DrawQ through F, which
		/// they call with a curve name, an order from 0 to 3 and a position k from 0 to 1 within
		/// the segment.
		/// </summary>
		private ClassCamCurve CamCurve = new ClassCamCurve();

		/// <summary>
		/// One diagram point. The segment that ends at this point takes its Curve: "None" marks a
		/// flat dwell, and any other value must be a Name from CamProperty. X is in degrees from 0
		/// to 360, and Y is the height on the vertical axis.
		/// </summary>
		private struct DTD
		{
			public string Curve;
			public double X;
			public double Y;
		}

		/// <summary>
		/// One row of CamProperty.csv. Name is the key stored in points and diagram files, and
		/// NameJ is the text listed in the segment dialog. The remaining numbers are multiplied by
		/// per-segment scales in CalcCamProperty to give the plotted extremes.
		/// </summary>
		private struct DCamProperty
		{
			public string	Name;
			public string	NameE;
			public string	NameJ;
			public double	VM;
			public double	APM;
			public double	AMM;
			public double	JPM;
			public double	JMM;
			public double	QPM;
			public double	QMM;
		}




		/// <summary>
		/// Capacity of TD, and also of the point buffers that DrawS to DrawQ fill while sampling
		/// segments.
		/// </summary>
		private const int MAX_TD = 721;
		/// <summary>
		/// Capacity of CamProperty; a CSV with more rows makes Load fail.
		/// </summary>
		private const int MAX_CAM = 32;
		/// <summary>
		/// Pixel gap between the plotting area and the left and right edges, and between the
		/// vertical range and the top and bottom edges.
		/// </summary>
		private const int MARGIN = 50;
		private const double RANGE_Y_DEFAULT = 100;
		/// <summary>
		/// Curve given to each newly clicked cam segment, and the fallback when the segment dialog
		/// returns no selection.
		/// </summary>
		private const string TD_TYPE_DEFAULT = "MS";
		private const double CYCLE_TIME_DEFAULT = 1;
		private const string FILE_CAM_PARAMETER = "CamProperty.csv";
		private const string FILE_HELP = "TDD.HLP";

		/// <summary>
		/// Only the first NumberTD entries are meaningful; InitializeNew puts TD[0] at the origin,
		/// and while drawing, each new point lies at least one degree past the one before.
		/// </summary>
		private DTD[] TD = new DTD[MAX_TD];
		private DCamProperty[] CamProperty = new DCamProperty[MAX_CAM];

		/// <summary>
		/// Pixel origin and pixels per unit, set by CalcField and read by ToX, ToY, XTo and YTo;
		/// they must be recomputed after a resize or a change of vertical range before drawing.
		/// </summary>
		private float FieldDX;
		private float FieldDY;
		private float FieldScaleX;
		private float FieldScaleY;
		/// <summary>
		/// Half-height of the timing and displacement plots in diagram units; the fit command sets
		/// it to 1.1 times the largest displacement.
		/// </summary>
		private double RangeY;
		/// <summary>
		/// 0 while the diagram is still being drawn point by point, and 1 once the cycle is closed
		/// and its segments can be edited.
		/// </summary>
		private int TypeEdit;
		/// <summary>
		/// Selected plot from 0 to 5: timing diagram, displacement, velocity, acceleration, jerk
		/// and inertia torque, in the order of the menu items and toolbar buttons 6 to 11.
		/// </summary>
		private int TypeView;
		private double CycleTime;
		/// <summary>
		/// True when the next clicked segment will be a cam segment and false for a dwell; each
		/// click in drawing mode flips it.
		/// </summary>
		private bool SectionCam;
		private int NumberTD;
		private int NumberCam;
		/// <summary>
		/// Extremes found by CalcCamProperty. Each pair starts at 0, so its range always includes
		/// zero, and DrawAll takes the larger magnitude of a pair as the vertical range of the
		/// matching plot.
		/// </summary>
		private double MaxS = 0;
		private double MinS = 0;
		private double MaxV = 0;
		private double MinV = 0;
		private double MaxA = 0;
		private double MinA = 0;
		private double MaxJ = 0;
		private double MinJ = 0;
		private double MaxQ = 0;
		private double MinQ = 0;
		/// <summary>
		/// Full path of the current file, empty for an untitled diagram; Save treats empty as a
		/// request for Save As.
		/// </summary>
		private string PathTD;
		private string NameTD;
		/// <summary>
		/// Path given on the command line; Load opens it only after the cam table has been read.
		/// </summary>
		private string PathDragAndDrop = null;
		/// <summary>
		/// Set by edits and cleared by New, Open and a successful save; CheckChange asks before
		/// discarding a diagram with this set.
		/// </summary>
		private bool IsChange;
		/// <summary>
		/// Off-screen image that all drawing methods write to and that Paint copies to the picture
		/// box; SizeChanged replaces it to match the box.
		/// </summary>
		private static Bitmap bmp = null;

		private System.ComponentModel.IContainer components;

		public Form1(string[] args)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Each working button carries the menu item it stands for, so toolBar1_ButtonClick can
			// forward the click; indices 3 and 5 are separators and get no item.
			toolBar1.Buttons[0].Tag = menuItemFileNew;
			toolBar1.Buttons[1].Tag = menuItemFileOpen;
			toolBar1.Buttons[2].Tag = menuItemFileSave;
			toolBar1.Buttons[4].Tag = menuItemSetTime;
			toolBar1.Buttons[6].Tag = menuItemViewTypeT;
			toolBar1.Buttons[7].Tag = menuItemViewTypeS;
			toolBar1.Buttons[8].Tag = menuItemViewTypeV;
			toolBar1.Buttons[9].Tag = menuItemViewTypeA;
			toolBar1.Buttons[10].Tag = menuItemViewTypeJ;
			toolBar1.Buttons[11].Tag = menuItemViewTypeQ;

			RangeY = RANGE_Y_DEFAULT;

			// The left panel shows the pointer position in diagram units; the right panel springs
			// to fill the rest and shows the extremes of the current plot.
			sbpXY = new StatusBarPanel();
			sbpProperty = new StatusBarPanel();
			sbpProperty.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			statusBar1.Panels.AddRange(new StatusBarPanel[] {sbpXY, sbpProperty});
			statusBar1.ShowPanels = true;

			// The file is only remembered here, because opening it checks curve names against the
			// cam table that Load reads later.
			if(args.Length != 0)
			{
				PathDragAndDrop = args[0];
			}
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

		#region Windows フォーム デザイナ生成コード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager (typeof(Form1));
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButtonFileNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonFileOpen = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonFileSave = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSetTime = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonViewTypeT = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonViewTypeS = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonViewTypeV = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonViewTypeA = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonViewTypeJ = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonViewTypeQ = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.pictureBoxMain = new System.Windows.Forms.PictureBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemFileNew = new System.Windows.Forms.MenuItem();
			this.menuItemFileOpen = new System.Windows.Forms.MenuItem();
			this.menuItemFileSave = new System.Windows.Forms.MenuItem();
			this.menuItemFileSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemViewArea = new System.Windows.Forms.MenuItem();
			this.menuItemViewFit = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemViewTypeSelect = new System.Windows.Forms.MenuItem();
			this.menuItemViewTypeT = new System.Windows.Forms.MenuItem();
			this.menuItemViewTypeS = new System.Windows.Forms.MenuItem();
			this.menuItemViewTypeV = new System.Windows.Forms.MenuItem();
			this.menuItemViewTypeA = new System.Windows.Forms.MenuItem();
			this.menuItemViewTypeJ = new System.Windows.Forms.MenuItem();
			this.menuItemViewTypeQ = new System.Windows.Forms.MenuItem();
			this.menuItemSet = new System.Windows.Forms.MenuItem();
			this.menuItemSetTime = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemHelpTopic = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButtonFileNew,
																						this.toolBarButtonFileOpen,
																						this.toolBarButtonFileSave,
																						this.toolBarButton1,
																						this.toolBarButtonSetTime,
																						this.toolBarButton2,
																						this.toolBarButtonViewTypeT,
																						this.toolBarButtonViewTypeS,
																						this.toolBarButtonViewTypeV,
																						this.toolBarButtonViewTypeA,
																						this.toolBarButtonViewTypeJ,
																						this.toolBarButtonViewTypeQ});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(792, 36);
			this.toolBar1.TabIndex = 0;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButtonFileNew
			// 
			this.toolBarButtonFileNew.ImageIndex = 0;
			this.toolBarButtonFileNew.Tag = "";
			this.toolBarButtonFileNew.ToolTipText = "新規作成";
			// 
			// toolBarButtonFileOpen
			// 
			this.toolBarButtonFileOpen.ImageIndex = 1;
			this.toolBarButtonFileOpen.Tag = "";
			this.toolBarButtonFileOpen.ToolTipText = "開く";
			// 
			// toolBarButtonFileSave
			// 
			this.toolBarButtonFileSave.ImageIndex = 2;
			this.toolBarButtonFileSave.Tag = "";
			this.toolBarButtonFileSave.ToolTipText = "上書き保存";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonSetTime
			// 
			this.toolBarButtonSetTime.ImageIndex = 3;
			this.toolBarButtonSetTime.Tag = "";
			this.toolBarButtonSetTime.ToolTipText = "サイクルタイムを設定";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonViewTypeT
			// 
			this.toolBarButtonViewTypeT.ImageIndex = 4;
			this.toolBarButtonViewTypeT.Tag = "";
			this.toolBarButtonViewTypeT.ToolTipText = "タイミング線図表示";
			// 
			// toolBarButtonViewTypeS
			// 
			this.toolBarButtonViewTypeS.ImageIndex = 5;
			this.toolBarButtonViewTypeS.Tag = "";
			this.toolBarButtonViewTypeS.ToolTipText = "変位表示";
			// 
			// toolBarButtonViewTypeV
			// 
			this.toolBarButtonViewTypeV.ImageIndex = 6;
			this.toolBarButtonViewTypeV.Tag = "";
			this.toolBarButtonViewTypeV.ToolTipText = "速度表示";
			// 
			// toolBarButtonViewTypeA
			// 
			this.toolBarButtonViewTypeA.ImageIndex = 7;
			this.toolBarButtonViewTypeA.Tag = "";
			this.toolBarButtonViewTypeA.ToolTipText = "加速度表示";
			// 
			// toolBarButtonViewTypeJ
			// 
			this.toolBarButtonViewTypeJ.ImageIndex = 8;
			this.toolBarButtonViewTypeJ.Tag = "";
			this.toolBarButtonViewTypeJ.ToolTipText = "躍動表示";
			// 
			// toolBarButtonViewTypeQ
			// 
			this.toolBarButtonViewTypeQ.ImageIndex = 9;
			this.toolBarButtonViewTypeQ.Tag = "";
			this.toolBarButtonViewTypeQ.ToolTipText = "慣性トルク表示";
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(24, 24);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject ("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Purple;
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 523);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(792, 22);
			this.statusBar1.TabIndex = 1;
			this.statusBar1.Text = "statusBar1";
			// 
			// pictureBoxMain
			// 
			this.pictureBoxMain.BackColor = System.Drawing.Color.White;
			this.pictureBoxMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxMain.Location = new System.Drawing.Point(0, 36);
			this.pictureBoxMain.Name = "pictureBoxMain";
			this.pictureBoxMain.Size = new System.Drawing.Size(792, 487);
			this.pictureBoxMain.TabIndex = 2;
			this.pictureBoxMain.TabStop = false;
			this.pictureBoxMain.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxMain_Paint);
			this.pictureBoxMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMain_MouseMove);
			this.pictureBoxMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMain_MouseDown);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemFile,
																					  this.menuItemView,
																					  this.menuItemSet,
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
			// menuItem1
			// 
			this.menuItem1.Index = 4;
			this.menuItem1.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 5;
			this.menuItemExit.Text = "終了(&X)";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemView
			// 
			this.menuItemView.Index = 1;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemViewArea,
																						 this.menuItemViewFit,
																						 this.menuItem3,
																						 this.menuItemViewTypeSelect});
			this.menuItemView.Text = "表示(&V)";
			// 
			// menuItemViewArea
			// 
			this.menuItemViewArea.Index = 0;
			this.menuItemViewArea.Text = "描画領域を設定(&A)...";
			this.menuItemViewArea.Click += new System.EventHandler(this.menuItemViewArea_Click);
			// 
			// menuItemViewFit
			// 
			this.menuItemViewFit.Index = 1;
			this.menuItemViewFit.Text = "描画領域を最適化(&F)";
			this.menuItemViewFit.Click += new System.EventHandler(this.menuItemViewFit_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// menuItemViewTypeSelect
			// 
			this.menuItemViewTypeSelect.Index = 3;
			this.menuItemViewTypeSelect.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									this.menuItemViewTypeT,
																									this.menuItemViewTypeS,
																									this.menuItemViewTypeV,
																									this.menuItemViewTypeA,
																									this.menuItemViewTypeJ,
																									this.menuItemViewTypeQ});
			this.menuItemViewTypeSelect.Text = "表示種類(&T)";
			// 
			// menuItemViewTypeT
			// 
			this.menuItemViewTypeT.Checked = true;
			this.menuItemViewTypeT.Index = 0;
			this.menuItemViewTypeT.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.menuItemViewTypeT.Text = "タイミング線図(&T)";
			this.menuItemViewTypeT.Click += new System.EventHandler(this.menuItemViewTypeT_Click);
			// 
			// menuItemViewTypeS
			// 
			this.menuItemViewTypeS.Index = 1;
			this.menuItemViewTypeS.Shortcut = System.Windows.Forms.Shortcut.F3;
			this.menuItemViewTypeS.Text = "変位(&S)";
			this.menuItemViewTypeS.Click += new System.EventHandler(this.menuItemViewTypeS_Click);
			// 
			// menuItemViewTypeV
			// 
			this.menuItemViewTypeV.Index = 2;
			this.menuItemViewTypeV.Shortcut = System.Windows.Forms.Shortcut.F4;
			this.menuItemViewTypeV.Text = "速度(&V)";
			this.menuItemViewTypeV.Click += new System.EventHandler(this.menuItemViewTypeV_Click);
			// 
			// menuItemViewTypeA
			// 
			this.menuItemViewTypeA.Index = 3;
			this.menuItemViewTypeA.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuItemViewTypeA.Text = "加速度(&A)";
			this.menuItemViewTypeA.Click += new System.EventHandler(this.menuItemViewTypeA_Click);
			// 
			// menuItemViewTypeJ
			// 
			this.menuItemViewTypeJ.Index = 4;
			this.menuItemViewTypeJ.Shortcut = System.Windows.Forms.Shortcut.F6;
			this.menuItemViewTypeJ.Text = "躍動(&J)";
			this.menuItemViewTypeJ.Click += new System.EventHandler(this.menuItemViewTypeJ_Click);
			// 
			// menuItemViewTypeQ
			// 
			this.menuItemViewTypeQ.Index = 5;
			this.menuItemViewTypeQ.Shortcut = System.Windows.Forms.Shortcut.F7;
			this.menuItemViewTypeQ.Text = "慣性トルク(&Q)";
			this.menuItemViewTypeQ.Click += new System.EventHandler(this.menuItemViewTypeQ_Click);
			// 
			// menuItemSet
			// 
			this.menuItemSet.Index = 2;
			this.menuItemSet.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemSetTime});
			this.menuItemSet.Text = "設定(&S)";
			// 
			// menuItemSetTime
			// 
			this.menuItemSetTime.Index = 0;
			this.menuItemSetTime.Text = "サイクルタイムを設定(&T)...";
			this.menuItemSetTime.Click += new System.EventHandler(this.menuItemSetTime_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 3;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemHelpTopic,
																						 this.menuItem2,
																						 this.menuItemAbout});
			this.menuItemHelp.Text = "ヘルプ(&H)";
			// 
			// menuItemHelpTopic
			// 
			this.menuItemHelpTopic.Index = 0;
			this.menuItemHelpTopic.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.menuItemHelpTopic.Text = "トピックの検索(&H)...";
			this.menuItemHelpTopic.Click += new System.EventHandler(this.menuItemHelpTopic_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "-";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 2;
			this.menuItemAbout.Text = "バージョン情報(&A)...";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(792, 545);
			this.Controls.Add(this.pictureBoxMain);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.toolBar1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject ("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Timing Diagram Designer";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.DoEvents();
			Application.Run(new Form1(args));
		}

		//----- Utilities ---------------------------------------------

		private float ToX(double d)
		{
			// Maps degrees to pixels. For example, a 792-pixel-wide box gives FieldScaleX = (792 -
			// 100) / 360 ≈ 1.92, so 180 degrees lands at 50 + 346 = 396.
			return FieldDX + (float)d * FieldScaleX;
		}

		private float ToY(double d)
		{
			// The value is subtracted because pixel rows grow downward, so positive heights appear
			// above the zero line at FieldDY.
			return FieldDY - (float)d * FieldScaleY;
		}

		/// <summary>
		/// Inverse of ToX; it turns mouse pixels back into degrees, and YTo does the same for
		/// heights.
		/// </summary>
		private double XTo(float a)
		{
			return (a - FieldDX) / FieldScaleX;
		}

		private double YTo(float a)
		{
			return (FieldDY - a) / FieldScaleY;
		}

		/// <summary>
		/// Puts degree 0 at MARGIN, degree 360 at the right margin, and the zero line at half
		/// height with plus and minus RangeY just MARGIN inside the top and bottom. Height/2 uses
		/// integer division: a 487-pixel box gives FieldDY 243 and, for RangeY 100, FieldScaleY =
		/// (243 - 50) / 100 = 1.93. When every displacement is zero, DrawAll returns early for the
		/// derived plots and the fit command keeps the old range.
		/// </summary>
		private void CalcField(double RangeY)
		{
			FieldDX = MARGIN;
			FieldDY = pictureBoxMain.Height / 2;
			FieldScaleX = (float)((pictureBoxMain.Width - 2 * MARGIN) / 360d);
			FieldScaleY = (float)((pictureBoxMain.Height / 2 - MARGIN) / RangeY);
		}

		/// <summary>
		/// Drawing methods only add to the buffer, so a full redraw starts by wiping it here.
		/// </summary>
		private void DrawClear()
		{
			Graphics g = Graphics.FromImage(bmp);
			g.Clear(Color.White);
			g.Dispose();
		}

		/// <summary>
		/// Draws the 0 and 360 degree verticals spanning plus and minus RangeY, the zero line and
		/// their labels. Callers pass the same range they gave CalcField, so the lines meet the
		/// plot's limits.
		/// </summary>
		private void DrawAxis(double RangeY)
		{
			Graphics g = Graphics.FromImage(bmp);
			Pen pen = new Pen(Color.Black, 1);
			SolidBrush solid = new SolidBrush(Color.Black);
			Font font = new Font("MS UI Gothic" , 9);

			g.DrawLine(pen, ToX(0), ToY(-RangeY), ToX(0), ToY(RangeY));
			g.DrawLine(pen, ToX(360), ToY(-RangeY), ToX(360), ToY(RangeY));
			g.DrawLine(pen, ToX(0), ToY(0), ToX(360), ToY(0));

			g.DrawString("0", font, solid, 10, ToY(0));
			g.DrawString("0", font, solid, ToX(0), ToY(-RangeY));
			g.DrawString("360", font, solid, ToX(360), ToY(-RangeY));

			g.Dispose();
		}

		/// <summary>
		/// Labels the top and bottom of the vertical range at the left margin, rounded to two
		/// decimals; only the drawing-mode redraws call it.
		/// </summary>
		private void DrawRangeY(double RangeY)
		{
			Graphics g = Graphics.FromImage(bmp);
			SolidBrush solid = new SolidBrush(Color.Black);
			Font font = new Font("MS UI Gothic" , 9);

			g.DrawString(Math.Round(RangeY, 2).ToString(), font, solid, 10, ToY(RangeY));
			g.DrawString(Math.Round(-RangeY, 2).ToString(), font, solid, 10, ToY(-RangeY));

			g.Dispose();
		}

		/// <summary>
		/// Annotates the timing view. Each cam segment gets a dashed horizontal line labelled with
		/// its end height, and a double-headed arrow along the top edge spanning the segment with
		/// its curve name centred above. Every point after the first gets a dashed vertical line
		/// labelled with its degree at the bottom. gb draws antialiased and gf does not; both draw
		/// on the same buffer.
		/// </summary>
		private void DrawProperty(double RangeY)
		{
			int i;

			Graphics gb = Graphics.FromImage(bmp);
			Graphics gf = Graphics.FromImage(bmp);
			gb.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = new Pen(Color.Cyan, 1);
			Pen pen1 = new Pen(Color.Cyan, 1);
			pen.DashStyle = DashStyle.Dash;
			SolidBrush solid = new SolidBrush(Color.Black);
			Font font = new Font("MS UI Gothic" , 9);

			for(i = 1; i < NumberTD; i++)
			{
				if(TD[i].Curve != "None")
				{
					gf.DrawLine(pen, ToX(0), ToY(TD[i].Y), ToX(360), ToY(TD[i].Y));
					gf.DrawString(Math.Round(TD[i].Y, 2).ToString(), font, solid, 10, ToY(TD[i].Y));

					gb.DrawLine(pen1, ToX(TD[i-1].X), ToY(RangeY), ToX(TD[i].X), ToY(RangeY));
					// These four short strokes form arrowheads 12 pixels long and 3 pixels wide at
					// both ends of the span.
					gb.DrawLine(pen1, ToX(TD[i-1].X), ToY(RangeY), ToX(TD[i-1].X) + 12, ToY(RangeY) + 3);
					gb.DrawLine(pen1, ToX(TD[i-1].X), ToY(RangeY), ToX(TD[i-1].X) + 12, ToY(RangeY) - 3);
					gb.DrawLine(pen1, ToX(TD[i].X), ToY(RangeY), ToX(TD[i].X) - 12, ToY(RangeY) + 3);
					gb.DrawLine(pen1, ToX(TD[i].X), ToY(RangeY), ToX(TD[i].X) - 12, ToY(RangeY) - 3);
					gb.DrawString(TD[i].Curve, font, solid, ToX((TD[i].X + TD[i-1].X)/2) - 9, ToY(RangeY) - 17);
				}
				gf.DrawLine(pen, ToX(TD[i].X), ToY(-RangeY), ToX(TD[i].X), ToY(RangeY));
				gf.DrawString(Math.Round(TD[i].X, 2).ToString(), font, solid, ToX(TD[i].X), ToY(-RangeY));
			}

			gb.Dispose();
			gf.Dispose();
		}

		/// <summary>
		/// Overdraws segment Index in thick red to mark the one being edited; Index must be at
		/// least 1, since the segment starts at TD[Index-1].
		/// </summary>
		private void DrawEmphasis(int Index)
		{
			Graphics g = Graphics.FromImage(bmp);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = new Pen(Color.Red, 3);

			g.DrawLine(pen, ToX(TD[Index-1].X), ToY(TD[Index-1].Y), ToX(TD[Index].X), ToY(TD[Index].Y));
			g.Dispose();
		}

		/// <summary>
		/// Rubber-band line from the last fixed point TD[Index-1] to the pointer; MouseMove passes
		/// NumberTD, so the line starts at the newest point.
		/// </summary>
		private void DrawTemp(int Index, double X, double Y){
			Graphics g = Graphics.FromImage(bmp);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = new Pen(Color.SkyBlue, 2);

			g.DrawLine(pen, ToX(TD[Index-1].X), ToY(TD[Index-1].Y), ToX(X), ToY(Y));
			g.Dispose();
		}

		/// <summary>
		/// Full redraw of the selected view from a cleared buffer. Each case sets the scale with
		/// CalcField before drawing, because the derived plots use their own ranges.
		/// </summary>
		private void DrawAll()
		{
			DrawClear();

			// For velocity and the plots after it, a diagram whose displacements are all zero
			// would pass a zero range to CalcField, so only the cleared buffer is shown.
			if( (TypeView > 1) && (Math.Max(MaxS, Math.Abs(MinS)) < 1e-10) ) return;

			// Each derived plot is scaled by its own largest magnitude so its curve fills the
			// height, while views 0 and 1 share RangeY.
			switch (TypeView)
			{
				case 0:
					CalcField(RangeY);
					DrawProperty(RangeY);
					DrawAxis(RangeY);
					DrawTD(NumberTD);
					break;
				case 1:
					CalcField(RangeY);
					DrawAxis(RangeY);
					DrawS();
					break;
				case 2:
					CalcField(Math.Max(MaxV, Math.Abs(MinV)));
					DrawAxis(Math.Max(MaxV, Math.Abs(MinV)));
					DrawV();					
					break;
				case 3:
					CalcField(Math.Max(MaxA, Math.Abs(MinA)));
					DrawAxis(Math.Max(MaxA, Math.Abs(MinA)));
					DrawA();					
					break;
				case 4:
					CalcField(Math.Max(MaxJ, Math.Abs(MinJ)));
					DrawAxis(Math.Max(MaxJ, Math.Abs(MinJ)));
					DrawJ();
					break;
				case 5:
					CalcField(Math.Max(MaxQ, Math.Abs(MinQ)));
					DrawAxis(Math.Max(MaxQ, Math.Abs(MinQ)));
					DrawQ();					
					break;
			}


		}

		/// <summary>
		/// Draws straight lines joining points 0 to Index-1, which is Index-1 segments; cam
		/// segments appear here as straight ramps, not as their curves.
		/// </summary>
		private void DrawTD(int Index)
		{
			int i;

			Graphics g = Graphics.FromImage(bmp);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = new Pen(Color.Blue, 2);
			pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
			pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;

			for(i = 1; i < Index; i++)
			{
				g.DrawLine(pen, ToX(TD[i-1].X), ToY(TD[i-1].Y), 
					ToX(TD[i].X), ToY(TD[i].Y));
			}

			g.Dispose();
		}

		/// <summary>
		/// Builds one polyline for displacement, starting at the origin. A dwell adds only its end
		/// point, so it draws straight from the previous sample. A cam segment is sampled with k
		/// stepping by 1/(span in degrees), about one sample per degree: a 30-degree span gives k =
		/// 0, 1/30, 2/30 and so on below 1, followed by its exact end point.
		/// </summary>
		private void DrawS()
		{
			int i, j;
			double k;
			System.Drawing.PointF[] p = new System.Drawing.PointF[MAX_TD];

			p[0].X = ToX(0);
			p[0].Y = ToY(0);

			j=1;

			Graphics g = Graphics.FromImage(bmp);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = new Pen(Color.Lime, 2);

			for(i=1; i<NumberTD; i++)
			{
				if(TD[i].Curve != "None")
				{
					// A cam segment that follows a dwell is evaluated forward from its start
					// height. One that follows another cam segment is evaluated at 1-k and
					// anchored at its end height. For i = 1 this test reads TD[0].Curve, which
					// closing the cycle copies from the last segment.
					if(TD[i-1].Curve == "None")
					{
						for(k = 0; k < 1; k += 1/(TD[i].X-TD[i-1].X))
						{
							p[j].X = ToX(TD[i-1].X + k * (TD[i].X - TD[i-1].X));
							p[j].Y = 
								ToY(TD[i-1].Y + CamCurve.F(TD[i].Curve, 0, k) * (TD[i].Y - TD[i-1].Y));
							j++;
						}
					}
					else
					{
						for(k = 0; k < 1; k += 1/(TD[i].X-TD[i-1].X))
						{
							p[j].X = ToX(TD[i-1].X + k * (TD[i].X - TD[i-1].X));
							p[j].Y = 
								ToY(TD[i].Y + CamCurve.F(TD[i].Curve, 0, 1-k) * (TD[i-1].Y - TD[i].Y));
							j++;
						}
					}
					p[j].X = ToX(TD[i].X);
					p[j].Y = ToY(TD[i].Y);
					j++;
				}
				else
				{
					p[j].X = ToX(TD[i].X);
					p[j].Y = ToY(TD[i].Y);
					j++;
				}

			}
			for(i=1; i<j; i++)
			{
				g.DrawLine(pen, p[i-1], p[i]);
			}
			g.Dispose();
		}

		/// <summary>
		/// Uses the same sampling as DrawS, but calls F with order 1, multiplies by a per-segment
		/// scale l, and plots each dwell as a zero line from its start to its end.
		/// </summary>
		private void DrawV()
		{
			int i, j=0;
			double k, l, m, n;
			System.Drawing.PointF[] p = new System.Drawing.PointF[MAX_TD];

			Graphics g = Graphics.FromImage(bmp);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = new Pen(Color.Aqua, 2);

			for(i=1; i<NumberTD; i++)
			{
				if(TD[i].Curve != "None")
				{
					// m is the rise and n is the segment's time, its share of 360 degrees times
					// CycleTime, giving l = m/n/1000. For a rise of 100 over 90 degrees of a 1 s
					// cycle, n = 0.25 and l = 0.4. The 1000 matches the metre units shown in the
					// status bar.
					m=TD[i].Y - TD[i-1].Y;
					n=CycleTime/360 * (TD[i].X - TD[i-1].X);
					l=m/n/1000;
					if(TD[i-1].Curve == "None")
					{
						for(k = 0; k < 1; k += 1/(TD[i].X-TD[i-1].X))
						{
							p[j].X = ToX(TD[i-1].X + k * (TD[i].X - TD[i-1].X));
							p[j].Y = ToY(l * CamCurve.F(TD[i].Curve, 1, k));
							j++;
						}
						p[j].X = ToX(TD[i].X);
						p[j].Y = ToY(l * CamCurve.F(TD[i].Curve, 1, 1));
						j++;
					}
					else
					{
						// In this 1-k branch the velocity keeps the sign of l, as DrawJ does,
						// while DrawA and DrawQ negate it.
						for(k = 0; k < 1; k += 1/(TD[i].X-TD[i-1].X))
						{
							p[j].X = ToX(TD[i-1].X + k * (TD[i].X - TD[i-1].X));
							p[j].Y = ToY(l * CamCurve.F(TD[i].Curve, 1, 1-k));
							j++;
						}
						p[j].X = ToX(TD[i].X);
						p[j].Y = ToY(l * CamCurve.F(TD[i].Curve, 1, 0));
						j++;
					}

				}
				else
				{
					p[j].X = ToX(TD[i-1].X);
					p[j].Y = ToY(0);
					j++;
					p[j].X = ToX(TD[i].X);
					p[j].Y = ToY(0);
					j++;
				}

			}
			for(i=1; i<j; i++)
			{
				g.DrawLine(pen, p[i-1], p[i]);
			}
			g.Dispose();
		}

		private void DrawA()
		{
			int i, j=0;
			double k, l, m, n;
			System.Drawing.PointF[] p = new System.Drawing.PointF[MAX_TD];

			Graphics g = Graphics.FromImage(bmp);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = new Pen(Color.Magenta, 2);

			for(i=1; i<NumberTD; i++)
			{
				if(TD[i].Curve != "None")
				{
					// Here l divides by n twice; the same rise of 100 over 0.25 s gives 100 /
					// 0.0625 / 1000 = 1.6.
					m=TD[i].Y - TD[i-1].Y;
					n=CycleTime/360 * (TD[i].X - TD[i-1].X);
					l=m/n/n/1000;
					if(TD[i-1].Curve == "None")
					{
						for(k = 0; k < 1; k += 1/(TD[i].X-TD[i-1].X))
						{
							p[j].X = ToX(TD[i-1].X + k * (TD[i].X - TD[i-1].X));
							p[j].Y = ToY(l * CamCurve.F(TD[i].Curve, 2, k));
							j++;
						}
						p[j].X = ToX(TD[i].X);
						p[j].Y = ToY(l * CamCurve.F(TD[i].Curve, 2, 1));
						j++;
					}
					else
					{
						for(k = 0; k < 1; k += 1/(TD[i].X-TD[i-1].X))
						{
							p[j].X = ToX(TD[i-1].X + k * (TD[i].X - TD[i-1].X));
							p[j].Y = ToY(-l * CamCurve.F(TD[i].Curve, 2, 1-k));
							j++;
						}
						p[j].X = ToX(TD[i].X);
						p[j].Y = ToY(-l * CamCurve.F(TD[i].Curve, 2, 0));
						j++;
					}

				}
				else
				{
					p[j].X = ToX(TD[i-1].X);
					p[j].Y = ToY(0);
					j++;
					p[j].X = ToX(TD[i].X);
					p[j].Y = ToY(0);
					j++;
				}

			}
			for(i=1; i<j; i++)
			{
				g.DrawLine(pen, p[i-1], p[i]);
			}
			g.Dispose();
		}

		private void DrawJ()
		{
			int i, j=0;
			double k, l, m, n;
			System.Drawing.PointF[] p = new System.Drawing.PointF[MAX_TD];

			Graphics g = Graphics.FromImage(bmp);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = new Pen(Color.Olive, 2);

			for(i=1; i<NumberTD; i++)
			{
				if(TD[i].Curve != "None")
				{
					// Here l divides by n three times; a rise of 100 over 0.25 s gives 100 /
					// 0.015625 / 1000 = 6.4.
					m=TD[i].Y - TD[i-1].Y;
					n=CycleTime/360 * (TD[i].X - TD[i-1].X);
					l=m/n/n/n/1000;
					if(TD[i-1].Curve == "None")
					{
						for(k = 0; k < 1; k += 1/(TD[i].X-TD[i-1].X))
						{
							p[j].X = ToX(TD[i-1].X + k * (TD[i].X - TD[i-1].X));
							p[j].Y = ToY(l * CamCurve.F(TD[i].Curve, 3, k));
							j++;
						}
						p[j].X = ToX(TD[i].X);
						p[j].Y = ToY(l * CamCurve.F(TD[i].Curve, 3, 1));
						j++;
					}
					else
					{
						for(k = 0; k < 1; k += 1/(TD[i].X-TD[i-1].X))
						{
							p[j].X = ToX(TD[i-1].X + k * (TD[i].X - TD[i-1].X));
							p[j].Y = ToY(l * CamCurve.F(TD[i].Curve, 3, 1-k));
							j++;
						}
						p[j].X = ToX(TD[i].X);
						p[j].Y = ToY(l * CamCurve.F(TD[i].Curve, 3, 0));
						j++;
					}

				}
				else
				{
					p[j].X = ToX(TD[i-1].X);
					p[j].Y = ToY(0);
					j++;
					p[j].X = ToX(TD[i].X);
					p[j].Y = ToY(0);
					j++;
				}

			}
			for(i=1; i<j; i++)
			{
				g.DrawLine(pen, p[i-1], p[i]);
			}
			g.Dispose();
		}

		private void DrawQ()
		{
			int i, j=0;
			double k, l, m, n;
			System.Drawing.PointF[] p = new System.Drawing.PointF[MAX_TD];

			Graphics g = Graphics.FromImage(bmp);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = new Pen(Color.Gray, 2);

			for(i=1; i<NumberTD; i++)
			{
				if(TD[i].Curve != "None")
				{
					// l = m² / n³ / 10⁶, and each sample multiplies the order-1 and order-2 values
					// of F at the same k. A rise of 100 over 0.25 s gives 10000 / 0.015625 / 10⁶ =
					// 0.64.
					m = TD[i].Y - TD[i-1].Y;
					n = CycleTime/360 * (TD[i].X - TD[i-1].X);
					l = m * m/n/n/n/1000/1000;
					if(TD[i-1].Curve == "None")
					{
						for(k = 0; k < 1; k += 1/(TD[i].X-TD[i-1].X))
						{
							p[j].X = ToX(TD[i-1].X + k * (TD[i].X - TD[i-1].X));
							p[j].Y = ToY(
								l * CamCurve.F(TD[i].Curve, 1, k) * CamCurve.F(TD[i].Curve, 2, k));
							j++;
						}
						p[j].X = ToX(TD[i].X);
						p[j].Y = ToY(
							l * CamCurve.F(TD[i].Curve, 1, 1) * CamCurve.F(TD[i].Curve, 2, 1));
						j++;
					}
					else
					{
						for(k = 0; k < 1; k += 1/(TD[i].X-TD[i-1].X))
						{
							p[j].X = ToX(TD[i-1].X + k * (TD[i].X - TD[i-1].X));
							p[j].Y = ToY(-l * CamCurve.F(TD[i].Curve, 1, 1-k) * CamCurve.F(TD[i].Curve, 2, 1-k));
							j++;
						}
						p[j].X = ToX(TD[i].X);
						p[j].Y = ToY(-l * CamCurve.F(TD[i].Curve, 1, 0) * CamCurve.F(TD[i].Curve, 2, 0));
						j++;
					}

				}
				else
				{
					p[j].X = ToX(TD[i-1].X);
					p[j].Y = ToY(0);
					j++;
					p[j].X = ToX(TD[i].X);
					p[j].Y = ToY(0);
					j++;
				}

			}
			for(i=1; i<j; i++)
			{
				g.DrawLine(pen, p[i-1], p[i]);
			}
			g.Dispose();
		}

		/// <summary>
		/// Linear search of the loaded cam table. It returns the last row whose Name equals name,
		/// or -1 when none does; the segment dialog relies on this index matching the position of
		/// NameJ in its list.
		/// </summary>
		private int GetIndex(string name)
		{
			int j, ans = -1;
			for(j = 0; j < NumberCam; j++)
			{
				if(CamProperty[j].Name == name)ans = j;
			}
			return ans;
		}

		/// <summary>
		/// Recomputes all extremes from scratch over the cam segments; dwells add nothing, so a
		/// pair stays at 0 when no segment pushes it. For each segment, the rise and its duration
		/// give a scale for each order, and the table coefficients turn that scale into peak
		/// values. Velocity uses VM, acceleration uses AMM and APM, jerk uses JMM and JPM, and
		/// inertia torque uses QMM and QPM. It must run again after CycleTime or any point changes,
		/// because the fit command, DrawAll and the status bar read these fields.
		/// </summary>
		private void CalcCamProperty()
		{
			int i;
			double Value, Time, Scale, Rise;
			MaxS = 0;
			MinS = 0;
			MaxV = 0;
			MinV = 0;
			MaxA = 0;
			MinA = 0;
			MaxJ = 0;
			MinJ = 0;
			MaxQ = 0;
			MinQ = 0;

			for(i = 1; i < NumberTD; i++)
			{
				if(TD[i].Curve != "None")
				{
					// Displacement extremes use only the end heights of cam segments.
					Value = TD[i].Y;
					if(Value > MaxS)MaxS = Value;
					if(Value < MinS)MinS = Value;
					Rise = (TD[i].Y - TD[i-1].Y);
					Time = CycleTime/360 * (TD[i].X - TD[i-1].X);
					Scale = Rise/Time/1000;
					// OpenData refuses curve names missing from CamProperty.csv, for which GetIndex
					// would return -1 here.
					Value = Scale * CamProperty[GetIndex(TD[i].Curve)].VM;
					if(Value > MaxV)MaxV = Value;
					if(Value < MinV)MinV = Value;
					Scale = Rise/(Time*Time)/1000;
					Value = Scale * CamProperty[GetIndex(TD[i].Curve)].AMM;
					if(Value > MaxA)MaxA = Value;
					if(Value < MinA)MinA = Value;
					Value = Scale * CamProperty[GetIndex(TD[i].Curve)].APM;
					if(Value > MaxA)MaxA = Value;
					if(Value < MinA)MinA = Value;
					Scale = Rise/(Time*Time*Time)/1000;
					Value = Scale * CamProperty[GetIndex(TD[i].Curve)].JMM;
					if(Value > MaxJ)MaxJ = Value;
					if(Value < MinJ)MinJ = Value;
					Value = Scale * CamProperty[GetIndex(TD[i].Curve)].JPM;
					if(Value > MaxJ)MaxJ = Value;
					if(Value < MinJ)MinJ = Value;
					Scale = Rise*Rise/(Time*Time*Time)/1000/1000;
					Value = Scale * CamProperty[GetIndex(TD[i].Curve)].QMM;
					if(Value > MaxQ)MaxQ = Value;
					if(Value < MinQ)MinQ = Value;
					Value = Scale * CamProperty[GetIndex(TD[i].Curve)].QPM;
					if(Value > MaxQ)MaxQ = Value;
					if(Value < MinQ)MinQ = Value;
				}
			}
		}

		/// <summary>
		/// Resets to an untitled diagram holding only the origin, in drawing mode. SetTypeDraw runs
		/// before the timing-view click, so that click redraws the empty diagram with the derived
		/// views already disabled. SectionCam true makes the first click add a cam segment.
		/// </summary>
		private void InitializeNew()
		{
			NumberTD = 1;
			TD[0].X = 0;
			TD[0].Y = 0;
			TD[0].Curve = "None";
			SectionCam = true;
			RangeY = RANGE_Y_DEFAULT;
			CalcField(RangeY);
			CycleTime = CYCLE_TIME_DEFAULT;
			SetTypeDraw();
			menuItemViewTypeT.PerformClick();
			PathTD = "";
			NameTD = "Untitled";
			IsChange = false;
			this.Text = NameTD + " - Timing Diagram Designer";
		}


		//----- Events ------------------------------------------------

		private void Form1_Load(object sender, System.EventArgs e)
		{
			int i;
			
			// The form may have been scaled to its font after the last SizeChanged, so the back
			// buffer is sized again to the picture box as it is now.
			Form1_SizeChanged(this, EventArgs.Empty);

			string Temp;
			// Encoding.Default reads the file in the system's ANSI code page.
			Encoding Code = Encoding.Default;

			StreamReader srd = null;
			try{
				i = 0;
				// Each line must hold ten comma-separated fields in the order Name, NameE, NameJ,
				// VM, APM, AMM, JPM, JMM, QPM, QMM. A line with fewer commas, a field that is not
				// a number, or a row beyond MAX_CAM throws, and any of these closes the form after
				// the message.
				srd = new StreamReader(Application.StartupPath + "\\" + FILE_CAM_PARAMETER, Code);

				// CamProperty.csv を読み込む
				while( (Temp = srd.ReadLine()) != null ){
					CamProperty[i].Name = Temp.Substring(0, Temp.IndexOf(","));
					Temp = Temp.Substring(Temp.IndexOf(",") + 1);
					CamProperty[i].NameE = Temp.Substring(0, Temp.IndexOf(","));
					Temp = Temp.Substring(Temp.IndexOf(",") + 1);
					CamProperty[i].NameJ = Temp.Substring(0, Temp.IndexOf(","));
					Temp = Temp.Substring(Temp.IndexOf(",") + 1);
					CamProperty[i].VM = Double.Parse(Temp.Substring(0, Temp.IndexOf(",")));
					Temp = Temp.Substring(Temp.IndexOf(",") + 1);
					CamProperty[i].APM = Double.Parse(Temp.Substring(0, Temp.IndexOf(",")));
					Temp = Temp.Substring(Temp.IndexOf(",") + 1);
					CamProperty[i].AMM = Double.Parse(Temp.Substring(0, Temp.IndexOf(",")));
					Temp = Temp.Substring(Temp.IndexOf(",") + 1);
					CamProperty[i].JPM = Double.Parse(Temp.Substring(0, Temp.IndexOf(",")));
					Temp = Temp.Substring(Temp.IndexOf(",") + 1);
					CamProperty[i].JMM = Double.Parse(Temp.Substring(0, Temp.IndexOf(",")));
					Temp = Temp.Substring(Temp.IndexOf(",") + 1);
					CamProperty[i].QPM = Double.Parse(Temp.Substring(0, Temp.IndexOf(",")));
					Temp = Temp.Substring(Temp.IndexOf(",") + 1);
					CamProperty[i].QMM = Double.Parse(Temp);
					i++;
				}
				
				NumberCam = i;
				
			}catch (Exception){
				MessageBox.Show(FILE_CAM_PARAMETER + " が開けません。", "Error", MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
				this.Close();
				return;
			}finally{
				if(srd != null)srd.Close();
			}

			// A blank diagram is set up before any command-line file is opened, so a failed open
			// still leaves a usable blank diagram.
			InitializeNew();

			if(PathDragAndDrop != null)
			{
				FileOpen(PathDragAndDrop);
			}
		}

		/// <summary>
		/// Rebuilds the back buffer at the box's new size; a zero width or height, as when the
		/// window is minimized, is skipped because a Bitmap cannot have it.
		/// </summary>
		private void Form1_SizeChanged(object sender, System.EventArgs e)
		{
			if(pictureBoxMain.Width <= 0) return;
			if(pictureBoxMain.Height <= 0) return;

			CalcField(RangeY);
			if(bmp != null)bmp.Dispose();
			bmp = new Bitmap(pictureBoxMain.Width, pictureBoxMain.Height);
			// Drawing mode redraws only the fixed parts, and the rubber-band line returns on the
			// next mouse move; edit mode redraws the current view.
			switch (TypeEdit)
			{
				case 0:
					DrawAxis(RangeY);
					DrawRangeY(RangeY);
					DrawTD(NumberTD-1);
					break;
				case 1:
					DrawAll();
					break;
			}
			pictureBoxMain.Refresh();
		}

		private void pictureBoxMain_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			double X = XTo(e.X);
			double Y = YTo(e.Y);

			switch(TypeEdit)
			{
				case 0:
					// Previews the next segment where a click would place it: at least one degree
					// past the last point, and level with that point for a dwell.
					if(X < TD[NumberTD-1].X + 1)X = TD[NumberTD-1].X + 1;
					if(SectionCam == false)Y = TD[NumberTD-1].Y;
					DrawClear();
					DrawAxis(RangeY);
					DrawRangeY(RangeY);
					DrawTD(NumberTD);
					DrawTemp(NumberTD, X, Y);
					pictureBoxMain.Refresh();
					break;
			}

			// The status bar shows the raw pointer position, before the clamping above.
			sbpXY.Text = Math.Round(XTo(e.X), 2).ToString() + " , " + Math.Round(YTo(e.Y), 2).ToString();
		}

		/// <summary>
		/// In drawing mode a click fixes the next point; in edit mode a click inside a cam segment
		/// opens the dialog for that segment.
		/// </summary>
		private void pictureBoxMain_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int i, j;
			double X = XTo(e.X);
			double Y = YTo(e.Y);

			switch (TypeEdit)
			{
				case 0:
					if(e.Button == System.Windows.Forms.MouseButtons.Left)
					{
						// A click within six degrees of the end, or one pushed there by the
						// one-degree spacing, closes the cycle: the last point is forced to
						// (360, 0) so the diagram returns to its start height.
						if(X < TD[NumberTD-1].X + 1)X = TD[NumberTD-1].X + 1;
						// With the last point at 300, a click at 320 adds a point at 320, while a
						// click at 355 closes the cycle.
						if(X < 354)
						{
							if(SectionCam == true)
							{
								TD[NumberTD].X = X;
								TD[NumberTD].Y = Y;
								TD[NumberTD].Curve = TD_TYPE_DEFAULT;
							}
							else
							{
								// A dwell keeps the previous height wherever the click was.
								TD[NumberTD].X = X;
								TD[NumberTD].Y = TD[NumberTD-1].Y;
								TD[NumberTD].Curve = "None";
							}
							NumberTD++;
						}
						else
						{
							// TD[0].Curve copies the closing segment's kind, so the drawing
							// methods treat the first segment as following it.
							TD[NumberTD].X = 360;
							TD[NumberTD].Y = 0;
							if(SectionCam == true)
							{
								TD[NumberTD].Curve = TD_TYPE_DEFAULT;
								TD[0].Curve = TD_TYPE_DEFAULT;
							}
							else
							{
								// For a closing dwell, the point before it is lowered to 0 as
								// well, so the dwell stays flat.
								TD[NumberTD-1].Y = 0;
								TD[NumberTD].Curve = "None";
								TD[0].Curve = "None";
							}
							NumberTD++;
							// Switching to edit mode computes the extremes that the fit command
							// just below needs.
							SetTypeEdit();
							IsChange = true;
							this.Text = NameTD + "* - Timing Diagram Designer";
							menuItemViewFit.PerformClick();
						}
					}
					// The toggle runs for every button, so a click with a button other than the
					// left one switches the kind of the next segment without adding a point.
					SectionCam = !SectionCam;
					break;
				case 1:
					for(i = 1; i < NumberTD; i++)
					{
						// Only a click strictly inside a cam segment's degree span opens the
						// dialog; dwell segments are not edited here.
						if((TD[i].Curve != "None")&&(X > TD[i-1].X)&&(X < TD[i].X))
						{
							// The segment is highlighted on the timing view, whatever view is
							// selected, and the selected view is restored after the dialog closes.
							int TypeViewTemp = TypeView;
							TypeView = 0;
							DrawAll();
							DrawEmphasis(i);
							pictureBoxMain.Refresh();
							FormEditTD fet = new FormEditTD();
							// The list is filled in table order, so SelectedIndex and CamProperty
							// indices correspond in both directions.
							for(j = 0; j < NumberCam; j++)
							{
								fet.comboBoxCurve.Items.Add(CamProperty[j].NameJ);
							}
							fet.comboBoxCurve.SelectedIndex = GetIndex(TD[i].Curve);
							fet.StartT = TD[i-1].X;
							fet.EndT = TD[i].X;
							fet.StartS = TD[i-1].Y;
							fet.EndS = TD[i].Y;
							DialogResult dr = fet.ShowDialog();
							if(dr == DialogResult.OK)
							{
								// A SelectedIndex of -1 makes this lookup throw, and the segment
								// falls back to the default curve.
								try
								{
									TD[i].Curve = CamProperty[fet.comboBoxCurve.SelectedIndex].Name;
								}
								catch
								{
									TD[i].Curve = TD_TYPE_DEFAULT;
								}
								// The start moves only when i > 1, which keeps TD[0] in place, and
								// the end moves only before the last point, which keeps the cycle
								// end. Each new X must also lie more than one degree inside its
								// neighbours; otherwise the entered value is ignored.
								if((i > 1)&&(fet.StartT > TD[i-2].X + 1)&&(fet.StartT < TD[i].X - 1))TD[i-1].X = fet.StartT;
								if((i < NumberTD-1)&&(fet.EndT > TD[i-1].X + 1)&&(fet.EndT < TD[i+1].X - 1))TD[i].X = fet.EndT;
								// The start height goes to the segment's start point and back
								// through any dwells before it, stopping at the first cam point.
								// The end height goes to the end point and forward through the
								// dwells that follow.
								for(j = i-1; j > 0; j--)
								{
									TD[j].Y = fet.StartS;
									if(TD[j].Curve != "None")break;
								}
								for(j = i; j < NumberTD-1; j++)
								{
									TD[j].Y = fet.EndS;
									if(TD[j+1].Curve != "None")break;
								}
								// The cycle is then held at zero at both ends. Points up to the
								// start of the first cam segment, and points back from the end to
								// the last cam point, end at 0 whatever was entered for them.
								for(j = 0; j < NumberTD; j++)
								{
									TD[j].Y = 0;
									if(TD[j+1].Curve != "None")break;
								}
								for(j = NumberTD-1; j >= 0; j--)
								{
									TD[j].Y = 0;
									if(TD[j].Curve != "None")break;
								}
								// Keeps TD[0].Curve equal to the closing segment's kind, as
								// closing the cycle set it.
								TD[0].Curve = TD[NumberTD-1].Curve;
								CalcCamProperty();
								IsChange = true;
								this.Text = NameTD + "* - Timing Diagram Designer";
							}
							TypeView = TypeViewTemp;
							DrawAll();
						}
					}
					break;
			}
			pictureBoxMain.Refresh();
		}

		/// <summary>
		/// Drawing mode: the derived views and the fit command are unavailable, both in the menu
		/// and on toolbar buttons 7 to 11.
		/// </summary>
		private void SetTypeDraw()
		{
			TypeEdit = 0;
			this.menuItemViewTypeS.Enabled = false;
			this.menuItemViewTypeV.Enabled = false;
			this.menuItemViewTypeA.Enabled = false;
			this.menuItemViewTypeJ.Enabled = false;
			this.menuItemViewTypeQ.Enabled = false;
			this.menuItemViewFit.Enabled = false;

			this.toolBar1.Buttons[7].Enabled = false;
			this.toolBar1.Buttons[8].Enabled = false;
			this.toolBar1.Buttons[9].Enabled = false;
			this.toolBar1.Buttons[10].Enabled = false;
			this.toolBar1.Buttons[11].Enabled = false;
		}


		/// <summary>
		/// Edit mode: the extremes are computed first, so the views and the fit command enabled
		/// here have data to show.
		/// </summary>
		private void SetTypeEdit()
		{
			TypeEdit = 1;
			CalcCamProperty();
			this.menuItemViewTypeS.Enabled = true;
			this.menuItemViewTypeV.Enabled = true;
			this.menuItemViewTypeA.Enabled = true;
			this.menuItemViewTypeJ.Enabled = true;
			this.menuItemViewTypeQ.Enabled = true;
			this.menuItemViewFit.Enabled = true;

			this.toolBar1.Buttons[7].Enabled = true;
			this.toolBar1.Buttons[8].Enabled = true;
			this.toolBar1.Buttons[9].Enabled = true;
			this.toolBar1.Buttons[10].Enabled = true;
			this.toolBar1.Buttons[11].Enabled = true;
		}

		/// <summary>
		/// Only copies the back buffer; all drawing happens elsewhere, so this shows whatever was
		/// last drawn.
		/// </summary>
		private void pictureBoxMain_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.DrawImage(bmp, 0, 0);
		}

		/// <summary>
		/// Each view handler checks its own menu item and pushes its own toolbar button, clearing
		/// the other five. It then redraws and fills the status panel with the plot's extremes
		/// rounded to two places, or clears the panel for the timing and displacement views.
		/// </summary>
		private void menuItemViewTypeT_Click(object sender, System.EventArgs e)
		{
			menuItemViewTypeT.Checked = true;
			menuItemViewTypeS.Checked = false;
			menuItemViewTypeV.Checked = false;
			menuItemViewTypeA.Checked = false;
			menuItemViewTypeJ.Checked = false;
			menuItemViewTypeQ.Checked = false;
			toolBar1.Buttons[6].Pushed = true;
			toolBar1.Buttons[7].Pushed = false;
			toolBar1.Buttons[8].Pushed = false;
			toolBar1.Buttons[9].Pushed = false;
			toolBar1.Buttons[10].Pushed = false;
			toolBar1.Buttons[11].Pushed = false;
			TypeView = 0;
			DrawAll();
			pictureBoxMain.Refresh();
			sbpProperty.Text = "";
		}

		private void menuItemViewTypeS_Click(object sender, System.EventArgs e)
		{
			menuItemViewTypeT.Checked = false;
			menuItemViewTypeS.Checked = true;
			menuItemViewTypeV.Checked = false;
			menuItemViewTypeA.Checked = false;
			menuItemViewTypeJ.Checked = false;
			menuItemViewTypeQ.Checked = false;
			toolBar1.Buttons[6].Pushed = false;
			toolBar1.Buttons[7].Pushed = true;
			toolBar1.Buttons[8].Pushed = false;
			toolBar1.Buttons[9].Pushed = false;
			toolBar1.Buttons[10].Pushed = false;
			toolBar1.Buttons[11].Pushed = false;
			TypeView = 1;
			DrawAll();
			pictureBoxMain.Refresh();
			sbpProperty.Text = "";
		}

		private void menuItemViewTypeV_Click(object sender, System.EventArgs e)
		{
			menuItemViewTypeT.Checked = false;
			menuItemViewTypeS.Checked = false;
			menuItemViewTypeV.Checked = true;
			menuItemViewTypeA.Checked = false;
			menuItemViewTypeJ.Checked = false;
			menuItemViewTypeQ.Checked = false;
			toolBar1.Buttons[6].Pushed = false;
			toolBar1.Buttons[7].Pushed = false;
			toolBar1.Buttons[8].Pushed = true;
			toolBar1.Buttons[9].Pushed = false;
			toolBar1.Buttons[10].Pushed = false;
			toolBar1.Buttons[11].Pushed = false;
			TypeView = 2;
			DrawAll();
			pictureBoxMain.Refresh();
			sbpProperty.Text = "最大速度[m/s] : " + Math.Round(MaxV, 2).ToString() + " , 最小速度[m/s] : " + Math.Round(MinV, 2).ToString();
		}

		private void menuItemViewTypeA_Click(object sender, System.EventArgs e)
		{
			menuItemViewTypeT.Checked = false;
			menuItemViewTypeS.Checked = false;
			menuItemViewTypeV.Checked = false;
			menuItemViewTypeA.Checked = true;
			menuItemViewTypeJ.Checked = false;
			menuItemViewTypeQ.Checked = false;
			toolBar1.Buttons[6].Pushed = false;
			toolBar1.Buttons[7].Pushed = false;
			toolBar1.Buttons[8].Pushed = false;
			toolBar1.Buttons[9].Pushed = true;
			toolBar1.Buttons[10].Pushed = false;
			toolBar1.Buttons[11].Pushed = false;
			TypeView = 3;
			DrawAll();
			pictureBoxMain.Refresh();
			sbpProperty.Text = "最大加速度[m/s^2] : " + Math.Round(MaxA, 2).ToString() + " , 最小加速度[m/s^2] : " + Math.Round(MinA, 2).ToString();
		}

		private void menuItemViewTypeJ_Click(object sender, System.EventArgs e)
		{
			menuItemViewTypeT.Checked = false;
			menuItemViewTypeS.Checked = false;
			menuItemViewTypeV.Checked = false;
			menuItemViewTypeA.Checked = false;
			menuItemViewTypeJ.Checked = true;
			menuItemViewTypeQ.Checked = false;
			toolBar1.Buttons[6].Pushed = false;
			toolBar1.Buttons[7].Pushed = false;
			toolBar1.Buttons[8].Pushed = false;
			toolBar1.Buttons[9].Pushed = false;
			toolBar1.Buttons[10].Pushed = true;
			toolBar1.Buttons[11].Pushed = false;
			TypeView = 4;
			DrawAll();
			pictureBoxMain.Refresh();
			sbpProperty.Text = "最大躍動[m/s^3] : " + Math.Round(MaxJ, 2).ToString() + " , 最小躍動[m/s^3] : " + Math.Round(MinJ, 2).ToString();
		}

		private void menuItemViewTypeQ_Click(object sender, System.EventArgs e)
		{
			menuItemViewTypeT.Checked = false;
			menuItemViewTypeS.Checked = false;
			menuItemViewTypeV.Checked = false;
			menuItemViewTypeA.Checked = false;
			menuItemViewTypeJ.Checked = false;
			menuItemViewTypeQ.Checked = true;
			toolBar1.Buttons[6].Pushed = false;
			toolBar1.Buttons[7].Pushed = false;
			toolBar1.Buttons[8].Pushed = false;
			toolBar1.Buttons[9].Pushed = false;
			toolBar1.Buttons[10].Pushed = false;
			toolBar1.Buttons[11].Pushed = true;
			TypeView = 5;
			DrawAll();
			pictureBoxMain.Refresh();
			sbpProperty.Text = "最大慣性トルク[m^2/s^3] : " + Math.Round(MaxQ, 2).ToString() + " , 最小慣性トルク[m^2/s^3] : " + Math.Round(MinQ, 2).ToString();
		}

		/// <summary>
		/// The dialog's range is used only when it is positive; in either case the scale is
		/// recalculated and the diagram redrawn for the current mode.
		/// </summary>
		private void menuItemViewArea_Click(object sender, System.EventArgs e)
		{
			FormEditArea fec = new FormEditArea();
			fec.RangeY = RangeY;
			DialogResult dr = fec.ShowDialog();
			if(dr == DialogResult.OK)
			{
				if(fec.RangeY > 0)RangeY = fec.RangeY;
				CalcField(RangeY);
				switch (TypeEdit)
				{
					case 0:
						DrawAxis(RangeY);
						DrawRangeY(RangeY);
						DrawTD(NumberTD-1);
						break;
					case 1:
						DrawAll();
						break;
				}
				pictureBoxMain.Refresh();
			}
		}

		private void menuItemViewFit_Click(object sender, System.EventArgs e)
		{
			// MaxS 80 and MinS -20 give RangeY 88; a diagram with no displacement keeps its
			// current range, so CalcField never receives zero.
			if(Math.Max(MaxS, Math.Abs(MinS)) > 1e-10)
			{
				RangeY = Math.Max(MaxS, Math.Abs(MinS)) * 1.1;
				CalcField(RangeY);
			}
			DrawAll();
			pictureBoxMain.Refresh();
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("Timing Diagram Designer " 
                + Application.ProductVersion 
				+ " Copyright (C) 2007 Hanako Sample",
				"Timing Diagram Designer のバージョン情報",
				MessageBoxButtons.OK,
				MessageBoxIcon.Information);
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	
		private void menuItemFileNew_Click(object sender, System.EventArgs e)
		{
			// Cancel or a failed save at the prompt keeps the current diagram.
			if(!CheckChange())return;
			InitializeNew();
		}

		private void menuItemSetTime_Click(object sender, System.EventArgs e)
		{
			// Only a positive time is taken, and the extremes are recomputed for it; pressing OK
			// marks the diagram changed even when the time is rejected.
			FormEditCycleTime fes = new FormEditCycleTime();
			fes.CycleTime = CycleTime;
			DialogResult dr = fes.ShowDialog();
			if(dr == DialogResult.OK)
			{
				if(fes.CycleTime > 0)
				{
					CycleTime = fes.CycleTime;
					CalcCamProperty();
				}
				IsChange = true;
				this.Text = NameTD + "* - Timing Diagram Designer";
			}
		}

		private void menuItemFileSaveAs_Click(object sender, System.EventArgs e)
		{
			// A cycle that has not been closed cannot be saved.
			if(TypeEdit == 0)
			{
				MessageBox.Show("作図中のため保存できません。", "Timing Diagram Designer",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			saveFileDialog1.Filter = "Timing Diagram files (*.td)|*.td|All files (*.*)|*.*";
			saveFileDialog1.FilterIndex = 1;
			if(saveFileDialog1.ShowDialog() == DialogResult.OK){
				// PathTD and NameTD take the chosen file before writing.
				PathTD = saveFileDialog1.FileName;
				NameTD = Path.GetFileName(PathTD);
				if(SaveData(PathTD) == false)return;
				IsChange = false;
				this.Text = NameTD + " - Timing Diagram Designer";
			}
		}

		private void menuItemFileSave_Click(object sender, System.EventArgs e)
		{
			// Untitled diagrams go through Save As, which returns without saving if its dialog is
			// cancelled.
			if(PathTD == "")
			{
				menuItemFileSaveAs.PerformClick();
				return;
			}
			if(SaveData(PathTD) == false)return;
			IsChange = false;
			this.Text = NameTD + " - Timing Diagram Designer";
		}

		private void menuItemFileOpen_Click(object sender, System.EventArgs e)
		{
			if(!CheckChange())return;

			openFileDialog1.Filter = "Timing Diagram files (*.td)|*.td|All files (*.*)|*.*";
			openFileDialog1.FilterIndex = 1;
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				FileOpen(openFileDialog1.FileName);
			}
		}

		/// <summary>
		/// Returns true when the caller may discard the diagram: nothing changed, the user chose
		/// No, or the user chose Yes and the save cleared IsChange.
		/// </summary>
		private bool CheckChange()
		{
			if(IsChange)
			{
				DialogResult dr = MessageBox.Show(NameTD + " は更新されています。保存しますか？", "Timing Diagram Designer",
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
				switch(dr)
				{
					case DialogResult.No:
						break;
					case DialogResult.Yes:
						// Choosing Yes on an untitled diagram opens Save As; cancelling that
						// dialog, or a failed save, stops the close or replacement.
						menuItemFileSave.PerformClick();
						if(IsChange)return false;
						break;
					case DialogResult.Cancel:
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Writes the point count, one Curve,X,Y line per point and the cycle time on the last
		/// line, in the layout OpenData reads; numbers use the current culture's formatting. It
		/// shows a message and returns false when writing fails.
		/// </summary>
		private bool SaveData(string SavePath)
		{
			int i;
			Encoding Code = Encoding.Default;

			try{
				using(StreamWriter srd = new StreamWriter(SavePath, false, Code))
				{
					// 保存
					srd.WriteLine(NumberTD.ToString());

					for(i=0; i<NumberTD; i++)
					{
						srd.WriteLine(TD[i].Curve + "," + TD[i].X.ToString() + "," + TD[i].Y.ToString());
					}
					srd.WriteLine(CycleTime.ToString());
				}
			}catch(Exception){
				MessageBox.Show("保存できません。", "Error", MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Loads the file, then enters edit mode, which computes the extremes, fits the range to
		/// them and shows the timing view. This order matters because the fit reads the extremes.
		/// If loading fails, the previous diagram stays.
		/// </summary>
		private void FileOpen(string FileName)
		{
			if(OpenData(FileName) == false)
			{
				return;
			}

			PathTD = FileName;
			NameTD = Path.GetFileName(PathTD);
			SetTypeEdit();
			menuItemViewFit.PerformClick();
			menuItemViewTypeT.PerformClick();
			IsChange = false;
			this.Text = NameTD + " - Timing Diagram Designer";
		}

		private bool OpenData(string OpenPath)
		{
			int i;
			string Temp;
			Encoding Code = Encoding.Default;

			StreamReader srd = null;
			int NumberTDOld = NumberTD;
			// A copy of the points, so the diagram on screen can be put back if the file turns out
			// to be malformed.
			DTD[] TDOld = (DTD[])TD.Clone();

			try{
				srd = new StreamReader(OpenPath, Code);
				// A count above MAX_TD throws on TD and is reported as an unreadable file; the
				// diagram shown before is then put back.
				NumberTD = int.Parse(srd.ReadLine());
				// Each line is split at its first two commas into curve, X and Y; a missing comma
				// or a missing line throws and is handled like any other read error.
				for(i=0; i<NumberTD; i++)
				{
					Temp = srd.ReadLine();
					TD[i].Curve = Temp.Substring(0, Temp.IndexOf(","));
					// A curve missing from CamProperty.csv cannot be evaluated.
					if((TD[i].Curve != "None")&&(GetIndex(TD[i].Curve) < 0))throw new FormatException();
					Temp = Temp.Substring(Temp.IndexOf(",") + 1);
					TD[i].X = Double.Parse(Temp.Substring(0, Temp.IndexOf(",")));
					Temp = Temp.Substring(Temp.IndexOf(",") + 1);
					TD[i].Y = Double.Parse(Temp);
				}
				// The cycle time is the line after the points; its absence also fails the whole
				// open.
				CycleTime = Double.Parse(srd.ReadLine());
			}catch(Exception){
				NumberTD = NumberTDOld;
				TD = TDOld;
				MessageBox.Show("開けません。", "Error", MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
				return false;
			}finally{
				if(srd != null)srd.Close();
			}
			return true;
		}

		private void menuItemHelpTopic_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Any exception while showing help is reported with the help file's name.
				Help.ShowHelp(this, FILE_HELP);
			}
			catch (Exception)
			{
				MessageBox.Show(FILE_HELP + " が開けません。", "Error", MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Forwards the click to the menu item the constructor stored in the Tag, so toolbar and
		/// menu share one handler for each command.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			((MenuItem)e.Button.Tag).PerformClick();
		}

		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing is cancelled when CheckChange says the diagram may not be discarded.
			e.Cancel = !CheckChange();
		}
	}
}
