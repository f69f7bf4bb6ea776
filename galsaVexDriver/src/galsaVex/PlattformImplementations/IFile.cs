/*
 * Abstracts the file calls the driver needs on each platform: an existence check, a text read, and
 * a byte read and write.
 */
namespace galsaVex.PlattformImplementations
{
    public interface IFile
    {
        bool Exists(string file);
        string ReadAllText(string file);
        void WriteAllBytes(string file, byte[] data);
        byte[] ReadAllBytes(string file);
    }
}
