/*
 * Drives the Lincam linkage and cam designer through its main window and dialogs, and checks the
 * ClassMech solver directly. Small helpers open a Form1, read its members by name through Ui, and
 * build answers for dialogs. Rectangular types coordinates into a point dialog. ClickModel turns a
 * model point into pixels through the dialog's TI transform. Pick looks a joint up at the dialog's
 * current IndexMotion row before clicking it. Tests that raise several dialogs pass Ui.Answer one
 * answer per dialog, in the order the dialogs are expected to appear. Radial and RadialCam build a
 * one-joint radial follower whose cam comes from a diagram written by
 * TimingDiagramDesignerTests.WriteTd.
 */
extern alias LincamApp;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LincamApp::Lincam;
using Xunit;

public class LincamTests
{
	static Form1 Open(params string[] args)
	{
		// Any arguments go to Form1's constructor. StartOpensTheDesignOnTheCommandLine passes a
		// .lc path here to load a design at startup.
		return Ui.Show(new Form1(args));
	}

	static ClassMech Mech(Form1 f)
	{
		return Ui.Get<ClassMech>(f, "Mech");
	}

	static ClassMech.DPoint Point(Form1 f, int row, int joint)
	{
		// Point is indexed by motion row, then joint. Row 0 holds the joints as designed, and
		// later rows hold them at each step of a motion, such as one row per cam degree after
		// CalcCam or the hundred steps of MoveOMPoint.
		return Mech(f).Point[row, joint];
	}

	static void AssertAt(ClassMech.DPoint p, double x, double y, double tolerance = 1e-6)
	{
		// The tolerance is an absolute difference in model units, unlike the int overload of
		// Assert.Equal used elsewhere, which rounds to that many decimal places.
		Assert.Equal(x, p.X, tolerance);
		Assert.Equal(y, p.Y, tolerance);
	}

	static Action<Form> Rectangular(double x, double y)
	{
		// Answers a point dialog by filling both boxes and pressing the rectangular entry button,
		// so the dialog takes (x, y) as typed.
		return d =>
		{
			Ui.Get<TextBox>(d, "textBoxRectangularX").Text = x.ToString();
			Ui.Get<TextBox>(d, "textBoxRectangularY").Text = y.ToString();
			Ui.Click(d, "buttonRectangular_Click");
		};
	}

	/// <summary>Clicks a picker's drawing at a model point.</summary>
	static Action<Form> ClickModel(double x, double y)
	{
		return d =>
		{
			// TI is the dialog's own model-to-pixel transform, so the click lands where that
			// dialog draws the model point, whatever area it shows.
			ClassTransImage ti = Ui.Get<ClassTransImage>(d, "TI");
			Ui.Mouse(d, "pictureBoxMain_MouseDown", MouseButtons.Left, ti.ToX(x), ti.ToY(y));
		};
	}

	/// <summary>Clicks a joint on the picker's drawing.</summary>
	static Action<Form> Pick(int joint)
	{
		return d =>
		{
			// The position is read from the dialog's Mech at the dialog's IndexMotion row, so the
			// joint is found where the picker currently draws it rather than at its row-0 place.
			ClassMech mech = Ui.Get<ClassMech>(d, "Mech");
			ClassMech.DPoint p = mech.Point[Ui.Get<int>(d, "IndexMotion"), joint];
			ClickModel(p.X, p.Y)(d);
		};
	}

	static void AddJoint(Form1 f, double x, double y)
	{
		Ui.Answer(() => Ui.Click(f, "menuItemAddPoint_Click"), Rectangular(x, y));
	}

	static void AddLink(Form1 f, int a, int b)
	{
		// The two pickers appear one after the other, so a is answered first and b second.
		Ui.Answer(() => Ui.Click(f, "menuItemAddLink_Click"), Pick(a), Pick(b));
	}

	static Form1 WithJoints(params double[] xy)
	{
		Form1 f = Open();
		// xy is read as consecutive (x, y) pairs, and joint i comes from xy[2i] and xy[2i+1]. For
		// example, WithJoints(0, 0, 100, 0) gives joint 0 at the origin and joint 1 at (100, 0).
		for (int i = 0; i < xy.Length; i += 2) AddJoint(f, xy[i], xy[i + 1]);
		return f;
	}

	/// <summary>
	/// A radial roller follower: one free joint at (0, 50) driven straight toward (0, 100) by the
	/// diagram, cam centre (0, 0), follower diameter 20.
	/// </summary>
	static Form1 Radial(string td, int lambda = 1, int define = 0)
	{
		Form1 f = WithJoints(0, 50);
		// Direction (0, 100) is where the joint is driven, along a straight line. td may be empty,
		// which leaves the design without a diagram, so CalcCam reports that instead of computing.
		Ui.Answer(() => Ui.Click(f, "menuItemSetOM_Click"), Ui.Ok<FormSetOutMotion>(d =>
		{
			d.TypeOMMotion = 1;
			d.TypeOMDefine = define;
			d.DirectionX = 0;
			d.DirectionY = 100;
			d.PathTD = td;
		}));
		Ui.Answer(() => Ui.Click(f, "menuItemSetCam_Click"), Ui.Ok<FormSetCam>(d => d.Lambda = lambda));
		return f;
	}

	static Form1 RadialCam(int lambda = 1)
	{
		// With a rise of 20, the follower goes from 50 to 70 over 0–90°, dwells at 70 until 180°,
		// and returns to 50 over 180–270°.
		Form1 f = Radial(TimingDiagramDesignerTests.WriteTd("radial.td", height: 20), lambda);
		Ui.Click(f, "menuItemCalcCam_Click");
		// Callers go on to read CamOutline, CamCenterline and the pressure angles, so a failed
		// computation stops here.
		Assert.True(Ui.Get<bool>(f, "IsCam"));
		return f;
	}

