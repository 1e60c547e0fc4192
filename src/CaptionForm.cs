/*
 * A borderless, topmost, 75%-opaque window along the bottom of the screen that shows the last few
 * wrapped lines of text fetched from a server URL. A 500 ms timer calls refreshCaption, which
 * starts an async download. Its completion handler passes the page to ProcessDocumentText, which
 * cuts out the marked content, strips tags, collapses whitespace and wraps the text to the label
 * width, and then shows the last numLines lines. Wrap offsets persist in lineBreakPositions
 * between refreshes so only the tail is rewrapped, and assigning serverUrl resets them. On load,
 * appearance comes from saved settings and an update check starts.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cSouza.WinForms.Controls;
using DordaVel.Properties;
using System.Net;
using System.Text;
using System.Resources;
using System.Web;

#endregion

namespace DordaVel {
  public class CaptionForm : Form {
    private IContainer components;
    private Button closeButton;
    private Button settingsButton;
    private BorderLabel captionLabel;
    private System.Windows.Forms.Timer captionRefreshTimer;

    private ResourceManager resources = new ResourceManager(typeof (CaptionForm));

    private int _numLines = 1;
    private int _borderThickness = 4;
    private string _serverUrl;

    /// <summary>
    /// Cumulative character offsets into the cleaned text where each wrapped line ends; each entry
    /// is the previous entry plus that line's length.
    /// </summary>
    private List<int> lineBreakPositions = new List<int>();

    private VersionUpdater updater;

    public CaptionForm() {
      InitializeComponent();
      // Runs before settings load; the refreshCaption call it triggers downloads nothing because
      // serverUrl is still null.
      refreshSize();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      components = new Container();
      var componentResources = new ComponentResourceManager(typeof (CaptionForm));
      closeButton = new Button();
      settingsButton = new Button();
      captionLabel = new BorderLabel();
      captionRefreshTimer = new System.Windows.Forms.Timer(components);
      SuspendLayout();
      // 
      // closeButton
      // 
      componentResources.ApplyResources(closeButton, "closeButton");
      closeButton.BackColor = SystemColors.AppWorkspace;
      closeButton.FlatAppearance.BorderSize = 0;
      closeButton.Name = "closeButton";
      closeButton.UseVisualStyleBackColor = false;
      closeButton.Click += closeButton_Click;
      // 
      // settingsButton
      // 
      componentResources.ApplyResources(settingsButton, "settingsButton");
      settingsButton.BackColor = SystemColors.AppWorkspace;
      settingsButton.FlatAppearance.BorderSize = 0;
      settingsButton.FlatAppearance.MouseDownBackColor = Color.White;
      settingsButton.Name = "settingsButton";
      settingsButton.UseVisualStyleBackColor = false;
      settingsButton.Click += settingsButton_Click;
      // 
      // captionLabel
      // 
      componentResources.ApplyResources(captionLabel, "captionLabel");
      captionLabel.BorderSize = 4f;
      captionLabel.Name = "captionLabel";
      captionLabel.DoubleClick += captionLabel_DoubleClick;
      captionLabel.Click += captionLabel_Click;
      // 
      // captionRefreshTimer
      // 
      captionRefreshTimer.Enabled = true;
      captionRefreshTimer.Interval = 500;
      captionRefreshTimer.Tick += captionRefreshTimer_Tick;
      // 
      // CaptionForm
      // 
      componentResources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(settingsButton);
      Controls.Add(closeButton);
      Controls.Add(captionLabel);
      FormBorderStyle = FormBorderStyle.None;
      Name = "CaptionForm";
      Opacity = 0.75;
      ShowInTaskbar = false;
      TopMost = true;
      Load += CaptionForm_Load;
      ResumeLayout(false);
    }

    private void closeButton_Click(object sender, EventArgs e) {
      // Close button
      Application.Exit();
    }

    private void settingsButton_Click(object sender, EventArgs e) {
      // Settings button
      showSettings();
    }

    private void captionLabel_Click(object sender, EventArgs e) {
      showSettings();
    }

    private void captionLabel_DoubleClick(object sender, EventArgs e) {
      showSettings();
    }

    /// <summary>
    /// The settings dialog is modal and receives this form through its captionForm field.
    /// </summary>
    private void showSettings() {
      var settingsForm = new SettingsForm();
      settingsForm.captionForm = this;
      settingsForm.ShowDialog();
    }

    private void captionRefreshTimer_Tick(object sender, EventArgs e) {
      refreshCaption();
    }

    public string serverUrl {
      get {
        return _serverUrl;
      }
      set {
        _serverUrl = value;
        // The old break offsets refer to another source's text, so they are discarded and the next
        // refresh wraps from scratch.
        captionLabel.Text = ((value != null) && (value != ""))
                              ? string.Format(resources.GetString("ConnectingTo"), value)
                              : resources.GetString("captionLabel.Text");
        lineBreakPositions = new List<int>();
      }
    }

    public Font captionFont {
      get {
        return captionLabel.Font;
      }
      set {
        captionLabel.Font = value;
        // Border scales with font size, e.g. 20 pt with thickness 4 gives 20*4/50 = 1.6.
        captionLabel.BorderSize = (float) (value.SizeInPoints*borderThickness/50.0);
        refreshSize();
      }
    }

    public Color captionFgColor {
      get {
        return captionLabel.ForeColor;
      }
      set {
        captionLabel.ForeColor = value;
        settingsButton.ForeColor = value;
        closeButton.ForeColor = value;
        // Border colour is the RGB inverse of the text colour, e.g. white gives black; the
        // three-argument FromArgb makes it fully opaque.
        captionLabel.BorderColor = Color.FromArgb((byte) ~value.R, (byte) ~value.G, (byte) ~value.B);
      }
    }

    public Color captionBgColor {
      get {
        return BackColor;
      }
      set {
        BackColor = value;
        settingsButton.BackColor = value;
        closeButton.BackColor = value;
      }
    }

    public int numLines {
      get {
        return _numLines;
      }
      set {
        _numLines = value;
        refreshSize();
      }
    }

    public int borderThickness {
      get {
        return _borderThickness;
      }
      set {
        _borderThickness = value;
        captionLabel.BorderSize = (float) (captionLabel.Font.SizeInPoints*borderThickness/50.0);
      }
    }

    private void refreshSize() {
      Width = Screen.GetBounds(this).Width;
      // Each line gets 1.7 times the font's point size, e.g. 20 pt and 2 lines give 68, truncated
      // to an int.
      Height = (int) (captionLabel.Font.SizeInPoints*numLines*1.7);
      Left = 0;
      // Sits one pixel above the bottom of the screen holding the form.
      Top = Screen.GetBounds(this).Height - Height - 1;
      refreshCaption();
    }

    private List<string> ProcessDocumentText(string documentText) {
      var startOfContent = documentText.IndexOf("<!-- CONTENT START -->");
      var endOfContent = documentText.IndexOf("<!-- CONTENT END -->");
      // Both markers are required; returning null makes the completion handler leave the caption
      // unchanged.
      if ((startOfContent < 0) || (endOfContent < 0)) {
        return null;
      }
      documentText = documentText.Substring(startOfContent);
      // Keeps the text from the start marker up to just before the end marker; the start marker is
      // itself a comment tag, so StripTags removes it.
      documentText = documentText.Substring(0, endOfContent - startOfContent);
      documentText = StripTags(documentText);
      documentText = documentText.Replace("\n", "  ");
      documentText = documentText.Replace("\r", "");
      documentText = documentText.Replace("&nbsp;", " ");
      //decode HTML entities
      documentText = HttpUtility.HtmlDecode(documentText);
      documentText = documentText.Replace("    ", " "); // because, seriously.
      documentText = documentText.Replace("   ", " ");
      // The cascade shrinks most runs of spaces, and the wrapper below treats any remaining run as
      // one separator anyway.
      documentText = documentText.Replace("  ", " ");

      var lines = new List<string>();
      var lastSpacePosition = 0;
      var lineSpaceFound = false;
      // Drops stored breaks past the end of the current text, e.g. when the content got shorter.
      while (lineBreakPositions.Count > 0 && lineBreakPositions[lineBreakPositions.Count - 1] > documentText.Length) {
        lineBreakPositions.RemoveAt(lineBreakPositions.Count - 1);
      }
      // Wrapping restarts where the last numLines lines began, so earlier lines are not rewrapped;
      // the breaks after that point are found again below. With no more lines, all are rewrapped.
      if (lineBreakPositions.Count > numLines) {
        // E.g. 5 stored breaks and numLines 2: the last 2 are removed and wrapping restarts at the
        // third offset, so new offsets continue from it.
        lineBreakPositions.RemoveRange(lineBreakPositions.Count - numLines, numLines);
        documentText = documentText.Substring(lineBreakPositions[lineBreakPositions.Count - 1]);
      } else {
        lineBreakPositions.Clear();
      }
      while (documentText.Length > 0) {
        lineSpaceFound = false;
        var lastSpacePositionTemp = 0;
        // Advances one word at a time, skipping the word and then its trailing spaces, while the
        // prefix measured in the label's font is narrower than the label; lastSpacePositionTemp
        // keeps the previous word boundary.
        while ((lastSpacePosition < documentText.Length) && (!lineSpaceFound) &&
               (TextRenderer.MeasureText(documentText.Substring(0, lastSpacePosition), captionLabel.Font).Width <
                captionLabel.Width)) {
          lastSpacePositionTemp = lastSpacePosition;
          while ((lastSpacePosition < documentText.Length) && (documentText[lastSpacePosition] != ' ')) {
            // HACK: we assume space is a valid word separator.  Some languages might need another option here.
            lastSpacePosition++;
          }
          while ((lastSpacePosition < documentText.Length) && (documentText[lastSpacePosition] == ' ')) {
            lastSpacePosition++;
          }
        }
        // go back to the last known good start value.
        if (TextRenderer.MeasureText(documentText.Substring(0, lastSpacePosition), captionLabel.Font).Width >=
            captionLabel.Width && lastSpacePositionTemp > 0) {
          lastSpacePosition = lastSpacePositionTemp;
        }
        lines.Add(documentText.Substring(0, lastSpacePosition));
        // Stores a cumulative offset, e.g. lines of 30 and 25 characters give 30 and 55, plus any
        // restart offset.
        lineBreakPositions.Add(lastSpacePosition + ((lineBreakPositions.Count > 0)
                                                      ? lineBreakPositions[lineBreakPositions.Count - 1]
                                                      : 0));
        documentText = documentText.Substring(lastSpacePosition);
        lastSpacePosition = 0;
      }
      if (lineSpaceFound) {
        lines.Add("");
      }
      if (lines.Count == 0) {
        return lines;
      }
      var lastLine = lines[lines.Count - 1].Trim();
      // A trimmed last line not ending in . ? ! or ; loses its final word, e.g. "we will see the"
      // becomes "we will see"; a single word with no space is kept.
      if (!lastLine.EndsWith(" ") && !lastLine.EndsWith(".") && !lastLine.EndsWith("?") && !lastLine.EndsWith("!") &&
          !lastLine.EndsWith(";")) {
        var lastSpace = lastLine.LastIndexOf(" ");
        if (lastSpace >= 0) {
          lastLine = lastLine.Substring(0, lastSpace);
          lines.RemoveAt(lines.Count - 1);
          lines.Add(lastLine);
        }
      }
      return lines;
    }

    public void refreshCaption() {
      // Each tick makes a new WebClient; exceptions thrown while setting up or starting the
      // download are swallowed.
      try {
        // Create a new WebClient instance.
        var client = new WebClient();
        // A null proxy makes the request connect directly.
        client.Proxy = null;
        client.Encoding = Encoding.UTF8;
        // The download is started from the UI thread by the timer, so WebClient raises completion
        // through that thread's context and the handler can set the label directly.
        client.DownloadStringCompleted +=
          delegate(object sender, DownloadStringCompletedEventArgs args) {
            if (args.Cancelled) {
              return;
            }
            if (args.Error != null) {
              return;
            }
            var documentText = args.Result;
            var lines = ProcessDocumentText(documentText);
            if (lines == null) {
              return;
            }

            captionLabel.Text = "";
            // Starts numLines from the end and skips negative indexes, e.g. 1 line with numLines 3
            // shows only lines[0].
            for (var i = lines.Count - numLines; i < lines.Count; i++) {
              if (i >= 0) {
                captionLabel.Text += lines[i] + Environment.NewLine;
              }
            }
            if (captionLabel.Text.Length > 0) {
              // Removes the trailing newline added after the last shown line.
              captionLabel.Text = captionLabel.Text.Substring(0, captionLabel.Text.Length - Environment.NewLine.Length);
            }
          };
        // Only values with "://" after their first character are fetched; otherwise the label
        // keeps its text.
        if ((serverUrl != null) && serverUrl.IndexOf("://") > 0) {
          client.DownloadStringAsync(new Uri(serverUrl));
        }
      } catch (Exception) {
      }
    }

    /// <summary>
    /// Drops every character from '&lt;' through the next '&gt;', e.g. "a&lt;b&gt;c" becomes "ac";
    /// output is never longer than input, so the array fits.
    /// </summary>
    private static string StripTags(string source) {
      var array = new char[source.Length];
      var arrayIndex = 0;
      var inside = false;

      for (var i = 0; i < source.Length; i++) {
        var let = source[i];
        if (let == '<') {
          inside = true;
          continue;
        }
        if (let == '>') {
          inside = false;
          continue;
        }
        if (!inside) {
          array[arrayIndex] = let;
          arrayIndex++;
        }
      }
      return new string(array, 0, arrayIndex);
    }

    private void CaptionForm_Load(object sender, EventArgs e) {
      captionBgColor = Settings.Default.bgColor;
      captionFgColor = Settings.Default.fgColor;
      captionFont = Settings.Default.font;
      numLines = Settings.Default.numLines;
      // Assigned after captionFont so the border size is recomputed from both the loaded font and
      // the loaded thickness.
      borderThickness = Settings.Default.borderThickness;

      updater = new VersionUpdater();
      updater.updateAvailableCallback += updateAvailable;
      updater.checkForUpdates();
    }

    /// <summary>
    /// Yes downloads the new version, No skips it, and any other result, e.g. closing the dialog,
    /// does nothing.
    /// </summary>
    private void updateAvailable(object sender, EventArgs e) {
      var updateConfirmationForm = new UpdateConfirmationForm();
      var result = updateConfirmationForm.ShowDialog();
      if (result == DialogResult.Yes) {
        updater.downloadNewVersion();
      }
      if (result == DialogResult.No) {
        updater.skipNewVersion();
      }
    }
  }
}
