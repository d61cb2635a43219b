// Stand-in for the SGP runtime library (namespace SGP.XSpace): the world of grid cells with its
// Balties, the animation threads, and sprites (balls) that move by their velocity. The space is
// also the lock that every wait of the animation threads uses: closing the window ends them all.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using SGP.XUtility;

namespace SGP.XSpace
{
	public class XSpace
	{
		private static readonly List<Thread> threads = new List<Thread>();

		// The models in each cell (x, y, z), the last one on top.
		internal readonly Dictionary<(int, int, int), List<string>> Cells = new Dictionary<(int, int, int), List<string>>();
		internal bool Closed;

		public List<SGP.Baltie.Baltie> Balties { get; } = new List<SGP.Baltie.Baltie>();

		public void Add(SGP.Baltie.Baltie baltie)
		{
			baltie.Space = this;
			Balties.Add(baltie);
		}

		public static void JoinAnimationThreads()
		{
			Thread[] all;
			lock (threads)
				all = threads.ToArray();
			foreach (Thread thread in all)
				if (thread != Thread.CurrentThread)
					thread.Join();
		}

		internal static void Register(Thread thread)
		{
			lock (threads)
				threads.Add(thread);
		}

		internal void Put(string model, int x, int y, int z, bool replace)
		{
			lock (this)
			{
				if (!Cells.TryGetValue((x, y, z), out List<string> models) || replace)
					Cells[(x, y, z)] = models = new List<string>();
				models.Add(model);
			}
		}

		internal bool Holds(int x, int y, int z, string model)
		{
			lock (this)
				return Cells.TryGetValue((x, y, z), out List<string> models) && models.Contains(model);
		}

		// Waits, holding this lock, until done() or until the seconds have passed (below zero: no
		// limit); throws XThreadAbortException once the window has closed.
		internal void WaitUntil(Func<bool> done, double seconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			lock (this)
				while (true)
				{
					if (Closed)
						throw new XThreadAbortException();
					if (done())
						return;
					long left = (long)(seconds * 1000) - watch.ElapsedMilliseconds;
					if (seconds >= 0 && left <= 0)
						return;
					Monitor.Wait(this, seconds < 0 ? Timeout.Infinite : (int)left);
				}
		}

		internal void Close()
		{
			lock (this)
			{
				Closed = true;
				Monitor.PulseAll(this);
			}
		}
	}

	public class XAnimationThread : IXThread
	{
		private readonly Thread thread;

		public XAnimationThread(Action<IXThread> method)
		{
			thread = new Thread(() =>
			{
				try { method(this); }
				catch (XThreadAbortException) { }
			});
			thread.IsBackground = true;
		}

		public void Start()
		{
			XSpace.Register(thread);
			thread.Start();
		}
	}

	public class XSprite
	{
		private readonly Stopwatch moving = Stopwatch.StartNew();
		private float x, y, z, velocityX, velocityY, velocityZ;
		internal readonly float Radius;
		internal readonly Color Color;
		internal float ScaleX = 1, ScaleZ = 1;

		public bool Visible { get; set; }

		internal XSprite(float x, float y, float z, float radius, Color color, bool visible)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			Radius = radius;
			Color = color;
			Visible = visible;
		}

		// The position in world units now.
		internal (float, float, float) Position
		{
			get
			{
				lock (this)
				{
					float seconds = moving.ElapsedMilliseconds / 1000f;
					return (x + velocityX * seconds, y + velocityY * seconds, z + velocityZ * seconds);
				}
			}
		}

		// World units a second.
		public void SetVelocity(float x, float y, float z)
		{
			lock (this)
			{
				(this.x, this.y, this.z) = Position;
				(velocityX, velocityY, velocityZ) = (x, y, z);
				moving.Restart();
			}
		}

		public void SetScale(float x, float y, float z)
		{
			ScaleX = x;
			ScaleZ = z;
		}
	}
}