	static List<string> Messages(Action body, int count = 1)
	{
		List<string> texts = new List<string>();
		// The same OK answer is repeated count times, so each message box raised by body is closed
		// and its text is appended in order.
		Ui.Answer(body, Enumerable.Repeat(Ui.Message(texts, DialogResult.OK), count).ToArray());
		return texts;
	}

	static string Status(Form1 f, string panel)
	{
		return Ui.Get<StatusBarPanel>(f, panel).Text;
	}

	[Fact]
	public void StartOpensTheDesignOnTheCommandLine()
	{
		string path = Path.Combine(Path.GetTempPath(), "start.lc");
		// Joint 1 at (30, 40) lies 50 from the fixed joint 0, which is the distance Length[0, 1]
		// is checked against. The 200 becomes the area's MaxX.
		File.WriteAllLines(path, new[] { "Lincam files 1.0.0", "200", "150", "-200", "-150", "2",
			"0,0,1,1,0,True", "30,40,1,1,0,False", "1", "1", "0", "0",
			"1", "0", "0", "1", "1", "0", "0", "", "1", "20", "0", "0", "0", "False" });
		Form1 f = Open(path);
		Assert.Equal(2, Mech(f).PointTotal);
		AssertAt(Point(f, 0, 1), 30, 40);
		Assert.True(Mech(f).PointProperty[0].FixConst);
		Assert.Equal(50, Mech(f).Length[0, 1], 9);
		Assert.Equal(200f, Ui.Get<ClassAreaImage>(f, "AI").MaxX);
		Assert.Equal("start.lc - Lincam", f.Text);
		f.Dispose();
	}

	[Fact]
	public void FileMenuSavesOpensRenewsAndAsksBeforeLosingChanges()
	{
		string td = TimingDiagramDesignerTests.WriteTd("design.td");
		string lc = Path.Combine(Path.GetTempPath(), "design.lc");
		Form1 f = WithJoints(0, 0, 100, 0);
		AddLink(f, 0, 1);
		Ui.Set(f, "PathTD", td);
		Ui.Set(f, "PathLC", lc);
		Ui.Click(f, "menuItemFileSave_Click");
		// A diagram beside the design is stored by its bare name.
		Assert.Contains("design.td", File.ReadAllLines(lc));
		Assert.Equal("Untitled - Lincam", f.Text);

		Form1 g = Open(lc);
		// On reopening, the stored bare name is resolved beside the design again, giving back the
		// full temp path.
		Assert.Equal(td, Ui.Get<string>(g, "PathTD"));
		Assert.Equal(1, Mech(g).PointProperty[1].NumberC);
		// Link 0–1 is recorded from both ends: joint 1 has one rigid link, and its first partner
		// is joint 0.
		Assert.Equal(0, Mech(g).LinkC[1, 0]);
		AssertAt(Point(g, 0, 1), 100, 0);
		g.Dispose();

		// Adding a joint marks the design changed, so Exit now asks first. Cancel keeps the form
		// open, and New answered No discards the joint and empties the design.
		AddJoint(f, 50, 50);
		List<string> texts = new List<string>();
		Ui.Answer(() => Ui.Click(f, "menuItemExit_Click"), Ui.Message(texts, DialogResult.Cancel));
		Assert.False(f.IsDisposed);
		Ui.Answer(() => Ui.Click(f, "menuItemFileNew_Click"), Ui.Message(texts, DialogResult.No));
		Assert.Equal(0, Mech(f).PointTotal);

		// Yes, then a cancelled Save As or a save that fails, keeps the design open and changed.
		AddJoint(f, 50, 50);
		// Here Yes leads to a Save As file dialog, which Cancel closes.
		Ui.Answer(() => Ui.Click(f, "menuItemExit_Click"), Ui.Message(texts, DialogResult.Yes), Ui.Press(DialogResult.Cancel));
		Assert.False(f.IsDisposed);
		// A directory given as PathLC makes the write fail, which adds the error box after the
		// prompt.
		Ui.Set(f, "PathLC", Path.GetTempPath());
		Ui.Answer(() => Ui.Click(f, "menuItemExit_Click"), Ui.Message(texts, DialogResult.Yes), Ui.Message(texts, DialogResult.OK));
		Assert.False(f.IsDisposed);
		Assert.True(Ui.Get<bool>(f, "IsChange"));
		// Each of the four Exit or New attempts raised the same prompt, and only the save into a
		// directory raised the error text.
		Assert.Equal(new[] { "Untitled は更新されています。保存しますか？", "Untitled は更新されています。保存しますか？",
			"Untitled は更新されています。保存しますか？", "Untitled は更新されています。保存しますか？", "保存できません。" }, texts);
		f.Dispose();
	}

	[Fact]
	public void SaveDxfWritesOutlineCenterlineAndDiagramRays()
	{
		Form1 f = Open();
		// Without a computed cam, the command shows one message.
		Assert.Equal(new[] { "カム形状が計算されていません。" }, Messages(() => Ui.Click(f, "menuItemFileSaveDXF_Click")));
		f.Dispose();

		f = RadialCam();
		string dxf = Path.Combine(Path.GetTempPath(), "cam.dxf");
		Ui.Call(f, "SaveDXF", dxf);
		string[] lines = File.ReadAllLines(dxf);
		List<string> layers = new List<string>();
		// The scan takes each LINE entity to be followed by its layer group (code 8, then the
		// layer name), so the name sits two lines after LINE.
		for (int i = 0; i < lines.Length - 2; i++)
		{
			if (lines[i] == "LINE") layers.Add(lines[i + 2]);
		}
		// Outline and centerline each come as 360 segments, one per cam degree.
		Assert.Equal(360, layers.Count(l => l == "_0-1_"));
		Assert.Equal(360, layers.Count(l => l == "_0-2_"));
		Assert.Equal(4, layers.Count(l => l == "_0-3_"));
		Assert.Equal("EOF", lines.Last());
		f.Dispose();
	}

