/*
 * Builds a reply frame with the same layout as CommandGenerator, with a result byte in the
 * command's place; its length field counts that byte plus the data, and the CRC covers all but the
 * two start bytes.
 */
using System.Collections.Generic;
using System.Linq;

namespace Interface {
    public static class ResponseGenerator {
        private static readonly byte[] START_BYTES = { 0xB6, 0x29 };
        
        public static byte[] GetResponse(byte result) {
            // A bare result gives a seven-byte frame.
            return GetResponse(result, new byte[0]);
        }
        public static byte[] GetResponse(byte result, byte[] data) {
            var packet = new List<byte>();
            packet.AddRange(START_BYTES);
				
			var tlen = data.Length + 1; 
			var lenlb = (byte)(tlen & 0xFF);
			tlen = tlen >> 8;
			var lenhb = (byte)(tlen & 0xFF);
            packet.Add(lenhb);
			packet.Add(lenlb);
			
			packet.Add(result);
            if(data.Length != 0) {
				packet.AddRange(data);
			}
            byte[] checksum = CRC16CCITT.ComputeCheckSumBytes(packet.Skip(2).ToArray());
            packet.AddRange(checksum);

            return packet.ToArray();
        }
    }
}
