/*
 * Runs the Windows Forms editor on an STA thread, showing Main_form until it closes.
 */
using System;
using System.Windows.Forms;

namespace Editor
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Main_form());
		}
	}
}
