/*
 * Class-level timeout value. Only one may be applied to a class, and subclasses inherit it; the
 * with-value probe classes set it to 1000.
 */
using System;

namespace galsaVex.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class AddTimeoutAttribute : Attribute
    {
        public AddTimeoutAttribute(int timeout)
        {
            Timeout = timeout;
        }

        public int Timeout { get; }
    }
}
