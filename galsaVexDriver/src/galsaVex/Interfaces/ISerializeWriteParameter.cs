/*
 * Produces the parameter bytes that an object sends with a write request.
 */
namespace galsaVex.Interfaces
{
    public interface ISerializeWriteParameter
    {
        byte[] SerializeWriteParameter();
    }
}
