/*
 * Runs program 005, where three builders put up a box, wait for one another and for Space, then
 * step back, and a car then collects items. BuildBox waits until all four Balties exist, 56 cells
 * are filled and the first three stand at Z 0 on the ground. It returns those three so that the
 * first test can follow them.
 */
extern alias p005;
using System.Linq;
using System.Threading;
using SGP.Baltie;
using Xunit;
using static System.Windows.Forms.Keys;

public class Program005Tests
{
	// Starts the program and waits until the three builders stand at the box, done.
	private static Run BuildBox(out Baltie[] builders)
	{
		var run = new Run(p005::BaltieProject.BaltieProjectForm.Main);
		var balties = run.Form.BaltieSpace.Balties;
		run.Until(() => run.Form.BaltieSpace.Cells.Count == 56 && balties.Count == 4
			&& balties.Take(3).All(baltie => baltie.Z == 0 && baltie.CellY == 0));
		builders = balties.Take(3).ToArray();
		return run;
	}

	[Fact]
	public void ThreeBuildersWaitForEachOtherAndForTheKeyThenStepBack()
	{
		using (var run = BuildBox(out Baltie[] builders))
		{
			Assert.Equal(new[] { "SGP.47.sgpm" }, run.At(2, 1, 1));
			Assert.Equal(new[] { "SGP.48.sgpm" }, run.At(4, 2, 3));
			// Only the first, lowest model of each cell from z 1 to 4 in row x 1, height 3 is
			// compared.
			Assert.Equal(new[] { "SGP.41.sgpm", "SGP.47.sgpm", "SGP.47.sgpm", "SGP.40.sgpm" },
				new[] { 1, 2, 3, 4 }.Select(z => run.At(1, 3, z)[0]));
			Assert.Equal(new[] { "SGP.44.sgpm", "SGP.41.sgpm" }, run.At(4, 4, 3));
			// The pause checks that the builders stay where they are until a key comes, rather
			// than walking off at once.
			Thread.Sleep(500);
			// World X 6, 4, 8 are cells 3, 2 and 4.
			Assert.Equal(new[] { 6, 4, 8 }, builders.Select(baltie => baltie.X));
			Assert.All(builders, baltie => Assert.Equal(0, baltie.Z));
			run.Press(Space);
			// Z -6 is three cells behind the start line.
			run.Until(() => builders.All(baltie => baltie.Z == -6));
		}
	}

	[Fact]
	public void TheCarCollectsOneItemOfEachKindAndStopsAtWalls()
	{
		using (var run = BuildBox(out _))
		{
			run.Press(Space);
			Baltie car = run.Form.BaltieSpace.Balties[3];
			run.Until(() => car.Visible);
			// This cell holds a wall with an item on top of it.
			Assert.Equal(new[] { "SGP.47.sgpm", "SGP.97.sgpm" }, run.At(4, 0, 3));
			run.Press(Up);
			Assert.Equal(new[] { "SGP.46.sgpm" }, run.At(1, 0, 2));
			// After one Up, the test expects a door in (1, 0, 2) while the cell next to it keeps
			// its wall with a second model on top.
			Assert.Equal(new[] { "SGP.47.sgpm", "SGP.41.sgpm" }, run.At(1, 0, 3));
			run.Press(Up);
			Assert.Equal((0, 4), (car.X, car.Z));
			run.Press(Left, Up, Up, Up, Right, Up, Up, Right);
			Assert.Equal(new[] { "SGP.46.sgpm" }, run.At(2, 0, 4));
			run.Press(Right, Right, Down);
			// (4, 10) is cell (2, 5); the test expects the second Right and Down to leave the car
			// there.
			Assert.Equal((4, 10), (car.X, car.Z));
			run.Press(Right, Up, Up, Up, Right, Up, Up, Right);
			Assert.Equal(new[] { "SGP.46.sgpm" }, run.At(4, 0, 3));
			run.Press(Left, Up, Up, Up, Right, Up, Up);
			// The car is still shown until the last Right cuts the final door.
			Assert.True(car.Visible);
			run.Press(Right);
			Assert.Equal(new[] { "SGP.46.sgpm" }, run.At(3, 0, 1));
			run.Until(() => !car.Visible);
			run.Press(Space);
			Assert.True(run.Ended());
		}
	}
}
