// Stand-in for outside namespaces that src/ only names in using directives (FullInspector,
// ClientAPI, ClientAPI.Objects, VeltaLix.AppEvents, FPNumerics), and for the platform's user
// (GalviTro.User).
namespace FullInspector
{
}

namespace ClientAPI
{
}

namespace ClientAPI.Objects
{
}

namespace VeltaLix.AppEvents
{
}

namespace FPNumerics
{
}

namespace GalviTro
{
    public static class User
    {
        /// <summary>
        /// Whether the platform lets this user see text other players wrote (clan names and
        /// descriptions). Granted unless the host withdraws it.
        /// </summary>
        public static bool HasUserGeneratedContentPermissions { get; set; } = true;
    }
}
