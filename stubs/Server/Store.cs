// Stand-in for the game servers' storage: accounts kept in memory for as long as the server runs.
using System.Collections.Generic;

public class Store
{
	public class Account
	{
		public int accountId;
		public string name;
		public string passwd;
	}

	readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();

	/// <summary>A new account, or null when the name is taken.</summary>
	public Account Register(string name, string passwd)
	{
		lock (this) {
			if (accounts.ContainsKey(name)) return null;
			var account = new Account { accountId = accounts.Count + 1, name = name, passwd = passwd };
			accounts[name] = account;
			return account;
		}
	}

	public Account Find(string name)
	{
		lock (this) return accounts.TryGetValue(name, out var account) ? account : null;
	}
}
