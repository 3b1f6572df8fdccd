/*
 * Exposes the salt value as a public compile-time constant.
 */
namespace WeltaTra.Domain.Seguranca
{
    public static class PasswordGenerator
    {
        public const string Salt = "SALT_PLACEHOLDER";
    }
}
