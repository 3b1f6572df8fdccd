/*
 * Serves paged notification and monitoring records to callers who identify the data by a bracelet
 * IMEI, an encrypted company key or an encrypted client key. Both actions follow the same
 * sequence: validate the filter, add one Where clause for each supplied criterion (so the criteria
 * combine as AND), limit by calendar-day dates, then page the results by Data. The two actions
 * differ only in the entity set they query and the DTO they map to. Any exception, including a
 * failed key decryption or int conversion, is caught and returned as BadRequest with the exception
 * message.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Models;
using WeltaTra.WebApi.Dtos;
using IronBug.Mappers;
using IronBug.Pagination;
using Swashbuckle.Swagger.Annotations;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web.Http;

namespace WeltaTra.WebApi.Controllers
{
    [RoutePrefix("Integracao")]
    public class IntegracaoController : BaseController
    {
        private readonly IWeltaTraContext _context;

        public IntegracaoController(IWeltaTraContext context)
        {
            _context = context;
        }

        [SwaggerResponse(200, Type = typeof(ResponseDto<MonitoramentoAllListDto>))]
        [SwaggerResponse(404, Type = typeof(ResponseBadRequestDto))]
        [SwaggerOperation(Tags = new string[] { "Retorna uma lista de notificações" })]
        [HttpGet]
        [Route("~/Integracao/Notificacao")]
        public IHttpActionResult List([FromUri]FiltroAPI filter)
        {
            try
            {
                // A request with no query-string values at all can bind to null, which is why this
                // check precedes the property checks.
                if (filter == null)
                    return BadRequest("Ao menos um parametro deve ser informado: {Imei} ou {ChaveCliente} ou {ChaveEmpresa}");

                if (filter.CurrentPage < 1)
                    return BadRequest("O menor número da página atual deve ser 1");

                // Only negative sizes are rejected; zero passes this check.
                if (filter.ItemsPerPage < 0)
                    return BadRequest("O tamanho da página deve ser maior que 0");

                if (string.IsNullOrEmpty(filter.Imei) && string.IsNullOrEmpty(filter.ChaveCliente) && string.IsNullOrEmpty(filter.ChaveEmpresa))
                    return BadRequest("Ao menos um parametro deve ser informado: {Imei} ou {ChaveCliente} ou {ChaveEmpresa}");

                var query = _context.Notificacoes.AsNoTracking().AsQueryable();

                if (!string.IsNullOrEmpty(filter.Imei))
                    query = query.Where(x => x.Idoso.Pulseiras.FirstOrDefault(y => y.Excluido == false).Imei == filter.Imei);

                if (!string.IsNullOrEmpty(filter.ChaveEmpresa))
                {
                    // ChaveEmpresa holds an id encrypted with Settings.CHAVE; the decrypted text
                    // must parse as an int, otherwise the exception goes to the catch.
                    var empresaId = Convert.ToInt32(Converter.Decrypt(filter.ChaveEmpresa, Settings.CHAVE));
                    query = query.Where(x => x.Idoso.Cliente.Empresa_Id == empresaId);
                }

                if (!string.IsNullOrEmpty(filter.ChaveCliente))
                {
                    var clienteId = Convert.ToInt32(Converter.Decrypt(filter.ChaveCliente, Settings.CHAVE));
                    query = query.Where(x => x.Idoso.IdCliente == clienteId);
                }

                if (filter.DataInicial.HasValue)
                    query = query.Where(q => DbFunctions.TruncateTime(q.Data) >= filter.DataInicial);

                if (filter.DataFinal.HasValue)
                    query = query.Where(q => DbFunctions.TruncateTime(q.Data) <= filter.DataFinal);

                // These assignments override whatever Reverse and Predicate the caller sent, so
                // paging always uses the Data field.
                filter.Reverse = true;
                filter.Predicate = "Data";
                PagedQuery<Notificacao> pagedQuery = query.Paginate(filter);
                pagedQuery.AddSorterField(q => q.Data);

                return Page<NotificacaoDto>(pagedQuery);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [SwaggerResponse(200, Type = typeof(ResponseDto<MonitoramentoAllListDto>))]
        [SwaggerResponse(404, Type = typeof(ResponseBadRequestDto))]
        [SwaggerOperation(Tags = new string[] { "Retorna uma lista de Monitoramentos" })]
        [HttpGet]
        [Route("~/Integracao/Monitoramento")]
        public IHttpActionResult MonitoramentoList([FromUri]FiltroAPI filter)
        {
            try
            {
                if (filter == null)
                    return BadRequest("Ao menos um parametro deve ser informado: {Imei} ou {ChaveCliente} ou {ChaveEmpresa}");

                if (filter.CurrentPage < 1)
                    return BadRequest("O menor número da página atual deve ser 1");

                if (filter.ItemsPerPage < 0)
                    return BadRequest("O tamanho da página deve ser maior que 0");

                if (string.IsNullOrEmpty(filter.Imei) && string.IsNullOrEmpty(filter.ChaveCliente) && string.IsNullOrEmpty(filter.ChaveEmpresa))
                    return BadRequest("Ao menos um parametro deve ser informado: {Imei} ou {ChaveEmpresa} ou {ChaveCliente}");

                var query = _context.Monitoramentos.AsNoTracking().AsQueryable();

                if (!string.IsNullOrEmpty(filter.Imei))
                    query = query.Where(q => q.Idoso.Pulseiras.FirstOrDefault(y => y.Excluido == false).Imei == filter.Imei);

                if (!string.IsNullOrEmpty(filter.ChaveEmpresa))
                {
                    var empresaId = Convert.ToInt32(Converter.Decrypt(filter.ChaveEmpresa, Settings.CHAVE));
                    query = query.Where(q => q.Idoso.Cliente.Empresa_Id == empresaId);
                }

                if (!string.IsNullOrEmpty(filter.ChaveCliente))
                {
                    var clienteId = Convert.ToInt32(Converter.Decrypt(filter.ChaveCliente, Settings.CHAVE));
                    query = query.Where(q => q.Idoso.IdCliente == clienteId);
                }

                if (filter.DataInicial.HasValue)
                    query = query.Where(q => DbFunctions.TruncateTime(q.Data) >= filter.DataInicial);

                if (filter.DataFinal.HasValue)
                    query = query.Where(q => DbFunctions.TruncateTime(q.Data) <= filter.DataFinal);
               
                filter.Reverse = true;
                filter.Predicate = "Data";
                // Paged and sorted the same way as List, with Reverse and Predicate set by the
                // server.
                PagedQuery<Monitoramento> pagedQuery = query.Paginate(filter);
                pagedQuery.AddSorterField(q => q.Data);

                return Page<MonitoramentoAllListDto>(pagedQuery);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
    }
}
