// Stand-in for the Service Control Manager (System.ServiceProcess), which Mono does not have on
// Linux, with only the members connect.cs calls. The services are the host file's "service" lines;
// their status is shared by every ServiceController of the process.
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

        public ServiceController(string name)
        {
            this.name = name;
        }

        /// <summary>The service's status; a service the host file lacks throws.</summary>
        public ServiceControllerStatus Status
        {
            get
            {
                string[] service = HostFile.Entries("service", 2).FirstOrDefault(s => s[0].Equals(name, StringComparison.OrdinalIgnoreCase));
                if (service == null)
                    throw new InvalidOperationException("Service " + name + " was not found on computer '.'.");
                ServiceControllerStatus status;
                if (!statuses.TryGetValue(name, out status))
                    statuses[name] = status = (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), service[1]);
                return status;
            }
        }

        public void Start()
        {
            if (Status.Equals(ServiceControllerStatus.Running))
                throw new InvalidOperationException("Cannot start service " + name + ": it is running already.");
            statuses[name] = ServiceControllerStatus.Running;
        }

        public void Stop()
        {
            if (Status.Equals(ServiceControllerStatus.Stopped))
                throw new InvalidOperationException("Cannot stop service " + name + ": it is not running.");
            statuses[name] = ServiceControllerStatus.Stopped;
        }

        /// <summary>Returns once the service has that status.</summary>
        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            while (!Status.Equals(desiredStatus))
                Thread.Sleep(100);
        }
    }
}
