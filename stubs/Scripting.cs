// Stand-in for the runtime helpers of Unity's Boo and UnityScript languages, which converted scripts
// call: string joining and integer parsing.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string left, object right) => left + right;
    }
}

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static int parseInt(int value) => value;
        public static int parseInt(float value) => (int)value;
        public static int parseInt(string value) => int.Parse(value);
    }
}
