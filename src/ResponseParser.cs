/*
 * Checks a received frame and strips its framing; PortHelper.ReadResponse runs IsValid before
 * GetData.
 */
using System.Linq;

namespace Interface {
    public static class ResponseParser {
        private static readonly byte[] START_BYTES = { 0xB6, 0x29 };
        
        public static bool IsValid(byte[] response) {
            //LENGTH 2 BYTES
            //RESULT 1 BYTES
            //ERROR DATA - MAYBE OR NOT
            //CRC 2 BYTES
            if(response.Length < 7) return false;
            if (response[0] != START_BYTES[0] || response[1] != START_BYTES[1]) return false;              
            int len = response[2];
            len <<= 8;
            len |= response[3];
            // Six bytes are framing (two start, two length, two CRC), so the remainder must equal
            // the length field.
            if(response.Length - 6 != len) return false;
            byte[] checksum = CRC16CCITT.ComputeCheckSumBytes(response.Skip(2).Take(response.Length - 4).ToArray());
            // The bytes are compared in BitConverter order, matching the builders.
            if(checksum[0] != response[response.Length - 2] || checksum[1] != response[response.Length - 1]) return false;
            return true;
        }

        public static byte[] GetData(byte[] response) {
            // The returned bytes begin with the result byte, followed by any data.
            return response.Skip(4).Take(response.Length - 6).ToArray(); 
        }
    }
}
