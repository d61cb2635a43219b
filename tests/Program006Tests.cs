/*
 * Runs program 006, which lays the ground, scatters clouds at height 5 on Space, then shoots at
 * each cloud and walks home.
 */
extern alias p006;
using System.Linq;
using System.Windows.Forms;
using SGP.Baltie;
using Xunit;

public class Program006Tests
{
	[Fact]
	public void FindsAndShootsDownEveryCloudThenWalksHome()
	{
		using (var run = new Run(p006::BaltieProject.BaltieProjectForm.Main))
		{
			var cells = run.Form.BaltieSpace.Cells;
			// Sky reads under the space's lock so that the animation thread cannot change the
			// dictionary while it is enumerated.
			string[][] Sky() { lock (run.Form.BaltieSpace) return cells.Where(cell => cell.Key.Item2 == 5).Select(cell => cell.Value.ToArray()).ToArray(); }
			run.Until(() => cells.Count == 100);
			Assert.Equal(new[] { "SGP.57.sgpm" }, run.At(0, 0, 1));
			Assert.Equal(new[] { "SGP.57.sgpm" }, run.At(9, 0, 10));
			run.Press(Keys.Space);
			// Six cells at height 5 are expected: five with cloud 70 and one with model 66.
			run.Until(() => Sky().Length == 6);
			Assert.Equal(5, Sky().Count(models => models.SequenceEqual(new[] { "SGP.70.sgpm" })));
			Assert.Single(Sky(), models => models.SequenceEqual(new[] { "SGP.66.sgpm" }));
			// Two keys cut the two waits of each shot short.
			run.Press(Enumerable.Repeat(Keys.Space, 10).ToArray());
			Baltie baltie = run.Form.Baltie;
			// Five balls, one for each cloud, and the Baltie back at cell (0, 0, 0) mark the end
			// of the shooting.
			run.Until(() => run.Form.Panel.Primitives.Sprites.Count == 5 && (baltie.X, baltie.CellY, baltie.Z) == (0, 0, 0));
			// Of the sky cells, only the one with model 66 still holds any model.
			Assert.Equal(new[] { "SGP.66.sgpm" }, Sky().Single(models => models.Length > 0));
			run.Press(Keys.Space, Keys.Space);
			Assert.True(run.Ended());
		}
	}
}
