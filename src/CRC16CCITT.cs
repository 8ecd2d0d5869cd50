/*
 * Computes a 16-bit CRC (polynomial 0x1021, start 0xFFFF) from a 256-entry table built once in the
 * static constructor; the packet builders and the parser use its byte form.
 */
using System;

namespace Interface {
    public static class CRC16CCITT {
        const ushort POLY = 0x1021;

        static ushort[] Table { get; set; }

        static ushort InitialValue { get; set; }

        static CRC16CCITT() {
            Table = new ushort[256];
            InitialValue = ushort.MaxValue;

            ushort temp, a;
            for(int i = 0; i < Table.Length; i++) {
                temp = 0;
                a = (ushort)(i << 8);
                for(int j = 0; j < 8; j++) {
                    if(((temp ^ a) & 0x8000) != 0)
                        temp = (ushort)((temp << 1) ^ POLY);
                    else
                        temp <<= 1;
                    a <<= 1;
                }
                Table[i] = temp;
            }
        }

        public static byte[] ComputeCheckSumBytes(byte[] bytes) {
            ushort crc = ComputeCheckSum(bytes);
            // Byte order follows the machine, so on little-endian hosts the low byte comes first.
            return BitConverter.GetBytes(crc);
        }

        static ushort ComputeCheckSum(byte[] bytes) {
            ushort crc = InitialValue;
            for(int i = 0; i < bytes.Length; ++i) {
                // The top byte of crc XOR the input byte selects the table entry; empty input
                // yields 0xFFFF.
                crc = (ushort)((crc << 8) ^ Table[(crc >> 8) ^ (0xff & bytes[i])]);
            }
            return crc;
        }
    }
}
