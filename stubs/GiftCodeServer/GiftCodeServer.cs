// Stand-in for the gift-code server that the game's gift-code dialog asks. It listens on 127.0.0.1
// and the game reaches it as its HTTP proxy (http_proxy). A code unlocks a paid feature (no ads),
// so every check is answered with a refusal.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class GiftCodeServer
{
    public static void Main(string[] args)
    {
        TcpListener listener = Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
        Console.WriteLine("Gift-code server on " + listener.LocalEndpoint + "; every code is refused");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts answering on 127.0.0.1 at the port (0 picks a free one) until the listener stops.</summary>
    public static TcpListener Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() => Serve(listener)) { IsBackground = true }.Start();
        return listener;
    }

    static void Serve(TcpListener listener)
    {
        try
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string requestLine = reader.ReadLine();
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    Console.WriteLine("Gift-code check: " + requestLine);
                    byte[] body = Encoding.UTF8.GetBytes("Invalid code");
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
            }
        }
        catch (SocketException)
        {
            // The listener was stopped.
        }
    }
}
