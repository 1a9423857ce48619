// Stand-in for the designer SDK (Microsoft.DotNet.DesignTools): written from this project's call
// sites, with only the members they use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.IO;
using System.Resources;

namespace Microsoft.DotNet.DesignTools.Protocol.Endpoints
{
    /// <summary>
    /// The design sessions the host has opened, read by RequestHandler.GetDesignerHost.
    /// </summary>
    public static class DesignerSessionRegistry
    {
        private static readonly Dictionary<SessionId, IDesignerHost> Hosts = new Dictionary<SessionId, IDesignerHost>();

        /// <param name="rootComponentClassName">The designed class, e.g. "SampleApp.Form1".</param>
        /// <returns>The host as the designer's services give it, with that class name.</returns>
        public static IDesignerHost Register(SessionId sessionId, IDesignerHost host, string rootComponentClassName)
        {
            lock (Hosts)
            {
                return Hosts[sessionId] = new NamedDesignerHost(host, rootComponentClassName);
            }
        }

        internal static IDesignerHost GetDesignerHost(SessionId sessionId)
        {
            lock (Hosts)
            {
                return Hosts.TryGetValue(sessionId, out var host) ? host : null;
            }
        }
    }

    /// <summary>
    /// The resources of the designed form, kept in its resx in the project folder; the handlers
    /// read the folder from _basePath.
    /// </summary>
    public class ProjectResourceService : IResourceService
    {
        private readonly string _basePath;
        private readonly string _formResxPath;

        public ProjectResourceService(string projectFolder, string rootComponentClassName)
        {
            _basePath = projectFolder;
            var parts = rootComponentClassName.Split('.');
            _formResxPath = Path.Combine(projectFolder, parts[parts.Length - 1] + ".resx");
        }

        /// <summary>
        /// Both methods ignore the culture and use the one resx named after the class name's last
        /// segment (SampleApp.Form1 gives Form1.resx), where IResourceService asks for the
        /// resources of the given culture.
        /// </summary>
        public IResourceReader GetResourceReader(CultureInfo info)
            => File.Exists(_formResxPath) ? new ResXResourceReader(_formResxPath) : null;

        public IResourceWriter GetResourceWriter(CultureInfo info) => new ResXResourceWriter(_formResxPath);
    }

    /// <summary>
    /// The surface's host with RootComponentClassName giving the designed class name; everything
    /// else is the surface's own host.
    /// </summary>
    internal sealed class NamedDesignerHost : IDesignerHost
    {
        private readonly IDesignerHost _host;

        public NamedDesignerHost(IDesignerHost host, string rootComponentClassName)
        {
            _host = host;
            RootComponentClassName = rootComponentClassName;
        }

        public string RootComponentClassName { get; }

        public bool Loading => _host.Loading;
        public bool InTransaction => _host.InTransaction;
        public IContainer Container => _host.Container;
        public IComponent RootComponent => _host.RootComponent;
        public string TransactionDescription => _host.TransactionDescription;

        public event EventHandler Activated { add => _host.Activated += value; remove => _host.Activated -= value; }
        public event EventHandler Deactivated { add => _host.Deactivated += value; remove => _host.Deactivated -= value; }
        public event EventHandler LoadComplete { add => _host.LoadComplete += value; remove => _host.LoadComplete -= value; }
        public event DesignerTransactionCloseEventHandler TransactionClosed { add => _host.TransactionClosed += value; remove => _host.TransactionClosed -= value; }
        public event DesignerTransactionCloseEventHandler TransactionClosing { add => _host.TransactionClosing += value; remove => _host.TransactionClosing -= value; }
        public event EventHandler TransactionOpened { add => _host.TransactionOpened += value; remove => _host.TransactionOpened -= value; }
        public event EventHandler TransactionOpening { add => _host.TransactionOpening += value; remove => _host.TransactionOpening -= value; }

        public void Activate() => _host.Activate();
        public IComponent CreateComponent(Type componentClass) => _host.CreateComponent(componentClass);
        public IComponent CreateComponent(Type componentClass, string name) => _host.CreateComponent(componentClass, name);
        public DesignerTransaction CreateTransaction() => _host.CreateTransaction();
        public DesignerTransaction CreateTransaction(string description) => _host.CreateTransaction(description);
        public void DestroyComponent(IComponent component) => _host.DestroyComponent(component);
        public IDesigner GetDesigner(IComponent component) => _host.GetDesigner(component);
        public Type GetType(string typeName) => _host.GetType(typeName);

        public void AddService(Type serviceType, object serviceInstance) => _host.AddService(serviceType, serviceInstance);
        public void AddService(Type serviceType, object serviceInstance, bool promote) => _host.AddService(serviceType, serviceInstance, promote);
        public void AddService(Type serviceType, ServiceCreatorCallback callback) => _host.AddService(serviceType, callback);
        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) => _host.AddService(serviceType, callback, promote);
        public void RemoveService(Type serviceType) => _host.RemoveService(serviceType);
        public void RemoveService(Type serviceType, bool promote) => _host.RemoveService(serviceType, promote);
        public object GetService(Type serviceType) => serviceType == typeof(IDesignerHost) ? this : _host.GetService(serviceType);
    }
}
