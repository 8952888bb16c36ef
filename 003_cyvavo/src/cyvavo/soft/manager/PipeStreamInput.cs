/*
 * Frames strings and byte arrays on a stream with a 4-byte length prefix from Helper.Int2Bytes,
 * and reads strings back by taking that prefix, then the body, decoding as UTF-16 through
 * UnicodeEncoding. Reads stop at end of stream and return whatever arrived, without an error.
 */
using System;
using System.Text;
using System.IO;

namespace cyvavo.soft.manager
{
    /// <summary>
    /// 命名管道流输入输出类
    /// </summary>
    public class PipeStreamInput
    {
        private Stream ioStream;
        private UnicodeEncoding streamEncoding;
        //构造函数
        public PipeStreamInput(Stream ioStream)
        {
            this.ioStream = ioStream;
            streamEncoding = new UnicodeEncoding();
        }
        //返回字符串
        public string ReadString()
        {
            //解决乱码位数未知问题，先读长度
            byte[] readlen = new byte[4];
            ReadFull(readlen, 4);
            // Helper.Bytes2Int must use the same byte order that Helper.Int2Bytes writes; if
            // ReadFull stopped early, the unread prefix bytes stay zero.
            int len = Helper.Bytes2Int(readlen, 0);
            if (len < 0)
                throw new InvalidDataException("Invalid message length: " + len);
            byte[] inBuffer = ReadBlock(len);
            return streamEncoding.GetString(inBuffer);
        }
        //按块读取指定长度，缓冲区随实际收到的数据增长，流结束时停止
        private byte[] ReadBlock(int count)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The chunk is capped at 4096 so a large claimed length allocates only as data
                // arrives, e.g. 10000 reads as 4096, 4096, 1808; a length of 0 gives an empty
                // chunk, skips the loop and yields an empty string.
                byte[] chunk = new byte[Math.Min(count, 4096)];
                int remaining = count;
                while (remaining > 0)
                {
                    int n = ioStream.Read(chunk, 0, Math.Min(chunk.Length, remaining));
                    // A read of zero bytes means end of stream, so the result may be shorter than
                    // count.
                    if (n <= 0)
                        break;
                    ms.Write(chunk, 0, n);
                    remaining -= n;
                }
                return ms.ToArray();
            }
        }
        //读满指定长度，流结束时停止
        private void ReadFull(byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int n = ioStream.Read(buffer, offset, count - offset);
                if (n <= 0)
                    break;
                offset += n;
            }
        }
        //写入字符串
        public int WriteString(string outString)
        {
            byte[] outBuffer = streamEncoding.GetBytes(outString);
            int len = outBuffer.Length;
            //解决乱码位数未知问题，要传输文本的长度
            ioStream.Write(Helper.Int2Bytes(len), 0, 4);
            ioStream.Write(outBuffer, 0, len);
            ioStream.Flush();
            // The count includes the prefix: "ab" encodes to 4 bytes and returns 8.
            return outBuffer.Length + 4;
        }
        //写入Bytes
        public int WriteBytes(byte[] datas)
        {
            int len = datas.Length;
            //解决乱码位数未知问题，要传输数据的长度
            ioStream.Write(Helper.Int2Bytes(len), 0, 4);
            ioStream.Write(datas, 0, len);
            ioStream.Flush();
            return datas.Length + 4;
        }   
    }
}