	[Fact]
	public void AreaIsSetInFormSetAreaAndFittedToTheCam()
	{
		Form1 f = Open();
		Ui.Answer(() => Ui.Click(f, "menuItemViewSetArea_Click"), Ui.Ok<FormSetArea>(d => { d.MaxX = 300; d.MaxY = 200; d.MinX = -300; d.MinY = -100; }));
		ClassAreaImage ai = Ui.Get<ClassAreaImage>(f, "AI");
		Assert.Equal(new[] { 300f, 200f, -300f, -100f }, new[] { ai.MaxX, ai.MaxY, ai.MinX, ai.MinY });
		// Fitting needs a computed cam, and without one it shows a message.
		Assert.Equal(new[] { "カム形状が計算されていません。" }, Messages(() => Ui.Click(f, "menuItemViewFit_Click")));
		f.Dispose();

		f = RadialCam();
		Ui.Click(f, "menuItemViewFit_Click");
		ai = Ui.Get<ClassAreaImage>(f, "AI");
		// The follower reaches 70 + 10; the cam's pitch curve reaches 70 all round.
		Assert.Equal(80, ai.MaxY, 3);
		Assert.Equal(-70, ai.MinY, 1);
		Assert.Equal(70, ai.MaxX, 1);
		f.Dispose();
	}

	[Fact]
	public void CamMotionIsAnimatedAndDrawnAtAGivenAngle()
	{
		Form1 f = RadialCam();
		Ui.Click(f, "menuItemViewCamMotion_Click");
		// The menu item toggles timer1. The second click stops it, so the tick below is driven by
		// hand and moves IndexMotion from row 0 to row 1 exactly once.
		Assert.True(Ui.Get<Timer>(f, "timer1").Enabled);
		Ui.Click(f, "menuItemViewCamMotion_Click");
		Assert.False(Ui.Get<Timer>(f, "timer1").Enabled);
		Ui.Call(f, "timer1_Tick", null, EventArgs.Empty);
		Assert.Equal(1, Ui.Get<int>(f, "IndexMotion"));

		Ui.Answer(() => Ui.Click(f, "menuItemViewCamMotionAngle_Click"), Ui.Ok<FormSetViewAngle>(d => d.Angle = 45));
		// The angle selects the motion row directly (45° shows row 45), and the status bar repeats
		// it.
		Assert.Equal(45, Ui.Get<int>(f, "IndexMotion"));
		Assert.Equal("カム回転角[°] : 45", Status(f, "sbpAngle"));
		Ui.Answer(() => Ui.Click(f, "menuItemViewCamMotionAngle_Click"), Ui.Ok<FormSetViewAngle>(d => d.Angle = 400));
		// An angle of 400 is refused, leaving the view at row 45.
		Assert.Equal(45, Ui.Get<int>(f, "IndexMotion"));
		f.Dispose();
	}

	[Fact]
	public void ViewItemsToggleWhatIsDrawn()
	{
		Form1 f = WithJoints(0, 0);
		ClassTransImage ti = Ui.Get<ClassTransImage>(f, "TI");
		// The bitmap is fetched on each call, so the colour read after the toggles comes from the
		// current drawing.
		Func<Color> joint = () => Ui.Get<Bitmap>(f, "bmp").GetPixel((int)ti.ToX(0), (int)ti.ToY(0));
		Assert.Equal(Color.Red.ToArgb(), joint().ToArgb());
		// Each item is clicked exactly once, so each check mark flips. With ViewPoint off, the
		// joint's pixel shows the white background instead of red.
		foreach (string item in new[] { "ViewPoint", "ViewLink", "ViewOMControl", "ViewOutline", "ViewCenterline", "ViewCamCenter", "ViewFollower", "Persist" })
		{
			MenuItem menu = Ui.Get<MenuItem>(f, "menuItem" + item);
			bool was = menu.Checked;
			Ui.Click(f, "menuItem" + item + "_Click");
			Assert.Equal(!was, menu.Checked);
		}
		Assert.Equal(Color.White.ToArgb(), joint().ToArgb());
		f.Dispose();
	}

