// The game's data tables as the server reads them: through the game's own CSVManager classes (RuneManager,
// TreasureManager, SkinManager, ExpManager, PropManager), after UnityEngine.EngineHost.Init has pointed
// Resources.Load at the resources folder.
using System.Collections.Generic;
using System.Linq;

public static class Tables
{
	static IEnumerable<int> Ids<T>(CSVManager<T> mgr) where T : class, new()
	{
		for (int i = 0; i < mgr.getDataNum(); i++) yield return mgr.getId(i);
	}

	public static RuneManager Rune { get { return RuneManager.sharedManager(); } }
	public static TreasureManager Treasure { get { return TreasureManager.sharedManager(); } }
	public static SkinManager Skin { get { return SkinManager.sharedManager(); } }
	public static ExpManager Exp { get { return ExpManager.sharedManager(); } }
	public static PropManager Prop { get { return PropManager.sharedManager(); } }

	public static List<int> Runes() { return Ids(Rune).ToList(); }
	public static List<int> Skins() { return Ids(Skin).ToList(); }
	public static List<int> Treasures() { return Ids(Treasure).ToList(); }

	/// <summary>Rune ids of the given level or lower, in table order.</summary>
	public static List<int> RunesUpToLevel(int level)
	{
		return Ids(Rune).Where(id => Rune.getLv(id) >= 1 && Rune.getLv(id) <= level).ToList();
	}

	/// <summary>What a supply box may hold: weapons, armor and consumables (no fist, ear or empty armor slot).</summary>
	public static List<int> SupplyProps()
	{
		return Ids(Prop).Where(id => {
			int type = Prop.getPropType(id);
			return type >= (int)kPropType.weapon && type <= (int)kPropType.consumable
				&& id != 210000 && id != 220005 && id % 10000 != 0;
		}).ToList();
	}

	/// <summary>Adds exp and raises the level through the Exp table (exp is kept within the current level).</summary>
	public static void GainExp(Store.User user, int gain)
	{
		user.exp += gain;
		while (Exp.getDataInfo(user.level) != null && Exp.getDataInfo(user.level + 1) != null
			&& user.exp >= Exp.getExp(user.level)) {
			user.exp -= Exp.getExp(user.level);
			user.level++;
		}
	}

	public static string Summary()
	{
		return string.Format("tables: {0} runes, {1} skins, {2} treasures, {3} exp levels, {4} supply props",
			Rune.getDataNum(), Skin.getDataNum(), Treasure.getDataNum(), Exp.getDataNum(), SupplyProps().Count);
	}
}
