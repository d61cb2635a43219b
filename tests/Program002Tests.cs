/*
 * Runs program 002, which lays 100 ground tiles and a cloud, then waits for Space while a ball
 * hangs under the cloud.
 */
extern alias p002;
using System.Linq;
using System.Windows.Forms;
using SGP.Baltie;
using Xunit;

public class Program002Tests
{
	[Fact]
	public void LaysTheGroundTakesTheCloudAboveTheBallAndWalksHome()
	{
		using (var run = new Run(p002::BaltieProject.BaltieProjectForm.Main))
		{
			var balls = run.Form.Panel.Primitives.Sprites;
			run.Until(() => balls.Count == 1);
			// Only cells at height 0 are counted, so the cloud at height 5 is left out.
			Assert.Equal(100, run.Form.BaltieSpace.Cells.Count(cell => cell.Key.Item2 == 0 && cell.Value.Contains("SGP.57.sgpm")));
			Assert.Equal(new[] { "SGP.57.sgpm" }, run.At(10, 0, 1));
			Assert.Contains("SGP.70.sgpm", run.At(5, 5, 5));
			run.Press(Keys.Space);
			// The ball counts as taken once SetScale has flattened it to zero in x.
			run.Until(() => balls[0].ScaleX == 0);
			Assert.Empty(run.At(5, 5, 5));
			Baltie baltie = run.Form.Baltie;
			run.Until(() => balls.Count == 6);
			// (0, 0, 0) in world units and cells is the start cell.
			Assert.Equal((0, 0, 0), (baltie.X, baltie.CellY, baltie.Z));
			run.Press(Keys.Space);
			Assert.True(run.Ended());
		}
	}
}