	[Fact]
	public void JointsAreAddedThroughEveryWayOfFormGetPoint()
	{
		Form1 f = Open();
		AddJoint(f, 10, 20);
		// Polar about a centre built by a nested FormGetPoint (left click on the centre button).
		Ui.Answer(() => Ui.Click(f, "menuItemAddPoint_Click"), d =>
		{
			// A left click on the centre button opens a nested point dialog, answered by
			// Rectangular(100, 0). Distance 10 at 90° from (100, 0) gives the asserted (100, 10).
			Ui.Mouse(d, "buttonPolorCenter_MouseDown", MouseButtons.Left, 1, 1);
			Ui.Get<TextBox>(d, "textBoxPolorDistance").Text = "10";
			Ui.Get<TextBox>(d, "textBoxPolorAngle").Text = "90";
			Ui.Click(d, "buttonPolar_Click");
		}, Rectangular(100, 0));
		// Distances 1 and 1 from the default centres (0, 0) and (1, 0).
		Ui.Answer(() => Ui.Click(f, "menuItemAddPoint_Click"), d => Ui.Click(d, "buttonCC_Click"));
		// Picked on the drawing, directly or as a polar centre (right click).
		Ui.Answer(() => Ui.Click(f, "menuItemAddPoint_Click"), d => Ui.Click(d, "buttonDirect_Click"), ClickModel(300, -200));
		Ui.Answer(() => Ui.Click(f, "menuItemAddPoint_Click"), d =>
		{
			// A right click instead opens a picker on the drawing, answered by ClickModel(-500,
			// 500). With distance 0, the joint lands on that picked centre.
			Ui.Mouse(d, "buttonPolorCenter_MouseDown", MouseButtons.Right, 1, 1);
			Ui.Get<TextBox>(d, "textBoxPolorDistance").Text = "0";
			Ui.Click(d, "buttonPolar_Click");
		}, ClickModel(-500, 500));

		Assert.Equal(5, Mech(f).PointTotal);
		AssertAt(Point(f, 0, 0), 10, 20);
		AssertAt(Point(f, 0, 1), 100, 10);
		// Circles of radius 1 about (0, 0) and (1, 0) cross at x = 0.5, y = √(1 − 0.25) = √0.75,
		// and the upper crossing is the one taken.
		AssertAt(Point(f, 0, 2), 0.5, Math.Sqrt(0.75));
		// Mouse positions are whole pixels, so points taken from clicks get a tolerance of 6 model
		// units.
		AssertAt(Point(f, 0, 3), 300, -200, 6);
		AssertAt(Point(f, 0, 4), -500, 500, 6);
		f.Dispose();
	}

	[Fact]
	public void JointOnALineIsHeldRigidlyOrSlides()
	{
		Form1 f = WithJoints(0, 0, 100, 0);
		// The joint is placed Distance along the line from the first pick toward the second, and
		// by default it is held rigidly to both ends. So 30 gives (30, 0), two rigid links and
		// Length[0, 2] = 30.
		Ui.Answer(() => Ui.Click(f, "menuItemAddPointL_Click"), Pick(0), Pick(1), Ui.Ok<FormAddPointL>(d => d.Distance = 30));
		Ui.Answer(() => Ui.Click(f, "menuItemAddPointL_Click"), Pick(0), Pick(1), Ui.Ok<FormAddPointL>(d => { d.Distance = 60; d.radioButtonL.Checked = true; }));
		AssertAt(Point(f, 0, 2), 30, 0);
		AssertAt(Point(f, 0, 3), 60, 0);
		Assert.Equal(2, Mech(f).PointProperty[2].NumberC);
		Assert.Equal(30, Mech(f).Length[0, 2], 9);
		Assert.Equal(new[] { 0, 1 }, new[] { Mech(f).LinkL[3, 0], Mech(f).LinkL[3, 1] });
		Assert.Equal(0, Mech(f).PointProperty[3].NumberC);

		List<string> texts = new List<string>();
		Ui.Answer(() => Ui.Click(f, "menuItemAddPointL_Click"), Pick(0), Pick(0), Ui.Message(texts, DialogResult.OK));
		Assert.Equal(new[] { "同一点です。" }, texts);
		f.Dispose();
	}

	[Fact]
	public void JointAtTheCrossingOfTwoLines()
	{
		Form1 f = WithJoints(0, 0, 100, 100, 0, 100, 100, 0);
		Ui.Answer(() => Ui.Click(f, "menuItemAddPointLL_Click"), Pick(0), Pick(1), Pick(2), Pick(3), Ui.Ok<FormAddPointLL>(d => d.radioButton34L.Checked = true));
		AssertAt(Point(f, 0, 4), 50, 50);
		Assert.Equal(new[] { 0, 1 }, new[] { Mech(f).LinkC[4, 0], Mech(f).LinkC[4, 1] });
		Assert.Equal(new[] { 2, 3 }, new[] { Mech(f).LinkL[4, 0], Mech(f).LinkL[4, 1] });

		// Two parallel lines do not cross, so no joint is added.
		List<string> texts = new List<string>();
		// Picks 0, 2 and 3, 1 give the vertical lines x = 0 and x = 100.
		Ui.Answer(() => Ui.Click(f, "menuItemAddPointLL_Click"), Pick(0), Pick(2), Pick(3), Pick(1), Ui.Ok<FormAddPointLL>(d => { }), Ui.Message(texts, DialogResult.OK));
		Assert.Equal(new[] { "計算できません。\nError : 5" }, texts);
		Assert.Equal(5, Mech(f).PointTotal);
		f.Dispose();
	}

	[Fact]
	public void LinkIsAddedBetweenTwoJoints()
	{
		Form1 f = WithJoints(0, 0, 30, 40);
		AddLink(f, 0, 1);
		Assert.Equal(1, Mech(f).LinkC[0, 0]);
		// Length is stored for both orders of the pair, and (0, 0) to (30, 40) is 50.
		Assert.Equal(50, Mech(f).Length[1, 0], 9);
		List<string> texts = new List<string>();
		Ui.Answer(() => Ui.Click(f, "menuItemAddLink_Click"), Pick(1), Pick(1), Ui.Message(texts, DialogResult.OK));
		Assert.Equal(new[] { "同一点です。" }, texts);
		f.Dispose();
	}

