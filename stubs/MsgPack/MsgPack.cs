// Stand-in for the MsgPack reader/writer library (MsgPackReader, MsgPackWriter, TypePrefixes) that
// src/MsgPack/BoxingPacker.cs calls: a small working MessagePack encoder and decoder.
using System;
using System.IO;

namespace MsgPack
{
    public enum TypePrefixes : byte
    {
        PositiveFixNum = 0x00,
        FixMap = 0x80,
        FixArray = 0x90,
        FixRaw = 0xa0,
        Nil = 0xc0,
        False = 0xc2,
        True = 0xc3,
        Float = 0xca,
        Double = 0xcb,
        UInt8 = 0xcc,
        UInt16 = 0xcd,
        UInt32 = 0xce,
        UInt64 = 0xcf,
        Int8 = 0xd0,
        Int16 = 0xd1,
        Int32 = 0xd2,
        Int64 = 0xd3,
        Raw16 = 0xda,
        Raw32 = 0xdb,
        Array16 = 0xdc,
        Array32 = 0xdd,
        Map16 = 0xde,
        Map32 = 0xdf,
        NegativeFixNum = 0xe0,
    }

    public class MsgPackReader
    {
        readonly Stream strm;
        readonly byte[] buf = new byte[8];

        public MsgPackReader(Stream strm) { this.strm = strm; }

        public TypePrefixes Type { get; private set; }
        public uint Length { get; private set; }
        public int ValueSigned { get; private set; }
        public long ValueSigned64 { get; private set; }
        public uint ValueUnsigned { get; private set; }
        public ulong ValueUnsigned64 { get; private set; }
        public float ValueFloat { get; private set; }
        public double ValueDouble { get; private set; }

        // Reads the next value's header (and a number's value); false when the data has ended.
        public bool Read()
        {
            int b = strm.ReadByte();
            if (b < 0) return false;
            if (b <= 0x7f) { Type = TypePrefixes.PositiveFixNum; ValueSigned = b; }
            else if (b >= 0xe0) { Type = TypePrefixes.NegativeFixNum; ValueSigned = (sbyte)b; }
            else if (b >= 0xa0 && b <= 0xbf) { Type = TypePrefixes.FixRaw; Length = (uint)(b & 0x1f); }
            else if (b >= 0x90 && b <= 0x9f) { Type = TypePrefixes.FixArray; Length = (uint)(b & 0x0f); }
            else if (b >= 0x80 && b <= 0x8f) { Type = TypePrefixes.FixMap; Length = (uint)(b & 0x0f); }
            else
            {
                Type = (TypePrefixes)b;
                switch (Type)
                {
                    case TypePrefixes.Float: ValueFloat = BitConverter.Int32BitsToSingle((int)Big(4)); break;
                    case TypePrefixes.Double: ValueDouble = BitConverter.Int64BitsToDouble((long)Big(8)); break;
                    case TypePrefixes.UInt8: ValueUnsigned = (uint)Big(1); break;
                    case TypePrefixes.UInt16: ValueUnsigned = (uint)Big(2); break;
                    case TypePrefixes.UInt32: ValueUnsigned = (uint)Big(4); break;
                    case TypePrefixes.UInt64: ValueUnsigned64 = Big(8); break;
                    case TypePrefixes.Int8: ValueSigned = (sbyte)Big(1); break;
                    case TypePrefixes.Int16: ValueSigned = (short)Big(2); break;
                    case TypePrefixes.Int32: ValueSigned = (int)Big(4); break;
                    case TypePrefixes.Int64: ValueSigned64 = (long)Big(8); break;
                    case TypePrefixes.Raw16:
                    case TypePrefixes.Array16:
                    case TypePrefixes.Map16: Length = (uint)Big(2); break;
                    case TypePrefixes.Raw32:
                    case TypePrefixes.Array32:
                    case TypePrefixes.Map32: Length = (uint)Big(4); break;
                }
            }
            return true;
        }

        public int ReadValueRaw(byte[] buffer, int offset, int count)
        {
            Fill(buffer, offset, count);
            return count;
        }

        ulong Big(int n)
        {
            Fill(buf, 0, n);
            ulong v = 0;
            for (int i = 0; i < n; i++) v = (v << 8) | buf[i];
            return v;
        }

        void Fill(byte[] b, int offset, int count)
        {
            while (count > 0)
            {
                int got = strm.Read(b, offset, count);
                if (got <= 0) throw new FormatException("MessagePack data ended inside a value.");
                offset += got;
                count -= got;
            }
        }
    }

    public class MsgPackWriter
    {
        readonly Stream strm;

        public MsgPackWriter(Stream strm) { this.strm = strm; }

        public void WriteNil() { strm.WriteByte((byte)TypePrefixes.Nil); }
        public void Write(bool x) { strm.WriteByte((byte)(x ? TypePrefixes.True : TypePrefixes.False)); }
        public void Write(byte x) { Write((uint)x); }
        public void Write(ushort x) { Write((uint)x); }
        public void Write(sbyte x) { Write((int)x); }
        public void Write(short x) { Write((int)x); }

        public void Write(int x)
        {
            if (x >= -32 && x <= 127) strm.WriteByte((byte)(sbyte)x);
            else if (x >= sbyte.MinValue && x <= sbyte.MaxValue) Put(TypePrefixes.Int8, (ulong)x, 1);
            else if (x >= short.MinValue && x <= short.MaxValue) Put(TypePrefixes.Int16, (ulong)x, 2);
            else Put(TypePrefixes.Int32, (ulong)x, 4);
        }

        public void Write(uint x)
        {
            if (x <= 127) strm.WriteByte((byte)x);
            else if (x <= byte.MaxValue) Put(TypePrefixes.UInt8, x, 1);
            else if (x <= ushort.MaxValue) Put(TypePrefixes.UInt16, x, 2);
            else Put(TypePrefixes.UInt32, x, 4);
        }

        public void Write(long x)
        {
            if (x >= int.MinValue && x <= int.MaxValue) Write((int)x);
            else Put(TypePrefixes.Int64, (ulong)x, 8);
        }

        public void Write(ulong x)
        {
            if (x <= uint.MaxValue) Write((uint)x);
            else Put(TypePrefixes.UInt64, x, 8);
        }

        public void Write(float x) { Put(TypePrefixes.Float, (uint)BitConverter.SingleToInt32Bits(x), 4); }
        public void Write(double x) { Put(TypePrefixes.Double, (ulong)BitConverter.DoubleToInt64Bits(x), 8); }

        public void WriteArrayHeader(int count) { Header(TypePrefixes.FixArray, TypePrefixes.Array16, TypePrefixes.Array32, count); }
        public void WriteMapHeader(int count) { Header(TypePrefixes.FixMap, TypePrefixes.Map16, TypePrefixes.Map32, count); }

        void Header(TypePrefixes fix, TypePrefixes p16, TypePrefixes p32, int count)
        {
            if (count < 16) strm.WriteByte((byte)((int)fix | count));
            else if (count <= ushort.MaxValue) Put(p16, (ulong)count, 2);
            else Put(p32, (ulong)count, 4);
        }

        void Put(TypePrefixes prefix, ulong v, int n)
        {
            var b = new byte[n + 1];
            b[0] = (byte)prefix;
            for (int i = n; i >= 1; i--) { b[i] = (byte)v; v >>= 8; }
            strm.Write(b, 0, b.Length);
        }
    }
}
