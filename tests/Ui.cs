using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Drives the programs' forms as the user does: private members by reflection, and modal
/// dialogs answered in turn while the code under test waits in ShowDialog.
/// </summary>
static class Ui
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// The programs look beside their exe (Application.StartupPath), which under a test run is
	/// the test host's folder, so CamProperty.csv is put there as the build puts it beside the
	/// exe.
	/// </summary>
	static Ui()
	{
		string csv = System.IO.Path.Combine(Application.StartupPath, "CamProperty.csv");
		System.IO.File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CamProperty.csv"), csv, true);
	}

	static MemberInfo Member(Type t, string name)
	{
		for (; t != null; t = t.BaseType)
		{
			MemberInfo m = (MemberInfo)t.GetField(name, All) ?? t.GetProperty(name, All);
			if (m != null) return m;
		}
		throw new MissingMemberException(name);
	}

	public static object Get(object o, string name)
	{
		MemberInfo m = Member(o.GetType(), name);
		return m is FieldInfo ? ((FieldInfo)m).GetValue(o) : ((PropertyInfo)m).GetValue(o, null);
	}

	public static T Get<T>(object o, string name) { return (T)Get(o, name); }

	public static void Set(object o, string name, object value)
	{
		MemberInfo m = Member(o.GetType(), name);
		if (m is FieldInfo) ((FieldInfo)m).SetValue(o, value); else ((PropertyInfo)m).SetValue(o, value, null);
	}

	public static object Call(object o, string name, params object[] args)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length && x.DeclaringType == t);
			if (m != null) return m.Invoke(o, args);
		}
		throw new MissingMethodException(name);
	}

	/// <summary>Runs a menu item's or button's Click handler.</summary>
	public static void Click(object o, string handler) { Call(o, handler, null, EventArgs.Empty); }

	public static void Mouse(object o, string handler, MouseButtons button, float x, float y)
	{
		Call(o, handler, null, new MouseEventArgs(button, 1, (int)Math.Round(x), (int)Math.Round(y), 0));
	}

	public static T Show<T>(T form) where T : Form
	{
		form.Show();
		Application.DoEvents();
		return form;
	}

	/// <summary>
	/// Runs body; each modal form it opens, nested ones too, gets the next answer. An answer
	/// runs on the UI thread after the form is up, so it may open further dialogs itself. A form
	/// with no answer left is cancelled and fails the test.
	/// </summary>
	public static void Answer(Action body, params Action<Form>[] answers)
	{
		Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
		HashSet<Form> seen = new HashSet<Form>();
		List<string> unexpected = new List<string>();
		Timer timer = new Timer();
		timer.Interval = 20;
		timer.Tick += delegate
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
			{
				if (!f.Modal || !f.Visible || seen.Contains(f)) continue;
				seen.Add(f);
				// The same instance may be shown again, as Form1 does with FormGetPointIndex.
				f.VisibleChanged += delegate { if (!f.Visible) seen.Remove(f); };
				if (queue.Count == 0)
				{
					unexpected.Add(f.GetType().Name + ": " + f.Text + " " + MessageText(f));
					f.DialogResult = DialogResult.Cancel;
					continue;
				}
				Action<Form> answer = queue.Dequeue();
				f.BeginInvoke(new Action(() => answer(f)));
			}
		};
		timer.Start();
		try
		{
			body();
		}
		finally
		{
			timer.Stop();
			timer.Dispose();
		}
		Assert.Empty(unexpected);
		Assert.Empty(queue);
	}

	/// <summary>Closes a dialog as its button would.</summary>
	public static Action<Form> Press(DialogResult result)
	{
		return f => f.DialogResult = result;
	}

	/// <summary>Answers a message box, keeping its text.</summary>
	public static Action<Form> Message(List<string> texts, DialogResult result)
	{
		return f => { texts.Add(MessageText(f)); f.DialogResult = result; };
	}

	/// <summary>Fills a dialog of type T and presses OK.</summary>
	public static Action<Form> Ok<T>(Action<T> fill) where T : Form
	{
		return f => { fill((T)f); f.DialogResult = DialogResult.OK; };
	}

	/// <summary>The text of a Windows Forms message box as Mono builds it.</summary>
	public static string MessageText(Form f)
	{
		FieldInfo text = f.GetType().GetField("msgbox_text", All);
		return text == null ? "" : (string)text.GetValue(f);
	}
}
