/*
 * Pins the wire format with fixed bytes: header B6 29, a two-byte length high byte first, the
 * command or result byte with its data, then a CRC over everything after the header. Generators
 * are checked frame by frame, and the parser is fed generated and hand-built packets.
 */
using System;
using System.Text;
using Xunit;

namespace Interface.Tests {
    public class PacketTests {
        [Fact]
        public void CheckSumOfCheckStringIs29B1InBitConverterOrder() {
            // The check string's CRC 0x29B1 comes out low byte first, the order every frame here
            // ends with.
            Assert.Equal(new byte[] { 0xB1, 0x29 }, CRC16CCITT.ComputeCheckSumBytes(Encoding.ASCII.GetBytes("123456789")));
        }

        [Fact]
        public void GetCommandFramesCommandAndData() {
            // Length 00 01 counts only the command byte, as there is no data; below, 00 06 is that
            // byte plus five letters.
            Assert.Equal(Convert.FromHexString("B629000118946C"), CommandGenerator.GetCommand(Command.GET_CURRENT_STATUS));
            Assert.Equal(Convert.FromHexString("B62900061748656C6C6F0889"),
                CommandGenerator.GetCommand(Command.PRINT_LINE, Encoding.ASCII.GetBytes("Hello")));
        }

        [Fact]
        public void GetResponseFramesResultAndData() {
            Assert.Equal(Convert.FromHexString("B62900010508AF"), ResponseGenerator.GetResponse(5));
            Assert.Equal(Convert.FromHexString("B62900040001020327E6"), ResponseGenerator.GetResponse(0, new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void IsValidAcceptsGeneratedResponseAndGetDataUnwrapsIt() {
            var packet = ResponseGenerator.GetResponse(7, new byte[] { 1, 2, 3 });
            Assert.True(ResponseParser.IsValid(packet));
            Assert.Equal(new byte[] { 7, 1, 2, 3 }, ResponseParser.GetData(packet));
        }

        static byte[] Framed(params byte[] body) {
            // Builds a frame the same way the generators do, so a test can change one field and
            // keep the CRC consistent.
            return [0xB6, 0x29, .. body, .. CRC16CCITT.ComputeCheckSumBytes(body)];
        }

        [Fact]
        public void IsValidRefusesBadPackets() {
            // Each one breaks a single rule and keeps the others, CRC included.
            Assert.False(ResponseParser.IsValid(Framed(0x00, 0x00)));
            // The length claims five bytes, but only four follow.
            Assert.False(ResponseParser.IsValid(Framed(0x00, 0x05, 0, 1, 2, 3)));

            var packet = Framed(0x00, 0x04, 0, 1, 2, 3);
            Assert.True(ResponseParser.IsValid(packet));
            packet[1] = 0x28;
            Assert.False(ResponseParser.IsValid(packet));

            packet = Framed(0x00, 0x04, 0, 1, 2, 3);
            packet[^1] ^= 0xFF;
            Assert.False(ResponseParser.IsValid(packet));
        }
    }
}
