/*
 * Drives PortHelper.ReadResponse across a real serial line: socat links two pseudo-terminals, so
 * bytes written to one port arrive at the other. One good packet must come back as result plus
 * data, then a bad CRC and a truncated packet must each throw.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Xunit;

namespace Interface.Tests {
    public class PortHelperTests {
        [Fact]
        public void ReadResponseReadsPacketOffSerialLine() {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var a = Path.Combine(dir, "A");
            var b = Path.Combine(dir, "B");
            using var socat = Process.Start("socat", $"pty,raw,echo=0,link={a} pty,raw,echo=0,link={b}");
            try {
                // Polls for the socat links for up to 100 × 50 ms = 5 s before opening the ports.
                for(int i = 0; i < 100 && !(File.Exists(a) && File.Exists(b)); i++) {
                    Thread.Sleep(50);
                }
                using var writer = new SerialPort(a);
                // A 5000 ms read timeout keeps a missing byte from hanging the test.
                using var reader = new SerialPort(b) { ReadTimeout = 5000 };
                writer.Open();
                reader.Open();

                var packet = ResponseGenerator.GetResponse(0, new byte[] { 1, 2, 3 });
                writer.Write(packet, 0, packet.Length);
                Assert.Equal(new byte[] { 0, 1, 2, 3 }, PortHelper.ReadResponse(reader));

                // The first packet was fully consumed, so only this copy, with its last CRC byte
                // flipped, is on the line.
                packet[^1] ^= 0xFF;
                writer.Write(packet, 0, packet.Length);
                var error = Assert.Throws<Exception>(() => PortHelper.ReadResponse(reader));
                Assert.Equal("No data to read", error.Message);

                // A header with nothing after it is a short read, not a wait for the next packet.
                writer.Write(new byte[] { 0xB6, 0x29, 0x00, 0x04 }, 0, 4);
                error = Assert.Throws<Exception>(() => PortHelper.ReadResponse(reader));
                Assert.Equal("No data to read", error.Message);
            } finally {
                // Ends socat and removes the links it made in the temporary directory.
                socat.Kill();
                Directory.Delete(dir, true);
            }
        }
    }
}
