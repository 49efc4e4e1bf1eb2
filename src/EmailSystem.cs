/*
 * Sends account e-mails over SMTP and reports each outcome to the caller's callback on a later
 * frame. Start must run first, because it builds the SmtpClient from environment settings and
 * hooks its completion event. SendMail lets one send be in flight at a time and starts it
 * asynchronously. The completion handler and SendMail's catch only record a shared status. Update
 * then turns that status into a callback call with "0", "1" or "3" and resets it.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.ComponentModel;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class EmailSystem : MonoBehaviour {

    private enum MailStatus { Waiting, Success, NetworkFailure, OtherFailure}

    private const string FROM_ADDRESS = "no-reply@game.example";

    private const string SERVER = "smtp.gmail.com";
    private const int PORT = 587;
    
    private Action<string> sendingCallback;

    private SmtpClient client;
    /// <summary>
    /// Static, so every EmailSystem instance shares it. It is true from the start of a send until
    /// Update delivers that send's result.
    /// </summary>
    private static bool sendingMail;
    private static MailStatus status;

    // Use this for initialization
    void Start()
    {
        // The server is a setting (GAME_SMTP_HOST, GAME_SMTP_PORT), by default the host and port above.
        client = new SmtpClient(Environment.GetEnvironmentVariable("GAME_SMTP_HOST") ?? SERVER);
        // TryParse falls back to PORT when the variable is missing or is not an integer. For
        // example, "2525" gives 2525, while "abc" or no variable gives 587.
        client.Port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SMTP_PORT"), out int port) ? port : PORT;
        // The account is a setting too (GAME_SMTP_USER, GAME_SMTP_PASSWORD), never kept in the game.
        client.Credentials = new NetworkCredential(Environment.GetEnvironmentVariable("GAME_SMTP_USER"), Environment.GetEnvironmentVariable("GAME_SMTP_PASSWORD"));
        client.EnableSsl = true;
        client.SendCompleted += new SendCompletedEventHandler(SendCompletedCallback);
       
        // ServicePointManager is process-wide, so this callback replaces any other one for every
        // connection it governs. It accepts a server certificate only when validation reported no
        // policy errors.
        ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        { return sslPolicyErrors == SslPolicyErrors.None; };

        sendingMail = false;
        status = MailStatus.Waiting;
    }

    void Update()
    {
        // Acts only when a send is in flight and a result has been recorded. While status is still
        // Waiting, it checks again on the next frame.
        if (sendingMail && status != MailStatus.Waiting)
        {
            sendingMail = false;
            switch (status)
            {
                case MailStatus.Success:
                    sendingCallback("0");
                    break;
                case MailStatus.NetworkFailure:
                    sendingCallback("1");
                    break;
                case MailStatus.OtherFailure:
                    sendingCallback("3");
                    break;
            }
            status = MailStatus.Waiting;
        }
    }

    /// <summary>
    /// Returns the hash put in the activation link, for the caller to keep with the account.
    /// </summary>
    public string SendActivationEmail(string username, int ID, string email, Action<string> callback)
    {
        string hash = CreateHash();
        string url = string.Format("http://www.game.example/verify.php?id={0}&hash={1}", ID, hash);
        string subject = "Dashy Square Account Verification";
        string body = string.Format("Hello {0},<br/><br/>Thanks for signing up for Dashy Square!<br/><br/>Click on the following link to activate your account: <a href={1}>{2}</a>", WebUtility.HtmlEncode(username), url, url);
        SendMail(email, subject, body, callback);
        // The hash is returned as soon as the send is started, whatever its outcome. Success or
        // failure reaches the caller later through the callback.
        return hash;
    }

    public void SendPasswordRecoveryEmail(string username, string email, Action<string> callback)
    {
        string hash = CreateHash();
        string subject = "Dashy Square Account Password Recovery";
        string body = "Hi";
        SendMail(email, subject, body, callback);
    }

    private string CreateHash()
    {
        // Each random file name has one dot, and splitting on dots then joining with no separator
        // drops them. For example, "abcdefgh.ijk" plus "mnopqrst.uvw" becomes
        // "abcdefghijkmnopqrstuvw".
        string hash = Path.GetRandomFileName() + Path.GetRandomFileName();
        string[] parts = hash.Split(new char[] { '.' });
        hash = string.Join(string.Empty, parts);
        hash = AS_Methods.Hash(hash);
        hash = hash.ToLower();
        // Substring(0, 32) throws if the lower-cased result of AS_Methods.Hash is shorter than 32
        // characters. Longer results are cut to their first 32 characters.
        hash = hash.Substring(0, 32);
        return hash;
    }

    /// <summary>
    /// Handler for SmtpClient.SendCompleted. It only records a status, and Update turns that status
    /// into the callback call. A null error means Success.
    /// </summary>
    private static void SendCompletedCallback(object sender, AsyncCompletedEventArgs e)
    {
        // Get the unique identifier for this asynchronous operation.
        String token = (string)e.UserState;

        if (e.Error != null)
        {
            // A socket error (refused, unreachable, unknown host) or an inner exception whose message
            // contains "host" counts as a network failure. Everything else falls under OtherFailure.
            if (e.Error.InnerException is System.Net.Sockets.SocketException || (e.Error.InnerException != null && e.Error.InnerException.Message.Contains("host")))
            {
                status = MailStatus.NetworkFailure;
            }
            else
            {
                status = MailStatus.OtherFailure;
            }
        }
        else
        {
            status = MailStatus.Success;
        }
    }

    private void SendMail(string email, string subject, string body, Action<string> callback)
    {
        // A send still pending keeps its callback and its result; a second one fails at once.
        if (sendingMail)
        {
            callback("3");
            return;
        }

        sendingMail = true;
        sendingCallback = callback;
         
        try
        {
            MailMessage mail = new MailMessage();
            mail.From = new MailAddress(FROM_ADDRESS);
            mail.To.Add(email);
            mail.Subject = subject;
            mail.Body = body;
            mail.IsBodyHtml = true;
            string userState = "Hi";
            client.SendAsync(mail, userState);
        }
        catch (Exception ex)
        {
            // A failure thrown before the send starts is recorded like an asynchronous one, so
            // Update still reports it. Here only an inner message containing "host" counts as a
            // network failure.
            if (ex.InnerException != null && ex.InnerException.Message.Contains("host"))
            {
                status = MailStatus.NetworkFailure;
            }
            else
            {
                status = MailStatus.OtherFailure;
            }
        }
    }
}
