/*
 * A Windows Forms animation that starts four Baltie figures at the origin facing direction 0. Two
 * background threads each lay a square ring of models while the main thread's third figure builds
 * two rows of four segments above them. After a key press those three recede and the fourth figure
 * is steered with the arrow keys. Walking into "SGP.47.sgpm" or "SGP.46.sgpm" from a qualifying
 * position replaces it with "SGP.46.sgpm" and counts it, at most once per side. The fourth count
 * ends the loop.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SGP;
using SGP.Baltie;
using SGP.XSpace;
using SGP.XUtility;

namespace BaltieProject
{
	public class BaltieProjectForm : BaltieForm
	{
		private Baltie baltie0;
		private Baltie baltie1;
		private Baltie baltie2;
		private Baltie baltie3;
		/// <summary>
		/// Only grows when jestli_caruje_dvere returns true, which happens at most once per
		/// strany_dveri slot, so it cannot pass 4.
		/// </summary>
		private int pocet_dveri; //0-4
		/// <summary>
		/// Slot 0 is the Z == 10 side, 1 is X == -2, 2 is Z == 0 and 3 is X == 8, each set the
		/// first time a replacement happens there.
		/// </summary>
		private bool[] strany_dveri = new bool[4];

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
			InitializeBalties();
			foreach(Baltie baltie in BaltieSpace.Balties)
            {
				baltie.SetPosition(0, 0, 0);
				baltie.Direction = 0.0F;
			}
			// With a debugger attached, exceptions reach the debugger; otherwise thread aborts end
			// quietly and other errors are shown in a dialog.
			if (Debugger.IsAttached) MainAnimationThread(); //The thread exceptions are not handled.
            else
            {
                try { MainAnimationThread(); }
                catch (ThreadAbortException) { }
                catch (XThreadAbortException) { }
                catch (Exception exc) { new XRtlExceptionDialog().ShowDialog(exc); }
            }

            SGP.XSpace.XSpace.JoinAnimationThreads();
			Application.Exit();
		}

		[DebuggerHidden]
		private void InitializeInstance()
        {
			PrepareBaltieSprite();
			Text = "Beznazvu - SGP Baltie 4 C#";
		}

		[DebuggerHidden]
		private void InitializeBalties()
        {
			// baltie0 is the form's own Baltie; the others are added to BaltieSpace so Animation's
			// reset loop also places them at the origin.
			baltie0 = Baltie;
			baltie1 = new Baltie(Color.FromArgb(255, 36, 0));
            BaltieSpace.Add(baltie1);

			baltie2 = new Baltie(Color.FromArgb(255, 255, 0));
			BaltieSpace.Add(baltie2);

			baltie3 = new Baltie(Color.FromArgb(0, 170, 0));
			BaltieSpace.Add(baltie3);
		}

		private void MainAnimationThread()
        {
			baltie0.Show();
			baltie0.Speed = 9;

			// Runs beside the main thread, so baltie0 builds its ring while baltie2 builds the
			// rows below.
			XAnimationThread _AnimationThread3 = new XAnimationThread(delegate(IXThread thisThread)
			{
				for(int i = 0; i < 4; i++){
					rada(baltie0, "SGP.47.sgpm");
					baltie0.Go();
					baltie0.TurnLeft();
				}
			});
			_AnimationThread3.Start();

			baltie1.Show();
			baltie1.Speed = 9;

			XAnimationThread _AnimationThread6 = new XAnimationThread(delegate(IXThread thisThread)
			{
				baltie1.GoUp();
				for (int i = 0; i < 4; i++)
				{
					rada(baltie1, "SGP.48.sgpm");
					baltie1.Go();
					baltie1.TurnLeft();
				}

				//Docolet na start pozice
				baltie1.TurnRight();
				baltie1.Go();
				baltie1.TurnLeft();
				baltie1.GoDown();
			});
			_AnimationThread6.Start();

			//baltie 2
			baltie2.Show();
			baltie2.Speed = 9;

			// Two levels up puts baltie2 above both rings before it starts building.
			for(int i = 0; i < 2; i++){
				baltie2.GoUp();
			}
			
			//strecha 1
			plocha_strechy();
			for(int i = 0; i < 5; i++){
				baltie2.Go();
			}

			baltie2.TurnLeft();
			baltie2.Go();
			baltie2.TurnLeft();

			//strecha 2
			plocha_strechy();


			for(int i = 0; i < 5; i++){
				baltie2.Go();
			}

			baltie2.TurnLeft();

			for(int i = 0; i < 3; i++){
				baltie2.Go();
			}

			baltie2.TurnLeft();

			for(int i = 0; i < 2; i++){
				baltie2.GoDown();
			}

			Panel.WaitForKey();

			for(int i = 0; i < 3; i++){
				baltie0.Recede();
			}
			for(int i = 0; i < 3; i++){
				baltie2.Recede();
			}
			for(int i = 0; i < 3; i++){
				baltie1.Recede();
			}

			baltie3.Speed = 10;
			// Receding at speed 10 moves baltie3 one step back quickly before it becomes visible
			// at speed 7.
			baltie3.Recede();
			baltie3.Speed = 7;
			baltie3.Show();
			baltie3.SetCharacter("SGP.84.sgpm");

			while(true){
				Panel.InputQueue.WaitForInput();

				if(Panel.IsKeyPressed(Keys.Left)){
					baltie3.TurnLeft();
				}
				if(Panel.IsKeyPressed(Keys.Right)){
					baltie3.TurnRight();
				}
				if(Panel.IsKeyPressed(Keys.Up)){
					// Moves only when neither model is ahead; otherwise it tries a replacement and
					// stays put.
					if(!baltie3.IsModelInFrontOfBaltie("SGP.47.sgpm") && !baltie3.IsModelInFrontOfBaltie("SGP.46.sgpm")){
						baltie3.Go();
					}else{
						if(jestli_caruje_dvere()){
							baltie3.Speed = 10;
							baltie3.Unconjure();
							baltie3.Conjure("SGP.46.sgpm");
							pocet_dveri += 1;
							baltie3.Speed = 7;
						}
					}
				}
				// Turning twice checks the cell behind. If it is free, turning twice more and
				// receding moves one step back with the same heading. If not, the replacement is
				// tried and the figure turns back.
				if(Panel.IsKeyPressed(Keys.Down)){
					baltie3.Speed = 10;
					for(int i = 0; i < 2; i++){
						baltie3.TurnRight();
					}
					if(!baltie3.IsModelInFrontOfBaltie("SGP.47.sgpm") && !baltie3.IsModelInFrontOfBaltie("SGP.46.sgpm")){
						for(int i = 0; i < 2; i++){
							baltie3.TurnRight();
						}
						baltie3.Speed = 7;
						baltie3.Recede();
					}else{
						if(jestli_caruje_dvere()){
							baltie3.Unconjure();
							baltie3.Conjure("SGP.46.sgpm");
							pocet_dveri += 1;
						}
						for(int i = 0; i < 2; i++){
							baltie3.TurnRight();
							
						}
						baltie3.Speed = 7;
						
					}
				}
				if(pocet_dveri == 4){
					break;
				}
			}

			Panel.WaitForKey(1.0, false);
			baltie3.Hide();
			Panel.WaitForKey();
		}

		/// <summary>
		/// Each pass conjures predmet ahead, then steps one cell right keeping the heading, leaving
		/// four models in a line; the threads call it four times, turning left between calls, to
		/// form a square.
		/// </summary>
		private void rada(Baltie baltie, string predmet){
			for(int i = 0; i < 4; i++){
				baltie.Conjure(predmet);
				baltie.TurnRight();
				baltie.Go();
				baltie.TurnLeft();
			}
			
		}


		/// <summary>
		/// Builds a two-level column ahead, adding side pieces only where the flags ask. Rising,
		/// stepping forward, descending and receding return baltie2 to its start cell, and the last
		/// three calls shift it one cell right.
		/// </summary>
		private void strecha(bool strecha_vlevo, bool strecha_vpravo){
			baltie2.Conjure("SGP.44.sgpm");
			if(strecha_vlevo){
				baltie2.TurnLeft();
				baltie2.Go();
				baltie2.TurnRight();
				baltie2.Go();
				baltie2.TurnRight();
				baltie2.Conjure("SGP.41.sgpm");
				baltie2.TurnLeft();
				baltie2.Go();
				baltie2.TurnRight();
				baltie2.Conjure("SGP.47.sgpm");
				baltie2.Go();
				baltie2.TurnLeft();
				for(int i = 0; i < 2; i++){
					baltie2.Recede();
				}
				
			}
			if(strecha_vpravo){
				baltie2.TurnRight();
				baltie2.Go();
				baltie2.TurnLeft();
				baltie2.Go();
				baltie2.TurnLeft();
				baltie2.Conjure("SGP.40.sgpm");
				baltie2.TurnRight();
				baltie2.Go();
				baltie2.TurnLeft();
				baltie2.Conjure("SGP.47.sgpm");
				baltie2.Go();
				baltie2.TurnRight();
				for(int i = 0; i < 2; i++){
					baltie2.Recede();
				}
			}

			//Nahore
			baltie2.GoUp();

			//Jit dopredu, konjurovat strechu
			baltie2.Go();
			baltie2.Conjure("SGP.44.sgpm");

			if(strecha_vlevo){
				baltie2.TurnLeft();
				baltie2.Go();
				baltie2.TurnRight();
				baltie2.Go();
				baltie2.TurnRight();
				baltie2.Conjure("SGP.41.sgpm");
				baltie2.Go();
				baltie2.TurnLeft();
				baltie2.Recede();
			}
			if(strecha_vpravo){
				baltie2.TurnRight();
				baltie2.Go();
				baltie2.TurnLeft();
				baltie2.Go();
				baltie2.TurnLeft();
				baltie2.Conjure("SGP.40.sgpm");
				baltie2.Go();
				baltie2.TurnRight();
				baltie2.Recede();
			}
			//Dolu
			baltie2.GoDown();

			baltie2.Recede();
			baltie2.TurnRight();
			baltie2.Go();
			baltie2.TurnLeft();
		}

		/// <summary>
		/// Only the first segment gets a left piece and only the last a right piece; the four calls
		/// move baltie2 four cells right.
		/// </summary>
		private void plocha_strechy(){
			strecha(true, false);
			strecha(false, false);
			strecha(false, false);
			strecha(false, true);
		}

		private bool jestli_caruje_dvere(){
			// The ranges are exclusive, so X runs 1 to 5 and Z runs 3 to 7. At X = 3, Z = 10 the
			// first call sets slot 0 and returns true, and a later call there returns false.
			if(baltie3.X > 0 && baltie3.X < 6){
				if((baltie3.Z == 10) && !(strany_dveri[0])){
					strany_dveri[0] = true;
					return true;
				}
				if((baltie3.Z == 0) && !(strany_dveri[2])){
					strany_dveri[2] = true;
					return true;
				}
			}
			if(baltie3.Z > 2 && baltie3.Z < 8){
				if((baltie3.X == -2) && !(strany_dveri[1])){
					strany_dveri[1] = true;
					return true;
				}
				if((baltie3.X == 8) && !(strany_dveri[3])){
					strany_dveri[3] = true;
					return true;
				}
			}
			return false;
			
		}
	}
}
