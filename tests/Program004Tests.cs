/*
 * Runs program 004, which lays a ring of tiles in two alternating models and ends on a key.
 */
extern alias p004;
using System.Windows.Forms;
using Xunit;

public class Program004Tests
{
	[Fact]
	public void LaysTheRingOfAlternatingTilesAndEndsOnAKey()
	{
		using (var run = new Run(p004::BaltieProject.BaltieProjectForm.Main))
		{
			// Direction is compared unwrapped: TurnRight adds 90 each time and nothing brings it
			// back below 360.
			run.Until(() => run.Form.BaltieSpace.Cells.Count == 28 && run.Form.Baltie.Direction == 360);
			Assert.Equal(new[] { "SGP.6.sgpm" }, run.At(0, 0, 1));
			Assert.Equal(new[] { "SGP.91.sgpm" }, run.At(0, 0, 2));
			Assert.Equal(new[] { "SGP.91.sgpm" }, run.At(1, 0, 8));
			Assert.Equal(new[] { "SGP.6.sgpm" }, run.At(6, 0, 7));
			Assert.Equal(new[] { "SGP.6.sgpm" }, run.At(0, 0, 0));
			// (3, 0, 4) lies inside the ring, so it stays empty.
			Assert.Empty(run.At(3, 0, 4));
			run.Press(Keys.Space);
			Assert.True(run.Ended());
		}
	}
}
