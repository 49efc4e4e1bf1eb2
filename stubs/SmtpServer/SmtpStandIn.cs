// Stand-in for the mail provider's SMTP server that EmailSystem sends through (smtp.gmail.com:587): a small
// SMTP server on 127.0.0.1 that offers STARTTLS with a self-signed certificate made at start-up, refuses
// mail until TLS is in force, and writes each received mail as an .eml file into a folder. While it runs,
// its certificate is in the current user's .NET root store (removed again on Dispose), so that a client
// which only accepts certificates without policy errors trusts it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public sealed class SmtpStandIn : IDisposable
{
    readonly TcpListener listener;
    readonly X509Certificate2 certificate;
    readonly string folder;
    int mailCount;
    bool disposed;

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    /// <summary>Listens on 127.0.0.1 (port 0: a free one) and writes received mails into folder.</summary>
    public SmtpStandIn(string folder, int port = 0)
    {
        this.folder = folder;
        Directory.CreateDirectory(folder);
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        certificate = MakeCertificate();
        Trust(certificate, true);
        Task.Run(AcceptLoop);
    }

    public void Dispose()
    {
        if (disposed) return;
        disposed = true;
        listener.Stop();
        Trust(certificate, false);
    }

    /// <summary>The mails received so far, as written, oldest first.</summary>
    public string[] Mails()
    {
        string[] files = Directory.GetFiles(folder, "*.eml");
        Array.Sort(files, StringComparer.Ordinal);
        return Array.ConvertAll(files, File.ReadAllText);
    }

    static X509Certificate2 MakeCertificate()
    {
        using RSA key = RSA.Create(2048);
        CertificateRequest request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("localhost");
        names.AddIpAddress(IPAddress.Loopback);
        request.CertificateExtensions.Add(names.Build());
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
        using X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddMinutes(-5), DateTimeOffset.UtcNow.AddDays(1));
        return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
    }

    static void Trust(X509Certificate2 cert, bool add)
    {
        using X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        using X509Certificate2 publicPart = X509CertificateLoader.LoadCertificate(cert.RawData);
        if (add) store.Add(publicPart); else store.Remove(publicPart);
    }

    async Task AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Serve(client));
        }
    }

    async Task Serve(TcpClient client)
    {
        using (client)
        {
            Stream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
            bool tls = false;
            string from = null;
            List<string> to = new List<string>();
            try
            {
                await writer.WriteLineAsync("220 localhost ESMTP stand-in");
                string line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    string verb = line.Split(' ')[0].ToUpperInvariant();
                    switch (verb)
                    {
                        case "EHLO":
                            // After STARTTLS this EHLO reply lists no extensions, so AUTH is never
                            // offered, and MAIL is then accepted without a login; the provider's
                            // submission server on port 587 offers AUTH after TLS and refuses mail
                            // from a client that has not authenticated.
                            await writer.WriteLineAsync(tls ? "250 localhost" : "250-localhost\r\n250 STARTTLS");
                            break;
                        case "HELO": case "NOOP": await writer.WriteLineAsync("250 OK"); break;
                        case "RSET": from = null; to.Clear(); await writer.WriteLineAsync("250 OK"); break;
                        case "STARTTLS":
                            await writer.WriteLineAsync("220 Ready to start TLS");
                            SslStream ssl = new SslStream(stream, false);
                            await ssl.AuthenticateAsServerAsync(certificate);
                            stream = ssl;
                            reader = new StreamReader(stream, Encoding.ASCII);
                            writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                            tls = true; from = null; to.Clear();
                            break;
                        case "MAIL":
                            // Replies here carry only the three-digit code, without the enhanced
                            // status codes such as 5.7.0 that the provider's server puts after it.
                            if (!tls) { await writer.WriteLineAsync("530 Must issue a STARTTLS command first"); break; }
                            from = Address(line); to.Clear();
                            await writer.WriteLineAsync("250 OK");
                            break;
                        case "RCPT":
                            if (from == null) { await writer.WriteLineAsync("503 MAIL first"); break; }
                            to.Add(Address(line));
                            await writer.WriteLineAsync("250 OK");
                            break;
                        case "DATA":
                            if (to.Count == 0) { await writer.WriteLineAsync("503 RCPT first"); break; }
                            await writer.WriteLineAsync("354 End data with <CR><LF>.<CR><LF>");
                            StringBuilder mail = new StringBuilder("Return-Path: <" + from + ">\r\n");
                            foreach (string rcpt in to) mail.Append("X-Original-To: ").Append(rcpt).Append("\r\n");
                            while ((line = await reader.ReadLineAsync()) != null && line != ".")
                                mail.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                            int n = Interlocked.Increment(ref mailCount);
                            File.WriteAllText(Path.Combine(folder, DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "-" + n.ToString("D4") + ".eml"), mail.ToString());
                            from = null; to.Clear();
                            await writer.WriteLineAsync("250 OK queued");
                            break;
                        case "QUIT": await writer.WriteLineAsync("221 Bye"); return;
                        default: await writer.WriteLineAsync("502 Command not implemented"); break;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is System.Security.Authentication.AuthenticationException || e is ObjectDisposedException) { }
        }
    }

    /// <summary>The address between angle brackets in "MAIL FROM:&lt;a&gt; ..." or "RCPT TO:&lt;a&gt;".</summary>
    static string Address(string line)
    {
        int start = line.IndexOf('<'), end = line.IndexOf('>', start + 1);
        return start >= 0 && end > start ? line.Substring(start + 1, end - start - 1) : line.Substring(line.IndexOf(':') + 1).Trim();
    }
}
