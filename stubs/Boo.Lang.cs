// Stand-in for Boo's runtime (Boo.Lang), which no registry serves: the equality operator that
// compiled UnityScript calls, and the namespace UnityScript.Lang that its scripts import.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object lhs, object rhs) => lhs is null ? rhs is null : lhs.Equals(rhs);
    }
}

namespace UnityScript.Lang
{
    // UnityScript's built-in functions; the scripts here call none of them.
    public static class UnityBuiltins { }
}
