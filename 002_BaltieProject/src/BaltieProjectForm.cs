/*
 * Runs a scripted 3D scene in a window. Main starts the form, whose constructor prepares the
 * Baltie sprite and the title. Animation resets every Baltie to the origin facing direction 0,
 * then runs MainAnimationThread. That method covers a 10×10 floor with objects, places more
 * objects at height 5, and moves the Baltie along a path. It also launches spheres and pauses on
 * key waits. Once the script returns, Animation joins the animation threads and exits the
 * application.
 */
using System;
using System.Drawing;
using SGP.XUtility;
using SGP.XSpace;
using SGP.Baltie;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace BaltieProject
{
    public class BaltieProjectForm : BaltieForm
    {
        /// <summary>
        /// Set from the inherited Baltie before the script starts, and used by every step of it.
        /// </summary>
        Baltie baltie0;
        int x;
        int z;
        /// <summary>
        /// x1 and z1 keep one random cell, used both to place an object and later as the x and z
        /// components of a sphere velocity.
        /// </summary>
        int x1;
        int z1;

        XSprite KOULE;
        #region Initialization

        public BaltieProjectForm()
        {
            InitializeInstance();
        }

        #region Main()

        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.DoEvents();
            Application.Run(new BaltieProjectForm());
        }

        #endregion

        #endregion

        protected override void Animation(IXThread thisThread)
        {
            InitializeBalties();

            foreach (Baltie baltie in BaltieSpace.Balties)
            {
                baltie.SetPosition(0, 0, 0);
                baltie.Direction = 0;
            }

            // With a debugger attached, exceptions stay unhandled so the debugger can stop on
            // them. Otherwise, abort exceptions end the script silently, and any other exception
            // is shown in a dialog.
            if (Debugger.IsAttached)
                MainAnimationThread();
            else
                try { MainAnimationThread(); }
                catch (ThreadAbortException) { }
                catch (XThreadAbortException) { }
                catch (Exception e) { new SGP.XRtlExceptionDialog().ShowDialog(e); }

            // Waits for the other animation threads before the application is closed.
            XSpace.JoinAnimationThreads();
            Application.Exit();
        }

        #region Methods

        void InitializeInstance()
        {
            PrepareBaltieSprite();
            Text = @"Mraky - SGP Baltie 4 C#";
        }

        void InitializeBalties()
        {
            baltie0 = Baltie;
        }

        #region Animation Thread Methods

        void MainAnimationThread()
        {
            baltie0.Show();
            baltie0.Speed = 9;
            // Both loops run from 1 to 10, so the same object is conjured on all 100 cells at
            // height 0.
            for (x = 1; x < 11; x++)
            {
                for (z = 1; z < 11; z++)
                {
                    baltie0.Conjure("SGP.57.sgpm", x, 0, z);
                }
            }
            x1 = XMath.Random(1, 11); z1 = XMath.Random(1, 11);
            baltie0.Conjure("SGP.66.sgpm", XMath.Random(1, 11), 5, XMath.Random(1, 11));
            baltie0.Conjure("SGP.70.sgpm", XMath.Random(1, 11), 5, XMath.Random(1, 11));
            baltie0.Conjure("SGP.70.sgpm", XMath.Random(1, 11), 5, XMath.Random(1, 11));
            baltie0.Conjure("SGP.70.sgpm",5, 5, 5);
            baltie0.Conjure("SGP.70.sgpm", x1, 5, z1);
            baltie0.Conjure("SGP.70.sgpm", XMath.Random(1, 11), 5, XMath.Random(1, 11));
            for(int p = 0; p < 5; p++)
            {
                baltie0.Go();
            }
            baltie0.TurnRight();
            for (int a = 0; a < 5; a++)
            {
                baltie0.Go();
            }
            // It creates a ball with velocity and you need to wait for key
            KOULE = Panel.Primitives.AddSphere(11, 1, 11, 0.5f, Color.FromArgb(253, 15, 21));
            KOULE.SetVelocity(0, 1, 0);
            // The sphere moves up along y only while this wait lasts, and the next call stops it.
            Panel.WaitForKey(9.6);
            KOULE.SetVelocity(0, 0, 0);
            baltie0.Speed = 10;
            for (int o = 0; o < 5; o++)
            {
                baltie0.GoUp();
            }
            baltie0.Recede();
            baltie0.Unconjure();
            // Scaling to zero makes the sphere invisible without removing it from the panel.
            KOULE.SetScale(0, 0, 0); 
            baltie0.Go();
            for (int c = 0; c < 5; c++)
            {
                baltie0.GoDown();
            }
            baltie0.Speed = 9;
            for (int d = 0; d < 5; d++)
            {
                baltie0.Recede();
            }
            baltie0.TurnLeft();
            for (int e = 0; e < 5; e++)
            {
                baltie0.Recede();
            }
            baltie0.Conjure("SGP.70.sgpm", XMath.Random(1, 11), 5, XMath.Random(1, 11));
            for (int q = 0; q < 5; q++)
            {
                // Each pass adds a new sphere at (1, 1, 1). Because KOULE is overwritten, only the
                // last sphere stays referenced.
                KOULE = Panel.Primitives.AddSphere(1, 1, 1, 0.5f, Color.FromArgb(253, 15, 21));
                KOULE.SetVelocity(XMath.Random(1,11), 5, XMath.Random(1,11));
                Panel.WaitForKey(0.001);
                KOULE.SetVelocity(x1, 5, z1);
            }
            // Blocks until a key is pressed, so the scene stays visible before Animation joins the
            // threads and exits.
            Panel.WaitForKey();
        }
        #endregion

        #endregion
    }
}
