/*
 * Produces the parameter bytes that an object sends with a read request.
 */
namespace galsaVex.Interfaces
{
    public interface ISerializeReadParameter
    {
        byte[] SerializeReadParameter();
    }
}
