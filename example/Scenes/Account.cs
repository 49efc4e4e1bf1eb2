// The host's `login NAME PASSWORD`: what the account asset's sign-in screen does (it is not in src). It
// signs the account in against the game's server (the setting GAME_SERVER_URL; the stand-in:
// stubs/GameServer) through the AccountSystem stand-in, which leaves PlayerPrefs "AccountState" 1, and
// hands the account to ServerManager, where the game reads its fields.
using System.IO;

public static partial class GameHost
{
    public static void Login(string username, string password, TextWriter output)
    {
        string message;
        AS_AccountInfo account = AS_Login.TryToLogin(username, password, out message);
        if (account == null)
        {
            output.WriteLine("Sign-in failed: " + message);
            return;
        }
        ManagerBehaviour<ServerManager>.Instance.SetAccountInfo(account);
        output.WriteLine(message + " (ID " + AS_MySQLFieldMethods.GetFieldValue(account, "ID") + ")");
    }
}
