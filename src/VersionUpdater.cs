/*
 * Asks an update server whether a newer version exists and reports the answer through two events.
 * checkForUpdates starts an asynchronous download, and its completion raises one of those events.
 * The version string that comes back is then used either to open the setup download or to record
 * that version as skipped.
 */
namespace DordaVel {
	using System;
	using System.Net;
	using System.Reflection;
	using System.Windows.Forms;
	using DordaVel.Properties;

	internal class VersionUpdater
	{
		#region Fields

		/// <summary>
		/// Base address, read once from settings when the class is first used.
		/// </summary>
		private static string newVersionUrl = Settings.Default.newVersionUrl;
		/// <summary>
		/// Set only by a successful check; skip and download need it filled first.
		/// </summary>
		private string newVersionString;
		private static string setupFileName = "DordaVelInSetup.exe";

		#endregion Fields

		#region Events

		public event EventHandler updateAvailableCallback;

		public event EventHandler updateNotAvailableCallback;

		#endregion Events

		#region Methods

		internal void checkForUpdates()
		{
			String fakeVersion = Settings.Default.LastCheckedVersion;
			if ( fakeVersion == null || fakeVersion == "" )
				fakeVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            String beta = "";
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                beta = "&beta=1";


			// If the request fails to start, the exception is swallowed and neither event fires.
			try {
				WebClient webClient = new WebClient();
				webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(this.client_DownloadStringCompleted);
				webClient.DownloadStringAsync(new Uri(newVersionUrl + String.Format("currentVersion/?{0}&version={1}", beta, fakeVersion)));
			}
			catch (Exception)
			{

			}

		}

		/// <summary>
		/// Any successful reply means an update is available; only an error whose message contains
		/// "403" means none, and other errors raise no event.
		/// </summary>
		public void client_DownloadStringCompleted(Object Sender, DownloadStringCompletedEventArgs e)
		{
			if (!e.Cancelled && e.Error == null)
			{
				newVersionString = e.Result;
				if (updateAvailableCallback != null)
				{
					updateAvailableCallback(this, e);
				}
			} else if (e.Error.Message.IndexOf("403") >= 0)
			{
				if (updateNotAvailableCallback != null)
				{
					updateNotAvailableCallback(this, e);
				}
			}
		}

		public void skipNewVersion()
		{
			try
			{
				Settings.Default.LastCheckedVersion = newVersionString;
				Settings.Default.Save();
			}
			catch
			{ }
		}

		public void downloadNewVersion()
		{
			Program.OpenAddress(newVersionUrl + Uri.EscapeDataString(newVersionString) + "/" + setupFileName);
		}

		#endregion Methods
	}
}
