// Stand-in for the servers the app posts to and that can't be had: the crash-report server behind
// MailingService's address and the app's REST API behind the stored RestUrl. It listens on 127.0.0.1,
// answers each request with its Status (200 unless a test sets another) and keeps it. As the proxy
// that HttpClient.DefaultProxy points at, it answers CONNECT and then speaks TLS with a certificate it
// makes for the requested host, signed by its own root, which it adds to the current user's Root
// store so that the run trusts it.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace StandIns
{
    public sealed class RecordingServer : IDisposable
    {
        public record Request(string Method, string Host, string Path, string Body);

        static readonly Lazy<X509Certificate2> root = new Lazy<X509Certificate2>(MakeTrustedRoot);
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public RecordingServer()
        {
            listener.Start();
            _ = AcceptAll();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
        public int Status { get; init; } = 200;
        public ConcurrentQueue<Request> Requests { get; } = new ConcurrentQueue<Request>();

        public void Dispose() => listener.Stop();

        async Task AcceptAll()
        {
            while (true)
                _ = Serve(await listener.AcceptTcpClientAsync());
        }

        async Task Serve(TcpClient client)
        {
            using (client)
            {
                Stream stream = client.GetStream();
                var (head, body) = await Read(stream);
                string host = null;
                if (head.StartsWith("CONNECT "))
                {
                    host = head.Split(' ')[1].Split(':')[0];
                    await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                    var tls = new SslStream(stream);
                    await tls.AuthenticateAsServerAsync(CertificateFor(host));
                    stream = tls;
                    (head, body) = await Read(stream);
                }
                var requestLine = head.Split(' ');
                Requests.Enqueue(new Request(requestLine[0], host, requestLine[1], body));
                await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 {Status} Status\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
            }
        }

        /// <summary>Reads the head up to its blank line, then as many bytes as Content-Length says.</summary>
        static async Task<(string Head, string Body)> Read(Stream stream)
        {
            var head = new StringBuilder();
            var one = new byte[1];
            while (!head.ToString().EndsWith("\r\n\r\n") && await stream.ReadAsync(one) == 1)
                head.Append((char)one[0]);
            var length = Regex.Match(head.ToString(), @"Content-Length:\s*(\d+)", RegexOptions.IgnoreCase);
            var body = new byte[length.Success ? int.Parse(length.Groups[1].Value) : 0];
            await stream.ReadExactlyAsync(body);
            return (head.ToString(), Encoding.Latin1.GetString(body));
        }

        static X509Certificate2 MakeTrustedRoot()
        {
            var request = new CertificateRequest("CN=Stand-in root", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(30));
            using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(X509CertificateLoader.LoadCertificate(certificate.RawData));
            return certificate;
        }

        static X509Certificate2 CertificateFor(string host)
        {
            var key = RSA.Create(2048);
            var request = new CertificateRequest("CN=" + host, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName(host);
            request.CertificateExtensions.Add(names.Build());
            return request.Create(root.Value, DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(7), RandomNumberGenerator.GetBytes(8)).CopyWithPrivateKey(key);
        }
    }
}
