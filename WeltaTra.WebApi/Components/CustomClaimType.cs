/*
 * Holds the string names of three claim types: Id, Email and Nome.
 */
namespace WeltaTra.WebApi.Components
{
    public static class CustomClaimType
    {
        public const string Id = "Id";
        public const string Email = "Email";
        public const string Nome = "Nome";
    }
}
