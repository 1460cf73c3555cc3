/*
 * Converts between byte arrays and hexadecimal text, two characters per byte with the high nibble
 * first. The two methods round-trip, though BytesToHexStr always writes uppercase while
 * HexStrToBytes accepts either case.
 */
using System;

namespace GameEngine.NetWork.TCP
{
    public class CSCodeConvert
    {
        /// <summary>
        /// Convert hex string to byte[]
        /// </summary>
        /// <param name="hexStr"></param>
        /// <returns></returns>
        public static byte[] HexStrToBytes(string hexStr)
        {
            // Two characters make one byte, so the input must have an even length; with an odd
            // length, the second read runs past the last character and throws.
            byte[] _baKey = new byte[hexStr.Length / 2];
            byte ns, ns1;
            int x = 0;

            for (int i = 0; i < hexStr.Length; i++)
            {
                ns = (byte)hexStr[i];
                // Characters are sorted only by code range: above 0x60 counts as a-f ('a' 97 - 87
                // = 10), above 0x40 as A-F ('A' 65 - 55 = 10), and anything else as a digit ('7'
                // 55 - 48 = 7).
                if (ns > 0x60)
                {
                    ns = (byte)(ns - 87);
                }
                else if (ns > 0x40)
                {
                    ns = (byte)(ns - 55);
                }
                else
                {
                    ns = (byte)(ns - 48);
                }

                ns1 = (byte)hexStr[++i];
                if (ns1 > 0x60)
                {
                    ns1 = (byte)(ns1 - 87);
                }
                else if (ns1 > 0x40)
                {
                    ns1 = (byte)(ns1 - 55);
                }
                else
                {
                    ns1 = (byte)(ns1 - 48);
                }

                // For "1F": 1 shifted left by 4 is 16, plus 15 gives 31.
                _baKey[x] = (byte)((ns << 4) + ns1);

                x++;
            }

            return (_baKey);
        }

        /// <summary>
        /// Convert bytes to hex string
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string BytesToHexStr(byte[] data)
        {
            char[] lookup = new char[16] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
            int i = 0;
            int p = 0;
            int l = data.Length;
            char[] c = new char[l * 2];
            while(i < l)
            {
                byte d = data[i++];
                // 31 gives lookup[1] then lookup[15], that is "1F".
                c[p++] = lookup[d / 16];
                c[p++] = lookup[d % 16];
            }
            return new string(c, 0, c.Length);
        }
    }
}
