namespace DordaVel {
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Windows.Forms;

	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new CaptionForm());
		}

		/// <summary>
		/// Opens an address in the desktop's browser. Mono's runtime never hands an address to the desktop,
		/// so there it goes to xdg-open, the freedesktop.org opener.
		/// </summary>
		internal static void OpenAddress(string address)
		{
			try
			{
				Process.Start(address);
			}
			catch (Win32Exception)
			{
				Process.Start("xdg-open", address);
			}
		}
	}
}
