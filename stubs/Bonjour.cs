// Stand-in for Apple's Bonjour SDK (DNS-SD over COM), which is not served here: there is no COM and no
// multicast may leave this machine. The network that it browses is the folder "dnssd" in the temporary
// folder (/tmp/dnssd on Linux): an advertised service is one file there whose four lines are its instance
// name, its type, its host and its port, e.g. "Studio", "_wws._tcp", "127.0.0.1", "8080".
// Every event is raised on the thread that created the DNSSDEventManager.
namespace Bonjour {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Text;
  using System.Threading;

  public enum DNSSDFlags {
  }

  public enum DNSSDError {
    NoSuchName
  }

  public class TXTRecord {
  }

  public delegate void ServiceEventHandler(DNSSDService service, DNSSDFlags flags, uint ifIndex, string serviceName,
                                           string regType, string domain);

  public delegate void ServiceResolvedEventHandler(DNSSDService service, DNSSDFlags flags, uint ifIndex, string fullName,
                                                   string hostName, ushort port, TXTRecord txtRecord);

  public delegate void OperationFailedEventHandler(DNSSDService service, DNSSDError error);

  public class DNSSDEventManager {
    private readonly SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();

    public event ServiceEventHandler ServiceFound;
    public event ServiceEventHandler ServiceLost;
    public event ServiceResolvedEventHandler ServiceResolved;
    public event OperationFailedEventHandler OperationFailed;

    internal void Post(Action<DNSSDEventManager> raise) {
      context.Post(state => raise(this), null);
    }

    internal void RaiseBrowse(bool found, DNSSDService browser, uint ifIndex, string[] service) {
      var handler = found ? ServiceFound : ServiceLost;
      if (handler != null) {
        handler(browser, 0, ifIndex, service[0], DNSSDService.Dotted(service[1]), "local.");
      }
    }

    internal void RaiseResolved(DNSSDService resolver, uint ifIndex, string fullName, string[] service) {
      if (ServiceResolved != null) {
        ServiceResolved(resolver, 0, ifIndex, fullName, service[2], ushort.Parse(service[3]), new TXTRecord());
      }
    }

    internal void RaiseFailed(DNSSDService service, DNSSDError error) {
      if (OperationFailed != null) {
        OperationFailed(service, error);
      }
    }
  }

  public class DNSSDService {
    public static string Folder = Path.Combine(Path.GetTempPath(), "dnssd");

    private Timer browseTimer;
    private string registeredFile;

    /// <summary>Raises ServiceFound for each advertised service of the type, and ServiceLost when its file
    /// goes away, until Stop.</summary>
    public DNSSDService Browse(DNSSDFlags flags, uint ifIndex, string regType, string domain,
                               DNSSDEventManager eventManager) {
      Directory.CreateDirectory(Folder);
      var browser = new DNSSDService();
      var known = new Dictionary<string, string[]>();
      browser.browseTimer = new Timer(state => {
        lock (known) {
          if (browser.browseTimer == null) {
            return;
          }
          var now = new Dictionary<string, string[]>();
          foreach (var service in Advertised(regType)) {
            now[service[0]] = service;
          }
          foreach (var name in new List<string>(known.Keys)) {
            if (!now.ContainsKey(name)) {
              var lost = known[name];
              known.Remove(name);
              eventManager.Post(events => events.RaiseBrowse(false, browser, ifIndex, lost));
            }
          }
          foreach (var service in now.Values) {
            if (!known.ContainsKey(service[0])) {
              known[service[0]] = service;
              eventManager.Post(events => events.RaiseBrowse(true, browser, ifIndex, service));
            }
          }
        }
      }, null, 0, 500);
      return browser;
    }

    /// <summary>Raises ServiceResolved with the service's host and port once this call has returned.</summary>
    public DNSSDService Resolve(DNSSDFlags flags, uint ifIndex, string serviceName, string regType, string domain,
                                DNSSDEventManager eventManager) {
      var resolver = new DNSSDService();
      eventManager.Post(events => {
        foreach (var service in Advertised(regType)) {
          if (service[0] == serviceName) {
            events.RaiseResolved(resolver, ifIndex, Escaped(serviceName) + "." + Dotted(regType) + Dotted(domain ?? "local"),
                                 service);
            return;
          }
        }
        events.RaiseFailed(resolver, DNSSDError.NoSuchName);
      });
      return resolver;
    }

    /// <summary>Advertises a service until Stop, by writing its file into the folder.</summary>
    public DNSSDService Register(string serviceName, string regType, string hostName, ushort port) {
      Directory.CreateDirectory(Folder);
      var registration = new DNSSDService();
      registration.registeredFile = Path.Combine(Folder, Guid.NewGuid().ToString("N"));
      File.WriteAllLines(registration.registeredFile, new[] {serviceName, regType, hostName, port.ToString()});
      return registration;
    }

    public void Stop() {
      if (browseTimer != null) {
        browseTimer.Dispose();
        browseTimer = null;
      }
      if (registeredFile != null) {
        File.Delete(registeredFile);
        registeredFile = null;
      }
    }

    internal static string Dotted(string name) {
      return name.EndsWith(".") ? name : name + ".";
    }

    // DNS-SD escapes '.' and '\' with a backslash, and a space or control character as \ and three decimal digits.
    private static string Escaped(string name) {
      var escaped = new StringBuilder();
      foreach (var c in name) {
        if (c == '.' || c == '\\') {
          escaped.Append('\\').Append(c);
        } else if (c <= ' ') {
          escaped.Append('\\').Append(((int) c).ToString("000"));
        } else {
          escaped.Append(c);
        }
      }
      return escaped.ToString();
    }

    // The services of the type whose files can be read whole now.
    private static IEnumerable<string[]> Advertised(string regType) {
      var services = new List<string[]>();
      foreach (var file in Directory.GetFiles(Folder)) {
        try {
          var lines = File.ReadAllLines(file);
          ushort port;
          if (lines.Length >= 4 && Dotted(lines[1]) == Dotted(regType) && ushort.TryParse(lines[3], out port)) {
            services.Add(lines);
          }
        } catch (IOException) {
        }
      }
      return services;
    }
  }
}
