using System;
using System.IO.Ports;

namespace Interface.Example {
    /// <summary>
    /// Sends one command over a serial port and prints the answer:
    /// dotnet run --project example -- PORT COMMAND [HEXDATA]
    /// </summary>
    public static class Program {
        public static int Main(string[] args) {
            try {
                var command = Enum.Parse<Command>(args[1]);
                var data = args.Length > 2 ? Convert.FromHexString(args[2]) : new byte[0];
                using var port = new SerialPort(args[0]);
                port.Open();
                var packet = CommandGenerator.GetCommand(command, data);
                port.Write(packet, 0, packet.Length);
                var response = PortHelper.ReadResponse(port);
                Console.WriteLine($"result: {response[0]:X2} data: {Convert.ToHexString(response, 1, response.Length - 1)}");
                return 0;
            } catch(Exception e) {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
