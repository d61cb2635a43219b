using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using SGP.XUtility;
using SGP.XSpace;
using SGP.Baltie;

namespace BaltieProject
{
/// <summary>
/// The initial empty SGP Baltie 4 for C# project.
/// </summary>

public class BaltieProjectForm: BaltieForm
{
	private Baltie baltie0;
	private Int32 Xdárek;
	private Int32 Zdárek;
	
	
	/// <summary>
	/// A default constructor. Initializes the form, Balties and other objects.
	/// </summary>
	public BaltieProjectForm(): base()
	{
		InitializeInstance();
	}
	
	
	/// <summary>
	/// Runs the application.
	/// </summary>
	
	[DebuggerHidden]
	public static void Main()
	{
		Application.EnableVisualStyles();
		Application.DoEvents();
		Application.Run(new BaltieProjectForm());
	}

	
	/// <summary>
	/// The animation thread. This should serve as the entry point for your code. It
	/// can call other procedures, but these should be only those which you call from
	/// here. Alternatively you may rename this method, but then you have to modify the
	/// class constructor appropriately.
	/// </summary>
	/// <param name="thisThread">The animation thread.</param>

	[DebuggerHidden]
	protected override void Animation(IXThread thisThread)
	{
		// Initializes the class members representing the Balties.
		
		InitializeBalties();
		
		// Prepares Balties to run from the assigned partitions.
		foreach (Baltie baltie in this.BaltieSpace.Balties) {
			baltie.SetPosition(0, 0, 0);
			baltie.Direction = 0.0F;
		}
		
		// Your code goes into MainAnimationThread below
		
		if (System.Diagnostics.Debugger.IsAttached) {
			MainAnimationThread();
		} else {
			try {
				MainAnimationThread();
			} catch (ThreadAbortException) {
				// Do nothing if the main thread aborted. Stop this thread.
			} catch (XThreadAbortException) {
				// Do nothing if the thread was aborted before the animation completed.
			} catch (Exception e) {
				new SGP.XRtlExceptionDialog().ShowDialog(e);
			}
		}
		
		SGP.XSpace.XSpace.JoinAnimationThreads();
		Application.Exit();
	}
	

	/// <summary>
	/// Empty code added to the class constructor as a part of initialization of the
	/// form.
	/// </summary>

	[DebuggerHidden]
	private void InitializeInstance()
	{
		this.PrepareBaltieSprite();
		this.Text = "uloha3 - SGP Baltie 4 C#";
	}

	
	/// <summary>
	/// Initializes the members of this class with the Baltie of the form.
	/// </summary>
	
	[DebuggerHidden]
	private void InitializeBalties()
	{
		baltie0 = this.Baltie;
	}
	
	private void MainAnimationThread()
	{
		int StranaŠachovnice= Convert.ToInt32(this.Panel.ReadString("Zadej délku strany šachovnice: "));
		baltie0.Speed = 10;
		Šachovnice(StranaŠachovnice);
		baltie0.SetPosition(XMath.Random(0,StranaŠachovnice),0,XMath.Random(1,StranaŠachovnice+1));
		baltie0.Speed = 5;
		baltie0.Show();
		ČarujDárek(StranaŠachovnice);
		Panel.WaitForKey();
		while(NenašelDárek()){
			// V řadě či sloupci dárku skáče dvě pole napříč, jinak by kroužil kolem dárku.
			if (BaltieX() == Xdárek || BaltieZ() != Zdárek && Math.Abs(BaltieZ()-Zdárek) < Math.Abs(BaltieX()-Xdárek)){
				OtočSeverJih();
				baltie0.GoUp();
				baltie0.Go();
				OtočVýchodZápad();
				baltie0.Go();
				baltie0.Go();
				baltie0.GoDown();
			}
			else {
				OtočVýchodZápad();
				baltie0.GoUp();
				baltie0.Go();
				OtočSeverJih();
				baltie0.Go();
				baltie0.Go();
				baltie0.GoDown();
			}
		}
		baltie0.Conjure("SGP.57.sgpm", BaltieX(),0,BaltieZ(), true);
		Panel.WaitForKey();
	}
	
	private void Šachovnice(int Strana){
		int RadekNuly=0;
		int SloupekNuly=0;
		for(int i=Strana; i>0; i--){
			for(int j=Strana; j>0; j--){
				if (RadekNuly%2 == 0){
					baltie0.Conjure("SGP.91.sgpm");
					}
				else 
					baltie0.Conjure("SGP.6.sgpm");
				baltie0.Go();
				RadekNuly++;
			}
			if (SloupekNuly%2 == 0){
				baltie0.Go();
				baltie0.TurnRight();
				baltie0.Go();
				baltie0.TurnRight();
			}
			else {
				baltie0.Go();
				baltie0.TurnLeft();
				baltie0.Go();
				baltie0.TurnLeft();
			}
			SloupekNuly++;
		}
	}
	
	private void ČarujDárek(int Strana){
		int RandomX = XMath.Random(0, Strana);
		int RandomZ = XMath.Random(1, Strana+1);
		if (RandomX == BaltieX() || RandomZ == BaltieZ()){
			ČarujDárek(Strana);
		}
		else {
			Xdárek = RandomX;
			Zdárek = RandomZ;
			baltie0.Conjure("SGP.80.sgpm",RandomX , 0, RandomZ);
		}
	}
	
	private bool NenašelDárek(){
		baltie0.Conjure("SGP.32.sgpm", BaltieX(),0,BaltieZ(), true);
		if (BaltieX() == Xdárek){
			if (BaltieZ() == Zdárek){
				//Baltie našel dárek (vstoupil na dárkové pole)
				return false; 
			}
		}
		return true;
	}
	
	private int  BaltieX(){
		return baltie0.X/2;
	}
	
	private int BaltieZ(){
		return baltie0.Z/2;
	}
	
	private void OtočSeverJih(){
		if (BaltieZ() < Zdárek) {
			baltie0.Direction = 0.0F;
			}
		else {
			baltie0.Direction = 180.0F;
		}
	}
	private void OtočVýchodZápad(){
		if (BaltieX() < Xdárek) {
			baltie0.Direction = 90.0F;
			}
		else {
			baltie0.Direction = -90.0F;
		}
	}
	

}


} // namespace BaltieProject
