/*
 * Computes the reflected CRC-32 of a byte sequence. The constructor builds a 256-entry table once
 * from polynomial 0xEDB88320, and Get folds each byte through that table starting from 0xFFFFFFFF,
 * then inverts the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace galsaVex.PortDriver
{
    /// <summary>
    /// CCITT crc32.
    /// Initial value 0xffffffffL; Final value (~) 0xdebb20e3
    /// </summary>
    public class Crc32
    {
        private const uint s_generator = 0xEDB88320;
        private readonly uint[] m_checksumTable;

        public Crc32()
        {
            // Entry i is byte value i shifted right eight times, XORing in the polynomial whenever
            // a 1 bit falls off the low end.
            m_checksumTable =
              Enumerable.Range(0, 256)
                        .Select(i =>
                        {
                            var checksumRegister = (uint)i;
                            for (var j = 0; j < 8; j++)
                                checksumRegister = (checksumRegister & 1) != 0
                                                       ? s_generator ^ (checksumRegister >> 1)
                                                       : (checksumRegister >> 1);

                            return checksumRegister;
                        })
                        .ToArray();
        }

        public uint Get<T>(IEnumerable<T> byteStream)
        {
            // Each element goes through Convert.ToByte, so values outside 0..255 throw. An empty
            // sequence yields ~0xFFFFFFFF, which is 0.
            return ~byteStream.Aggregate(0xFFFFFFFF,
              (checksumRegister, currentByte) =>
                (m_checksumTable[(checksumRegister & 0xFF) ^ Convert.ToByte(currentByte)] ^ (checksumRegister >> 8)));
        }
    }
}
