/*
 * Wraps one MemoryStream with a BinaryWriter and a BinaryReader that share it, so writes and reads
 * move the same Position. Values use BinaryWriter's encoding: little-endian numbers, and strings
 * prefixed with their UTF-8 byte count in 7-bit encoding. After writing, a caller must Rewind
 * before reading the values back in the same order. ToArray copies exactly Length bytes, whatever
 * the Position.
 */
using System.IO;

/// <summary>
/// 服务器与客户端之前用来编解码数据流的组件
/// </summary>
public class PacketBuffer
    {
        /// <summary>
        /// 内存流
        /// </summary>
        private MemoryStream ms;

        /// <summary>
        /// 二进制写入组件
        /// </summary>
        private BinaryWriter writer;
        
        /// <summary>
        /// 二进制读取组件
        /// </summary>
        private BinaryReader reader;

        /// <summary>
        /// 关闭流组件
        /// </summary>
        public void Close()
        {
            writer.Close();
            reader.Close();
            ms.Close();
        }

        /// <summary>
        /// 起始化
        /// </summary>
        public PacketBuffer()
        {
            // A default MemoryStream grows as needed and allows GetBuffer, which ToArray uses.
            ms = new MemoryStream();
            //将内存流添加到二进制读写去中
            writer = new BinaryWriter(ms);
            reader = new BinaryReader(ms);
        }

        public PacketBuffer(byte[] bytes)
        {
            // publiclyVisible true lets ToArray call GetBuffer. The stream cannot grow, so a write
            // past bytes.Length throws NotSupportedException, and writes overwrite the caller's
            // array in place.
            ms = new MemoryStream(bytes, 0, bytes.Length, true, true);
            //将内存流添加到二进制读写去中
            writer = new BinaryWriter(ms);
            reader = new BinaryReader(ms);
        }

        /// <summary>
        /// 重置数据
        /// </summary>
        public void Rewind()
        {
            ms.Position = 0;
        }

        /// <summary>
        /// 流的当前位置
        /// </summary>
        public int Position
        {
            get { return (int)ms.Position; }
        }

        /// <summary>
        /// 流的长度
        /// </summary>
        public int Length
        {
            get {return (int)ms.Length; }
        }

        /// <summary>
        /// 流是否还有未读数据
        /// </summary>
        public bool HasRemaining
        {
            get { return ms.Length > ms.Position; }
        }
        
        
        /// <summary>
        /// 将数据转为2进制数组
        /// </summary>
        /// <returns></returns>
        public byte[] ToArray()
        {
            // GetBuffer may return a larger backing array, so only the first Length bytes are
            // copied.
            byte[] temp = new byte[ms.Length];

            System.Buffer.BlockCopy(ms.GetBuffer(), 0, temp, 0, (int)ms.Length);

            return temp;
        }
        //---------------------------------写入实现---------------------------------
        public void WriteInt(int value)
        {
            writer.Write(value);
        }

        public void WriteByte(byte value)
        {
            writer.Write(value);
        }

        public void WriteBool(bool value)
        {
            writer.Write(value);
        }

        public void WriteDouble(double value)
        {
            writer.Write(value);
        }
        
        public void WriteFloat(float value)
        {
            writer.Write(value);
        }
        
        public void WriteLong(long value)
        {
            writer.Write(value);
        }
        
        public void WriteString(string value)
        {
            // The string is written with its byte-count prefix, and ReadString expects exactly
            // that layout.
            writer.Write(value);
        }

        public void WriteBytes(byte[] value)
        {
            // The bytes are written with no length prefix, so the reader must know the count to
            // pass to ReadBytes.
            writer.Write(value);
        }
        
        //---------------------------------读取实现---------------------------------
        public void ReadInt(out int value)
        {
            // This throws EndOfStreamException when fewer than 4 bytes remain after Position.
            value = reader.ReadInt32();
        }
        
        public void ReadByte(out byte value)
        {
            value = reader.ReadByte();
        }
        
        public void ReadBool(out bool value)
        {
            value = reader.ReadBoolean();
        }
        
        public void ReadString(out string value)
        {
            value = reader.ReadString();
        }
        
        public void ReadBytes(out byte[] value,int count)
        {
            // If the stream ends early, this returns fewer than count bytes rather than throwing.
            value = reader.ReadBytes(count);
        }
        
        public void ReadDouble(out double value)
        {
            value = reader.ReadDouble();
        }
        
        public void ReadFloat(out float value)
        {
            value = reader.ReadSingle();
        }
        
        public void ReadLong(out long value)
        {
            value = reader.ReadInt64();
        }
    }
