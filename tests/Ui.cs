using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DordaVel.Properties;
using Xunit;

namespace DordaVel.Tests {
  /// <summary>
  /// Every test runs in this one collection, one at a time: the forms share one display and the user settings.
  /// </summary>
  [CollectionDefinition("ui")]
  public class UiCollection : ICollectionFixture<UiCollection> {
    public UiCollection() {
      Ui.PointUpdatesHere();
      // The tests advertise in a network of their own, away from the servers that run on this machine.
      Bonjour.DNSSDService.Folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dordavel-tests-dnssd");
    }
  }

  internal static class Ui {
    public const string UpdateUrl = "http://127.0.0.1:18731/captions/";

    /// <summary>
    /// Mono reads application settings from the entry assembly's config, and a test run has none: without this,
    /// every strip that loads would ask the real update server.
    /// </summary>
    public static void PointUpdatesHere() {
      Settings.Default["newVersionUrl"] = UpdateUrl;
    }

    public static void ResetSettings() {
      Settings.Default.Reset();
      PointUpdatesHere();
    }

    /// <summary>The strip as Program starts it, on a thread that pumps its messages as Application.Run does.</summary>
    public static CaptionForm Strip() {
      SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
      var strip = new CaptionForm();
      strip.Show();
      return strip;
    }

    public static SettingsForm Dialog(CaptionForm strip) {
      var settings = new SettingsForm();
      settings.captionForm = strip;
      settings.Show();
      return settings;
    }

    public static bool Pump(Func<bool> until, int milliseconds = 5000) {
      var end = DateTime.Now.AddMilliseconds(milliseconds);
      while (!until() && DateTime.Now < end) {
        Application.DoEvents();
        Thread.Sleep(20);
      }
      return until();
    }

    public static T Get<T>(object owner, string field) {
      return (T) owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    public static void Click(Form form, string button) {
      form.Controls.OfType<Button>().First(control => control.Text == button).PerformClick();
    }

    public static void Raise(Control control, string onEvent) {
      typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(control, new object[] {EventArgs.Empty});
    }

    /// <summary>Answers every request on 127.0.0.1 with the status and body that answer gives.</summary>
    public static HttpListener Serve(int port, Func<HttpListenerRequest, Tuple<int, string>> answer) {
      var listener = new HttpListener();
      listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
      listener.Start();
      AsyncCallback next = null;
      next = result => {
        HttpListenerContext context;
        try {
          context = listener.EndGetContext(result);
          listener.BeginGetContext(next, null);
        } catch (Exception) {
          return;
        }
        var reply = answer(context.Request);
        var bytes = System.Text.Encoding.UTF8.GetBytes(reply.Item2);
        context.Response.StatusCode = reply.Item1;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
      };
      listener.BeginGetContext(next, null);
      return listener;
    }

    /// <summary>Runs act, which opens a modal form, and answers the first modal form of type T.</summary>
    public static T Modal<T>(Action act, Action<T> answer) where T : Form {
      T seen = null;
      using (var timer = new System.Windows.Forms.Timer {Interval = 100}) {
        timer.Tick += delegate {
          foreach (Form form in Application.OpenForms) {
            if (form is T && form.Modal && seen == null) {
              seen = (T) form;
              answer(seen);
              break;
            }
          }
        };
        timer.Start();
        act();
        Pump(() => seen != null);
      }
      return seen;
    }
  }
}
