/*
 * Loads the game data, makes the map form the only form, pushes the debug form over it so that
 * form is updated, then runs the window loop.
 */
using System;
using bririlin.unity.ui;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

namespace main
{
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			AppData apdat = AppData.GetInstance();
			FormManager.GetInstance().ChangeCurrentForm(apdat.frmGame_, false);
			FormManager.GetInstance().Push(new form.DebugForm());
			GameWindow.Run();
		}
	}
}
