// Stand-in for the account asset's AS_MySQLFieldMethods: GetFieldValue, the value of an account's named
// field as text.
public static class AS_MySQLFieldMethods
{
	/// <summary>The value of the field with that name; null when the account is null or has no such field.</summary>
	public static string GetFieldValue(AS_AccountInfo account, string fieldName)
	{
		if (account == null || account.fields == null)
		{
			return null;
		}
		foreach (AS_MySQLField field in account.fields)
		{
			if (field != null && field.name == fieldName)
			{
				return field.stringValue;
			}
		}
		return null;
	}
}
