/*
 * Tests the update check against a server on the port that PointUpdatesHere's address names. A
 * newer version raises the available callback. Skipping it stores that version, and the next check
 * sends it instead of the assembly's version. Downloading opens the setup address through an
 * xdg-open placed first on PATH. Starting a strip checks for updates and shows the confirmation
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DordaVel.Properties;
using Xunit;

namespace DordaVel.Tests {
  [Collection("ui")]
  public class VersionUpdaterTests {
    // The update server: its latest version is 2.0, offered to an older one; 2.0 itself is refused with 403.
    private static Tuple<int, string> Answer(System.Net.HttpListenerRequest request, List<string> asked) {
      // Requests are answered on listener callback threads, so the list is locked while it is
      // filled.
      lock (asked) {
        asked.Add(request.QueryString["version"]);
      }
      // An older version than 2.0 gets 200 with "2.0"; 2.0 or newer gets 403 with an empty body.
      return new Version(request.QueryString["version"]) < new Version(2, 0) ? Tuple.Create(200, "2.0") : Tuple.Create(403, "");
    }

    [Fact]
    public void NewerVersionIsOfferedAndASkippedOneIsSentWithTheNextCheck() {
      var asked = new List<string>();
      try {
        using (Ui.Serve(18731, request => Answer(request, asked))) {
          var updater = new VersionUpdater();
          var available = 0;
          var notAvailable = 0;
          updater.updateAvailableCallback += (sender, e) => available++;
          updater.updateNotAvailableCallback += (sender, e) => notAvailable++;
          updater.checkForUpdates();
          Assert.True(Ui.Pump(() => available == 1));
          // Stores "2.0" as LastCheckedVersion and saves it.
          updater.skipNewVersion();
          // Stored: read back as the next start reads it.
          Settings.Default.Reload();
          // Reload also dropped the update address set through the indexer, so it is set again.
          Ui.PointUpdatesHere();
          Assert.Equal("2.0", Settings.Default.LastCheckedVersion);
          updater.checkForUpdates();
          Assert.True(Ui.Pump(() => notAvailable == 1));
          // The first check sent the assembly's own version and the second sent the skipped one,
          // so 2.0 was refused with 403.
          Assert.Equal(new[] {typeof(CaptionForm).Assembly.GetName().Version.ToString(), "2.0"}, asked);
          Assert.Equal(1, available);
        }
      } finally {
        Ui.ResetSettings();
      }
    }

    [Fact]
    public void YesOpensTheSetupOfTheOfferedVersionAsOneAddress() {
      // The desktop's opener, as Mono starts it: a script that writes down how many arguments it got, and the first.
      var opener = Path.Combine(Path.GetTempPath(), "dordavel-tests-opener");
      var opened = Path.Combine(opener, "opened");
      Directory.CreateDirectory(opener);
      File.Delete(opened);
      // The script writes to a temporary file and then moves it into place, so the test never
      // reads a half-written file.
      File.WriteAllText(Path.Combine(opener, "xdg-open"), "#!/bin/sh\necho \"$# $1\" > $0.tmp && mv $0.tmp " + opened + "\n");
      Process.Start("chmod", "+x " + Path.Combine(opener, "xdg-open")).WaitForExit();
      var path = Environment.GetEnvironmentVariable("PATH");
      // Putting this folder first makes the OpenAddress fallback find this xdg-open before any
      // other.
      Environment.SetEnvironmentVariable("PATH", opener + ":" + path);
      try {
        // The offered version contains a space.
        using (Ui.Serve(18731, request => Tuple.Create(200, "2.1 beta"))) {
          var updater = new VersionUpdater();
          var available = false;
          updater.updateAvailableCallback += (sender, e) => available = true;
          updater.checkForUpdates();
          Assert.True(Ui.Pump(() => available));
          updater.downloadNewVersion();
          Assert.True(Ui.Pump(() => File.Exists(opened)));
          // "1" means xdg-open got a single argument, because the space is sent as %20.
          Assert.Equal("1 " + Ui.UpdateUrl + "2.1%20beta/DordaVelInSetup.exe\n", File.ReadAllText(opened));
        }
      } finally {
        // PATH is restored even when an assertion fails.
        Environment.SetEnvironmentVariable("PATH", path);
      }
    }

    [Fact]
    public void CheckAtStartOffersTheNewerVersion() {
      var asked = new List<string>();
      try {
        using (Ui.Serve(18731, request => Answer(request, asked))) {
          CaptionForm strip = null;
          // The confirmation dialog opens while the strip starts, and it is declined with No.
          var offer = Ui.Modal<UpdateConfirmationForm>(() => strip = Ui.Strip(), form => Ui.Click(form, "No"));
          strip.Dispose();
          Assert.NotNull(offer);
          // Declining stores the offered version, just as skipping does.
          Assert.Equal("2.0", Settings.Default.LastCheckedVersion);
        }
      } finally {
        Ui.ResetSettings();
      }
    }
  }
}
