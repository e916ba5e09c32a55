using System.Collections.Generic;
using System.Text;

/// <summary>
/// Turns strings into 32-bit ids (the CRC32 of their UTF-8 bytes) and computes CRC32 checksums
/// piece by piece: InitialiseCRCGeneration, then any number of CRCGenerationAdd*, then
/// FinaliseCRCGeneration.
/// </summary>
public static class StringUID
{
    private static readonly uint[] _crcTable = BuildCRCTable();

    // The strings hashed so far, so that an error about an id can name its string.
    private static readonly Dictionary<int, string> _knownStrings = new Dictionary<int, string>();

    public static int GenerateUID(string value)
    {
        if (value == null)
        {
            value = string.Empty;
        }

        uint crc = 0;
        InitialiseCRCGeneration(ref crc);
        CRCGenerationAddString(value, ref crc);
        FinaliseCRCGeneration(ref crc);

        int uid = (int)crc;
        lock (_knownStrings)
        {
            _knownStrings[uid] = value;
        }
        return uid;
    }

    /// <summary>
    /// The string an id was generated from, or "#" and the number when it is not known.
    /// </summary>
    public static string Describe(int uid)
    {
        string value;
        lock (_knownStrings)
        {
            if (_knownStrings.TryGetValue(uid, out value))
            {
                return value;
            }
        }
        return "#" + uid;
    }

    public static void InitialiseCRCGeneration(ref uint crc)
    {
        crc = 0xFFFFFFFFu;
    }

    /// <summary>
    /// Adds the four bytes of the value, lowest first.
    /// </summary>
    public static void CRCGenerationAddInt(int value, ref uint crc)
    {
        uint bits = (uint)value;
        for (int i = 0; i < 4; i++)
        {
            AddByte((byte)(bits >> (8 * i)), ref crc);
        }
    }

    /// <summary>
    /// Adds the UTF-8 bytes of the string; null adds nothing, like an empty string.
    /// </summary>
    public static void CRCGenerationAddString(string value, ref uint crc)
    {
        if (value == null)
        {
            return;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        for (int i = 0; i < bytes.Length; i++)
        {
            AddByte(bytes[i], ref crc);
        }
    }

    public static void FinaliseCRCGeneration(ref uint crc)
    {
        crc ^= 0xFFFFFFFFu;
    }

    private static void AddByte(byte value, ref uint crc)
    {
        crc = _crcTable[(crc ^ value) & 0xFF] ^ (crc >> 8);
    }

    private static uint[] BuildCRCTable()
    {
        // The reflected CRC-32 polynomial (as used by zip and PNG).
        uint[] table = new uint[256];
        for (uint n = 0; n < 256; n++)
        {
            uint c = n;
            for (int k = 0; k < 8; k++)
            {
                c = ((c & 1) != 0) ? (0xEDB88320u ^ (c >> 1)) : (c >> 1);
            }
            table[n] = c;
        }
        return table;
    }
}
