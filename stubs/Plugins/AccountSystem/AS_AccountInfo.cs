// Stand-in for the account asset's AS_AccountInfo, AS_MySQLField and AS_CustomInfo: an account as the
// game reads it, its named fields ("Username", "ID", "EXP", links ...) as text and the cosmetic choices
// in customInfo. Filled from the server's JSON answers.
using System;

[Serializable]
public class AS_AccountInfo
{
	public AS_MySQLField[] fields = new AS_MySQLField[0];
	public AS_CustomInfo customInfo = new AS_CustomInfo();
}

[Serializable]
public class AS_MySQLField
{
	public string name;
	public string stringValue;
}

/// <summary>The player's cosmetic choices, each an index into the game's sprite lists.</summary>
[Serializable]
public class AS_CustomInfo
{
	public int characterChoice;
	public int boardChoice;
	public int jetpackChoice;
	public int flagChoice;
	public int petChoice;
	public int carChoice;
	public int spaceshipChoice;
	public int outlineColorChoice;
}
