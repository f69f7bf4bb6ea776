/*
 * Takes the raw bytes of a read answer; each implementer decides how to parse them.
 */
namespace galsaVex.Interfaces
{
    public interface IDeserializeReadAnswer
    {
        void DeserializeReadAnswer(byte[] data);
    }
}
