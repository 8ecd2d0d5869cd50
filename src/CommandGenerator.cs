/*
 * Defines the command codes and builds an outgoing frame: start bytes B6 29, a big-endian two-byte
 * length, the command byte, optional data, and a CRC computed over everything after the start
 * bytes. ResponseParser.IsValid checks the same layout.
 */
using System.Collections.Generic;
using System.Linq;

namespace Interface {
    public enum Command : byte {
		//cash register commands
        TEST_DEVICE = 0x10,
        OPEN_CASH_DRAWER = 0x11,
        CURRENT_STATUS_SETTLEMENTS = 0x12,
        XREPORT = 0x13,
        OPEN_SHIFT = 0x14,
        CLOSE_SHIFT = 0x15,
        CASH_INREFCOME = 0x16,
        PRINT_LINE = 0x17,
        GET_CURRENT_STATUS = 0x18,
        GET_CASHREGISTER_DATA = 0x19,
        CLOSE_FN = 0x1A,
        OPEN_FN = 0x1B,
        CHECK1 = 0x1C,
        CHECK2 = 0x1D,
        CHECK3 = 0x1E,
        PRINT_QR = 0x20,        
        CHECK_CORRECTION = 0x1F,
		
		
		//board recorder
        ITS_YOU = 0xF0,	
		STATUS = 0xF1,
		SET_SETTINGS = 0xF2,
        RESET_SETTINGS = 0xF3,
        LOAD_SETTINGS = 0xF4,
		LOAD_SETTINGS_FROM_STORAGE = 0xF5,
        GET_BOARD_STATE = 0xFA,
        FORMAT_MEMORY = 0xFB,
        SET_DATETIME = 0xFC,
		SET_SERIAL = 0xFD
    }

    public static class CommandGenerator {
        private static readonly byte[] START_BYTES = { 0xB6, 0x29 };
	
        public static byte[] GetCommand(Command command) {
            return GetCommand(command, new byte[0]);
        }
        public static byte[] GetCommand(Command command, byte[] data) {
            var packet = new List<byte>();
            packet.AddRange(START_BYTES);
			
			// The length counts the command byte plus the data, so an empty payload gives 00 01.
			var tlen = data.Length + 1; 
			var lenlb = (byte)(tlen & 0xFF);
			tlen = tlen >> 8;
			var lenhb = (byte)(tlen & 0xFF);
            packet.Add(lenhb);
			packet.Add(lenlb);
			
			packet.Add((byte)command);
			
            if(data.Length != 0) {
				packet.AddRange(data);
			}
            // The CRC skips the start bytes but covers length, command and data; TEST_DEVICE alone
            // yields B6 29 00 01 10 plus two CRC bytes, seven in all.
            byte[] checksum = CRC16CCITT.ComputeCheckSumBytes(packet.Skip(2).ToArray());
            packet.AddRange(checksum);

            return packet.ToArray();
        }
    }
}
