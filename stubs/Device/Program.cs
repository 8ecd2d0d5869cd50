// Stand-in for the cash register and the recorder board, which are devices and are not rebuilt.
// It answers every command that checks out with result 0 and the command's data echoed.
using System;
using System.IO.Ports;
using System.Linq;

namespace Interface.Device {
    /// <summary>
    /// dotnet run --project stubs/Device -- PORT
    /// </summary>
    public static class Program {
        public static void Main(string[] args) {
            using var port = new SerialPort(args[0]);
            port.Open();
            while(true) {
                try {
                    // Commands share the responses' framing: this gives the command byte and its data.
                    var command = PortHelper.ReadResponse(port);
                    var response = ResponseGenerator.GetResponse(0, command.Skip(1).ToArray());
                    port.Write(response, 0, response.Length);
                } catch(Exception e) {
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}
