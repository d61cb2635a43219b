// Stand-in for the SGP runtime library (namespace SGP.XSpace): the panel that draws the space
// top-down and takes the keyboard. Each column shows its top model as a plain square with the
// model's number, each shown Baltie a circle in its colour (a square with the number once it has
// a character) with a line to where it faces, each ball a circle with its height.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SGP.XSpace
{
	public class XViewportInputPanel : Control
	{
		internal const int CellSize = 30;
		// The cells drawn run from -First to Cells - 1 - First in x and z.
		internal const int Cells = 17;
		private const int First = 3;

		private readonly XSpace space;
		private readonly HashSet<Keys> down = new HashSet<Keys>();
		private readonly Timer repaint = new Timer { Interval = 40 };
		private string prompt;
		private readonly StringBuilder typed = new StringBuilder();

		public XInputQueue InputQueue { get; }
		public XPrimitives Primitives { get; } = new XPrimitives();

		internal XViewportInputPanel(XSpace space)
		{
			this.space = space;
			InputQueue = new XInputQueue(space);
			DoubleBuffered = true;
			BackColor = Color.White;
			repaint.Tick += (sender, e) => Invalidate();
			repaint.Start();
		}

		// Waits for the next key; with seconds, for a key or the time; keyEnds false only waits.
		public void WaitForKey(double seconds = -1, bool keyEnds = true)
		{
			lock (space)
			{
				space.WaitUntil(() => keyEnds && InputQueue.Pending.Count > 0, seconds);
				if (keyEnds && InputQueue.Pending.Count > 0)
					InputQueue.WaitForInput();
			}
		}

		public bool IsKeyPressed(Keys key)
		{
			lock (space)
				return down.Contains(key);
		}

		// Shows the prompt and returns what is typed once Enter is pressed.
		public string ReadString(string prompt)
		{
			lock (space)
			{
				typed.Clear();
				this.prompt = prompt;
				space.WaitUntil(() => this.prompt == null, -1);
				return typed.ToString();
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			lock (space)
			{
				down.Add(e.KeyCode);
				if (prompt == null)
					InputQueue.Pending.Enqueue(e.KeyCode);
				else if (e.KeyCode == Keys.Enter)
					prompt = null;
				else if (e.KeyCode == Keys.Back && typed.Length > 0)
					typed.Length--;
				System.Threading.Monitor.PulseAll(space);
			}
			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			lock (space)
				down.Remove(e.KeyCode);
			base.OnKeyUp(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			lock (space)
				if (prompt != null && !char.IsControl(e.KeyChar))
					typed.Append(e.KeyChar);
			base.OnKeyPress(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			var top = new Dictionary<(int, int), (int, string)>();
			lock (space)
			{
				foreach (var cell in space.Cells)
				{
					(int x, int y, int z) = cell.Key;
					if (!top.TryGetValue((x, z), out var seen) || seen.Item1 <= y)
						top[(x, z)] = (y, cell.Value[cell.Value.Count - 1]);
				}
				foreach (var column in top)
					DrawModel(g, column.Value.Item2, column.Key.Item1, column.Key.Item2, Color.Gray);
				foreach (SGP.Baltie.Baltie baltie in space.Balties)
					if (baltie.Visible)
						DrawBaltie(g, baltie);
				lock (Primitives.Sprites)
					foreach (XSprite sprite in Primitives.Sprites)
						if (sprite.Visible)
						{
							(float x, float y, float z) = sprite.Position;
							PointF centre = ToScreen(x / 2, z / 2);
							float width = sprite.Radius * sprite.ScaleX * CellSize, height = sprite.Radius * sprite.ScaleZ * CellSize;
							using (var brush = new SolidBrush(sprite.Color))
								g.FillEllipse(brush, centre.X - width / 2, centre.Y - height / 2, width, height);
							g.DrawString(y.ToString("0.0"), Font, Brushes.Black, centre);
						}
				if (prompt != null)
					g.DrawString(prompt + typed + "_", Font, Brushes.Black, 4, 4);
			}
		}

		// The screen point of a place given in cells; z grows upwards, so a cell's top left corner
		// is at (x, z + 1).
		private static PointF ToScreen(float x, float z)
		{
			return new PointF((x + First) * CellSize, (Cells - First - z) * CellSize);
		}

		private void DrawModel(Graphics g, string model, int x, int z, Color border)
		{
			PointF corner = ToScreen(x, z + 1);
			var square = new RectangleF(corner.X + 1, corner.Y + 1, CellSize - 2, CellSize - 2);
			g.FillRectangle(Brushes.Gainsboro, square);
			using (var pen = new Pen(border, 2))
				g.DrawRectangle(pen, square.X, square.Y, square.Width, square.Height);
			g.DrawString(model.Split('.')[1], Font, Brushes.Black, square.X + 3, square.Y + 7);
		}

		private void DrawBaltie(Graphics g, SGP.Baltie.Baltie baltie)
		{
			int x = baltie.X / 2, z = baltie.Z / 2;
			PointF corner = ToScreen(x, z + 1);
			if (baltie.Character != null)
				DrawModel(g, baltie.Character, x, z, baltie.Color);
			else
				using (var brush = new SolidBrush(baltie.Color))
					g.FillEllipse(brush, corner.X + 4, corner.Y + 4, CellSize - 8, CellSize - 8);
			double angle = baltie.Direction * Math.PI / 180;
			float centreX = corner.X + CellSize / 2f, centreY = corner.Y + CellSize / 2f;
			g.DrawLine(Pens.Black, centreX, centreY, centreX + (float)Math.Sin(angle) * CellSize / 2, centreY - (float)Math.Cos(angle) * CellSize / 2);
		}
	}

	public class XInputQueue
	{
		private readonly XSpace space;
		internal readonly Queue<Keys> Pending = new Queue<Keys>();

		public Keys LastKey { get; private set; }

		internal XInputQueue(XSpace space)
		{
			this.space = space;
		}

		// The next key pressed; waits for one when none is waiting.
		public Keys WaitForInput()
		{
			lock (space)
			{
				space.WaitUntil(() => Pending.Count > 0, -1);
				return LastKey = Pending.Dequeue();
			}
		}

		public void ClearInputQueue()
		{
			lock (space)
				Pending.Clear();
		}
	}

	public class XPrimitives
	{
		internal readonly List<XSprite> Sprites = new List<XSprite>();

		// A ball at x, y, z in world units.
		public XSprite AddSphere(float x, float y, float z, float radius, Color color, bool visible = true)
		{
			var sprite = new XSprite(x, y, z, radius, color, visible);
			lock (Sprites)
				Sprites.Add(sprite);
			return sprite;
		}
	}
}