	[Fact]
	public void JointsAndLinksAreDeleted()
	{
		Form1 f = WithJoints(0, 0, 100, 0, 0, 100);
		AddLink(f, 0, 1);
		AddLink(f, 1, 2);
		AddLink(f, 2, 0);
		// Deleting link 0–1 of the triangle leaves joint 0 with its single link, to joint 2.
		Ui.Answer(() => Ui.Click(f, "menuItemDelLink_Click"), Pick(0), Pick(1));
		Assert.Equal(new[] { 1, 2 }, new[] { Mech(f).PointProperty[0].NumberC, Mech(f).LinkC[0, 0] });
		List<string> texts = new List<string>();
		// That link is already gone, so the second delete only reports that nothing can be
		// deleted.
		Ui.Answer(() => Ui.Click(f, "menuItemDelLink_Click"), Pick(0), Pick(1), Ui.Message(texts, DialogResult.OK));
		Assert.Equal(new[] { "削除可能なリンクがありません。" }, texts);

		Ui.Answer(() => Ui.Click(f, "menuItemDelPoint_Click"), Pick(0));
		Assert.Equal(2, Mech(f).PointTotal);
		// The last joint moves into the freed slot and its link to joint 1 follows it.
		AssertAt(Point(f, 0, 0), 0, 100);
		// Joint 0 (formerly joint 2) keeps one link, to joint 1, and joint 1's only link now names
		// 0.
		Assert.Equal(new[] { 1, 1, 0 }, new[] { Mech(f).PointProperty[0].NumberC, Mech(f).LinkC[0, 0], Mech(f).LinkC[1, 0] });
		f.Dispose();
	}

	[Fact]
	public void JointIsFixedInFormSetPoint()
	{
		Form1 f = WithJoints(12.346, 0);
		string shown = null;
		// labelX shows the coordinate to two decimals, so 12.346 appears as 12.35.
		Ui.Answer(() => Ui.Click(f, "menuItemSetPoint_Click"), Pick(0), Ui.Ok<FormSetPoint>(d => { shown = Ui.Get<Label>(d, "labelX").Text; d.FixConst = true; }));
		Assert.Equal("12.35", shown);
		Assert.True(Mech(f).PointProperty[0].FixConst);
		f.Dispose();
	}

	[Fact]
	public void OutputMotionIsSetWithItsJointPickedInFormSetOutMotion()
	{
		Form1 f = WithJoints(0, 0, 60, 80);
		Ui.Answer(() => Ui.Click(f, "menuItemSetOM_Click"), d =>
		{
			// buttonOutPoint opens a nested picker, answered by Pick(1), before the handler goes
			// on to set the motion type and close with OK.
			Ui.Click(d, "buttonOutPoint_Click");
			((FormSetOutMotion)d).TypeOMMotion = 2;
			d.DialogResult = DialogResult.OK;
		}, Pick(1));
		Assert.Equal(1, Ui.Get<int>(f, "IndexOM"));
		Assert.Equal(2, Ui.Get<int>(f, "TypeOMMotion"));
		// Joint 1 at (60, 80) lies 100 from the origin, where joint 0 sits.
		Assert.Equal(100, Ui.Get<double>(f, "OMDistance"), 9);
		f.Dispose();
	}

	[Fact]
	public void CamIsSetInFormSetCam()
	{
		Form1 f = WithJoints(0, 0, 0, 60);
		Ui.Answer(() => Ui.Click(f, "menuItemSetCam_Click"), d =>
		{
			// Both buttons open nested dialogs, answered in order: the follower picker by Pick(1),
			// then the centre's point dialog by Rectangular(5, -5).
			Ui.Click(d, "buttonFollower_Click");
			Ui.Mouse(d, "buttonCenter_MouseDown", MouseButtons.Left, 1, 1);
			((FormSetCam)d).Diameter = 15;
			((FormSetCam)d).Lambda = -1;
			d.DialogResult = DialogResult.OK;
		}, Pick(1), Rectangular(5, -5));
		Assert.Equal(new double[] { 1, 15, -1, 5, -5 }, new double[] { Ui.Get<int>(f, "IndexFollower"), Ui.Get<double>(f, "FollowerDiameter"), Ui.Get<int>(f, "Lambda"), Ui.Get<double>(f, "CamCenterX"), Ui.Get<double>(f, "CamCenterY") });
		f.Dispose();
	}

	[Fact]
	public void CamIsComputedFromTheTimingDiagram()
	{
		Form1 f = Radial("");
		// An empty diagram path stops CalcCam with a message.
		Assert.Equal(new[] { "タイミング線図がありません。" }, Messages(() => Ui.Click(f, "menuItemCalcCam_Click")));
		f.Dispose();

		f = RadialCam();
		// Rows are cam degrees. At 90° the follower ends its rise at 50 + 20 = 70, and at 300° it
		// is back at 50 after the return.
		AssertAt(Point(f, 90, 0), 0, 70);
		AssertAt(Point(f, 300, 0), 0, 50);
		// The centerline is the follower seen from the turning cam; the outline lies half the
		// follower's diameter inside it.
		Array centerline = (Array)Ui.Get(f, "CamCenterline");
		Array outline = (Array)Ui.Get(f, "CamOutline");
		// At 90°, the follower's position (0, 70), seen from the turned cam, lies at (70, 0).
		Assert.Equal(70, (double)Ui.Get(centerline.GetValue(90), "X"), 6);
		Assert.Equal(0, (double)Ui.Get(centerline.GetValue(90), "Y"), 6);
		object o = outline.GetValue(135);
		// At 135° the follower dwells at 70, so the outline sits 70 − 20 / 2 = 60 from the cam
		// centre.
		Assert.Equal(60, Math.Sqrt(Math.Pow((double)Ui.Get(o, "X"), 2) + Math.Pow((double)Ui.Get(o, "Y"), 2)), 1);
		Assert.Equal("カム回転角[°] : 0", Status(f, "sbpAngle"));
		Assert.StartsWith("圧力角[°] : ", Status(f, "sbpPressureAngle"));
		f.Dispose();
	}

