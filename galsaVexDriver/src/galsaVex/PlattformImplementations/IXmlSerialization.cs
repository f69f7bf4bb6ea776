/*
 * Abstracts XML serialization on each platform. Objects go to bytes and back, optionally
 * compressed, through a generic reader or a Type-based one, alongside standalone compress and
 * decompress calls and a clone helper.
 */
using System;

namespace galsaVex.PlattformImplementations
{
    public interface IXmlSerialization
    {
        byte[] XMLSerialize(bool compress, object obj);
        T XMLDeSerialize<T>(bool decompress, byte[] data) where T : class;
        object XMLDeSerialize(bool decompress, byte[] data, Type t);
        byte[] Compress(byte[] data);
        byte[] Decompress(byte[] data);
        T XMLCloneObject<T>(T src) where T : class;
    }
}
