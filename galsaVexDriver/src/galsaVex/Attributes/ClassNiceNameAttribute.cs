/*
 * Display name for a class. Subclasses inherit it, and because AllowMultiple is left at its
 * default, only one may be applied.
 */
using System;

namespace galsaVex.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ClassNiceNameAttribute : Attribute
    {
        public ClassNiceNameAttribute(string name)
        {
            NiceName = name;
        }

        public string NiceName { get; }
    }
}
