using System;
using System.Collections.Generic;
using DordaVel.Properties;
using Xunit;

namespace DordaVel.Tests {
  [Collection("ui")]
  public class VersionUpdaterTests {
    // The update server: its latest version is 2.0, offered to an older one; 2.0 itself is refused with 403.
    private static Tuple<int, string> Answer(System.Net.HttpListenerRequest request, List<string> asked) {
      lock (asked) {
        asked.Add(request.QueryString["version"]);
      }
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
          updater.skipNewVersion();
          // Stored: read back as the next start reads it.
          Settings.Default.Reload();
          Ui.PointUpdatesHere();
          Assert.Equal("2.0", Settings.Default.LastCheckedVersion);
          updater.checkForUpdates();
          Assert.True(Ui.Pump(() => notAvailable == 1));
          Assert.Equal(new[] {typeof(CaptionForm).Assembly.GetName().Version.ToString(), "2.0"}, asked);
          Assert.Equal(1, available);
        }
      } finally {
        Ui.ResetSettings();
      }
    }

    [Fact]
    public void CheckAtStartOffersTheNewerVersion() {
      var asked = new List<string>();
      try {
        using (Ui.Serve(18731, request => Answer(request, asked))) {
          CaptionForm strip = null;
          var offer = Ui.Modal<UpdateConfirmationForm>(() => strip = Ui.Strip(), form => Ui.Click(form, "No"));
          strip.Dispose();
          Assert.NotNull(offer);
          Assert.Equal("2.0", Settings.Default.LastCheckedVersion);
        }
      } finally {
        Ui.ResetSettings();
      }
    }
  }
}
