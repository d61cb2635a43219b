using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SGP.Baltie;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a program through its own Main on the one UI thread below, as the process does, presses
// keys through its window's own key handling and waits for what the program does.
internal sealed class Run : IDisposable
{
	// Mono posts the quit message of Application.Exit to the first thread that ran a message loop,
	// so the programs run one after another on that one thread; a quit message that comes after
	// its window closed is taken there before the next program starts.
	private static readonly BlockingCollection<Action> mains = new BlockingCollection<Action>();
	private readonly ManualResetEventSlim ended = new ManualResetEventSlim();
	public readonly BaltieForm Form;

	static Run()
	{
		var thread = new Thread(() =>
		{
			foreach (Action main in mains.GetConsumingEnumerable())
				main();
		});
		thread.IsBackground = true;
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
	}

	public Run(Action programMain)
	{
		mains.Add(() =>
		{
			programMain();
			SGP.XSpace.XSpace.JoinAnimationThreads();
			Application.DoEvents();
			ended.Set();
		});
		Until(() => Application.OpenForms.OfType<BaltieForm>().Any(form => form.IsHandleCreated));
		Form = Application.OpenForms.OfType<BaltieForm>().First();
	}

	// The models in a cell, the last one on top.
	public string[] At(int x, int y, int z)
	{
		lock (Form.BaltieSpace)
			return Form.BaltieSpace.Cells.TryGetValue((x, y, z), out var models) ? models.ToArray() : new string[0];
	}

	// One key after another, each held down for a moment, as a person does.
	public void Press(params Keys[] keys)
	{
		foreach (Keys key in keys)
		{
			Handle("OnKeyDown", new KeyEventArgs(key));
			Thread.Sleep(200);
			Handle("OnKeyUp", new KeyEventArgs(key));
		}
	}

	// Waits for the panel's prompt, as a person does, then types the text and Enter.
	public void Type(string text)
	{
		FieldInfo prompt = typeof(SGP.XSpace.XViewportInputPanel).GetField("prompt", BindingFlags.NonPublic | BindingFlags.Instance);
		Until(() => { lock (Form.BaltieSpace) return prompt.GetValue(Form.Panel) != null; });
		foreach (char c in text)
			Handle("OnKeyPress", new KeyPressEventArgs(c));
		Press(Keys.Enter);
	}

	public void Until(Func<bool> done, double seconds = 60)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.Elapsed.TotalSeconds < seconds)
			Thread.Sleep(20);
		Assert.True(done(), "timed out");
	}

	// Main has returned and every animation thread has ended.
	public bool Ended()
	{
		return ended.Wait(TimeSpan.FromSeconds(10));
	}

	public void Close()
	{
		Form.BeginInvoke(new Action(Form.Close));
	}

	public void Dispose()
	{
		if (!ended.IsSet)
			Close();
		Ended();
	}

	private void Handle(string handler, EventArgs e)
	{
		MethodInfo method = typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
		if (!ended.IsSet)
			Form.BeginInvoke(new Action(() => method.Invoke(Form.Panel, new object[] { e })));
	}
}