	[Fact]
	public void PressureAngleAndRadiusOfCurvatureAreReported()
	{
		Form1 f = RadialCam();
		List<string> texts = Messages(() => { Ui.Click(f, "menuItemCalcPressureAngle_Click"); Ui.Click(f, "menuItemCalcRadiusOfCurvature_Click"); }, 2);
		// The rise peaks a little over 20°. A concave radius may come out as NaN, which the
		// pattern allows.
		Assert.Matches(@"^最大圧力角\[°\] : 20\.\d+$", texts[0]);
		Assert.Matches(@"^凸部最小曲率半径 : [\d.]+\n凹部最小曲率半径 : ([\d.]+|NaN)$", texts[1]);
		f.Dispose();
	}

	[Fact]
	public void DistanceBetweenTwoJoints()
	{
		Form1 f = WithJoints(0, 0, 30, 40);
		List<string> texts = new List<string>();
		Ui.Answer(() => Ui.Click(f, "menuItemCalcDistance_Click"), Pick(0), Pick(1), Ui.Message(texts, DialogResult.OK));
		// (0, 0) to (30, 40) is a 3-4-5 triangle scaled by 10.
		Assert.Equal(new[] { "2点間の距離 : 50" }, texts);
		f.Dispose();
	}

	[Fact]
	public void OutputJointIsMovedStraightOrRoundInAHundredSteps()
	{
		Form1 f = Radial("");
		// The joint moves from (0, 50) to (0, 80) in a hundred steps, so row 50 is halfway at (0,
		// 65). The move starts timer2, and one tick by hand advances to row 1.
		Ui.Answer(() => Ui.Click(f, "menuItemCalcMoveOMPoint_Click"), Ui.Ok<FormGetOutMotionTo>(d => { d.PointX = 0; d.PointY = 80; }));
		AssertAt(Point(f, 100, 0), 0, 80);
		AssertAt(Point(f, 50, 0), 0, 65);
		Assert.True(Ui.Get<Timer>(f, "timer2").Enabled);
		Ui.Call(f, "timer2_Tick", null, EventArgs.Empty);
		Assert.Equal(1, Ui.Get<int>(f, "IndexMotion"));
		f.Dispose();

		foreach (int lambda in new[] { 1, -1 })
		{
			f = WithJoints(100, 0);
			// TypeMove 2 turns joint (100, 0) by Angle about the origin, in the direction given by
			// Lambda, and it ends at (0, 100) either way.
			Ui.Answer(() => Ui.Click(f, "menuItemCalcMoveOMPoint_Click"), Ui.Ok<FormGetOutMotionTo>(d => { d.TypeMove = 2; d.Angle = Math.PI / 2; d.Lambda = lambda; }));
			AssertAt(Point(f, 100, 0), 0, 100);
			// Half way: 45° the short way round, or 135° the other way.
			AssertAt(Point(f, 50, 0), lambda * 100 / Math.Sqrt(2), lambda * 100 / Math.Sqrt(2));
			f.Dispose();
		}
	}

	[Fact]
	public void DraggingTheOutputJointKeepsItOnItsLine()
	{
		Form1 f = Radial("", define: 1);
		ClassTransImage ti = Ui.Get<ClassTransImage>(f, "TI");
		// The mouse presses on the joint at (0, 50), drags to (200, 300) and releases. The joint
		// follows only along its line x = 0, ending at (0, 300) in row 1.
		Ui.Mouse(f, "pictureBoxMain_MouseDown", MouseButtons.Left, ti.ToX(0), ti.ToY(50));
		Ui.Mouse(f, "pictureBoxMain_MouseMove", MouseButtons.Left, ti.ToX(200), ti.ToY(300));
		Ui.Mouse(f, "pictureBoxMain_MouseUp", MouseButtons.Left, ti.ToX(200), ti.ToY(300));
		ClassMech.DPoint p = Point(f, Ui.Get<int>(f, "IndexMotion"), 0);
		Assert.Equal(1, Ui.Get<int>(f, "IndexMotion"));
		Assert.Equal(0, p.X, 9);
		Assert.Equal(300, p.Y, 6.0);
		// sbpXY shows the pointer's model coordinates as two unsigned decimals separated by " , ".
		Assert.Matches(@"^\d+(\.\d+)? , \d+(\.\d+)?$", Status(f, "sbpXY"));
		f.Dispose();
	}

	[Fact]
	public void ToolbarButtonsRunTheirMenuItems()
	{
		Form1 f = Open();
		ToolBar bar = Ui.Get<ToolBar>(f, "toolBar1");
		// Buttons[4] runs the add-point command, so a point dialog appears and Rectangular(1, 2)
		// answers it.
		Ui.Answer(() => Ui.Call(f, "toolBar1_ButtonClick", bar, new ToolBarButtonClickEventArgs(bar.Buttons[4])), Rectangular(1, 2));
		AssertAt(Point(f, 0, 0), 1, 2);
		f.Dispose();
	}

	[Fact]
	public void DiagramSavedByTheTimingDiagramDesignerDrivesTheCam()
	{
		// The designer loads a CY rise of 20 and saves it again, so the cam below is built from
		// the file exactly as the designer writes it.
		TimingDiagramDesigner.Form1 tdd = Ui.Show(new TimingDiagramDesigner.Form1(new[] { TimingDiagramDesignerTests.WriteTd("x1.td", "CY", 1, 20) }));
		string saved = Path.Combine(Path.GetTempPath(), "x1-saved.td");
		Ui.Set(tdd, "PathTD", saved);
		Ui.Click(tdd, "menuItemFileSave_Click");
		tdd.Dispose();

		Form1 f = Radial(saved);
		Ui.Click(f, "menuItemCalcCam_Click");
		// Cycloid half way up the rise: S(0.5) = 0.5.
		AssertAt(Point(f, 45, 0), 0, 60);
		// The cycloid is S(T) = T − sin(2πT) / (2π). At 30° of the 90° rise, T = 1/3, and S is
		// scaled by the rise of 20 and added to the base height of 50.
		AssertAt(Point(f, 30, 0), 0, 50 + 20 * (1 / 3.0 - Math.Sin(2 * Math.PI / 3) / (2 * Math.PI)));
		f.Dispose();
	}

