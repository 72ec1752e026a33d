// Stand-in for the game servers' storage: accounts, users and their profiles, kept in memory for as long as the
// server runs. Every front changes them under lock (store).
using System;
using System.Collections.Generic;
using System.Linq;

public class Store
{
	public class Account
	{
		public int accountId;
		public string name;
		public string passwd;
	}

	/// <summary>A game user: the profile the game channel serves, and where the user is connected.</summary>
	public class User
	{
		public int userId;
		public string account;
		public string nickname;
		public int level = 1, exp, coin, crystal, diamond, trophy;
		public int skinInUse;
		public List<int> skins = new List<int>();
		public int[] runeSlots;                                                   // one entry a slot, 0 = empty
		public SortedDictionary<int, int> runeStorage = new SortedDictionary<int, int>(); // rune id -> count
		public List<int> friends = new List<int>();
		public int signedDays;
		public DateTime lastSign = DateTime.MinValue;
		public int rankingBattles;                                                 // ranking battles with the extra award left today
		public DateTime rankingBattlesDay;

		// Where the user is now (not kept across restarts of a client).
		public Conn game;                                // the bound game connection; null = offline
		public Team team;
		public HashSet<int> invitedBy = new HashSet<int>();
		public MatchGroup queued;
		public Room room;

		public bool online { get { return game != null; } }

		public void addRunes(int runeId, int count)
		{
			int have;
			runeStorage.TryGetValue(runeId, out have);
			if (have + count <= 0) runeStorage.Remove(runeId);
			else runeStorage[runeId] = have + count;
		}

		public int runeCount(int runeId)
		{
			int have;
			return runeStorage.TryGetValue(runeId, out have) ? have : 0;
		}
	}

	public const int DefaultSkin = 400001;
	public const int RankingBattlesPerDay = 5;

	readonly Settings settings;
	readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
	readonly Dictionary<int, User> users = new Dictionary<int, User>();
	readonly Dictionary<string, User> usersByAccount = new Dictionary<string, User>();
	public readonly HashSet<string> creditedTransactions = new HashSet<string>();    // store purchases already credited

	public Store(Settings settings)
	{
		this.settings = settings;
	}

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

	public IEnumerable<User> Users { get { return users.Values; } }

	public User FindUser(int userId)
	{
		return users.TryGetValue(userId, out var user) ? user : null;
	}

	public User FindByNickname(string nickname)
	{
		return users.Values.FirstOrDefault(u => string.Equals(u.nickname, nickname, StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>The account's user; made with a default profile on the account's first use.</summary>
	public User UserOf(string account)
	{
		if (usersByAccount.TryGetValue(account, out var user)) return user;
		user = new User { userId = users.Count + 1, account = account };
		string name = account.Trim();
		if (name.Length == 0) name = "player";
		if (name.Length > 12) name = name.Substring(0, 12);
		user.nickname = FindByNickname(name) == null ? name : name + user.userId;
		user.level = settings.startLevel;
		user.coin = settings.startCoin;
		user.crystal = 200;
		user.diamond = 20;
		user.skinInUse = DefaultSkin;
		user.skins.Add(DefaultSkin);
		user.runeSlots = new int[settings.runeSlots];
		foreach (int rune in Tables.RunesUpToLevel(1).Take(3)) user.addRunes(rune, 1);
		user.rankingBattles = RankingBattlesPerDay;
		user.rankingBattlesDay = DateTime.Today;
		users[user.userId] = user;
		usersByAccount[account] = user;
		return user;
	}

	/// <summary>All users, best first: by trophies, then level, then the older user.</summary>
	public List<User> Ranking()
	{
		return users.Values.OrderByDescending(u => u.trophy).ThenByDescending(u => u.level).ThenBy(u => u.userId).ToList();
	}

	public int RankOf(User user)
	{
		return Ranking().IndexOf(user) + 1;
	}
}
