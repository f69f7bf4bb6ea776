/*
 * Backs the library's file hook with the matching System.IO.File methods, passing paths through
 * unchanged, so exceptions such as a missing file reach the caller as .NET throws them.
 */
using galsaVex.PlattformImplementations;

namespace wDeviceWin
{
    class WinFile : IFile
    {
        public bool Exists(string file)
        {
            return System.IO.File.Exists(file);
        }

        public byte[] ReadAllBytes(string file)
        {
            return System.IO.File.ReadAllBytes(file);
        }

        public string ReadAllText(string file)
        {
            return System.IO.File.ReadAllText(file);
        }

        public void WriteAllBytes(string file, byte[] data)
        {
            System.IO.File.WriteAllBytes(file, data);
        }
    }
}
