/*
 * Tests the settings dialog against a live strip. The server tab passes a typed URL, or an
 * advertised service picked from the list, to the strip, and drops services whose advert is
 * withdrawn. The appearance controls change the strip at once. Cancel restores the strip, and OK
 * keeps the choices for the next start. Services are advertised by writing files into the folder
 * that DNS-SD browsing reads.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bonjour;
using cSouza.WinForms.Controls;
using DordaVel.Properties;
using Xunit;

namespace DordaVel.Tests {
  [Collection("ui")]
  public class SettingsFormTests {
    /// <summary>
    /// Returns the item whose displayed text matches exactly, or null when none does.
    /// </summary>
    private static object Listed(ListBox list, string text) {
      return list.Items.Cast<object>().FirstOrDefault(item => item.ToString() == text);
    }

    [Fact]
    public void ServerTabSetsTheUrlAndListsAdvertisedServers() {
      // The collection fixture points Folder at a folder used only by the tests.
      var advert = Path.Combine(DNSSDService.Folder, "dordavel-test-hall");
      using (var strip = Ui.Strip())
      using (var settings = Ui.Dialog(strip)) {
        var urlBox = Ui.Get<TextBox>(settings, "serverUrlBox");
        var list = Ui.Get<ListBox>(settings, "serversListBox");
        urlBox.Text = "http://127.0.0.1:18740/";
        Ui.Pump(() => false, 500);
        // The typed URL is not passed on at once: after 500 ms the strip still has none.
        Assert.Null(strip.serverUrl);
        Assert.True(Ui.Pump(() => strip.serverUrl == "http://127.0.0.1:18740/"));

        // The four lines are the instance name, the type, the host and the port.
        File.WriteAllLines(advert, new[] {"Test Hall", "_wws._tcp", "127.0.0.1", "18741"});
        try {
          // An advertised service is listed as its name followed by the URL built from its host
          // and port.
          Assert.True(Ui.Pump(() => Listed(list, "Test Hall (http://127.0.0.1:18741/)") != null));
          list.SelectedIndex = -1;
          // Clearing the selection and the box first means only the choice below can fill the box
          // again.
          urlBox.Text = "";
          list.SelectedItem = Listed(list, "Test Hall (http://127.0.0.1:18741/)");
          Assert.Equal("http://127.0.0.1:18741/", urlBox.Text);
          Assert.True(Ui.Pump(() => strip.serverUrl == "http://127.0.0.1:18741/"));
        } finally {
          // Deleted in finally so that later tests never browse a leftover service.
          File.Delete(advert);
        }
      }
    }

    [Fact]
    public void ServerThatGoesAwayLeavesTheList() {
      var advert = Path.Combine(DNSSDService.Folder, "dordavel-test-annex");
      using (var strip = Ui.Strip())
      using (var settings = Ui.Dialog(strip)) {
        var list = Ui.Get<ListBox>(settings, "serversListBox");
        File.WriteAllLines(advert, new[] {"Test Annex", "_wws._tcp", "localhost", "18742"});
        Assert.True(Ui.Pump(() => Listed(list, "Test Annex (http://localhost:18742/)") != null));
        File.Delete(advert);
        // Browsing looks at the folder again, sees the file is gone, and the service's item is
        // removed.
        Assert.True(Ui.Pump(() => list.Items.Cast<object>().All(item => !item.ToString().StartsWith("Test Annex"))));
      }
    }

    [Fact]
    public void AppearanceTabShowsEachChangeOnTheStripAtOnce() {
      using (var strip = Ui.Strip())
      using (var settings = Ui.Dialog(strip)) {
        var caption = Ui.Get<BorderLabel>(strip, "captionLabel");
        var colours = Ui.Get<ColorDialog>(settings, "colorDialog1");
        Ui.Get<TabControl>(settings, "mainTabControl").SelectedIndex = 1;
        Ui.Get<NumericUpDown>(settings, "numLinesUpDown").Value = 3;
        // Height is (int)(font size × lines × 1.7); the 16-point case below gives (int)81.6 = 81.
        Assert.Equal((int) (caption.Font.SizeInPoints * 3 * 1.7), strip.Height);
        // A new height still keeps the strip one pixel above the bottom of the screen.
        Assert.Equal(Screen.GetBounds(strip).Height - 1, strip.Bottom);
        Ui.Get<NumericUpDown>(settings, "boldnessUpDown").Value = 10;
        Assert.Equal(caption.Font.SizeInPoints * 10 / 50, caption.BorderSize, 3);
        // The font dialog is answered while it is open: its font is set, then its OK button is
        // clicked.
        Ui.Modal<Form>(Ui.Get<Button>(settings, "fontChangeButton").PerformClick, form => {
          Ui.Get<FontDialog>(settings, "fontDialog1").Font = new Font(FontFamily.GenericSerif, 16f);
          Ui.Click(form, "OK");
        });
        Assert.Equal(16f, caption.Font.SizeInPoints);
        Assert.Equal((int) (16 * 3 * 1.7), strip.Height);
        Assert.Equal(16f * 10 / 50, caption.BorderSize, 3);
        Ui.Modal<Form>(Ui.Get<Button>(settings, "fgColorChangeButton").PerformClick, form => {
          colours.Color = Color.Red;
          Ui.Click(form, "OK");
        });
        // Compared as ARGB, because a named colour and an unnamed one with the same value are not
        // Equal.
        Assert.Equal(Color.Red.ToArgb(), caption.ForeColor.ToArgb());
        // The outline follows the text colour as its complement: red gives (0, 255, 255).
        Assert.Equal(Color.FromArgb(0, 255, 255), caption.BorderColor);
        Ui.Modal<Form>(Ui.Get<Button>(settings, "bgChangeButton").PerformClick, form => {
          colours.Color = Color.Blue;
          Ui.Click(form, "OK");
        });
        Assert.Equal(Color.Blue.ToArgb(), strip.BackColor.ToArgb());
      }
    }

    [Fact]
    public void CancelPutsTheStripBackAndOkKeepsItForTheNextStart() {
      try {
        using (var strip = Ui.Strip()) {
          using (var settings = Ui.Dialog(strip)) {
            Ui.Get<NumericUpDown>(settings, "numLinesUpDown").Value = 3;
            strip.captionBgColor = Color.Maroon;
            Ui.Get<Button>(settings, "cancelButton").PerformClick();
          }
          // After Cancel the strip has its start values again: one line and a black background.
          Assert.Equal(1, strip.numLines);
          Assert.Equal(Color.Black, strip.captionBgColor);

          using (var settings = Ui.Dialog(strip)) {
            Ui.Get<NumericUpDown>(settings, "numLinesUpDown").Value = 2;
            Ui.Get<NumericUpDown>(settings, "boldnessUpDown").Value = 7;
            strip.captionBgColor = Color.Maroon;
            strip.captionFont = new Font(FontFamily.GenericSerif, 16f);
            Ui.Get<Button>(settings, "okButton").PerformClick();
          }
        }
        // Reload reads what OK saved, as the next start would, and a fresh strip shows it.
        Settings.Default.Reload();
        using (var strip = Ui.Strip()) {
          Assert.Equal(2, strip.numLines);
          Assert.Equal(7, strip.borderThickness);
          Assert.Equal(Color.Maroon, strip.captionBgColor);
          Assert.Equal(16f, strip.captionFont.SizeInPoints);
        }
      } finally {
        // Reset clears the stored user settings so that the next tests start from the defaults.
        Ui.ResetSettings();
      }
    }
  }
}
