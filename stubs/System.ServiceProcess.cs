// Stand-in for the Service Control Manager (System.ServiceProcess), which Mono does not have on
// Linux, with only the members connect.cs calls. The services are the host file's "service" lines;
// their status is shared by every ServiceController of the process that reads that host file, and,
// as on Windows, each controller keeps the status it read first until Refresh.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Stubs;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus { Stopped, Running }

    public class ServiceController
    {
        private static readonly Dictionary<string, ServiceControllerStatus> statuses =
            new Dictionary<string, ServiceControllerStatus>(StringComparer.OrdinalIgnoreCase);

        private readonly string name;
        private string Key { get { return Environment.GetEnvironmentVariable("STANDIN_HOST") + "|" + name; } }
        private ServiceControllerStatus? status;

        public ServiceController(string name)
        {
            this.name = name;
        }

        /// <summary>The service's status, as read first or at the last Refresh; a service the host file lacks throws.</summary>
        public ServiceControllerStatus Status
        {
            get { return (status = status ?? Current()).Value; }
        }

        public void Refresh()
        {
            status = null;
        }

        /// <summary>The service's status now.</summary>
        private ServiceControllerStatus Current()
        {
            string[] service = HostFile.Entries("service", 2).FirstOrDefault(s => s[0].Equals(name, StringComparison.OrdinalIgnoreCase));
            if (service == null)
                throw new InvalidOperationException("Service " + name + " was not found on computer '.'.");
            ServiceControllerStatus current;
            if (!statuses.TryGetValue(Key, out current))
                statuses[Key] = current = (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), service[1]);
            return current;
        }

        public void Start()
        {
            if (Current().Equals(ServiceControllerStatus.Running))
                throw new InvalidOperationException("Cannot start service " + name + ": it is running already.");
            statuses[Key] = ServiceControllerStatus.Running;
        }

        public void Stop()
        {
            if (Current().Equals(ServiceControllerStatus.Stopped))
                throw new InvalidOperationException("Cannot stop service " + name + ": it is not running.");
            statuses[Key] = ServiceControllerStatus.Stopped;
        }

        /// <summary>Returns once the service has that status.</summary>
        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            while (!Current().Equals(desiredStatus))
                Thread.Sleep(100);
            status = desiredStatus;
        }
    }
}
