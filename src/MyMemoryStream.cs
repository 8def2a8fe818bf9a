/*
 * Extends MemoryStream with typed read and write helpers for a simple binary format. Numbers go
 * through BitConverter in the machine's byte order, a bool is one byte, and a string is a two-byte
 * length followed by its UTF-8 bytes. The stream carries no type tags, so reads must follow the
 * same order and types as the writes, as Serialize shows. Each call advances the shared stream
 * position.
 */
using System;
using System.IO;

public class MyMemoryStream : MemoryStream
{
    public MyMemoryStream() : base() { }

    /// <summary>
    /// Wrapping an existing array gives a stream fixed to that array's size, which suits reading;
    /// the parameterless form grows as data is written.
    /// </summary>
    public MyMemoryStream(byte[] bytes) : base(bytes) { }

    public short ReadInt16()
    {
        byte[] bytes = new byte[2];
        // Near the end of the stream, Read can fill fewer than two bytes; the unfilled bytes stay
        // zero, and the value is built from them as they are.
        Read(bytes, 0, 2);
        return BitConverter.ToInt16(bytes, 0);
    }

    public void WriteInt16(short v)
    {
        // BitConverter uses the platform byte order, so on little-endian hardware the value 0x0102
        // is written as 02 then 01.
        byte[] bytes = BitConverter.GetBytes(v);
        Write(bytes, 0, bytes.Length);
    }

    public ushort ReadUInt16()
    {
        byte[] bytes = new byte[2];
        Read(bytes, 0, 2);
        return BitConverter.ToUInt16(bytes, 0);
    }

    public void WriteUInt16(ushort v)
    {
        byte[] bytes = BitConverter.GetBytes(v);
        Write(bytes, 0, bytes.Length);
    }

    public int ReadInt32()
    {
        byte[] bytes = new byte[4];
        Read(bytes, 0, 4);
        return BitConverter.ToInt32(bytes, 0);
    }

    public void WriteInt32(int v)
    {
        byte[] bytes = BitConverter.GetBytes(v);
        Write(bytes, 0, bytes.Length);
    }

    public uint ReadUInt32()
    {
        byte[] bytes = new byte[4];
        Read(bytes, 0, 4);
        return BitConverter.ToUInt32(bytes, 0);
    }

    public void WriteUInt32(uint v)
    {
        byte[] bytes = BitConverter.GetBytes(v);
        Write(bytes, 0, bytes.Length);
    }

    public long ReadInt64()
    {
        byte[] bytes = new byte[8];
        Read(bytes, 0, 8);
        return BitConverter.ToInt64(bytes, 0);
    }

    public void WriteInt64(long v)
    {
        byte[] bytes = BitConverter.GetBytes(v);
        Write(bytes, 0, bytes.Length);
    }

    public ulong ReadUInt64()
    {
        byte[] bytes = new byte[8];
        Read(bytes, 0, 8);
        return BitConverter.ToUInt64(bytes, 0);
    }

    public void WriteUInt64(ulong v)
    {
        byte[] bytes = BitConverter.GetBytes(v);
        Write(bytes, 0, bytes.Length);
    }

    public float ReadSingle()
    {
        byte[] bytes = new byte[4];
        Read(bytes, 0, 4);
        return BitConverter.ToSingle(bytes, 0);
    }

    public void WriteSingle(float v)
    {
        byte[] bytes = BitConverter.GetBytes(v);
        Write(bytes, 0, bytes.Length);
    }

    public double ReadDouble()
    {
        byte[] bytes = new byte[8];
        Read(bytes, 0, 8);
        return BitConverter.ToDouble(bytes, 0);
    }

    public void WriteDouble(double v)
    {
        byte[] bytes = BitConverter.GetBytes(v);
        Write(bytes, 0, bytes.Length);
    }

    public bool ReadBool()
    {
        // ReadByte returns -1 at the end of the stream, and that value, like any byte other than
        // 1, reads as false.
        int v = ReadByte();
        if (v == 1)
            return true;
        else
            return false;
    }

    public void WriteBool(bool v)
    {
        if (v)
            WriteByte(1);
        else
            WriteByte(0);
    }

    /// <summary>
    /// 读取字符串 先读一个ushort类型（2个字节）也就是长度，再读取相应的字符
    /// </summary>
    /// <returns></returns>
    public string ReadString()
    {
        ushort length = ReadUInt16();

        // Example: a stored length of 5 followed by the five bytes of hello yields hello; a length
        // of 0 yields an empty string.
        byte[] bytes = new byte[length];
        Read(bytes, 0, length);

        return System.Text.Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// 写入字符串 写入一个ushort类型（2个字节）也就是长度，再写入字符串
    /// </summary>
    /// <param name="v"></param>
    public void WriteString(string v)
    {
        byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(v);

        // The limit is on UTF-8 bytes, not characters: most CJK characters take three bytes each,
        // so such text is capped at about a third as many characters.
        if (strBytes.Length > ushort.MaxValue)
        {
            throw new InvalidCastException("字符串长度超出 65536");
        }
        // The length goes first so that ReadString knows how many bytes to take before decoding.
        WriteUInt16((ushort)strBytes.Length);
        Write(strBytes, 0, strBytes.Length);
    }

    class SampleRecord
    {

        public int Id = 1;
        public string Name = "小哥1号";

        /// <summary>
        /// Id is written first and Name second, and any reader must take an Int32 and then a string
        /// in that order.
        /// </summary>
        public byte[] Serialize()
        {
            using (MyMemoryStream ms = new MyMemoryStream())
            {
                ms.WriteInt32(Id);
                ms.WriteString(Name);
                return ms.ToArray();
            }
        }

        public static SampleRecord Deserialize(byte[] bytes)
        {
            SampleRecord cls = new SampleRecord();
            using (MyMemoryStream ms = new MyMemoryStream(bytes))
            {
                cls.Id = ms.ReadInt32() + 1;
                cls.Name = ms.ReadString() + "-666-";
            }
            return cls;
        }

        public override string ToString()
        {
            return string.Format("id - {0} ,name - {1}", Id, Name);
        }
    }




    public static void RunRoundTripSelfTest()
    {
        SampleRecord cls1 = new SampleRecord();

        byte[] tempBytes = null;
        using (MyMemoryStream ms = new MyMemoryStream())
        {
            ms.WriteInt32(cls1.Id);
            ms.WriteString(cls1.Name);
            // ToArray copies only the bytes written up to the stream length, not the whole
            // internal buffer.
            tempBytes = ms.ToArray();
        }


        SampleRecord cls2 = new SampleRecord();
        using (MyMemoryStream ms = new MyMemoryStream(tempBytes))
        {
            cls2.Id = ms.ReadInt32() + 1;
            cls2.Name = ms.ReadString() + "-666-";
        }
    }

}
