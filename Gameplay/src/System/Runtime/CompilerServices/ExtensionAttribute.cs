/*
 * Declares an empty attribute under the name C# uses to mark extension methods.
 */
using System;


namespace System.Runtime.CompilerServices
{
    public class ExtensionAttribute : Attribute
    {
        public ExtensionAttribute()
        {
        }
    }
}
