/*
 * Raises the authentication event through Prism's event aggregator, which it resolves from a
 * service provider handed in after construction.
 */
using EvriTra.Common.Authorization;
using EvriTra.Common.Events.ExternalApplication;
using Prism.Events;
using System;

namespace EvriTra.SmartBrowser.Common.Services.LoginProvider
{
   /// <summary>
   /// Provides login events
   /// </summary>
    public class LoginViewProvider : ILoginViewProvider
    {
        IEventAggregator _eventAggregator;
        IServiceProvider _serviceProvider;

        public LoginViewProvider()
        {
        }

        /// <summary>
        /// Must run before Provide; it returns this so setup can be chained onto the constructor.
        /// </summary>
        public LoginViewProvider SetServiceProvider(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            SetServices();
            return this;
        }

        LoginViewProvider SetServices()
        {
            _eventAggregator = (IEventAggregator)_serviceProvider.GetService(typeof(IEventAggregator));
            return this;
        }

        public  void Provide()
        {
            // Without a service provider set, or with no aggregator registered, Provide does
            // nothing.
            if (_eventAggregator!=null)
            {
                _eventAggregator.GetEvent<AutheticationHandler>().Publish();
            }
        }
    }
}
