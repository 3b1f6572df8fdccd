/*
 * Checks domain rules with little or no HTTP. Threshold tests save a Monitoramento through the
 * ISalvadorDeNotificacao resolved from Ambiente, then read the Notificacoes rows back through
 * WeltaTraContext. One test deletes and re-adds global configuration rows, so it changes data
 * shared with other tests. The remaining tests call helpers directly: work-mode timing, parsing
 * accepted commands into PulseiraDto, password generators, ContainsText, Converter and Settings
 * encryption, and QueryParams decoding.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using WeltaTra.Context;
using WeltaTra.Domain.Comandos;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Models;
using WeltaTra.Domain.Monitoramentos;
using Xunit;
using static WeltaTra.Tests.Ambiente;

namespace WeltaTra.Tests
{
    public class RegrasTests
    {
        /// <summary>
        /// Each row sets one reading just outside a limit set below, expecting one notification of
        /// that kind. For example, 49 is below the heart-rate minimum of 50, and 101 is above the
        /// saturation maximum of 100. The last two rows sit exactly on every minimum and maximum
        /// and expect nothing, so the limits are inclusive.
        /// </summary>
        [Theory]
        [InlineData(49, null, null, null, TipoDeNotificacao.FrequenciaCardiaca)]
        [InlineData(121, null, null, null, TipoDeNotificacao.FrequenciaCardiaca)]
        [InlineData(null, 89, null, null, TipoDeNotificacao.Pressao)]
        [InlineData(null, 141, null, null, TipoDeNotificacao.Pressao)]
        [InlineData(null, null, 59, null, TipoDeNotificacao.Pressao)]
        [InlineData(null, null, 91, null, TipoDeNotificacao.Pressao)]
        [InlineData(null, null, null, 91, TipoDeNotificacao.Saturacao)]
        [InlineData(null, null, null, 101, TipoDeNotificacao.Saturacao)]
        [InlineData(50, 90, 60, 92, null)]
        [InlineData(120, 140, 90, 100, null)]
        public async Task LimitesDaConfiguracaoDoIdoso(int? frequencia, int? sistolica, int? diastolica, int? saturacao, TipoDeNotificacao? esperada)
        {
            var login = await NovoCliente();
            var (_, idIdoso) = await NovoIdosoComPulseira(login);
            await Enviar(HttpMethod.Post, "Configuracoes", new
            {
                IdIdoso = idIdoso, FrequenciaCardiacaMinima = 50, FrequenciaCardiacaMaxima = 120, SistolicaMinima = 90, SistolicaMaxima = 140,
                DiastolicaMinima = 60, DiastolicaMaxima = 90, SaturacaoMinima = 92, SaturacaoMaxima = 100
            }, login);

            await Resolver<ISalvadorDeNotificacao>().SalvarAsync(new Monitoramento
            {
                IdIdoso = idIdoso, FrequenciaCardiaca = frequencia, Sistolica = sistolica, Diastolica = diastolica, Saturacao = saturacao
            });

            // SingleOrDefault gives null when no notification was saved and throws if more than
            // one was. So each row also checks that at most one notification was written.
            Assert.Equal(esperada, TiposNotificados(idIdoso).SingleOrDefault());
        }

        [Fact]
        public async Task SemConfiguracaoPropriaValeAGlobalESemNenhumaNadaENotificado()
        {
            var (_, idIdoso) = await NovoIdosoComPulseira(await NovoCliente());
            using (var context = new WeltaTraContext())
            {
                // Removes every global configuration, meaning the rows whose IdIdoso is null, so
                // the elderly person has no limits at all.
                context.Configuracoes.RemoveRange(context.Configuracoes.Where(q => q.IdIdoso == null));
                context.SaveChanges();
            }

            // With no configuration anywhere, even a saturation of 10 must create no notification.
            await Resolver<ISalvadorDeNotificacao>().SalvarAsync(new Monitoramento { IdIdoso = idIdoso, Saturacao = 10 });
            var semNenhuma = TiposNotificados(idIdoso);
            using (var context = new WeltaTraContext())
            {
                // A configuration with no IdIdoso acts as the global one. It applies to this
                // elderly person, who has none of its own, so the same reading of 10 is now
                // flagged.
                context.Configuracoes.Add(new Configuracao { SaturacaoMinima = 90, SaturacaoMaxima = 100 });
                context.SaveChanges();
            }

            await Resolver<ISalvadorDeNotificacao>().SalvarAsync(new Monitoramento { IdIdoso = idIdoso, Saturacao = 10 });

            Assert.Empty(semNenhuma);
            Assert.Equal(TipoDeNotificacao.Saturacao, TiposNotificados(idIdoso).Single());
        }

        /// <summary>
        /// The cast to nullable makes SingleOrDefault in the callers return null when nothing was
        /// saved, instead of the enum's default value.
        /// </summary>
        private static TipoDeNotificacao?[] TiposNotificados(int idIdoso)
        {
            using (var context = new WeltaTraContext())
            {
                return context.Notificacoes.Where(q => q.IdIdoso == idIdoso).Select(q => (TipoDeNotificacao?)q.Tipo).ToArray();
            }
        }

        /// <summary>
        /// Each mode has a fixed time: Normal 15, EconomiaDeEnergia 60, Emergencia 1. Especial and
        /// a null mode fall back to the interval passed in, here 7.
        /// </summary>
        [Theory]
        [InlineData(ModoDeTrabalho.Normal, 15)]
        [InlineData(ModoDeTrabalho.EconomiaDeEnergia, 60)]
        [InlineData(ModoDeTrabalho.Emergencia, 1)]
        [InlineData(ModoDeTrabalho.Especial, 7)]
        [InlineData(null, 7)]
        public void TempoDoModoDeTrabalhoOuOIntervalo(ModoDeTrabalho? modo, int esperado)
        {
            Assert.Equal(esperado, GetTimeModoDeTrabalho.GetTime(modo, 7));
        }

        [Fact]
        public void ComandosAceitosAtualizamModoEIntervaloDaPulseira()
        {
            var pulseira = new PulseiraDto { ModoDeTrabalho = ModoDeTrabalho.Normal, IntervaloDeMonitoramento = 15 };

            // After these two commands the DTO is expected to show the mode name "Emergência" and
            // the interval name "30 min".
            ComandosDeEnviosAceitos.GetDadosPulseira("IWBP33,123,080835,3#", pulseira);
            ComandosDeEnviosAceitos.GetDadosPulseira("IWBP86,123,080835,1,30#", pulseira);
            var modo = pulseira.NomeDoModoDeTrabalho;
            var intervalo = pulseira.NomeDoIntervaloDeMonitoramento;
            // An unrecognized command must leave the interval at 30.
            ComandosDeEnviosAceitos.GetDadosPulseira("IWBP99,123#", pulseira);
            var desconhecido = pulseira.IntervaloDeMonitoramento;
            // This command is expected to clear both fields: the mode name becomes "Não definido"
            // and the interval becomes null.
            ComandosDeEnviosAceitos.GetDadosPulseira("IWBP17,123#", pulseira);

            Assert.Equal("Emergência", modo);
            Assert.Equal("30 min", intervalo);
            Assert.Equal(30, desconhecido);
            Assert.Equal("Não definido", pulseira.NomeDoModoDeTrabalho);
            Assert.Null(pulseira.IntervaloDeMonitoramento);
        }

        [Fact]
        public void SenhasGeradasTemOFormatoPedido()
        {
            // A length of 6 must give five lowercase letters followed by one digit, with no two
            // consonants in a row.
            var pronunciavel = SenhaHelper.GerarSenhaPronunciavel(6);

            Assert.Matches("^[a-z]{5}[0-9]$", pronunciavel);
            Assert.DoesNotMatch("[^aeiou0-9]{2}", pronunciavel);
            Assert.Matches("^[0-9]{8}$", SenhaHelper.GerarSenhaNumerica(8));
            // Assert.Throws needs exactly System.Exception, not a subclass, when the length is too
            // short (2).
            Assert.Throws<Exception>(() => SenhaHelper.GerarSenhaPronunciavel(2));
        }

        [Fact]
        public void SenhasPronunciaveisVariamEUsamTodasAsLetras()
        {
            // Joins 200 passwords, each prefixed with a space. " [aeiou]" then finds one that
            // starts with a vowel. The check is random, but with 200 samples it is expected to
            // cover 'z' and 'u'.
            var senhas = string.Concat(Enumerable.Range(0, 200).Select(q => " " + SenhaHelper.GerarSenhaPronunciavel(6)));

            Assert.Matches(" [aeiou]", senhas);
            Assert.Contains("z", senhas);
            Assert.Contains("u", senhas);
        }

        [Fact]
        public void ContainsTextFiltraPeloTexto()
        {
            var clientes = new[] { new Cliente { Nome = "Ana Maria" }, new Cliente { Nome = "Bia" } }.AsQueryable();

            Assert.Equal("Ana Maria", clientes.ContainsText(q => q.Nome, "Maria").Single().Nome);
            // An empty search text filters nothing, so both clients remain.
            Assert.Equal(2, clientes.ContainsText(q => q.Nome, "").Count());
        }

        [Fact]
        public void ChaveCriptografadaVoltaSoComAMesmaChave()
        {
            var chave = Converter.Encrypt("42", Settings.CHAVE);
            var conexao = Settings.GerarStringConexaoCriptografada("servidor", "banco", "usuario", "senha");

            Assert.Equal("42", Converter.Decrypt(chave, Settings.CHAVE));
            // Decrypt returns null, instead of throwing, for a wrong key and for input that is not
            // base64.
            Assert.Null(Converter.Decrypt(chave, "outra"));
            Assert.Null(Converter.Decrypt("não é base64", Settings.CHAVE));
            // Settings decrypts a connection string made by GerarStringConexaoCriptografada.
            // Encrypting it again must reproduce the same ciphertext, so the encryption must be
            // deterministic.
            Assert.Contains("Initial Catalog=banco;", new Settings(conexao).GetStringConnectionDescriptografada);
            Assert.Equal(conexao, new Settings(new Settings(conexao).GetStringConnectionDescriptografada).GetStringConnectionCriptografada);
        }

        [Fact]
        public void QueryParamsLeParametrosDeUmaUrlEmBase64()
        {
            // QueryParams takes a base64-encoded query string. Values are URL-decoded (%20 becomes
            // a space), and enum values are matched by name.
            var parametros = new QueryParams(Converter.EncodeToBase64("IdIdoso=5&Imei=123%20456&ModoDeTrabalho=Emergencia"));

            var pulseira = parametros.GetObject<PulseiraDto>();

            Assert.Equal(5, parametros.GetValue<int?>("IdIdoso"));
            // A missing key gives the type's default, here null for string.
            Assert.Null(parametros.GetValue<string>("Ausente"));
            Assert.Equal(5, pulseira.IdIdoso);
            Assert.Equal("123 456", pulseira.Imei);
            Assert.Equal(ModoDeTrabalho.Emergencia, pulseira.ModoDeTrabalho);
            // For "7&x=1" the result is 7, and null input gives 0, the default for int.
            Assert.Equal(7, QueryParams.GetDecodeBase<int>(Converter.EncodeToBase64("7&x=1")));
            Assert.Equal(0, QueryParams.GetDecodeBase<int>(null));
        }
    }
}
