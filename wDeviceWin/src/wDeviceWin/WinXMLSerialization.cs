/*
 * Implements the library's XML serialization hook with XmlSerializer, optionally packing the bytes
 * with raw Deflate. XMLSerialize writes indented XML and compresses afterwards, and XMLDeSerialize
 * decompresses first and then reads, so both sides must use the same compress flag. XMLCloneObject
 * copies an object by a round trip through both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galsaVex.PlattformImplementations;
using System.Xml;
using System.IO;
using System.IO.Compression;

namespace wDeviceWin
{
    class WinXMLSerialization : IXmlSerialization
    {
        public byte[] XMLSerialize(bool compress, object obj)
        {
            using (MemoryStream m = new MemoryStream())
            {
                // A null encoding makes XmlTextWriter write UTF-8 and omit the encoding attribute
                // from the declaration.
                using (XmlTextWriter xtw = new XmlTextWriter(m, null))
                {
                    xtw.Formatting = Formatting.Indented;
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(obj.GetType());
                    xs.Serialize(xtw, obj);
                    // Closing flushes the writer before ToArray; MemoryStream.ToArray still works
                    // after the stream is closed.
                    xtw.Close();
                    byte[] ret = m.ToArray();
                    if (compress) ret = Compress(ret);
                    return ret;
                }
            }
        }

        public T XMLDeSerialize<T>(bool decompress, byte[] data) where T: class
        {
            return (T)XMLDeSerialize(decompress, data, typeof(T));
        }

        public object XMLDeSerialize(bool decompress, byte[] data, Type t)
        {
            if (decompress) data = Decompress(data);
            using (MemoryStream m = new MemoryStream(data))
            {
                using (XmlTextReader xtr = new XmlTextReader(m))
                {
                    // With no resolver, external entities and DTDs referenced by the input are not
                    // fetched.
                    xtr.XmlResolver = null;
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(t);
                    object ret = xs.Deserialize(xtr);
                    return ret;
                }
            }
        }

        public byte[] Compress(byte[] data)
        {
            using (MemoryStream fromMs = new MemoryStream())
            {
                using (MemoryStream toMs = new MemoryStream(data))
                {
                    // fromMs is the target here; the Deflate stream must be closed before ToArray
                    // so the final compressed block is written.
                    using (DeflateStream ds = new DeflateStream(fromMs, CompressionMode.Compress))
                    {
                        toMs.CopyTo(ds);
                        ds.Close();
                        return fromMs.ToArray();
                    }
                }
            }

        }
        public byte[] Decompress(byte[] data)
        {
            using (MemoryStream toMs = new MemoryStream())
            {
                using (MemoryStream fromMs = new MemoryStream(data))
                {
                    using (DeflateStream ds = new DeflateStream(fromMs, CompressionMode.Decompress))
                    {
                        ds.CopyTo(toMs);
                        ds.Close();
                        return toMs.ToArray();
                    }
                }
            }
        }

        public T XMLCloneObject<T>(T src) where T: class
        {
            if (src == null) return null;
            // Deserializing into src's runtime type keeps derived types; only what XmlSerializer
            // writes, the public read/write members, survives the copy.
            return (T)XMLDeSerialize(false, XMLSerialize(false, src), src.GetType());
        }

    }
}
