/*
 * Marks entities identified by an integer Id.
 */
namespace WeltaTra.Domain.Interfaces
{
    public interface IEntity
    {
        int Id { get; set; }
    }
}
