/*
 * Runs program 007, which asks for a number, lays a chessboard, hides a gift and sends the Baltie
 * to find it. It also checks that an answer that is no number shows an error dialog and ends the
 * program with nothing built.
 */
extern alias p007;
using System.Linq;
using System.Windows.Forms;
using SGP.Baltie;
using Xunit;

public class Program007Tests
{
	[Fact]
	public void LaysTheChessboardPlacesTheGiftAndJumpsToIt()
	{
		using (var run = new Run(p007::BaltieProject.BaltieProjectForm.Main))
		{
			// The answer 7 gives a 7 by 7 board at x 0..6, z 1..7.
			run.Type("7");
			Baltie baltie = run.Form.Baltie;
			(int, int) Gift()
			{
				lock (run.Form.BaltieSpace)
					return run.Form.BaltieSpace.Cells.Where(cell => cell.Value.Contains("SGP.80.sgpm")).Select(cell => (cell.Key.Item1, cell.Key.Item3)).FirstOrDefault();
			}
			run.Until(() => Gift() != (0, 0));
			var gift = Gift();
			for (int x = 0; x < 7; x++)
				for (int z = 1; z <= 7; z++)
				{
					// The first model follows the parity of x + z, e.g. (0, 1) sums to 1 and gets
					// 91, and (0, 2) gets 6.
					Assert.Equal((x + z) % 2 == 1 ? "SGP.91.sgpm" : "SGP.6.sgpm", run.At(x, 0, z)[0]);
					// The gift is added on top of a tile, so its cell holds two models.
					Assert.Equal(1, run.At(x, 0, z).Length - (gift == (x, z) ? 1 : 0));
				}
			// 49 = 7 * 7 cells, so the gift shares a cell with a tile rather than taking one of
			// its own.
			Assert.Equal(49, run.Form.BaltieSpace.Cells.Count);
			Assert.InRange(baltie.X / 2, 0, 6);
			Assert.InRange(baltie.Z / 2, 1, 7);
			Assert.NotEqual(gift.Item1, baltie.X / 2);
			Assert.NotEqual(gift.Item2, baltie.Z / 2);
			// Three columns and one row from the gift: the search must not circle it.
			int x0 = gift.Item1 + (gift.Item1 < 3 ? 3 : -3), z0 = gift.Item2 + (gift.Item2 < 3 ? 1 : -1);
			baltie.SetPosition(x0, 0, z0);
			run.Press(Keys.Space);
			// The gift cell ends up holding only model 57, so the gift was replaced; the limit is
			// 20 seconds instead of 60.
			run.Until(() => run.At(gift.Item1, 0, gift.Item2).SequenceEqual(new[] { "SGP.57.sgpm" }), 20);
			Assert.Equal(gift, (baltie.X / 2, baltie.Z / 2));
			// The start cell gets model 32 in place of its tile.
			Assert.Equal(new[] { "SGP.32.sgpm" }, run.At(x0, 0, z0));
			run.Press(Keys.Space);
			Assert.True(run.Ended());
		}
	}

	[Fact]
	public void AnAnswerThatIsNoNumberShowsTheErrorThenEnds()
	{
		using (var run = new Run(p007::BaltieProject.BaltieProjectForm.Main))
		{
			run.Type("pět");
			Form dialog = null;
			// XRtlExceptionDialog uses the full name of the exception type as the message box
			// caption, so the dialog is found by that title.
			run.Until(() => (dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == "System.FormatException")) != null);
			Assert.True(run.Form.Visible);
			// The click runs on the dialog's own thread via Invoke, and it closes the error
			// dialog.
			dialog.Invoke(new MethodInvoker(dialog.Controls.OfType<Button>().Single().PerformClick));
			Assert.True(run.Ended());
			// The error came before anything was conjured, so the space is still empty.
			Assert.Empty(run.Form.BaltieSpace.Cells);
		}
	}
}
