// Stand-in for the PureMVC framework (not served by NuGet): one facade that keeps commands,
// proxies and mediators by name. A notification runs the command registered under its name
// (a new instance each time), then every mediator interested in it; a name nobody registered
// goes nowhere.
using System;
using System.Collections.Generic;

namespace PureMVC.Interfaces
{
    public interface INotification
    {
        string Name { get; }

        object Body { get; }
    }

    public interface ICommand
    {
        void Execute(INotification notification);
    }
}

namespace PureMVC.Patterns
{
    using PureMVC.Interfaces;

    public class Notification : INotification
    {
        public Notification(string name, object body)
        {
            Name = name;
            Body = body;
        }

        public string Name { get; private set; }

        public object Body { get; private set; }
    }

    public class Notifier
    {
        protected Facade Facade
        {
            get { return Facade.current; }
        }

        public void SendNotification(string notificationName, object body = null)
        {
            Facade.current.SendNotification(notificationName, body);
        }
    }

    public class SimpleCommand : Notifier, ICommand
    {
        public virtual void Execute(INotification notification)
        {
        }
    }

    public class MacroCommand : Notifier, ICommand
    {
        protected virtual void InitializeMacroCommand()
        {
        }

        /// <summary>
        /// Unlike PureMVC's MacroCommand, which runs each added sub-command in order, this stub
        /// only calls InitializeMacroCommand and runs nothing else.
        /// </summary>
        public void Execute(INotification notification)
        {
            InitializeMacroCommand();
        }
    }

    public class Proxy : Notifier
    {
        public Proxy(string proxyName)
        {
            ProxyName = proxyName;
        }

        public string ProxyName { get; private set; }
    }

    public class Mediator : Notifier
    {
        public Mediator(string mediatorName, object viewComponent)
        {
            MediatorName = mediatorName;
            ViewComponent = viewComponent;
        }

        public string MediatorName { get; private set; }

        public object ViewComponent { get; set; }

        public virtual IList<string> ListNotificationInterests()
        {
            return new List<string>();
        }

        public virtual void HandleNotification(INotification notification)
        {
        }
    }

    public class Facade
    {
        internal static Facade current;

        private readonly Dictionary<string, Type> _commands = new Dictionary<string, Type>();
        private readonly Dictionary<string, Proxy> _proxies = new Dictionary<string, Proxy>();
        private readonly Dictionary<string, Mediator> _mediators = new Dictionary<string, Mediator>();

        protected Facade()
        {
            current = this;
        }

        public void RegisterCommand(string notificationName, Type commandType)
        {
            _commands[notificationName] = commandType;
        }

        public void RemoveCommand(string notificationName)
        {
            _commands.Remove(notificationName);
        }

        public void RegisterProxy(Proxy proxy)
        {
            _proxies[proxy.ProxyName] = proxy;
        }

        public Proxy RetrieveProxy(string proxyName)
        {
            Proxy proxy;
            return _proxies.TryGetValue(proxyName, out proxy) ? proxy : null;
        }

        public void RemoveProxy(string proxyName)
        {
            _proxies.Remove(proxyName);
        }

        public void RegisterMediator(Mediator mediator)
        {
            // A second mediator under the same name replaces the first here; PureMVC keeps the
            // first, ignores the new one, and also calls OnRegister, which this stub lacks.
            _mediators[mediator.MediatorName] = mediator;
        }

        public Mediator RetrieveMediator(string mediatorName)
        {
            Mediator mediator;
            return _mediators.TryGetValue(mediatorName, out mediator) ? mediator : null;
        }

        public void RemoveMediator(string mediatorName)
        {
            _mediators.Remove(mediatorName);
        }

        public void SendNotification(string notificationName, object body = null)
        {
            Notification notification = new Notification(notificationName, body);
            Type command;
            if (_commands.TryGetValue(notificationName, out command))
            {
                ((ICommand)Activator.CreateInstance(command)).Execute(notification);
            }
            foreach (Mediator mediator in new List<Mediator>(_mediators.Values))
            {
                // Interests are read on every send here; PureMVC reads them once, when the
                // mediator registers.
                if (mediator.ListNotificationInterests().Contains(notificationName))
                {
                    mediator.HandleNotification(notification);
                }
            }
        }
    }
}
