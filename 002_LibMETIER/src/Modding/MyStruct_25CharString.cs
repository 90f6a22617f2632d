/*
 * Wraps one string in a struct whose field marshals as an inline 64-character buffer. Implicit
 * conversions in both directions let it stand in for a plain string.
 */
using System.Runtime.InteropServices;

namespace LibMETIER.Modding
{

    public struct MyStruct_25CharString
    {

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Value;

        public static implicit operator string(MyStruct_25CharString source)
        {
            return source.Value;
        }

        public static implicit operator MyStruct_25CharString(string source)
        {
            return new MyStruct_25CharString { Value = source };
        }

    }
}
