/*
 * Runs program 003, which builds a house level by level, then turns its own Baltie into a car
 * driven by the arrow keys. BuildHouse waits until the Baltie has a character, which marks the end
 * of the build.
 */
extern alias p003;
using System.Windows.Forms;
using SGP.Baltie;
using Xunit;

public class Program003Tests
{
	private static Run BuildHouse()
	{
		var run = new Run(p003::BaltieProject.BaltieProjectForm.Main);
		run.Until(() => run.Form.Baltie.Character != null);
		return run;
	}

	[Fact]
	public void BuildsTheHouseLevelByLevelAndComesDown()
	{
		using (var run = BuildHouse())
		{
			Assert.Equal(44, run.Form.BaltieSpace.Cells.Count);
			// The two equal walls show that cell (0, 0, 1) was built on twice, with the second
			// model added on top.
			Assert.Equal(new[] { "SGP.47.sgpm", "SGP.47.sgpm" }, run.At(0, 0, 1));
			Assert.Equal(new[] { "SGP.47.sgpm" }, run.At(0, 0, 3));
			Assert.Equal(new[] { "SGP.48.sgpm" }, run.At(2, 1, 4));
			Assert.Equal(new[] { "SGP.44.sgpm", "SGP.40.sgpm" }, run.At(3, 2, 1));
			Assert.Equal(new[] { "SGP.47.sgpm" }, run.At(0, 2, 2));
			Assert.Equal(new[] { "SGP.41.sgpm", "SGP.44.sgpm" }, run.At(3, 3, 3));
			Assert.Equal(new[] { "SGP.44.sgpm", "SGP.41.sgpm" }, run.At(0, 3, 2));
			Assert.Empty(run.At(1, 2, 2));
			Baltie baltie = run.Form.Baltie;
			// X 2 is cell 1; the Baltie ends on the ground in front of the house.
			Assert.Equal((2, 0, 0), (baltie.X, baltie.CellY, baltie.Z));
		}
	}

	[Fact]
	public void TheCarAnswersTheArrowsUntilTheWindowCloses()
	{
		using (var run = BuildHouse())
		{
			Baltie car = run.Form.Baltie;
			// Direction is kept relative to the starting facing, since turns are never wrapped
			// into 0..360.
			float facing = car.Direction;
			run.Press(Keys.Up);
			// One Up moves X from 2 to 4, one cell along +X.
			Assert.Equal((4, 0), (car.X, car.Z));
			run.Press(Keys.Left);
			Assert.Equal(facing - 90, car.Direction);
			// The test expects Down and the letter A to change neither the place nor the facing.
			run.Press(Keys.Down, Keys.A);
			Assert.Equal((4, 0, facing - 90), (car.X, car.Z, car.Direction));
			run.Press(Keys.Right, Keys.Right, Keys.Up);
			// Two right turns put the car at facing + 90; if that is 180, Front gives cos 180 =
			// -1, so Up moves Z from 0 to -2.
			Assert.Equal((4, -2, facing + 90), (car.X, car.Z, car.Direction));
			run.Close();
			Assert.True(run.Ended());
		}
	}
}
