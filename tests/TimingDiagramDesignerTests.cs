using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TimingDiagramDesigner;
using Xunit;

public class TimingDiagramDesignerTests
{
	[Fact]
	public void Probe()
	{
		Form1 f = Ui.Show(new Form1(new string[0]));
		Assert.Equal(3, Ui.Get<int>(f, "NumberCam"));
		List<string> texts = new List<string>();
		Ui.Answer(() => Ui.Click(f, "menuItemFileSaveAs_Click"), Ui.Message(texts, DialogResult.OK));
		Assert.Equal(new[] { "作図中のため保存できません。" }, texts);
		f.Dispose();
	}
}
