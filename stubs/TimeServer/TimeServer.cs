// Replacement of the web time service: a loopback HTTP server answering every request with the current UTC time.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace TimeServer
{
    public class Server
    {
        TcpListener listener;

        public string Url { get; private set; }
        public TimeSpan Offset { get; set; }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            TcpListener l = listener;
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient c;
                    try { c = await l.AcceptTcpClientAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Answer(c));
                }
            });
        }

        public void Stop()
        {
            listener?.Stop();
            listener = null;
        }

        void Answer(TcpClient c)
        {
            using (c)
            using (NetworkStream s = c.GetStream())
            {
                byte[] buf = new byte[4096];
                StringBuilder request = new StringBuilder();
                int n;
                while (!request.ToString().Contains("\r\n\r\n") && (n = s.Read(buf, 0, buf.Length)) > 0)
                {
                    request.Append(Encoding.ASCII.GetString(buf, 0, n));
                }
                byte[] bytes = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + (DateTime.UtcNow + Offset).ToString("r", CultureInfo.InvariantCulture)
                    + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                s.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
