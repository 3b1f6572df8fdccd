/*
 * Saves a company and syncs its client list in one transaction. Salvar sets aside the incoming
 * clients and empties the company's collection, then upserts the company on its own. It then
 * reloads the company and compares client ids: active stored clients missing from the new list are
 * removed, and each incoming client is upserted under the company. Per-call state lives in fields,
 * and every tracked entity is detached at the end.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Models;
using IronBug.Security;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Transactions;

namespace WeltaTra.Domain.Empresas
{
    internal class SalvadorDeEmpresa : ISalvadorDeEmpresa
    {
        private readonly IWeltaTraContext _context;
        private Empresa _empresa;
        private List<Cliente> _clientes;

        public SalvadorDeEmpresa(IWeltaTraContext context)
        {
            _context = context;
        }

        public void Salvar(Empresa empresa)
        {
            _empresa = empresa;
            Iniciar();

            using (var scope = new TransactionScope())
            {
                SalvarEmpresa();
                SalvarClientes();
                scope.Complete();
            }

            _context.EntityStateDetachedAll();
        }

        private void Iniciar()
        {
            _clientes = _empresa.Clientes.ToList();
            // Emptying the collection keeps the company's AddOrUpdate from also handling the
            // clients; SalvarClientes saves them separately afterwards.
            _empresa.Clientes.Clear();
        }

        private void SalvarEmpresa()
        {
            _context.Empresas.AddOrUpdate(_empresa);
            _context.SaveChanges();
        }

        private void SalvarClientes()
        {
            var empresa = _context.Empresas.First(q => q.Id == _empresa.Id);

            var idsAntigos = empresa.Clientes.Where(q => !q.Excluido).Select(q => q.Id).ToList();
            var idsNovos = _clientes.Select(q => q.Id).Where(q => q > 0).ToList();
            // Example: stored active ids {1, 2, 3} and incoming ids {2, 0} give idsNovos {2}, so
            // {1, 3} are removed; the client with id 0 is inserted as new.
            var idsARemover = idsAntigos.Except(idsNovos).ToList();

            var clientesARemover = _context.Clientes.Where(q => idsARemover.Contains(q.Id));
            foreach (var cliente in clientesARemover)
            {
                _context.Clientes.Remove(cliente);
            }

            foreach (var cliente in _clientes)
            {
                var clienteBanco = _context.Clientes.AsNoTracking().FirstOrDefault(q => q.Id == cliente.Id);
                // A blank password keeps the stored one, which is null for a new client; a
                // supplied password goes through PasswordHelper.Encrypt before saving.
                cliente.Senha = !string.IsNullOrEmpty(cliente.Senha) ? PasswordHelper.Encrypt(cliente.Senha) : clienteBanco?.Senha;
                cliente.Empresa_Id = empresa.Id;
                _context.Clientes.AddOrUpdate(cliente);
            }

            _context.SaveChanges();
        }
    }
}
