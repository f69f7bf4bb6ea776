/*
 * Takes the raw bytes of a write answer; each implementer decides how to parse them.
 */
namespace galsaVex.Interfaces
{
    public interface IDeserializeWriteAnswer
    {
        void DeserializeWriteAnswer(byte[] data);
    }
}