	[Fact]
	public void FourBarAndSliderCrankAreSolvedThroughCalcStruct()
	{
		// Four-bar: ground joints 0 and 3, crank 0-1, coupler 1-2, rocker 2-3.
		ClassMech m = new ClassMech();
		m.PointTotal = 4;
		double[] xy = { 0, 0, 0, 30, 80, 60, 100, 0 };
		for (int i = 0; i < 4; i++) { m.Point[0, i].X = xy[2 * i]; m.Point[0, i].Y = xy[2 * i + 1]; }
		m.PointProperty[0].FixConst = m.PointProperty[3].FixConst = true;
		m.AddLinkC(0, 1); m.AddLinkC(1, 2); m.AddLinkC(2, 3);
		m.CalcLength(0);
		// Crank joint 1 turns to 1.2 rad at its radius of 30 about ground joint 0.
		Drive(m, 1, 30 * Math.Cos(1.2), 30 * Math.Sin(1.2));
		Assert.Equal(0, m.IndexError);
		// Coupler and rocker both keep the lengths measured in row 0.
		Assert.Equal(m.Length[1, 2], m.DistancePP(m.Point[1, 1].X, m.Point[1, 1].Y, m.Point[1, 2].X, m.Point[1, 2].Y), 9);
		Assert.Equal(m.Length[2, 3], m.DistancePP(m.Point[1, 2].X, m.Point[1, 2].Y, m.Point[1, 3].X, m.Point[1, 3].Y), 9);
		// Joint 2 stays above the x-axis, on the same branch as its design place (80, 60).
		Assert.True(m.Point[1, 2].Y > 0);

		// Slider-crank: joint 2 slides on the line through ground joints 0 and 3.
		m = new ClassMech();
		m.PointTotal = 4;
		xy = new double[] { 0, 0, 0, 30, 80, 0, 200, 0 };
		for (int i = 0; i < 4; i++) { m.Point[0, i].X = xy[2 * i]; m.Point[0, i].Y = xy[2 * i + 1]; }
		m.PointProperty[0].FixConst = m.PointProperty[3].FixConst = true;
		m.AddLinkC(0, 1); m.AddLinkC(1, 2); m.AddLinkL(0, 3, 2);
		m.CalcLength(0);
		// With the crank along the axis at (30, 0), joint 2 lies on y = 0 at 30 + Length[1, 2],
		// the far side from the origin. Here Length[1, 2] is √(80² + 30²) ≈ 85.44.
		Drive(m, 1, 30, 0);
		Assert.Equal(0, m.IndexError);
		Assert.Equal(0, m.Point[1, 2].Y, 9);
		Assert.Equal(30 + m.Length[1, 2], m.Point[1, 2].X, 9);
	}

	[Fact]
	public void ConvergenceTurnsAJointUntilTheSlidingLinksAgree()
	{
		// Driven joint 6 holds joint 5 alone, and 5 needs joint 4, so the solver turns 5 about 6
		// until every placement of 4 agrees. Joint 4 slides on line 0-1 and is held either by a
		// rigid link to 2 as well, or by a second guide line 2-3.
		foreach (bool secondLine in new[] { false, true })
		{
			ClassMech m = new ClassMech();
			m.PointTotal = 7;
			double[] xy = { -100, 50, 100, 50, 0, 0, 60, 100, 30, 50, 0, 90, -50, 110 };
			for (int i = 0; i < 7; i++) { m.Point[0, i].X = xy[2 * i]; m.Point[0, i].Y = xy[2 * i + 1]; }
			for (int i = 0; i < 4; i++) m.PointProperty[i].FixConst = true;
			m.AddLinkL(0, 1, 4);
			if (secondLine) m.AddLinkL(2, 3, 4); else m.AddLinkC(2, 4);
			m.AddLinkC(4, 5); m.AddLinkC(5, 6);
			m.CalcLength(0);
			Drive(m, 6, -48, 110);
			Assert.Equal(0, m.IndexError);
			AssertAt(m.Point[1, 4], 30, 50);
			Assert.Equal(m.Length[4, 5], m.DistancePP(m.Point[1, 4].X, m.Point[1, 4].Y, m.Point[1, 5].X, m.Point[1, 5].Y), 6);
			Assert.Equal(m.Length[5, 6], m.DistancePP(m.Point[1, 5].X, m.Point[1, 5].Y, -48, 110), 6);
		}
	}

	static void Drive(ClassMech m, int joint, double x, double y)
	{
		// Row 1 starts from row 0's positions. CheckFix marks the ground joints plus the driven
		// joint, so CalcStruct places every other joint around them.
		m.ChangePoints(0, 1);
		for (int i = 0; i < m.PointTotal; i++) m.CheckFix[i] = m.PointProperty[i].FixConst;
		m.Point[1, joint].X = x;
		m.Point[1, joint].Y = y;
		m.CheckFix[joint] = true;
		m.CalcStruct(joint, 0, 1, false);
	}

