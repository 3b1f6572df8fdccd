/*
 * Saves a client and reconciles its elderly people and band links inside one TransactionScope.
 * Salvar moves the client's Idosos into _idosos and upserts the client without them. It then
 * removes stored elderly people missing from the list, freeing their bands, upserts the rest, and
 * finally rewrites band ownership from each person's IdPulseira. The private steps share state
 * through _cliente and _idosos, so they must run in this order and one instance cannot serve
 * overlapping calls.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Transactions;

namespace WeltaTra.Domain.Clientes
{
    internal class SalvadorDeCliente : ISalvadorDeCliente
    {
        private readonly IWeltaTraContext _context;
        /// <summary>
        /// Per-call state set by Salvar and read by every private step.
        /// </summary>
        private Cliente _cliente;
        private List<Idoso> _idosos;

        public SalvadorDeCliente(IWeltaTraContext context)
        {
            _context = context;
        }

        public void Salvar(Cliente cliente)
        {
            _cliente = cliente;

            Iniciar(); 
            
            using (var scope = new TransactionScope())
            {
                SalvarCliente();
                SalvarIdosos();
                AtualizarPulseiras();
                scope.Complete();
            }

            _context.EntityStateDetachedAll();
        }

        /// <summary>
        /// Emptying the collection makes AddOrUpdate on the client skip the elderly people. They
        /// are saved later, once the client has its Id.
        /// </summary>
        private void Iniciar()
        {
            _idosos = _cliente.Idosos.ToList();
            _cliente.Idosos.Clear();
        }

        private void SalvarCliente()
        {
            _context.Clientes.AddOrUpdate(_cliente);
            _context.SaveChanges();
        }

        private void SalvarIdosos()
        {

            // Compares the client's stored, non-deleted elderly ids with the incoming ids,
            // ignoring new entries whose Id is 0. Example: stored {1,2,3} and incoming {2,3,0}
            // give idsARemover {1}.
            var idsDoBanco = _context.Clientes.First(q => q.Id == _cliente.Id).Idosos.Where(q => !q.Excluido).Select(q => q.Id).ToList();
            var idsDaColecao = _idosos.Select(q => q.Id).Where(q => q > 0).ToList();

            var idsARemover = idsDoBanco.Except(idsDaColecao).ToList();

            // Bands of the elderly people being removed, keyed by owner, so each can be unlinked
            // before its owner is deleted.
            var pulseiras = _context.Pulseiras
                                    .Where(q => idsARemover.Contains(q.IdIdoso.Value))
                                    .ToDictionary(q => q.IdIdoso, q => q);

            foreach (var idoso in _context.Idosos.Where(q => idsARemover.Contains(q.Id)))
            {
                Pulseira pulseiraDoIdoso;

                if (pulseiras.TryGetValue(idoso.Id, out pulseiraDoIdoso))
                {
                    pulseiraDoIdoso.IdIdoso = null;
                    _context.Pulseiras.AddOrUpdate(pulseiraDoIdoso);
                }

                _context.Idosos.Remove(idoso);
            }

            foreach (var idoso in _idosos)
            {
                // IdCliente is set explicitly because the list was detached from the client in
                // Iniciar.
                idoso.IdCliente = _cliente.Id;
                _context.Idosos.AddOrUpdate(idoso);
            }

            _context.SaveChanges();
        }

        /// <summary>
        /// Runs in two passes. First it unlinks bands whose elderly person now has no IdPulseira
        /// and saves. Then it points each listed band at its elderly person. If two elderly people
        /// share an IdPulseira, ToDictionary throws and the transaction is not completed.
        /// </summary>
        private void AtualizarPulseiras()
        {
            var idososPulseiraIsNull = _idosos.Where(q => q.IdPulseira == null);
            var idsIdosos = idososPulseiraIsNull.Select(q => q.Id);
            var pulseirasParaResetar = _context.Pulseiras.Where(q => q.IdIdoso.HasValue && idsIdosos.Contains(q.IdIdoso.Value));

            foreach (var pulseira in pulseirasParaResetar)
            {
                pulseira.IdIdoso = null;
            }

            // flush everything
            _context.SaveChanges();

            // Maps band id to elderly id. Example: a person with Id 5 and IdPulseira 9 gives entry
            // 9 → 5, so band 9 gets IdIdoso 5.
            var dicionarioDePulseiraEIdoso = _idosos.Where(q => q.IdPulseira != null)
                                                    .ToDictionary(q => q.IdPulseira, q => q.Id);

            var pulseirasParaAtualizar = _context.Pulseiras.Where(q => dicionarioDePulseiraEIdoso.Keys.Contains(q.Id));

            foreach (var pulseira in pulseirasParaAtualizar)
            {
                pulseira.IdIdoso = dicionarioDePulseiraEIdoso[pulseira.Id];
            }

            _context.SaveChanges();
        }
    }
}
