// The game server stand-in's data file: accounts, levels, songs it serves and submitted sprites, kept as
// JSON (property names as written here).
using System.Collections.Generic;

public sealed class ServerData
{
    public List<UserRecord> Users { get; set; } = new List<UserRecord>();
    public List<LevelRecord> Levels { get; set; } = new List<LevelRecord>();
    public List<SongRecord> Songs { get; set; } = new List<SongRecord>();
    public List<SpriteRecord> Sprites { get; set; } = new List<SpriteRecord>();
}

/// <summary>An account. PasswordHash is the SHA-256 of the password's UTF-8 bytes in hexadecimal.</summary>
public sealed class UserRecord
{
    public int ID { get; set; }
    public string Username { get; set; }
    public string PasswordHash { get; set; }
    public string Email { get; set; }
    /// <summary>The account's other fields as the game reads them: EXP, SecretKeys, DemonKeys,
    /// CharactersUnlocked, TrophiesObtained, GhostLevelsCompleted, TwitchLink, TwitterLink,
    /// YouTubeLink, InstagramLink ... (LevelsFeatured and LevelsInSpotlight are counted from the levels).</summary>
    public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>();
    /// <summary>Cosmetic choices: characterChoice, boardChoice, jetpackChoice, flagChoice, petChoice,
    /// carChoice, spaceshipChoice, outlineColorChoice.</summary>
    public Dictionary<string, int> CustomInfo { get; set; } = new Dictionary<string, int>();
}

/// <summary>An uploaded level; the names are those of the game's ServerManager.ServerLevelData.</summary>
public sealed class LevelRecord
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string Username { get; set; }
    public int Length { get; set; }
    public int Rating { get; set; }
    public string Description { get; set; }
    public string LevelData { get; set; }
    public int Downloads { get; set; }
    public int Likes { get; set; }
    public int Version { get; set; }
    public string SongName { get; set; }
    public bool CurrentlyFeatured { get; set; }
    public bool PreviouslyFeatured { get; set; }
    public bool CurrentlyInSpotlight { get; set; }
    public bool PreviouslyInSpotlight { get; set; }
    public string Date { get; set; }
}

/// <summary>A song the server serves: Playlist "argofox" (the game's own, by Song) or "tasty" (by Album
/// and Song); File is a WAV file: absolute, or relative to the data file's folder or else to the server program's.</summary>
public sealed class SongRecord
{
    public string Playlist { get; set; }
    public int Album { get; set; }
    public int Song { get; set; }
    public string AssetName { get; set; }
    public string File { get; set; }
}

/// <summary>A drawn sprite sent from the game; Png is the image in base64.</summary>
public sealed class SpriteRecord
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Username { get; set; }
    public string Png { get; set; }
    public string Date { get; set; }
}
