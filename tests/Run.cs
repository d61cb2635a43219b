using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SGP.Baltie;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a program through its own Main on a thread of its own, as the process does, presses
// keys through its window's own key handling and waits for what the program does.
internal sealed class Run : IDisposable
{
	private readonly Thread main;
	public readonly BaltieForm Form;

	public Run(Action programMain)
	{
		main = new Thread(() => programMain());
		main.SetApartmentState(ApartmentState.STA);
		main.Start();
		Until(() => Application.OpenForms.OfType<BaltieForm>().Any(form => form.IsHandleCreated));
		Form = Application.OpenForms.OfType<BaltieForm>().First();
	}

	// The models in a cell, the last one on top.
	public string[] At(int x, int y, int z)
	{
		lock (Form.BaltieSpace)
			return Form.BaltieSpace.Cells.TryGetValue((x, y, z), out var models) ? models.ToArray() : new string[0];
	}

	// Holds the key down for a moment, as a person does.
	public void Press(Keys key)
	{
		Handle("OnKeyDown", new KeyEventArgs(key));
		Thread.Sleep(200);
		Handle("OnKeyUp", new KeyEventArgs(key));
	}

	public void Type(string text)
	{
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

	public bool Ended()
	{
		return main.Join(TimeSpan.FromSeconds(10));
	}

	public void Close()
	{
		Form.BeginInvoke(new Action(Form.Close));
	}

	public void Dispose()
	{
		if (main.IsAlive)
			Close();
		main.Join();
	}

	private void Handle(string handler, EventArgs e)
	{
		MethodInfo method = typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
		if (main.IsAlive)
			Form.BeginInvoke(new Action(() => method.Invoke(Form.Panel, new object[] { e })));
	}
}
