using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine.UI;
using Xunit;

public class EmailTests : GameTest
{
    string hash;

    /// <summary>Sends through the host's `call` (keeping the hash it hands back) and runs frames until EmailSystem reports the code.</summary>
    string SendActivation(int port)
    {
        Environment.SetEnvironmentVariable("GAME_SMTP_HOST", "127.0.0.1");
        Environment.SetEnvironmentVariable("GAME_SMTP_PORT", port.ToString());
        Run("scene \"Account Emails\"", "frames 1");
        // The id goes in as the string "42", and the last argument names the Text that receives
        // the result code.
        hash = (string)host.Call("EmailSystem", "SendActivationEmail", new[] { "bob", "42", "bob@example.test", "EmailResult" });
        RunUntil(() => Find<Text>("EmailResult").text != "");
        return Find<Text>("EmailResult").text;
    }

    void RunUntil(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed < TimeSpan.FromSeconds(20)) { Thread.Sleep(20); Run("frames 1"); }
    }

    [Fact]
    public void ActivationMailReachesTheServerWithTheVerificationLinkOneSendAtATime()
    {
        using SmtpStandIn server = new SmtpStandIn(Path.Combine(dataDir, "mail"));
        Assert.Equal("0", SendActivation(server.Port));
        string mail = Assert.Single(server.Mails());
        Assert.Contains("X-Original-To: bob@example.test\r\n", mail);
        // The HTML body comes quoted-printable: soft line breaks and =XX escapes undone.
        string body = Regex.Replace(mail.Replace("=\r\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
        // The link must carry id 42 and a 32-digit lowercase hex hash, and that hash must be the
        // one the call returned; for example, =3D in the raw mail is decoded to = before matching.
        Assert.Matches("<a href=http://www\\.game\\.example/verify\\.php\\?id=42&hash=[0-9a-f]{32}>", body);
        Assert.Contains("&hash=" + hash + ">", body);

        // A second send while the first is pending fails at once; each send gets its own result.
        EmailSystem emails = Find<EmailSystem>("EmailSystem");
        string first = null, second = null, third = null;
        emails.SendActivationEmail("carol", 43, "carol@example.test", result => first = result);
        emails.SendActivationEmail("dave", 44, "dave@example.test", result => second = result);
        RunUntil(() => first != null);
        // The first send delivers with "0", while the second, started before the first finished,
        // reports "3"; a third send after the first completes succeeds, so the server holds three
        // mails.
        Assert.Equal(("0", "3"), (first, second));
        emails.SendActivationEmail("erin", 45, "erin@example.test", result => third = result);
        RunUntil(() => third != null);
        Assert.Equal("0", third);
        Assert.Equal(3, server.Mails().Length);
    }

    [Fact]
    public void NoServerListeningGivesTheNetworkFailureCode()
    {
        // Binding port 0 gets a free port from the system, and stopping the listener leaves
        // nothing answering there, so the send must report "1".
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Assert.Equal("1", SendActivation(port));
    }

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_SMTP_HOST", null);
        Environment.SetEnvironmentVariable("GAME_SMTP_PORT", null);
        base.Dispose();
    }
}