	[Fact]
	public void CircleCrossesAVerticalLineOnTheLine()
	{
		ClassMech m = new ClassMech();
		// The line through (10, 0) and (10, 100) is x = 10. The crossing found, (10, √300), lies
		// 20 from the origin, since √(20² − 10²) = √300.
		m.CalcCrossCL(10, 0, 10, 100, 0, 0, 10, 20, 20);
		Assert.Equal(10, m.ReXY[0].X, 9);
		Assert.Equal(Math.Sqrt(300), m.ReXY[0].Y, 9);

		// A joint sliding on a vertical line, held by a link to a joint off that line.
		m.PointTotal = 4;
		double[] xy = { 10, 0, 10, 100, 0, 0, 10, 20 };
		for (int i = 0; i < 4; i++) { m.Point[0, i].X = xy[2 * i]; m.Point[0, i].Y = xy[2 * i + 1]; }
		m.PointProperty[0].FixConst = m.PointProperty[1].FixConst = true;
		m.AddLinkL(0, 1, 3); m.AddLinkC(2, 3);
		m.CalcLength(0);
		Drive(m, 2, 0, 5);
		Assert.Equal(10, m.Point[1, 3].X, 9);
		// Joint 3 slides on x = 10 and is held √500 from joint 2. With joint 2 driven to (0, 5),
		// joint 3 sits at y = 5 + √(500 − 100) = 25.
		Assert.Equal(5 + Math.Sqrt(m.Length[2, 3] * m.Length[2, 3] - 100), m.Point[1, 3].Y, 9);
	}

	[Fact]
	public void DelPointRenumbersSlidingLinks()
	{
		ClassMech m = new ClassMech();
		m.PointTotal = 4;
		m.AddLinkL(1, 2, 3);
		m.AddLinkC(0, 3);
		// Deleting joint 0 moves joint 3 into slot 0 and renumbers every LinkL entry to match.
		m.DelPoint(0, 0);
		Assert.Equal(3, m.PointTotal);
		// Joint 3 is now joint 0 and slides on the line through 1 and 2.
		Assert.Equal(new[] { 1, 2 }, new[] { m.LinkL[0, 0], m.LinkL[0, 1] });
		// Joint 1's line partner is 2 and its slider is now 0; joint 2's partner is 1, with the
		// same slider.
		Assert.Equal(new[] { 2, 0 }, new[] { m.LinkL[1, 0], m.LinkL[1, 1] });
		Assert.Equal(new[] { 1, 0 }, new[] { m.LinkL[2, 0], m.LinkL[2, 1] });
		// The rigid link to the deleted joint is gone.
		Assert.Equal(0, m.PointProperty[0].NumberC);

		// Deleting an end of the guide line takes the whole sliding link away from the slider.
		m = new ClassMech();
		m.PointTotal = 4;
		m.AddLinkL(0, 1, 2);
		m.AddLinkC(2, 3);
		// Joint 3 again moves into slot 0. Joints 1 and 2 lose their sliding link, and joint 2's
		// link to the former joint 3 is now listed in LinkG as 0.
		m.DelPoint(0, 0);
		Assert.Equal(new[] { 0, 0 }, new[] { m.PointProperty[1].NumberG, m.PointProperty[1].NumberL });
		Assert.Equal(new[] { 1, 1, 0 }, new[] { m.PointProperty[2].NumberG, m.PointProperty[2].NumberC, m.PointProperty[2].NumberL });
		Assert.Equal(0, m.LinkG[2, 0]);
		Assert.Equal(1, m.PointProperty[0].NumberG);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(-1)]
	public void PressureAngleOfARadialFollowerIsPositiveOnTheRise(int lambda)
	{
		Form1 f = RadialCam(lambda);
		// The angles are stored in radians and converted to degrees here.
		double max = Ui.Get<double>(f, "MaxPressureAngle") * 180 / Math.PI;
		double min = Ui.Get<double>(f, "MinPressureAngle") * 180 / Math.PI;
		// Rise and return give equal and opposite extremes for either sense of rotation: positive
		// on the rise at 45° and negative on the return at 225°.
		Assert.Equal(20.7, max, 1);
		Assert.Equal(-20.7, min, 1);
		double[] angle = Ui.Get<double[]>(f, "PressureAngle");
		Assert.True(angle[45] > 0);
		Assert.True(angle[225] < 0);
		f.Dispose();
	}

	[Fact]
	public void PickerTakesOnlyAClickWithinFivePixelsOfAJoint()
	{
		ClassMech m = new ClassMech();
		m.PointTotal = 2;
		m.Point[0, 1].X = 200;
		ClassAreaImage ai = new ClassAreaImage();
		ai.Margin = 50; ai.MaxX = 1000; ai.MaxY = 1000; ai.MinX = -1000; ai.MinY = -1000;
		FormGetPointIndex picker = Ui.Show(new FormGetPointIndex(m, 0, ai));
		ClassTransImage ti = Ui.Get<ClassTransImage>(picker, "TI");
		// Joint 1 is drawn at (200, 0). A click 6 pixels to its right is ignored, and the picker
		// stays open.
		Ui.Mouse(picker, "pictureBoxMain_MouseDown", MouseButtons.Left, ti.ToX(200) + 6, ti.ToY(0));
		Assert.Equal(DialogResult.None, picker.DialogResult);
		// Offset (3, 3) is √18 ≈ 4.24 pixels away, so joint 1 is picked and the picker closes with
		// OK.
		Ui.Mouse(picker, "pictureBoxMain_MouseDown", MouseButtons.Left, ti.ToX(200) + 3, ti.ToY(0) + 3);
		Assert.Equal(DialogResult.OK, picker.DialogResult);
		Assert.Equal(1, picker.Index);
		picker.Dispose();
	}
}
