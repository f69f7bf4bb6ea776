namespace galsaVex.PortDriver
{
    /// <summary>
    /// Modbus RTU crc16: reflected polynomial 0xA001, initial value 0xFFFF, no final xor. The
    /// result goes on the wire low byte first.
    /// </summary>
    public static class CRC16
    {
        private const ushort Polynomial = 0xA001;

        public static ushort CalcCRC16(byte[] data)
        {
            return CalcCRC16(data, 0, data.Length);
        }

        public static ushort CalcCRC16(byte[] data, int offset, int count)
        {
            return CalcCRC16(0xFFFF, data, offset, count);
        }

        /// <summary>
        /// Continues the running crc over count bytes from offset.
        /// </summary>
        public static ushort CalcCRC16(ushort crc, byte[] data, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ Polynomial) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }
    }
}
