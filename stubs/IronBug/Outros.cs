// Stand-in for the maker's IronBug library (IronBug.Security, IronBug.Helpers, IronBug.Injection), which is not served:
// only the members that WeltaTra calls and that the project has no twin of.
using System;
using System.Security.Cryptography;
using System.Text;
using SimpleInjector;

namespace IronBug.Security
{
    public static class PasswordHelper
    {
        public static string Encrypt(string password)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password)));
        }
    }
}

namespace IronBug.Helpers
{
    public static class IntHelper
    {
        public static int ToInt(string text, int defaultValue)
        {
            return int.TryParse(text, out var value) ? value : defaultValue;
        }
    }
}

namespace IronBug.Injection
{
    public interface IInjectionModule
    {
        void Load(Container container);
    }
}
