/*
 * Tests the caption strip as it starts. The first test saves an appearance and checks that the
 * strip opens borderless, topmost and translucent along the bottom of the screen in it. The next
 * ones serve pages on a local port and check that the caption shows the last lines between the
 * content markers and that a URL without a scheme, or a page without the end marker, leaves the
 * caption as it was. The last one checks that three different clicks open the settings dialog tied
 * to this strip.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using cSouza.WinForms.Controls;
using DordaVel.Properties;
using Xunit;

namespace DordaVel.Tests {
  [Collection("ui")]
  public class CaptionFormTests {
    private static readonly ResourceManager resources = new ResourceManager(typeof(CaptionForm));

    [Fact]
    public void StartShowsTheStripAlongTheBottomInTheSavedAppearance() {
      Settings.Default.bgColor = Color.Navy;
      Settings.Default.fgColor = Color.Yellow;
      Settings.Default.font = new Font(FontFamily.GenericSansSerif, 12f);
      Settings.Default.numLines = 2;
      Settings.Default.borderThickness = 5;
      try {
        using (var strip = Ui.Strip()) {
          var screen = Screen.GetBounds(strip);
          var caption = Ui.Get<BorderLabel>(strip, "captionLabel");
          Assert.Equal(FormBorderStyle.None, strip.FormBorderStyle);
          Assert.True(strip.TopMost);
          Assert.Equal(0.75, strip.Opacity);
          // Height is (int)(12 × 2 × 1.7) = 40, and the strip ends one pixel above the bottom of
          // the screen.
          Assert.Equal(new Rectangle(0, screen.Height - 40 - 1, screen.Width, 40), strip.Bounds);
          Assert.Equal(resources.GetString("captionLabel.Text"), caption.Text);
          Assert.True(Ui.Get<Button>(strip, "settingsButton").Visible && Ui.Get<Button>(strip, "closeButton").Visible);
          Assert.Equal(Color.Navy, strip.BackColor);
          Assert.Equal(Color.Yellow, caption.ForeColor);
          // The outline is the complement of the text colour: yellow (255, 255, 0) gives (0, 0,
          // 255).
          Assert.Equal(Color.FromArgb(0, 0, 255), caption.BorderColor);
          // Outline width is font size × thickness / 50, so 12 × 5 / 50 = 1.2, compared to three
          // decimal places.
          Assert.Equal(12f * 5 / 50, caption.BorderSize, 3);
        }
      } finally {
        // Nothing was saved, so Reload throws away the values set above; it also drops the
        // injected update address, which is why that address is set again.
        Settings.Default.Reload();
        Ui.PointUpdatesHere();
      }
    }

    [Fact]
    public void LiveCaptionShowsTheLastLinesOfThePage() {
      // Words of uneven length, so that a break found from a wrong offset falls inside a word.
      Func<int, string> word = i => i % 3 == 0 ? "w" + i : "word" + i;
      Func<int, string> text = count => string.Join(" ", Enumerable.Range(1, count).Select(word));
      // Only the text between the markers counts. The second paragraph carries a tag and an
      // entity, and the caption must show them stripped and decoded.
      Func<int, string> page = count => "<html><h1>Title</h1><!-- CONTENT START --><p>" + text(count) +
                                        "</p>\n<p><b>Tom</b> &amp; Jerry wa</p><!-- CONTENT END --></html>";
      var words = 2;
      using (Ui.Serve(18732, request => Tuple.Create(200, page(words))))
      using (var strip = Ui.Strip()) {
        var caption = Ui.Get<BorderLabel>(strip, "captionLabel");
        // Set on the strip directly, so the saved settings are left alone.
        strip.numLines = 3;
        strip.serverUrl = "http://127.0.0.1:18732/";
        // Two words fit on one line; 120 and 180 words overflow and fill all three lines.
        foreach (var count in new[] {2, 120, 180}) {
          // The page grows: the strip follows its new end without cutting a word.
          words = count;
          // The last word of the first paragraph is followed by the space that joins it to the
          // second paragraph.
          Assert.True(Ui.Pump(() => caption.Text.Contains(word(count) + " ")));
          // Later ticks rewrap only the end of the same text: they must show the same lines.
          var first = caption.Text;
          Ui.Pump(() => false, 1500);
          Assert.Equal(first, caption.Text);
          var lines = caption.Text.Split('\n');
          Assert.Equal(count > 2 ? 3 : 1, lines.Length);
          // Every line has to fit inside the label as TextRenderer measures it.
          Assert.All(lines, line => Assert.True(TextRenderer.MeasureText(line, caption.Font).Width <= caption.Width));
          var shown = string.Join(" ", lines.Select(line => line.Trim()));
          Assert.EndsWith(word(count) + " Tom & Jerry", shown);
          // Prefixing both strings with a space means the shown part must be a tail of the text
          // that starts at a word boundary.
          Assert.Contains(" " + shown.Substring(0, shown.IndexOf(" Tom")), " " + text(count));
        }
      }
    }

    [Fact]
    public void UrlWithoutSchemeOrPageWithoutMarkersKeepsTheCaption() {
      var requests = 0;
      var page = "<!-- CONTENT START -->Good evening.<!-- CONTENT END -->";
      using (Ui.Serve(18733, request => {
        requests++;
        return Tuple.Create(200, page);
      }))
      using (var strip = Ui.Strip()) {
        var caption = Ui.Get<BorderLabel>(strip, "captionLabel");
        // Without a scheme no request is made, and the caption keeps its connecting message with
        // the URL in it.
        strip.serverUrl = "127.0.0.1:18733/";
        Ui.Pump(() => false, 1200);
        Assert.Equal(0, requests);
        Assert.Equal(string.Format(resources.GetString("ConnectingTo"), "127.0.0.1:18733/"), caption.Text);

        strip.serverUrl = "http://127.0.0.1:18733/";
        Assert.True(Ui.Pump(() => caption.Text == "Good evening."));
        // Without the end marker the page is ignored. Waiting for more than two further requests
        // proves it was fetched again and still left the caption as it was.
        page = "<!-- CONTENT START -->Good night.";
        var seen = requests;
        Assert.True(Ui.Pump(() => requests > seen + 2));
        Assert.Equal("Good evening.", caption.Text);
      }
    }

    [Fact]
    public void SettingsButtonAndCaptionClicksOpenTheSettingsDialog() {
      using (var strip = Ui.Strip()) {
        var caption = Ui.Get<BorderLabel>(strip, "captionLabel");
        foreach (var open in new Action[] {
          Ui.Get<Button>(strip, "settingsButton").PerformClick, () => Ui.Raise(caption, "OnClick"),
          () => Ui.Raise(caption, "OnDoubleClick")
        }) {
          // Modal closes the dialog that the action opened and returns it, so its captionForm can
          // be checked.
          var settings = Ui.Modal<SettingsForm>(open, form => form.Close());
          Assert.Same(strip, settings.captionForm);
        }
      }
    }
  }
}
