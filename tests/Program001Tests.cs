/*
 * Runs program 001 and checks the house its three builders put up, then drives the car that cuts
 * doors into the walls with the arrow keys. BuildHouse starts the program and waits until the
 * build is over, and both tests begin from that state. Every check of a cell goes through Run.At,
 * which reads the model list in lock step with the animation threads.
 */
extern alias p001;
using static System.Windows.Forms.Keys;
using SGP.Baltie;
using Xunit;

public class Program001Tests
{
	private static Run BuildHouse()
	{
		var run = new Run(p001::BaltieProject.BaltieProjectForm.Main);
		// Count is the number of occupied cells, not of models, so a cell holding two models
		// counts once; Balties[2] is the third Baltie added to the space, and its return to CellY
		// 0 is taken as the end of the build.
		run.Until(() => run.Form.BaltieSpace.Cells.Count == 44 && run.Form.BaltieSpace.Balties[2].CellY == 0);
		return run;
	}

	[Fact]
	public void ThreeBuildersLayTheWallsAndTheRoofThenClosingEndsCleanly()
	{
		using (var run = BuildHouse())
		{
			// Contains only asks that the wall model is among the cell's models; it need not be
			// the only one.
			Assert.Contains("SGP.47.sgpm", run.At(0, 0, 1));
			Assert.Equal(new[] { "SGP.47.sgpm" }, run.At(3, 0, 2));
			Assert.Equal(new[] { "SGP.48.sgpm" }, run.At(2, 1, 4));
			Assert.Equal(new[] { "SGP.44.sgpm", "SGP.41.sgpm" }, run.At(0, 2, 1));
			Assert.Equal(new[] { "SGP.44.sgpm", "SGP.40.sgpm" }, run.At(3, 3, 2));
			Assert.Equal(new[] { "SGP.44.sgpm" }, run.At(1, 3, 3));
			Assert.Equal(new[] { "SGP.47.sgpm" }, run.At(3, 2, 3));
			Assert.Empty(run.At(1, 0, 2));
			run.Close();
			Assert.True(run.Ended());
		}
	}

	[Fact]
	public void TheCarMakesOneDoorInTheMiddleOfEachSideThenVanishes()
	{
		using (var run = BuildHouse())
		{
			run.Press(Space);
			// Balties[0] is the form's own Baltie, because PrepareBaltieSprite adds it first; the
			// car is the fourth.
			Baltie car = run.Form.BaltieSpace.Balties[3];
			run.Until(() => car.Visible && car.Character != null);
			// A corner gets no door.
			run.Press(Up, Up);
			// X and Z are world units, two to a cell, so (0, 0) means the car is still in cell (0,
			// 0).
			Assert.Equal((0, 0), (car.X, car.Z));
			Assert.Contains("SGP.47.sgpm", run.At(0, 0, 1));
			// South, then a second one on the south side is refused.
			run.Press(Right, Up, Left, Up);
			Assert.Equal(new[] { "SGP.46.sgpm" }, run.At(1, 0, 1));
			run.Press(Right, Up, Left, Up);
			Assert.Equal(new[] { "SGP.47.sgpm" }, run.At(2, 0, 1));
			// East, backing up to the wall; backing up to it again changes nothing.
			run.Press(Right, Up, Up, Left, Up, Up, Right, Down);
			Assert.Equal(new[] { "SGP.46.sgpm" }, run.At(3, 0, 2));
			run.Press(Down);
			// Turns add or take 90 and never wrap, so the direction is folded into 0..360 first,
			// e.g. -270 gives (-270 + 360) % 360 = 90; (8, 4) is cell (4, 2).
			Assert.Equal((8, 4, 90f), (car.X, car.Z, (car.Direction % 360 + 360) % 360));
			// North, then west.
			run.Press(Left, Up, Up, Up, Left, Up, Up, Left, Up);
			Assert.Equal(new[] { "SGP.46.sgpm" }, run.At(2, 0, 4));
			run.Press(Right, Up, Up, Up, Left, Up, Up, Left, Up);
			Assert.Equal(new[] { "SGP.46.sgpm" }, run.At(0, 0, 3));
			// The car is expected to hide by itself once the fourth side has its door.
			run.Until(() => !car.Visible);
			run.Press(Space);
			Assert.True(run.Ended());
		}
	}
}
