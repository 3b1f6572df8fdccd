// Exemplo das chamadas do domínio que nenhuma rota alcança: faz a parte de quem as chama (o gateway dos relógios, o
// back office, a página de senha do site), composto como Program.cs, contra o banco e os stand-ins de ./iniciar.sh.
//     dotnet run exemplo.cs -- <chamada> <argumentos>
#:project WeltaTra.WebApi/WeltaTra.WebApi.csproj
#:property AppConfig=WeltaTra.WebApi/App.config
#:property PublishAot=false
#:property Nullable=disable

using System;
using System.Data.Entity;
using System.Linq;
using System.Web.Http;
using IronBug.Mappers;
using Newtonsoft.Json;
using WeltaTra.Domain.Alarmes;
using WeltaTra.Domain.Clientes;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Empresas;
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Log;
using WeltaTra.Domain.Mensageria;
using WeltaTra.Domain.Models;
using WeltaTra.Domain.Seguranca;
using WeltaTra.WebApi;

var config = new HttpConfiguration();
// Register builds the same container and mapper the API uses, so the services below are wired as
// for a request.
WebApiConfig.Register(config);

// One scope for the whole run: every Servico call gets the same context, disposed when the scope
// ends.
using (var escopo = config.DependencyResolver.BeginScope())
{
    T Servico<T>() => (T)escopo.GetService(typeof(T));

    try
    {
        // With no arguments FirstOrDefault gives null, which falls to the default case and prints
        // the usage.
        switch (args.FirstOrDefault())
        {
            case "alarme":
                // a Pulseira como POST /Pulseiras a devolve: um objeto simples, não um proxy do EF
                var imei = args[1];
                // With no active watch for the IMEI, a new Pulseira holding only Imei is passed
                // instead.
                var pulseira = Servico<IWeltaTraContext>().Pulseiras.AsNoTracking().FirstOrDefault(q => !q.Excluido && q.Imei == imei)
                                   ?.Map().To<PulseiraDto>().Map().To<Pulseira>() ?? new Pulseira { Imei = imei };
                // args[2] matches a TipoDeAlarme name in any case; an unknown name or too few
                // arguments throw, and the catch prints the message.
                await Servico<ISalvadorDeAlarme>().SalvarAsync(new Alarme { TipoDeAlarme = Enum.Parse<TipoDeAlarme>(args[2], true) },
                                                               pulseira, new Localizacao { Latitude = args[3], Longitude = args[4] });
                Console.WriteLine("Alarme salvo");
                break;
            case "cliente":
                // The JSON fills Cliente's properties by name; any left out keep their defaults.
                var cliente = JsonConvert.DeserializeObject<Cliente>(args[1]);
                Servico<ISalvadorDeCliente>().Salvar(cliente);
                Console.WriteLine($"Cliente salvo: Id {cliente.Id}");
                break;
            case "empresa":
                var empresa = JsonConvert.DeserializeObject<Empresa>(args[1]);
                Servico<ISalvadorDeEmpresa>().Salvar(empresa);
                Console.WriteLine($"Empresa salva: Id {empresa.Id}");
                break;
            case "recuperar":
                // Both calls go to one instance, with ReadLine between them so the code from the
                // e-mail can be typed in.
                var controlador = Servico<IControladorDeRecuperacaoDeConta>();
                controlador.EnviarConfirmacao(args[1], args[2]);
                Console.Write("Código recebido por e-mail: ");
                controlador.GerarNovaSenha(Console.ReadLine());
                Console.WriteLine("Nova senha enviada por e-mail");
                break;
            case "contato":
                // args[2] only appears in the body; the mail goes to Constantes.user.
                Servico<IEnviadorDeEmails>().Contato(args[1], args[2], args[3], args[4]);
                Console.WriteLine("Contato enviado por e-mail");
                break;
            case "serverlog":
                // SalvadorDeServerLog stores the time exactly as given here.
                Servico<ISalvadorDeServerLog>().Salvar(new ServerLog { TextoLog = args[1], DataHora = DateTimeHelper.HorarioDeBrasilia(DateTime.UtcNow) });
                Console.WriteLine("Log salvo");
                break;
            case "chave":
                Console.WriteLine(Converter.Encrypt(args[1], Settings.CHAVE));
                break;
            default:
                Console.WriteLine("Chamadas: alarme <imei> <tipo> <latitude> <longitude> | cliente <json> | empresa <json> | " +
                                  "recuperar <email> <url> | contato <nome> <email> <telefone> <mensagem> | serverlog <texto> | chave <id>");
                break;
        }
    }
    catch (Exception e)
    {
        // Only the message is shown; the using still disposes the scope.
        Console.WriteLine(e.Message);
    }
}
