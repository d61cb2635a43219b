// Stand-in for the SGP runtime library (namespace SGP.Baltie): a Baltie walks, turns and conjures
// numbered models in the cells of its space; BaltieForm is the window that holds the panel, the
// space and its own Baltie, and runs Animation on an animation thread once it is shown.
// Cells are whole numbers; X and Z give world units, two to a cell. Direction is in degrees:
// 0 faces +Z, 90 faces +X.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SGP.XSpace;
using SGP.XUtility;

namespace SGP.Baltie
{
	public class Baltie
	{
		// The pause a move or turn takes for each step of Speed below 10.
		private const double pausePerStep = 0.025;

		private readonly List<(Baltie, string)> texts = new List<(Baltie, string)>();
		internal SGP.XSpace.XSpace Space;
		internal readonly Color Color;
		internal int CellX, CellY, CellZ;
		internal string Character;
		internal bool Visible;

		public float Direction { get; set; }
		public int Speed { get; set; } = 10;
		public int X => CellX * 2;
		public int Z => CellZ * 2;

		public Baltie(Color color)
		{
			Color = color;
		}

		public void SetPosition(int x, int y, int z)
		{
			(CellX, CellY, CellZ) = (x, y, z);
		}

		public void Show()
		{
			Visible = true;
		}

		public void Hide()
		{
			Visible = false;
		}

		public void SetCharacter(string model)
		{
			Character = model;
		}

		public void Go()
		{
			Move(1, 0);
		}

		public void Recede()
		{
			Move(-1, 0);
		}

		public void GoUp()
		{
			Move(0, 1);
		}

		public void GoDown()
		{
			Move(0, -1);
		}

		public void TurnLeft()
		{
			Pause();
			Direction -= 90;
		}

		public void TurnRight()
		{
			Pause();
			Direction += 90;
		}

		public void Conjure(string model, bool replace = false)
		{
			(int x, int z) = Front();
			Conjure(model, x, CellY, z, replace);
		}

		public void Conjure(string model, int x, int y, int z, bool replace = false)
		{
			Pause(0);
			Space.Put(model, x, y, z, replace);
		}

		public void Unconjure()
		{
			Pause(0);
			(int x, int z) = Front();
			lock (Space)
				Space.Cells.Remove((x, CellY, z));
		}

		public bool IsModelInFrontOfBaltie(string model)
		{
			(int x, int z) = Front();
			return Space.Holds(x, CellY, z, model);
		}

		public void SendText(Baltie to, string text)
		{
			lock (Space)
			{
				to.texts.Add((this, text));
				System.Threading.Monitor.PulseAll(Space);
			}
		}

		public void WaitForText(Baltie from, string text)
		{
			Space.WaitUntil(() => texts.Remove((from, text)), -1);
		}

		// The cell in front, by the facing.
		private (int, int) Front()
		{
			double angle = Direction * Math.PI / 180;
			return (CellX + (int)Math.Round(Math.Sin(angle)), CellZ + (int)Math.Round(Math.Cos(angle)));
		}

		private void Move(int forward, int up)
		{
			Pause();
			(int x, int z) = Front();
			CellX += (x - CellX) * forward;
			CellZ += (z - CellZ) * forward;
			CellY += up;
		}

		private void Pause()
		{
			Pause((10 - Speed) * pausePerStep);
		}

		// Waits the seconds; throws XThreadAbortException once the window has closed.
		private void Pause(double seconds)
		{
			Space.WaitUntil(() => false, seconds);
		}
	}

	public abstract class BaltieForm : Form
	{
		public XViewportInputPanel Panel { get; private set; }
		public SGP.XSpace.XSpace BaltieSpace { get; private set; }
		public Baltie Baltie { get; private set; }

		protected abstract void Animation(IXThread thisThread);

		protected void PrepareBaltieSprite()
		{
			BaltieSpace = new SGP.XSpace.XSpace();
			Baltie = new Baltie(Color.FromArgb(0, 90, 255));
			BaltieSpace.Add(Baltie);
			Panel = new XViewportInputPanel(BaltieSpace) { Dock = DockStyle.Fill };
			Controls.Add(Panel);
			ClientSize = new Size(XViewportInputPanel.Cells * XViewportInputPanel.CellSize, XViewportInputPanel.Cells * XViewportInputPanel.CellSize);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			Panel.Focus();
			new XAnimationThread(Animation).Start();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			BaltieSpace.Close();
			base.OnFormClosed(e);
		}
	}
}
