/*
 * Runs a Baltie scene on a Windows form. Main starts the message loop, and the Animation override
 * creates three extra balties, resets every baltie to the origin and runs MainAnimationThread.
 * That method starts threads for baltie1 and baltie2 while baltie0 builds on the calling thread,
 * and the three meet through SendText and WaitForText before stepping back. baltie3 then lays out
 * models and becomes a keyboard-driven figure that the user steers until it has faced each of four
 * watched models once. The fields baltie0 to baltie3 are set by InitializeBalties and shared by
 * every thread, so it must run before any animation method.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SGP.Baltie;
using SGP.XSpace;
using SGP.XUtility;

namespace BaltieProject {
    /// <summary>
    /// Represents the main form of the Baltie program.
    /// </summary>
    public class BaltieProjectForm : BaltieForm {
        /// <summary>
        /// SGP Baltie 4
        /// </summary>
        Baltie baltie0, baltie1, baltie2, baltie3;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaltieProjectForm"/> class.
        /// </summary>
        public BaltieProjectForm() : base() {
            // Runs after the base constructor, so PrepareBaltieSprite works on an already built
            // BaltieForm.
            InitializeInstance();
        }

        /// <summary>
        /// Main entry point.
        /// </summary>
        [DebuggerHidden]
        public static void Main() {
            Application.EnableVisualStyles();
            Application.DoEvents();
            // Run blocks until the form closes, which happens when Animation reaches
            // Application.Exit.
            Application.Run(new BaltieProjectForm());
        }

        /// <summary>
        /// Initializes and executes animation threads.
        /// This method overriden from <see cref="BaltieForm"/> class.
        /// </summary>
        /// <param name="thisThread">Current thread, which executes this method.</param>
        [DebuggerHidden]
        protected override void Animation(IXThread thisThread) {
            // Must come before the reset loop, so the three new balties are already in
            // BaltieSpace.Balties and get reset too, and before MainAnimationThread, which reads
            // the fields.
            InitializeBalties();
            // Reset all balties.
            foreach (Baltie baltie in base.BaltieSpace.Balties) {
                // Every baltie starts at 0,0,0 facing direction 0, so all later relative moves
                // share one starting spot.
                baltie.SetPosition(0, 0, 0);
                baltie.Direction = 0;
            }
            // Execute main thread with or without exception catching.
            if (Debugger.IsAttached) MainAnimationThread();
            else try {
                // With a debugger attached the call above runs without handlers, so exceptions
                // stop in the debugger. Otherwise thread aborts end quietly and any other
                // exception is shown in a dialog.
                MainAnimationThread();
            }
            catch (ThreadAbortException) {
            }
            catch (XThreadAbortException) {
            }
            catch (Exception x) {
                new SGP.XRtlExceptionDialog().ShowDialog(x);
            }
            // Wait for all threads and terminate the program.
            XSpace.JoinAnimationThreads();
            // Reached only after JoinAnimationThreads has waited for the started threads, whether
            // the main thread finished or threw.
            Application.Exit();
        }

        /// <summary>
        /// Performs inner initialization.
        /// </summary>
        [DebuggerHidden]
        private void InitializeInstance() {
            // Must be done. Allows BaltieForm to
            // create XViewportInputPanel.
            base.PrepareBaltieSprite();
            // Set window title (optional).
            Text = @"uloha1 - SGP Baltie 4 C#";
        }

        /// <summary>
        /// Prepares balties.
        /// </summary>
        [DebuggerHidden]
        private void InitializeBalties() {
            // Member of BaltieForm
            baltie0 = Baltie;
            // Create new Baltie.
            baltie1 = new Baltie(Color.FromArgb(255, 36, 0));
            // Add the Baltie to the space.
            BaltieSpace.Add(baltie1);
            // Create and add new one.
            baltie2 = new Baltie(Color.FromArgb(255, 255, 0));
            BaltieSpace.Add(baltie2);
            baltie3 = new Baltie(Color.FromArgb(0, 170, 0));
            BaltieSpace.Add(baltie3);
        }

        /// <summary>
        /// Main animation thread.
        /// </summary>
        private void MainAnimationThread() {

            // 1. nacházíte se v kvádru 9 x 9 x 3 krychle

            new XAnimationThread(_AnimationThread5).Start();
            // Both threads start before baltie0 moves, so the three balties build at the same
            // time.
            new XAnimationThread(_AnimationThread18).Start();

            baltie0.Speed = 9;
            baltie0.Show();
            baltie0.Go();
            baltie0.TurnRight();
            // Two layers, each with four sides of four models, give 2 × 4 × 4 = 32 Conjure calls.
            // GoUp lifts baltie0 after each layer, and the two GoDown calls below undo those
            // lifts.
            for (int i = 0; i < 2; i++) {
                for (int j = 0; j < 4; j++) {
                    for (int n = 0; n < 4; n++) {
                        baltie0.Conjure(@"SGP.47.sgpm");
                        baltie0.TurnLeft();
                        baltie0.Go();
                        baltie0.TurnRight();
                    }
                    baltie0.Go();
                    baltie0.TurnRight();
                }
                baltie0.GoUp();
            }
            baltie0.GoDown();
            baltie0.GoDown();
            baltie0.TurnRight();
            baltie0.Go();
            baltie0.TurnLeft();
            baltie0.Go();
            baltie0.Go();
            baltie0.Go();
            baltie0.TurnLeft();
            // baltie0 sends to both others before waiting, so the handshake cannot deadlock. Its
            // waits return only after baltie2 replies, and baltie2 replies only after a key press.
            baltie0.SendText(baltie1, "done");
            baltie0.SendText(baltie2, "done");
            baltie0.WaitForText(baltie1, "done");
            baltie0.WaitForText(baltie2, "done");
            // These Recede calls run only after the handshake, so all three balties step back once
            // the key has been pressed.
            baltie0.Recede();
            baltie0.Recede();
            baltie0.Recede();

            // Speed 10 is used while baltie3 places its models unseen; play then continues at 9.
            baltie3.Speed = 10;
            // This Conjure overload takes three numbers, and the calls place two copies each of
            // SGP.42, SGP.97, SGP.40 and SGP.41 models, the same four that the loop below watches
            // for.
            baltie3.Conjure(@"SGP.42.sgpm", 2, 0, 1);
            baltie3.Conjure(@"SGP.42.sgpm", 3, 0, 1);
            baltie3.TurnLeft();
            baltie3.Conjure(@"SGP.97.sgpm", 4, 0, 2);
            baltie3.Conjure(@"SGP.97.sgpm", 4, 0, 3);
            baltie3.TurnLeft();
            baltie3.Conjure(@"SGP.40.sgpm", 2, 0, 4);
            baltie3.Conjure(@"SGP.40.sgpm", 3, 0, 4);
            baltie3.TurnLeft();
            baltie3.Conjure(@"SGP.41.sgpm", 1, 0, 3);
            baltie3.Conjure(@"SGP.41.sgpm", 1, 0, 2);
            // The look and position change before Show, so the user sees baltie3 only at -1,0,2.
            baltie3.SetCharacter(@"SGP.84.sgpm");
            baltie3.SetPosition(-1, 0, 2);
            baltie3.Speed = 9;
            baltie3.Show();

            // 2. uloha

            int kolekce = 0;
            // sebrano has one slot per watched model, in the order 42, 40, 41, 97. A slot becomes
            // 1 the first time its model is in front, and kolekce counts the slots set so far.
            int[] sebrano = new int[4];
            // Ends when kolekce reaches 4. Example: facing a SGP.40 model sets sebrano[1] to 1 and
            // kolekce to 1; facing one again adds nothing because the slot is no longer 0.
            while (kolekce < 4) {
                // Blocks until a key arrives. Keys other than the four arrows match no case but
                // still run the checks below.
                switch (Panel.InputQueue.WaitForInput()) {
                    case Keys.Up:
                    pohyb();
                    break;

                    case Keys.Left:
                    baltie3.TurnLeft();
                    break;

                    case Keys.Right:
                    baltie3.TurnRight();
                    break;

                    case Keys.Down:
                    couvani();
                    break;
                }

                // Each match conjures SGP.46.sgpm with the true flag and counts the model once.
                if (baltie3.IsModelInFrontOfBaltie(@"SGP.42.sgpm") && sebrano[0] == 0) {
                    baltie3.Conjure("SGP.46.sgpm", true);
                    sebrano[0] += 1;
                    kolekce += 1;
                }
                if (baltie3.IsModelInFrontOfBaltie(@"SGP.40.sgpm") && sebrano[1] == 0) {
                    baltie3.Conjure("SGP.46.sgpm", true);
                    sebrano[1] += 1;
                    kolekce += 1;
                }
                if (baltie3.IsModelInFrontOfBaltie(@"SGP.41.sgpm") && sebrano[2] == 0) {
                    baltie3.Conjure("SGP.46.sgpm", true);
                    sebrano[2] += 1;
                    kolekce += 1;
                }
                if (baltie3.IsModelInFrontOfBaltie(@"SGP.97.sgpm") && sebrano[3] == 0) {
                    baltie3.Conjure("SGP.46.sgpm", true);
                    sebrano[3] += 1;
                    kolekce += 1;
                }
            }

            // Once all four models are counted, the WaitForKey(1.0) call runs before baltie3
            // hides, and the final WaitForKey holds the scene until a key is pressed.
            Panel.WaitForKey(1.0);
            baltie3.Hide();
            Panel.WaitForKey();
        }

        /// <summary>
        /// Animation thread
        /// </summary>
        /// <param name="thisThread">Current thread, which executes this method.</param>
        private void _AnimationThread5(IXThread thisThread) {
            // 3. nalepeno tesne nad zem podel severni steny
            baltie1.Speed = 9;
            baltie1.Show();
            baltie1.TurnRight();
            baltie1.Go();
            baltie1.TurnLeft();
            // The two GoUp calls raise baltie1 before it builds, and the two GoDown calls after
            // the loop bring it back down.
            baltie1.GoUp();
            baltie1.GoUp();
            // Four sides of four models each give 16 Conjure calls, with a left turn at each
            // corner.
            for (int i = 0; i < 4; i++) {
                for (int j = 0; j < 4; j++) {
                    baltie1.Conjure(@"SGP.48.sgpm");
                    baltie1.TurnRight();
                    baltie1.Go();
                    baltie1.TurnLeft();
                }
                baltie1.Go();
                baltie1.TurnLeft();
            }
            baltie1.GoDown();
            baltie1.GoDown();
            baltie1.TurnRight();
            baltie1.Go();
            baltie1.TurnLeft();
            // Sends before waiting, in the same order as baltie0, so neither of them blocks the
            // other.
            baltie1.SendText(baltie0, "done");
            baltie1.SendText(baltie2, "done");
            baltie1.WaitForText(baltie0, "done");
            baltie1.WaitForText(baltie2, "done");
            baltie1.Recede();
            baltie1.Recede();
            baltie1.Recede();
            // End of thread.
        }

        /// <summary>
        /// Animation thread
        /// </summary>
        /// <param name="thisThread">Current thread, which executes this method.</param>
        private void _AnimationThread18(IXThread thisThread) {
            baltie2.Speed = 9;
            baltie2.Show();
            baltie2.GoUp();
            baltie2.GoUp();
            baltie2.GoUp();
            baltie2.Go();
            baltie2.TurnRight();
            // 9 každá krychle bude označena červeným bodem ve své spodní části
            for (int i = 0; i < 2; i++) {
                // Each of the two passes places models in a column, climbs with GoUp, places more,
                // then lays two rows of four SGP.44.sgpm models. The GoUp and GoDown inside a pass
                // cancel out, so both passes start at the height reached by the three GoUp calls
                // before the loop, which the three GoDown calls after it undo.
                baltie2.Conjure(@"SGP.41.sgpm");
                for (int j = 0; j < 2; j++) {
                    baltie2.TurnLeft();
                    baltie2.Go();
                    baltie2.TurnRight();
                    baltie2.Conjure(@"SGP.47.sgpm");
                }
                baltie2.TurnLeft();
                baltie2.Go();
                baltie2.TurnRight();
                baltie2.Conjure(@"SGP.40.sgpm");
                baltie2.GoUp();
                baltie2.TurnRight();
                baltie2.Go();
                baltie2.TurnLeft();
                baltie2.Conjure(@"SGP.40.sgpm");
                baltie2.TurnRight();
                baltie2.Go();
                baltie2.TurnLeft();
                baltie2.Conjure(@"SGP.41.sgpm");
                baltie2.TurnLeft();
                baltie2.Go();
                baltie2.TurnRight();
                baltie2.Go();
                baltie2.TurnRight();

                baltie2.Recede();
                for (int j = 0; j < 4; j++) {
                    baltie2.Conjure(@"SGP.44.sgpm");
                    baltie2.TurnLeft();
                    baltie2.Go();
                    baltie2.TurnRight();
                }
                baltie2.GoDown();
                baltie2.Recede();
                baltie2.TurnRight();
                baltie2.Go();
                baltie2.TurnLeft();
                for (int j = 0; j < 4; j++) {
                    baltie2.Conjure(@"SGP.44.sgpm");
                    baltie2.TurnRight();
                    baltie2.Go();
                    baltie2.TurnLeft();
                }
                baltie2.TurnLeft();
                for (int j = 0; j < 5; j++) {
                    baltie2.Go();
                }
                baltie2.TurnRight();
                baltie2.Go();
                baltie2.TurnRight();
            }
            baltie2.GoDown();
            baltie2.GoDown();
            baltie2.GoDown();
            baltie2.TurnRight();
            baltie2.Go();
            baltie2.TurnLeft();
            for (int j = 0; j < 4; j++) {
                baltie2.Go();
            }
            baltie2.TurnLeft();
            // baltie2 waits for both others first and replies only after a key press, so it
            // decides when all three step back.
            baltie2.WaitForText(baltie1, "done");
            baltie2.WaitForText(baltie0, "done");
            Panel.WaitForKey();
            baltie2.SendText(baltie1, "done");
            baltie2.SendText(baltie0, "done");
            baltie2.Recede();
            baltie2.Recede();
            baltie2.Recede();
            // End of thread.
        }

        private void pohyb() {
            // Moves baltie3 forward one step only when neither SGP.47.sgpm nor SGP.46.sgpm is in
            // front; otherwise the Up key has no effect.
            if (baltie3.IsModelInFrontOfBaltie(@"SGP.47.sgpm") || baltie3.IsModelInFrontOfBaltie(@"SGP.46.sgpm")) {
            }
            else {
                baltie3.Go();
            }
        }

        private void couvani() {
            // Backs two steps at speed 10, then checks what is ahead from the new spot.
            baltie3.Speed = 10;
            baltie3.Recede();
            baltie3.Recede();
            // If SGP.47.sgpm or SGP.46.sgpm is ahead, the two Go calls return baltie3 to where it
            // started.
            if (baltie3.IsModelInFrontOfBaltie("SGP.47.sgpm") == true || baltie3.IsModelInFrontOfBaltie("SGP.46.sgpm") == true) {
                baltie3.Go();
                baltie3.Go();
                baltie3.Speed = 9;
            }
            else if (baltie3.IsModelInFrontOfBaltie("SGP.47.sgpm") == false && baltie3.IsModelInFrontOfBaltie("SGP.46.sgpm") == false) {
                // When neither model is ahead, it goes forward two steps and then recedes once,
                // ending one step behind its start. Either branch leaves the speed at 9.
                baltie3.Go();
                baltie3.Go();
                baltie3.Speed = 9;
                baltie3.Recede();
            }
                
            }
        }
}
