/*
 * Identify attribute that passes null for all four FullIdentifyAttribute constructor arguments.
 */
using galsaVex.Enums;

namespace galsaVex.Attributes
{
    public class AllIdentifyAttribute : FullIdentifyAttribute
    {
        public AllIdentifyAttribute() : base(null, null, null, null) { }
    }
}
