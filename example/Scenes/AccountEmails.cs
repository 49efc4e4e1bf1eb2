// "Account Emails": the account asset's sign-up and password-recovery screens are not in src; this scene
// holds the EmailSystem those screens call, and a Text that a `call`'s callback argument can name to show
// the result code ("0" sent, "1" network failure, "3" other failure). The SMTP server is the setting
// GAME_SMTP_HOST / GAME_SMTP_PORT (the stand-in: stubs/SmtpServer).
using UnityEngine;
using UnityEngine.UI;

public static partial class GameHost
{
    static void RegisterAccountEmails()
    {
        Engine.RegisterScene("Account Emails", -1, () =>
        {
            MainCamera();
            Obj("EmailSystem", null, typeof(EmailSystem));
            Transform canvas = Add<Canvas>("Canvas").transform;
            Label("EmailResult", canvas);
        });
    }
}
