using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace Interface {
    public static class PortHelper {
        public static byte[] ReadResponse(SerialPort port) {
            // Sized for the 4 header bytes, the largest length the 16-bit field can give and the
            // CRC.
            var result = new byte[4 + 0xFFFF + 2];
            const int headerLength = 4;
            for(int i = 0; i < headerLength; i++) {
                port.Read(result, i, 1);
            }
            // Length is big-endian and counts result plus data; the CRC adds 2 more bytes after
            // it.
            var len = result[2] << 8;
            len += result[3];

            DateTime now = DateTime.Now;

            //wait until we finish to read response
            while(port.BytesToRead < len + 2) {
                Thread.Sleep(50);//wait for reading remaining bytes
                // After three seconds the wait ends and the read below proceeds with whatever has
                // arrived.
                if(DateTime.Now.Subtract(now) > TimeSpan.FromSeconds(3)) {
                    //three seconds is timeout, so just exit wait
                    break;
                }
            }

            port.Read(result, headerLength, Math.Min(len + 2, port.BytesToRead));

            // Trims the buffer to header, body and CRC so IsValid can check the length against the
            // array size.
            result = result.Take(len + 6).ToArray();

            if(ResponseParser.IsValid(result)) {
                return ResponseParser.GetData(result);
            } else {
                // Thrown both for a bad start marker, length or CRC and for a short read.
                throw new Exception("No data to read");
            }
		}
    }
}
