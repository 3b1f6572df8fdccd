/*
 * Bridges SimpleInjector to Web API: the root instance, with no scope, resolves from the
 * container, and BeginScope returns a new instance owning an async scope, so scoped services such
 * as the context live for one request and are disposed with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http.Dependencies;
using SimpleInjector;
using SimpleInjector.Lifestyles;

namespace WeltaTra.WebApi.Components
{
    public class ResolvedorDeDependencias : IDependencyResolver
    {
        private readonly Container _container;
        private readonly Scope _escopo;

        public ResolvedorDeDependencias(Container container, Scope escopo = null)
        {
            _container = container;
            _escopo = escopo;
        }

        public IDependencyScope BeginScope()
        {
            return new ResolvedorDeDependencias(_container, AsyncScopedLifestyle.BeginScope(_container));
        }

        public object GetService(Type serviceType)
        {
            return ((IServiceProvider)_escopo ?? _container).GetService(serviceType);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            // When the lookup returns nothing, the ?? gives an empty sequence.
            return GetService(typeof(IEnumerable<>).MakeGenericType(serviceType)) as IEnumerable<object> ?? Enumerable.Empty<object>();
        }

        public void Dispose()
        {
            _escopo?.Dispose();
        }
    }
}
