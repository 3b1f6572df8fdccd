/*
 * Wires the domain services into the SimpleInjector container. Load stores the container and then
 * calls one helper per area, and each helper registers interface-to-implementation pairs with the
 * container's default lifestyle. Because the implementations are internal, code outside this
 * assembly gets them only through these interfaces. Load must run before any helper, since the
 * helpers read the stored container.
 */
using WeltaTra.Domain.Alarmes;
using WeltaTra.Domain.Clientes;
using WeltaTra.Domain.Empresas;
using WeltaTra.Domain.Localizacoes;
using WeltaTra.Domain.Monitoramentos;
using WeltaTra.Domain.Seguranca;
using IronBug.Injection;
using SimpleInjector;
using WeltaTra.Domain.Mensageria;
using WeltaTra.Domain.Log;

namespace WeltaTra.Domain.Properties
{
    public class DomainModule : IInjectionModule
    {
        /// <summary>
        /// Set by Load and used by every helper. It is null until Load runs.
        /// </summary>
        private Container _container;

        public void Load(Container container)
        {
            _container = container;
            Alarmes();
            Clientes();
            Empresas();
            Localizacoes();
            // The order of these calls does not matter for dependencies, because the container
            // builds objects when they are resolved. That is why SalvadorDeMonitoramento can be
            // registered before the OneSignal manager it needs through SalvadorDeNotificacao.
            Monitoramentos();
            Mensageria();
            Seguranca();
            LocalizacoesLBS();
            ServerLog();
        }

        private void Alarmes()
        {
            _container.Register<ISalvadorDeAlarme, SalvadorDeAlarme>();
        }
        private void Clientes()
        {
            _container.Register<ISalvadorDeCliente, SalvadorDeCliente>();
        }

        private void Empresas()
        {
            _container.Register<ISalvadorDeEmpresa, SalvadorDeEmpresa>();
        }

        private void Localizacoes()
        {
            _container.Register<ISalvadorDeLocalizacao, SalvadorDeLocalizacao>();
        }

        private void LocalizacoesLBS()
        {
            _container.Register<ISalvadorDeLocalizacaoLBS, SalvadorDeLocalizacaoLBS>();
        }

        private void Monitoramentos()
        {
            _container.Register<ISalvadorDeMonitoramento, SalvadorDeMonitoramento>();
            _container.Register<ISalvadorDeNotificacao, SalvadorDeNotificacao>();
        }

        private void Mensageria()
        {
            _container.Register<IEnviadorDeEmails, EnviadorDeEmails>();
            _container.Register<IGerenciadorOneSignal, GerenciadorOneSignal>();
        }

        private void Seguranca()
        {
            _container.Register<IControladorDeRecuperacaoDeConta, ControladorDeRecuperacaoDeConta>();
            _container.Register<IGeradorDeCodigoDeSeguranca, GeradorDeCodigoDeSeguranca>();
        }

        private void ServerLog()
        {
            _container.Register<ISalvadorDeServerLog, SalvadorDeServerLog>();
        }
    }
}
