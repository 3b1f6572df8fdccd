/*
 * Builds the API once at start-up: attribute routes, a SimpleInjector container with one context
 * per request scope, the domain services, each concrete controller, the AutoMapper profile and the
 * Basic-auth handler.
 */
using System.Linq;
using System.Web.Http;
using IronBug.Mappers;
using SimpleInjector;
using SimpleInjector.Lifestyles;
using WeltaTra.Context;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Properties;
using WeltaTra.WebApi.Components;

namespace WeltaTra.WebApi
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();

            var container = new Container();
            container.Options.DefaultScopedLifestyle = new AsyncScopedLifestyle();
            container.Register<IWeltaTraContext, WeltaTraContext>(Lifestyle.Scoped);
            new DomainModule().Load(container);
            // Controllers are registered explicitly so Verify checks them too.
            foreach (var controller in typeof(WebApiConfig).Assembly.GetTypes().Where(q => typeof(ApiController).IsAssignableFrom(q) && !q.IsAbstract))
            {
                container.Register(controller, controller, Lifestyle.Scoped);
            }

            // Verify builds each registration now, so a missing dependency fails at start-up
            // instead of on a request.
            container.Verify();
            config.DependencyResolver = new ResolvedorDeDependencias(container);

            AutoMapperHelper.Configure(new DomainMappingProfile());

            config.MessageHandlers.Add(new AutenticacaoBasica());
        }
    }
}
