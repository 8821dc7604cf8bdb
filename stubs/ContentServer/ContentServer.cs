// Stand-in for the content servers (content.example, tour-content.example), which cannot be
// reached here: a static file server on 127.0.0.1 that answers http://HOST/PATH from
// ROOT/HOST/PATH, and 404 when the file is missing. It takes requests in proxy form, so
// http_proxy=http://127.0.0.1:PORT points every host the code names at it.
// Run: dotnet run --project stubs/ContentServer -- ROOT PORT
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

public static class ContentServer
{
    static void Main(string[] args)
    {
        TcpListener listener = Start(args[0], int.Parse(args[1]));
        Console.WriteLine("Serving " + args[0] + " on " + listener.LocalEndpoint);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Serves root on the port, or on a free one when port is 0.</summary>
    public static TcpListener Start(string root, int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
                _ = Answer(await listener.AcceptTcpClientAsync(), root);
        });
        return listener;
    }

    static async Task Answer(TcpClient client, string root)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream);
            Uri uri = new Uri((await reader.ReadLineAsync()).Split(' ')[1]);
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
            string file = Path.Combine(root, uri.Host + Uri.UnescapeDataString(uri.AbsolutePath));
            bool found = File.Exists(file);
            string head = found ? "200 OK\r\nContent-Length: " + new FileInfo(file).Length : "404 Not Found\r\nContent-Length: 0";
            StreamWriter writer = new StreamWriter(stream);
            await writer.WriteAsync("HTTP/1.1 " + head + "\r\nConnection: close\r\n\r\n");
            await writer.FlushAsync();
            if (found)
            {
                using FileStream content = File.OpenRead(file);
                await content.CopyToAsync(stream);
            }
        }
    }
}
