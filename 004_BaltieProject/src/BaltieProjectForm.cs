/*
 * Runs a Baltie animation: every Baltie is placed at the origin facing direction 0, then the
 * form's Baltie lays alternating items along four sides, waits for a key and closes the
 * application. Unless a debugger is attached, thread-abort exceptions end the run quietly and any
 * other exception is shown in a dialog.
 */
using System;
using SGP.Baltie;
using SGP.XUtility;

namespace BaltieProject {
    public class BaltieProjectForm: BaltieForm {
        private Baltie baltie0;

        public BaltieProjectForm() {
            InitializeInstance();
        }

        [System.Diagnostics.DebuggerHidden]
        public static void Main() {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.DoEvents();
            System.Windows.Forms.Application.Run(new BaltieProjectForm());
        }

        [System.Diagnostics.DebuggerHidden]
        protected override void Animation(IXThread thisThread) {
            InitializeBalties();
            foreach (Baltie baltie in BaltieSpace.Balties) {
                baltie.SetPosition(0, 0, 0);
                baltie.Direction = 0;
            }
            // With a debugger attached, nothing is caught, so the debugger stops where an
            // exception is thrown.
            if (System.Diagnostics.Debugger.IsAttached)
                MainAnimationThread();
            else
                try {
                    MainAnimationThread();
                } catch (System.Threading.ThreadAbortException) { }
                catch(XThreadAbortException) { }
                catch(Exception exc) {
                    new SGP.XRtlExceptionDialog().ShowDialog(exc);
                }
            // Joins the other animation threads before the application exits.
            SGP.XSpace.XSpace.JoinAnimationThreads();
            System.Windows.Forms.Application.Exit();
        }

        [System.Diagnostics.DebuggerHidden]
        private void InitializeInstance() {
            this.PrepareBaltieSprite();
            this.Text = "uloha 3 - SGP Baltie 4 C#";
        }

        [System.Diagnostics.DebuggerHidden]
        private void InitializeBalties() {
            // Must run before MainAnimationThread, which uses baltie0.
            baltie0 = this.Baltie;
        }

        private void MainAnimationThread() {
            baltie0.Show();
            baltie0.Speed = 9;
            sachovnice();
            Panel.WaitForKey();
        }

        /// <summary>
        /// Each pass conjures an item, steps, conjures the other item and steps again: 4 passes
        /// give 8 steps on the first and third sides, 3 passes give 6 steps on the second and
        /// fourth. A right turn follows each side, so four turns restore the starting heading.
        /// </summary>
        private void sachovnice() {
            for (int i = 0; i < 4; i++){
                baltie0.Conjure("SGP.6.sgpm");
                baltie0.Go();
                baltie0.Conjure("SGP.91.sgpm");
                baltie0.Go();
            }
            baltie0.TurnRight();
            // This side starts with the other item, so the two items keep alternating around the
            // corner.
            for (int i = 0; i < 3; i++){
                baltie0.Conjure("SGP.91.sgpm");
                baltie0.Go();
                baltie0.Conjure("SGP.6.sgpm");
                baltie0.Go();
            }
            baltie0.TurnRight();
            for (int i = 0; i < 4; i++){
                baltie0.Conjure("SGP.6.sgpm");
                baltie0.Go();
                baltie0.Conjure("SGP.91.sgpm");
                baltie0.Go();
            }
            baltie0.TurnRight();
            for (int i = 0; i < 3; i++){
                baltie0.Conjure("SGP.91.sgpm");
                baltie0.Go();
                baltie0.Conjure("SGP.6.sgpm");
                baltie0.Go();
            }
            baltie0.TurnRight();
        }
    }
}
