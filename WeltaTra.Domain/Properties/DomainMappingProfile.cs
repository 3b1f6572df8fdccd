/*
 * Registers object mappings between the domain models and their DTOs with the IronBug mapper.
 * Every pairing is declared in both directions, so each DTO listed here can be produced from its
 * model and turned back into it. Some models have several DTO shapes, such as list and create
 * variants, and each shape is registered on its own. A new model or DTO needs both directions
 * added here before it can be mapped either way.
 */
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Models;
using IronBug.Mappers.Configuration;

namespace WeltaTra.Domain.Properties
{
    public class DomainMappingProfile : ExtendedProfile
    {
        public DomainMappingProfile()
        {
            // Each Map<A>().To<B>() call registers one direction only, and the line after it adds
            // the reverse.
            Map<Pulseira>().To<PulseiraDto>();
            Map<PulseiraDto>().To<Pulseira>();

            Map<Localizacao>().To<LocalizacaoDto>();
            Map<LocalizacaoDto>().To<Localizacao>();
            Map<Localizacao>().To<LocalizacaoListDto>();
            Map<LocalizacaoListDto>().To<Localizacao>();

            Map<LocalizacaoLBS>().To<LocalizacaoLBSDto>();
            Map<LocalizacaoLBSDto>().To<LocalizacaoLBS>();
            Map<LocalizacaoLBS>().To<LocalizacaoLBSListDto>();
            Map<LocalizacaoLBSListDto>().To<LocalizacaoLBS>();

            // Monitoramento has three DTO shapes, so it takes six registrations.
            Map<Monitoramento>().To<MonitoramentoDto>();
            Map<MonitoramentoDto>().To<Monitoramento>();
            Map<Monitoramento>().To<MonitoramentoListDto>();
            Map<MonitoramentoListDto>().To<Monitoramento>();
            Map<Monitoramento>().To<MonitoramentoAllListDto>();
            Map<MonitoramentoAllListDto>().To<Monitoramento>();


            // Alarme follows the same pattern with a detail shape and a list shape, each mapped
            // both ways.
            Map<Alarme>().To<AlarmeDto>();
            Map<AlarmeDto>().To<Alarme>();
            Map<Alarme>().To<AlarmeListDto>();
            Map<AlarmeListDto>().To<Alarme>();

            Map<Idoso>().To<IdosoDto>();
            Map<IdosoDto>().To<Idoso>();

            Map<Cliente>().To<ClienteDto>();
            Map<ClienteDto>().To<Cliente>();
            Map<Cliente>().To<ClienteCreateDto>();
            Map<ClienteCreateDto>().To<Cliente>();

            Map<Usuario>().To<UsuarioDto>();
            Map<UsuarioDto>().To<Usuario>();
            Map<Usuario>().To<UsuarioCreateDto>();
            Map<UsuarioCreateDto>().To<Usuario>();

            Map<Empresa>().To<EmpresaDto>();
            Map<EmpresaDto>().To<Empresa>();
            Map<Empresa>().To<EmpresaCreateDto>();
            Map<EmpresaCreateDto>().To<Empresa>();

            Map<Configuracao>().To<ConfiguracaoDto>();
            Map<ConfiguracaoDto>().To<Configuracao>();

            Map<Notificacao>().To<NotificacaoDto>();
            Map<NotificacaoDto>().To<Notificacao>();

            Map<ServerLog>().To<ServerLogDto>();
            Map<ServerLogDto>().To<ServerLog>();
        }
    }
}
