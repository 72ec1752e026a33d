/*
 * Computes CRC-32 checksums with the reflected table for polynomial 0xEDB88320. The static
 * constructor builds one shared instance and fills its 256-entry table before any caller can reach
 * instance. The string overload encodes the text as ASCII and passes the bytes to the byte
 * overload.
 */
using System.Text;

public class CRC
{
    public static CRC instance;
    static CRC()
    {
        instance = new CRC();
        instance.initCrc32Table();
    }

    protected long[] crc32Table;
    public CRC()
    {
        
    }

    private void initCrc32Table() {
        crc32Table = new long[256];

        // Each entry is the CRC of one byte value after eight shift-and-xor rounds.
        for( int index = 0; index < 256; index++)
        {
            long lItem = index;
            for( int i = 8; i > 0; i--)
            {
                if( (lItem & 1) == 1)
                    lItem = (lItem >> 1) ^ 0xEDB88320L;
                else
                    lItem >>= 1;
            }
            crc32Table[index] = lItem;
        }
    }

    public string calCrc32(byte[] data)
    {
        if (data == null)
            return string.Empty;
        // A long holds the 32-bit register so that right shifts bring in zeros and never sign
        // bits.
        long crc32Result=0xFFFFFFFF;
        int length = data.Length;
        for (int i=0;i<length;i++) {
            // & binds tighter than ^, so the index is the low byte of the register xor the data
            // byte, which is always between 0 and 255.
            crc32Result=((crc32Result) >> 8) ^ crc32Table[(crc32Result) & 0xFF ^ data[i]];
        }
        crc32Result = crc32Result ^ 0xFFFFFFFF;
        // The result is written in decimal after a leading "c". For empty data the register stays
        // 0xFFFFFFFF, the final xor gives 0, and the method returns "c0".
        return string.Format("c{0}", crc32Result);
    }

    public string calCrc32(string input)
    {
        byte[] data = Encoding.ASCII.GetBytes(input); ;
        return calCrc32(data);
    }
}
