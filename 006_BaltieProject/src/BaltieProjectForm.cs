/*
 * Builds a 3D Baltie scene and then runs a search over it. The scene is a ground grid, one SGP.66
 * model and five SGP.70 cloud models at height 5. The main Baltie then sweeps back and forth,
 * shooting a rising sphere at each cloud it finds and removing that cloud. Animation creates the
 * second Baltie, resets every Baltie and runs MainAnimationThread. That thread calls Krajina
 * before HledejMraky because the search detects the clouds Krajina places. After the fifth hit,
 * HledejMraky calls Navrat and stops.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using SGP.Baltie;
using SGP.XSpace;
using SGP.XUtility;

namespace BaltieProject
{
    /// <summary>
    /// A class handling all program code for the Baltie project.
    /// </summary>
    public class BaltieProjectForm : BaltieForm
    {

        #region Constructor

        /// <summary>
        /// Create the instance wrapper for this project.
        /// </summary>
        public BaltieProjectForm()
        {
            InitializeInstance()
          ;
        }

        #endregion

        #region Entry point

        /// <summary>
        /// The application's entry point.
        /// </summary>
        [DebuggerHidden]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.DoEvents();

      Application.Run(new BaltieProjectForm());
    }

    #endregion

    #region SGPRtl method implementations

    /// <summary>
        /// It is called immediately after the animation thread starts.
        /// Put your code that should be executed only once at the
        /// beginning of the animation here.
        /// Put the infinite cycle of your animation here.
        /// This is suitable for simple programs such as a simulation
        /// of traffic lights or bouncing balls. For more complex
        /// animations create and use extra threads.
        /// At the end of your code, the animation threads are joined
        /// and the application exits.</summary>
        /// <param name="thisThread">Reference to the animation thread
        /// object (IXThread); may be used for conditional animation
        /// thread termination (calling its Finish method).</param>
        [DebuggerHidden]
        protected override void Animation(IXThread thisThread)
        {
            // baltie1 must join BaltieSpace before the loop below so it is also reset to the
            // origin facing direction 0.
            InitializeBalties();

      foreach (Baltie k in this.BaltieSpace.Balties)
      {

        k.SetPosition(0,0,0);
        k.Direction = 0;

      }

      // With a debugger attached, exceptions propagate so execution breaks where they are thrown;
      // otherwise termination aborts are swallowed and any other exception is shown in a dialog.
      if (Debugger.IsAttached) MainAnimationThread();
        else
        {
          try
          {
            MainAnimationThread();
          }
          catch (System.Threading.ThreadAbortException)
          {
            // exception caused by animation termination request
          }
          catch (XThreadAbortException)
          {
            // exception caused by animation termination request
          }
          catch (Exception e)
          {
            (new SGP.XRtlExceptionDialog()).ShowDialog(e);
          }
        }

        // Joining first lets the animation threads end before the application exits.
        XSpace.JoinAnimationThreads();
        Application.Exit();
    }

        #endregion

        #region User methods

        [DebuggerHidden]
        private void InitializeInstance()
        {
            PrepareBaltieSprite();
            Text = "uloha2 - SGP Baltie 4 C#";
        }

        //-----------------------------------------------------------------------

        [DebuggerHidden]
        private void InitializeBalties()
        {
            // baltie0 is the form's own Baltie and does the searching; baltie1 is only used to
            // conjure the landscape in Krajina.
            baltie0 = this.Baltie;
            baltie1 = new Baltie(System.Drawing.Color.FromArgb(255, 36, 0));
            this.BaltieSpace.Add(baltie1);
        }

    #endregion
    private Baltie baltie0;
    private Baltie baltie1;
    /// <summary>
    /// Krajina fills only indices 0 to 4 of these coordinate arrays, one pair per cloud.
    /// </summary>
    private int[] MrX = new int[10];
    private int[] MrZ = new int[10];
    private void MainAnimationThread()
    {
      baltie0.Show();
      Krajina();
      HledejMraky();
      Panel.WaitForKey();
    }
    
    private void Krajina()
    {
      int x = 0, z = 0;
      baltie1.Speed = 10;

      // Fills x and z from 0 to 9 at height 0; x restarts at 0 for each row while z advances per
      // row.
      for (int i = 0; i < 10; i++)
      {
        x = 0;
        for(int j=0; j < 10; j++)
        {
          baltie1.SetPosition(x, 0, z);
          baltie1.Conjure("SGP.57.sgpm");
          x++;
        }
        z++;
      }
      this.Panel.WaitForKey();

      baltie1.SetPosition(XMath.Random(0, 9), 5, XMath.Random(0,9));
      baltie1.Conjure("SGP.66.sgpm");

      // i advances only after a cloud is conjured, so a draw whose cell already shows a SGP.70 or
      // SGP.66 model is retried without counting, and the loop ends after five clouds.
      for (int i = 0; i < 5; )
      {
        MrX[i] = XMath.Random(0, 9);
        MrZ[i] = XMath.Random(0, 9);

        baltie1.SetPosition(MrX[i], 5, MrZ[i]);

        if (baltie1.IsModelInFrontOfBaltie("SGP.70.sgpm")) continue;

        if (baltie1.IsModelInFrontOfBaltie("SGP.66.sgpm")) continue;

        baltie1.Conjure("SGP.70.sgpm");
        i++;

      }

    }

        private void HledejMraky()
        {
            baltie0.Speed = 9;
            baltie0.Go();
            // i counts hits across both passes of the sweep; the while loop ends only through a
            // return on the fifth hit.
            int i = 0;
            while (true)
            {
                // Each iteration moves up five, Recedes, checks for a cloud, moves down five and
                // calls Go twice. Sestrel ends with its own up, Recede, down and Go sequence, so
                // hit and miss steps leave baltie0 advancing the same way.
                for (int j = 0; j < 10; j++)
                {
                    baltie0.Speed = 10;
                    for (int k = 0; k < 5; k++)
                    {
                        baltie0.GoUp();
                    }
                    baltie0.Recede();

                    if (baltie0.IsModelInFrontOfBaltie("SGP.70.sgpm"))
                    {
                        for (int k = 0; k < 5; k++)
                        {
                            baltie0.GoDown();
                        }
                        baltie0.Go();
                        Sestrel();
                        baltie0.Speed = 9;
                        baltie0.Go();
                        i++;

                        // A fifth hit on the outward pass turns baltie0 around with two left turns
                        // before Navrat.
                        if (i == 5)
                        {
                            baltie0.TurnLeft();
                            baltie0.TurnLeft();
                            Navrat();
                            return;
                        }

                    }
                    else
                    {
                        for (int k = 0; k < 5; k++)
                        {
                            baltie0.GoDown();
                        }
                        baltie0.Go();
                        baltie0.Speed = 9;
                        baltie0.Go();
                    }
                }
                    // A right turn, a step, another right turn and a step shift the sweep over and
                    // reverse it for the return pass.
                    baltie0.TurnRight();
                    baltie0.Go();
                    baltie0.TurnRight();
                    baltie0.Go();
                    for (int j = 0; j < 10; j++)
                    {
                        baltie0.Speed = 10;
                        for (int k = 0; k < 5; k++)
                        {
                            baltie0.GoUp();
                        }
                        baltie0.Recede();

                        if (baltie0.IsModelInFrontOfBaltie("SGP.70.sgpm"))
                        {
                            for (int k = 0; k < 5; k++)
                            {
                                baltie0.GoDown();
                            }
                            baltie0.Go();
                            Sestrel();
                            baltie0.Speed = 9;
                            baltie0.Go();
                            i++;

                            // baltie0 already faces the return direction here, so Navrat is called
                            // without turning.
                            if (i == 5)
                            {
                                Navrat();
                                return;
                            }

                        }
                        else
                        {
                            for (int k = 0; k < 5; k++)
                            {
                                baltie0.GoDown();
                            }
                            baltie0.Go();
                            baltie0.Speed = 9;
                            baltie0.Go();
                        }
                    }


                    // Left turns mirror the right turns above, so the next while iteration
                    // continues the back-and-forth pattern.
                    baltie0.TurnLeft();
                    baltie0.Go();
                    baltie0.TurnLeft();
                    baltie0.Go();
                }
 

        }

        private void Sestrel()
        {
            // The sphere is placed one unit past baltie0 in both x and z, at height 2, with radius
            // 0.3.
            XSprite k = this.Panel.Primitives.AddSphere(baltie0.X + 1, 2f, baltie0.Z + 1, 0.3f, System.Drawing.Color.FromArgb(255, 0, 0), true);
            Panel.WaitForKey(2);
            // The sphere rises at speed 1 during the second wait, is stopped, and has its
            // visibility flipped.
            k.SetVelocity(0, 1f, 0);
            Panel.WaitForKey(8);
            k.SetVelocity(0, 0, 0);
            k.Visible = !k.Visible;

            for (int i = 0; i < 5; i++)
            {
                baltie0.GoUp();
            }
            // Climbing five and Receding repeats the position from which HledejMraky detected the
            // cloud, so Unconjure acts from there; the descent and Go bring baltie0 back down.
            baltie0.Recede();
            baltie0.Unconjure();
            for (int i = 0; i < 5; i++)
            {
                baltie0.GoDown();
            }
            baltie0.Go();

        }

        private void Navrat()
        {
            // Integer division halves each coordinate: Z = 7 gives 3 Go steps, then after the
            // right turn X = 5 gives 2.
            int stepsZ = baltie0.Z / 2;
            for (int i = 0; i < stepsZ; i++)
            {
                baltie0.Go();
            }
            baltie0.TurnRight();
            int stepsX = baltie0.X / 2;
            for (int i = 0; i < stepsX; i++)
            {
                baltie0.Go();
            }
            Panel.WaitForKey();
        }
    }
}
