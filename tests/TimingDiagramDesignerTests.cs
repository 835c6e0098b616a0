/*
 * Drives the Timing Diagram Designer's Form1 and its dialogs, and checks ClassCamCurve against the
 * CamProperty.csv table. WriteTd writes a .td file to the temp folder as a point count, one
 * curve,angle,height line per point, and a cycle time; the Lincam tests reuse it to give their
 * cams a diagram. ClickAt converts a degree and a displacement into pixels through the form's own
 * ToX and ToY before sending a mouse-down, so clicks land where those values are drawn. Elements
 * of TD are read through Ui by member name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TimingDiagramDesigner;
using Xunit;

public class TimingDiagramDesignerTests
{
	/// <summary>A rise of 100 over 0-90°, dwell, MS return over 180-270°, 1 s cycle.</summary>
	internal static string WriteTd(string name, string rise = "MS", double cycle = 1, int height = 100)
	{
		string path = Path.Combine(Path.GetTempPath(), name);
		// The five points sit at 0, 90, 180, 270 and 360°. A point's curve names the segment
		// ending there, so the rise uses rise and the return uses MS, and the last line is the
		// cycle time.
		File.WriteAllLines(path, new[] { "5", "None,0,0", rise + ",90," + height, "None,180," + height, "MS,270,0", "None,360,0", cycle.ToString() });
		return path;
	}

	static Form1 Open(params string[] args)
	{
		return Ui.Show(new Form1(args));
	}

	static object Td(Form1 f, int i)
	{
		// Elements come back as object, so callers read Curve, X and Y through Ui by name.
		return ((Array)Ui.Get(f, "TD")).GetValue(i);
	}

	static void ClickAt(Form1 f, MouseButtons button, double degree, double y)
	{
		// ToX and ToY are the form's own degree-to-pixel and displacement-to-pixel mappings, so
		// the click lands on the drawn value.
		Ui.Mouse(f, "pictureBoxMain_MouseDown", button, (float)Ui.Call(f, "ToX", degree), (float)Ui.Call(f, "ToY", y));
	}

	[Fact]
	public void StartReadsCamTableAndOpensTheFileOnTheCommandLine()
	{
		string path = WriteTd("start.td");
		Form1 f = Open(path);
		Assert.Equal(3, Ui.Get<int>(f, "NumberCam"));
		Assert.Equal(5, Ui.Get<int>(f, "NumberTD"));
		// TypeEdit is 1 once a loaded diagram is complete; it reads 0 while a diagram is being
		// drawn.
		Assert.Equal(1, Ui.Get<int>(f, "TypeEdit"));
		Assert.Equal("start.td - Timing Diagram Designer", f.Text);
		f.Dispose();

		// A file that cannot be read is reported, and the new diagram stays.
		string missing = Path.Combine(Path.GetTempPath(), "missing.td");
		File.Delete(missing);
		List<string> texts = new List<string>();
		// Opening a missing file shows one message, and the form still comes up as Untitled.
		Ui.Answer(() => f = Open(missing), Ui.Message(texts, DialogResult.OK));
		Assert.Equal(new[] { "開けません。" }, texts);
		Assert.Equal("Untitled - Timing Diagram Designer", f.Text);
		f.Dispose();
	}

	[Fact]
	public void ClicksDrawRiseAndDwellAndAClickPast354ClosesAt360()
	{
		Form1 f = Open();
		ClickAt(f, MouseButtons.Left, 90, 50);
		ClickAt(f, MouseButtons.Right, 120, 0);
		ClickAt(f, MouseButtons.Left, 150, 80);
		ClickAt(f, MouseButtons.Left, 200, 0);
		// Before the closing click the diagram is still being drawn, so TypeEdit is 0.
		Assert.Equal(0, Ui.Get<int>(f, "TypeEdit"));
		ClickAt(f, MouseButtons.Left, 358, 30);

		Assert.Equal(5, Ui.Get<int>(f, "NumberTD"));
		// The closing click falls on a moving segment, which TD[0] takes over.
		Assert.Equal(new[] { "MS", "MS", "MS", "None", "MS" }, Enumerable.Range(0, 5).Select(i => (string)Ui.Get(Td(f, i), "Curve")));
		Assert.Equal(90, (double)Ui.Get(Td(f, 1), "X"), 0);
		Assert.Equal(50, (double)Ui.Get(Td(f, 1), "Y"), 0);
		Assert.Equal(80, (double)Ui.Get(Td(f, 3), "Y"), 0);
		// The closing point is set to exactly 360° and back to height 0.
		Assert.Equal(360, (double)Ui.Get(Td(f, 4), "X"));
		Assert.Equal(0, (double)Ui.Get(Td(f, 4), "Y"));
		Assert.Equal(1, Ui.Get<int>(f, "TypeEdit"));
		Assert.True(Ui.Get<bool>(f, "IsChange"));
		f.Dispose();

		// A click pushed past 354 by the one-degree spacing closes the diagram too.
		f = Open();
		ClickAt(f, MouseButtons.Left, 353.5, 50);
		ClickAt(f, MouseButtons.Left, 100, 0);
		Assert.Equal(3, Ui.Get<int>(f, "NumberTD"));
		Assert.Equal(360, (double)Ui.Get(Td(f, 2), "X"));
		Assert.Equal(1, Ui.Get<int>(f, "TypeEdit"));
		f.Dispose();
	}

	[Fact]
	public void ClickOnAMovingSegmentEditsItInFormEditTD()
	{
		Form1 f = Open(WriteTd("edit.td"));
		double[] shown = null;
		Ui.Answer(() => ClickAt(f, MouseButtons.Left, 45, 10), Ui.Ok<FormEditTD>(d =>
		{
			// The dialog opens on the rise segment: curve index 0, 0–90° and displacement 0–100.
			shown = new[] { d.comboBoxCurve.SelectedIndex, d.StartT, d.EndT, d.StartS, d.EndS };
			// Index 2 selects CY. The segment now ends at 100° and a height of 50.
			d.comboBoxCurve.SelectedIndex = 2;
			d.EndT = 100;
			d.EndS = 50;
		}));
		Assert.Equal(new double[] { 0, 0, 90, 0, 100 }, shown);
		Assert.Equal("CY", Ui.Get(Td(f, 1), "Curve"));
		Assert.Equal(100, (double)Ui.Get(Td(f, 1), "X"));
		Assert.Equal(50, (double)Ui.Get(Td(f, 2), "Y"));
		Assert.Equal(50, Ui.Get<double>(f, "MaxS"));
		// The segment lasts 100/360 of a 1 s cycle, about 0.278 s. So the peak speed is 50 / 0.278
		// / 1000 × 2.0 = 0.36, using CY's peak factor of 2.0.
		Assert.Equal(50 / (100 / 360.0) / 1000 * 2.0, Ui.Get<double>(f, "MaxV"), 4);
		f.Dispose();
	}

	[Fact]
	public void EachViewTypeIsShownWithItsExtremesInTheStatusBar()
	{
		Form1 f = Open(WriteTd("view.td"));
		string[] items = { "menuItemViewTypeT", "menuItemViewTypeS", "menuItemViewTypeV", "menuItemViewTypeA", "menuItemViewTypeJ", "menuItemViewTypeQ" };
		List<string> status = new List<string>();
		for (int i = 0; i < items.Length; i++)
		{
			Ui.Get<MenuItem>(f, items[i]).PerformClick();
			Assert.Equal(i, Ui.Get<int>(f, "TypeView"));
			Assert.True(Ui.Get<MenuItem>(f, items[i]).Checked);
			status.Add(Ui.Get<StatusBarPanel>(f, "sbpProperty").Text);
		}
		// Each value is a maximum or minimum rounded to two decimals. For example, 100 / 0.25 /
		// 1000 × 1.7596 = 0.7038 shows as 0.7, and Q is 100² / 0.25³ / 1e6 × 5.4578 ≈ 3.49. The T
		// and S views show nothing.
		Assert.Equal(new[] { "", "",
			"最大速度[m/s] : 0.7 , 最小速度[m/s] : -0.7",
			"最大加速度[m/s^2] : 8.84 , 最小加速度[m/s^2] : -8.84",
			"最大躍動[m/s^3] : 444.58 , 最小躍動[m/s^3] : -444.58",
			"最大慣性トルク[m^2/s^3] : 3.49 , 最小慣性トルク[m^2/s^3] : -3.49" }, status);
		f.Dispose();
	}

	[Fact]
	public void CalcCamPropertyScalesTheTableByRiseAndSegmentTime()
	{
		Form1 f = Open(WriteTd("known.td"));
		// MS rising 100 over 90° of a 1 s cycle: the segment takes 0.25 s.
		Assert.Equal(100, Ui.Get<double>(f, "MaxS"));
		Assert.Equal(100 / 0.25 / 1000 * 1.7596, Ui.Get<double>(f, "MaxV"), 6);
		Assert.Equal(-100 / 0.25 / 1000 * 1.7596, Ui.Get<double>(f, "MinV"), 6);
		// Each higher order divides by one more power of 0.25 s (0.0625 = 0.25², 0.015625 =
		// 0.25³). Q multiplies by the rise once more and divides by 1e6.
		Assert.Equal(100 / 0.0625 / 1000 * 5.5280, Ui.Get<double>(f, "MaxA"), 6);
		Assert.Equal(100 / 0.015625 / 1000 * 69.4664, Ui.Get<double>(f, "MaxJ"), 6);
		Assert.Equal(100 * 100 / 0.015625 / 1e6 * 5.4578, Ui.Get<double>(f, "MaxQ"), 6);
		f.Dispose();
	}

	[Fact]
	public void AreaIsSetInFormEditAreaAndFittedToTheDisplacement()
	{
		Form1 f = Open(WriteTd("area.td"));
		Ui.Answer(() => Ui.Click(f, "menuItemViewArea_Click"), Ui.Ok<FormEditArea>(d => d.RangeY = 250));
		Assert.Equal(250, Ui.Get<double>(f, "RangeY"));
		// Text that does not parse reads as 0 and is ignored.
		Ui.Answer(() => Ui.Click(f, "menuItemViewArea_Click"), Ui.Ok<FormEditArea>(d => d.Controls.OfType<TextBox>().Single().Text = "abc"));
		Assert.Equal(250, Ui.Get<double>(f, "RangeY"));
		Ui.Click(f, "menuItemViewFit_Click");
		// Fit sets RangeY to 110 for this diagram, whose highest displacement is 100.
		Assert.Equal(110, Ui.Get<double>(f, "RangeY"), 6);
		f.Dispose();
	}

	[Fact]
	public void CycleTimeIsSetInFormEditCycleTime()
	{
		Form1 f = Open(WriteTd("time.td"));
		Ui.Answer(() => Ui.Click(f, "menuItemSetTime_Click"), Ui.Ok<FormEditCycleTime>(d => d.CycleTime = 2));
		Assert.Equal(2, Ui.Get<double>(f, "CycleTime"));
		// A 2 s cycle makes the rise last 0.5 s, which halves the peak speed.
		Assert.Equal(100 / 0.5 / 1000 * 1.7596, Ui.Get<double>(f, "MaxV"), 6);
		Ui.Answer(() => Ui.Click(f, "menuItemSetTime_Click"), Ui.Ok<FormEditCycleTime>(d => d.CycleTime = 0));
		Assert.Equal(2, Ui.Get<double>(f, "CycleTime"));
		// The title gains a * once the cycle time has been edited.
		Assert.Equal("time.td* - Timing Diagram Designer", f.Text);
		f.Dispose();
	}

	[Fact]
	public void FileMenuSavesOpensRenewsAndAsksBeforeLosingChanges()
	{
		string path = WriteTd("file.td", "CY", 1.5);
		string copy = Path.Combine(Path.GetTempPath(), "file-copy.td");
		Form1 f = Open(path);
		Ui.Set(f, "PathTD", copy);
		Ui.Click(f, "menuItemFileSave_Click");
		// Saving to another path writes back the same lines that were read, so the file
		// round-trips unchanged.
		Assert.Equal(File.ReadAllLines(path), File.ReadAllLines(copy));

		List<string> texts = new List<string>();
		// IsChange is set by hand so that Exit has something to ask about.
		Ui.Set(f, "IsChange", true);
		Ui.Answer(() => Ui.Click(f, "menuItemExit_Click"), Ui.Message(texts, DialogResult.Cancel));
		Assert.False(f.IsDisposed);
		// Yes, then a save that fails or a cancelled Save As, keeps the diagram open and changed.
		Ui.Set(f, "PathTD", Path.GetTempPath());
		Ui.Answer(() => Ui.Click(f, "menuItemExit_Click"), Ui.Message(texts, DialogResult.Yes), Ui.Message(texts, DialogResult.OK));
		Ui.Set(f, "PathTD", "");
		Ui.Answer(() => Ui.Click(f, "menuItemExit_Click"), Ui.Message(texts, DialogResult.Yes), Ui.Press(DialogResult.Cancel));
		Assert.False(f.IsDisposed);
		Assert.True(Ui.Get<bool>(f, "IsChange"));
		// New answered No discards the diagram, leaving only the starting point.
		Ui.Answer(() => Ui.Click(f, "menuItemFileNew_Click"), Ui.Message(texts, DialogResult.No));
		Assert.Equal(1, Ui.Get<int>(f, "NumberTD"));
		Assert.Equal("Untitled - Timing Diagram Designer", f.Text);
		// While the new diagram is still being drawn, Save As refuses with a message instead of
		// opening a file dialog.
		Ui.Answer(() => Ui.Click(f, "menuItemFileSaveAs_Click"), Ui.Message(texts, DialogResult.OK));
		string asked = "file.td は更新されています。保存しますか？";
		Assert.Equal(new[] { asked, asked, "保存できません。", asked, asked, "作図中のため保存できません。" }, texts);
		f.Dispose();
	}

	[Fact]
	public void OpenRejectsAMalformedFile()
	{
		string bad = Path.Combine(Path.GetTempPath(), "bad.td");
		// Fields split by semicolons do not parse, so the open is refused and the form stays a new
		// drawing with TypeEdit 0.
		File.WriteAllLines(bad, new[] { "3", "None,0,0", "MS;90;100" });
		Form1 f = Open();
		List<string> texts = new List<string>();
		Ui.Answer(() => Ui.Call(f, "FileOpen", bad), Ui.Message(texts, DialogResult.OK));
		Assert.Equal(new[] { "開けません。" }, texts);
		Assert.Equal(0, Ui.Get<int>(f, "TypeEdit"));
		Assert.Equal("Untitled - Timing Diagram Designer", f.Text);

		// An open diagram stays when a file longer than TD holds, or one with a curve missing from
		// CamProperty.csv, is opened over it.
		Ui.Call(f, "FileOpen", WriteTd("good.td"));
		string big = Path.Combine(Path.GetTempPath(), "big.td");
		File.WriteAllLines(big, new[] { "800" }.Concat(Enumerable.Range(0, 800).Select(i => "None," + i * 0.4 + ",0")).Concat(new[] { "1" }));
		Ui.Answer(() => Ui.Call(f, "FileOpen", big), Ui.Message(texts, DialogResult.OK));
		Ui.Answer(() => Ui.Call(f, "FileOpen", WriteTd("unknown.td", "XX")), Ui.Message(texts, DialogResult.OK));
		Assert.Equal(new[] { "開けません。", "開けません。", "開けません。" }, texts);
		Assert.Equal(5, Ui.Get<int>(f, "NumberTD"));
		Assert.Equal(100, (double)Ui.Get(Td(f, 1), "Y"));
		Assert.Equal("good.td - Timing Diagram Designer", f.Text);
		f.Dispose();
	}

	[Fact]
	public void ToolbarButtonsRunTheirMenuItems()
	{
		Form1 f = Open(WriteTd("toolbar.td"));
		ToolBar bar = Ui.Get<ToolBar>(f, "toolBar1");
		// Buttons[8] switches to view type 2, the same view as menuItemViewTypeV.
		Ui.Call(f, "toolBar1_ButtonClick", bar, new ToolBarButtonClickEventArgs(bar.Buttons[8]));
		Assert.Equal(2, Ui.Get<int>(f, "TypeView"));
		// Buttons[4] opens a file dialog, which is answered with Cancel.
		Ui.Answer(() => Ui.Call(f, "toolBar1_ButtonClick", bar, new ToolBarButtonClickEventArgs(bar.Buttons[4])), Ui.Press(DialogResult.Cancel));
		f.Dispose();
	}

	[Theory]
	[InlineData("MS")]
	[InlineData("MT")]
	[InlineData("CY")]
	public void CamCurveOrdersAreDerivativesOfEachOtherAndMatchTheTable(string curve)
	{
		ClassCamCurve c = new ClassCamCurve();
		// Order 0 is the normalised displacement, running from 0 at T = 0 to 1 at T = 1.
		Assert.Equal(0, c.F(curve, 0, 0), 12);
		Assert.Equal(1, c.F(curve, 0, 1), 12);
		double h = 1e-6;
		for (double t = 0.01; t < 1; t += 0.02)
		{
			for (int order = 1; order <= 3; order++)
			{
				// A central difference with h = 1e-6 estimates the derivative of the order below.
				// It must match the next order to four decimals at each T from 0.01 upward, in
				// steps of 0.02.
				double slope = (c.F(curve, order - 1, t + h) - c.F(curve, order - 1, t - h)) / (2 * h);
				Assert.Equal(c.F(curve, order, t), slope, 4);
			}
		}

		// The curve's CSV row is found after trimming a leading byte-order mark, and Single
		// requires exactly one such row.
		string row = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CamProperty.csv")).Single(l => l.TrimStart('\uFEFF').StartsWith(curve + ","));
		// The three leading columns are skipped, and the next seven are the table's extremes,
		// parsed with the invariant culture.
		double[] table = row.Split(',').Skip(3).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		double[] v = new double[4001], a = new double[4001], j = new double[4001], q = new double[4001];
		for (int i = 0; i <= 4000; i++)
		{
			double t = i / 4000.0;
			v[i] = c.F(curve, 1, t); a[i] = c.F(curve, 2, t); j[i] = c.F(curve, 3, t); q[i] = v[i] * a[i];
		}
		// Over 4001 samples of T from 0 to 1, the extremes are taken in the order the table lists
		// them: Vmax, Amax, Amin, Jmax, Jmin, Qmax, Qmin, with Q = V × A.
		double[] extremes = { v.Max(), a.Max(), a.Min(), j.Max(), j.Min(), q.Max(), q.Min() };
		for (int i = 0; i < 7; i++)
		{
			Assert.Equal(table[i], extremes[i], 2);
		}
	}
}
