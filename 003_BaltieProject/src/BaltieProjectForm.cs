/*
 * Opens a window whose animation thread drives one Baltie through a fixed script, then hands its
 * movement to the arrow keys. Main starts the form, and the constructor sets up the sprite and
 * title. Animation adds two more Balties and resets every Baltie to the origin with direction
 * zero. It then runs the script and waits for the animation threads before closing the
 * application. The script conjures items in four-sided rings on four levels, climbing with GoUp.
 */
namespace BaltieProject {
using System;
using System.Threading;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using SGP.XUtility;
using SGP.XSpace;
using SGP.Baltie;


public class BaltieProjectForm : BaltieForm {


  /// <summary>
  /// baltie0 is the form's own Baltie and does all the moving and conjuring; baltie1 and baltie2
  /// are only shown, so they stay at the origin.
  /// </summary>
  private Baltie baltie0;
  private Baltie baltie1;
  private Baltie baltie2;


  public BaltieProjectForm()
  {
    InitializeInstance();
  }


  [DebuggerHidden]
  public static void Main()
  {
    Application.EnableVisualStyles();
    Application.DoEvents();
    Application.Run(new BaltieProjectForm());
  }


  [DebuggerHidden]
  protected override void Animation(IXThread thisThread)
  {
    // This must run before the reset loop, because it adds the two extra Balties to
    // BaltieSpace.Balties.
    InitializeBalties();

    // set initial position and direction of all balties
    foreach (Baltie baltie in BaltieSpace.Balties)
    {
      baltie.SetPosition(0, 0, 0);
      baltie.Direction = 0.0F;
    }

    // With a debugger attached, exceptions reach the debugger unhandled. Otherwise thread aborts
    // end the script silently and any other exception is shown in a dialog.
    if (Debugger.IsAttached)
      MainAnimationThread();
    else
      try
      {
        MainAnimationThread();
      }
      catch (ThreadAbortException)
      {
      }
      catch (XThreadAbortException)
      {
      }
      catch (Exception e)
      {
        (new SGP.XRtlExceptionDialog()).ShowDialog(e);
      }

    XSpace.JoinAnimationThreads();
    Application.Exit();
  }


  [DebuggerHidden]
  private void InitializeInstance()
  {
    // set here size and color of Baltie sprite
    PrepareBaltieSprite();

    Text = "uloha 1 - SGP Baltie 4 C#";
  }


  [DebuggerHidden]
  private void InitializeBalties()
  {
    // The form's built-in Baltie is reused rather than created, so it needs no Add call.
    baltie0 = Baltie;
    baltie1 = new Baltie(Color.FromArgb(255, 36, 0));
    BaltieSpace.Add(baltie1);
    baltie2 = new Baltie(Color.FromArgb(255, 255, 0));
    BaltieSpace.Add(baltie2);
  }


  private void MainAnimationThread()
  {
    baltie0.Speed = 9;
    baltie0.Show();
baltie1.Show();
baltie2.Show();
baltie0.Show();



// Each pass conjures the item, then turns right, goes and turns left, which leaves the heading
// unchanged and sidesteps one cell. Four passes give a row of four, and the Go and TurnLeft after
// the loop start the next side.
for (int i = 0; i < 4; i++) {
baltie0.Conjure("SGP.47.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Go();
baltie0.TurnLeft();

baltie0.Show();

for (int i = 0; i < 4; i++) {
baltie0.Conjure("SGP.47.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Go();
baltie0.TurnLeft();

baltie0.Show();

for (int i = 0; i < 4; i++) {
baltie0.Conjure("SGP.47.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Go();
baltie0.TurnLeft();

baltie0.Show();

for (int i = 0; i < 4; i++) {
baltie0.Conjure("SGP.47.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Go();
baltie0.TurnLeft();


baltie1.Show();
// GoUp lifts baltie0 one level, where the same four-sided pattern is repeated with a different
// item.
baltie0.GoUp();
baltie1.Show();

for (int i = 0; i < 4; i++) {
baltie0.Conjure("SGP.48.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Go();
baltie0.TurnLeft();

baltie1.Show();

for (int i = 0; i < 4; i++) {
baltie0.Conjure("SGP.48.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Go();
baltie0.TurnLeft();
baltie1.Show();

for (int i = 0; i < 4; i++) {
baltie0.Conjure("SGP.48.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Go();
baltie0.TurnLeft();
baltie1.Show();

for (int i = 0; i < 4; i++) {
baltie0.Conjure("SGP.48.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Go();
baltie0.TurnLeft();


baltie2.Show();
baltie0.GoUp();
for (int i = 0; i < 4; i++) {
baltie0.Conjure("SGP.44.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Go();
baltie0.TurnLeft();

// This side is conjured as one "SGP.40.sgpm", two "SGP.47.sgpm" and one "SGP.41.sgpm" instead of
// four copies of one item.
baltie0.Conjure("SGP.40.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
for (int i = 0; i < 2; i++) {
baltie0.Conjure("SGP.47.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Conjure("SGP.41.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();

baltie0.Go();
baltie0.TurnLeft();

for (int i = 0; i < 4; i++) {
baltie0.Conjure("SGP.44.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Go();
baltie0.TurnLeft();

baltie0.Conjure("SGP.40.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
for (int i = 0; i < 2; i++) {
baltie0.Conjure("SGP.47.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Conjure("SGP.41.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();


baltie0.Go();
baltie0.TurnLeft();


// The top level is entered with GoUp followed by Go, and its short sides hold only the
// "SGP.40.sgpm" and "SGP.41.sgpm" pair.
baltie0.GoUp();
baltie0.Go();

for (int i = 0; i < 4; i++) {
baltie0.Conjure("SGP.44.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Go();
baltie0.TurnLeft();

baltie0.Conjure("SGP.40.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();




baltie0.Conjure("SGP.41.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();


baltie0.Go();
baltie0.TurnLeft();

for (int i = 0; i < 4; i++) {
baltie0.Conjure("SGP.44.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
    }
baltie0.Go();
baltie0.TurnLeft();

baltie0.Conjure("SGP.40.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();
baltie0.Conjure("SGP.41.sgpm");
baltie0.TurnRight();
baltie0.Go();
baltie0.TurnLeft();

baltie0.Go();
baltie0.TurnLeft();

// Two right turns reverse the heading, and the three GoDown calls return baltie0 from the top
// level to the ground before keyboard control starts.
baltie0.TurnRight();
baltie0.TurnRight();
baltie0.Go();
for (int i = 0; i < 3; i++) {

    baltie0.GoDown();
  }
baltie0.TurnLeft();
baltie0.Go();
auto();



        Panel.WaitForKey();




}

private void auto() {
// The character is switched, then the loop runs without end. Each pass waits for input, clears the
// queue, and acts on LastKey: Up goes, Left and Right turn, and other keys do nothing.
baltie0.SetCharacter("SGP.84.sgpm");
   for (int i = 0; true; i++) {
        Panel.InputQueue.WaitForInput();
        Panel.InputQueue.ClearInputQueue();
        if (Panel.InputQueue.LastKey == Keys.Up) baltie0.Go();
        if (Panel.InputQueue.LastKey == Keys.Left) baltie0.TurnLeft();
        if (Panel.InputQueue.LastKey == Keys.Right) baltie0.TurnRight();
          }
}
}


}
