using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules of a hit (Character.hitPlayer) in this process's engine: the commands the attacker sends for the
/// target's defences and both players' buffs.</summary>
public class HitRulesTests
{
	static Buff With(Player player, System.Action<Buff> set)
	{
		var buff = new GameObject("buff").AddComponent<Buff>();
		set(buff);
		player.buffList.Add(buff);
		return buff;
	}

	[Fact]
	public void DefencesCriticalsDodgesTheFloorAndThornsShapeWhatAHitSends()
	{
		Harness.App(typeof(Director), typeof(UserData));
		var scene = new GameObject("MainScene");
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.SetParent(scene.transform);
		EngineHost.AddComponentWired(scene, typeof(MainSceneController));
		var lockStep = scene.AddComponent<LockStepController>();
		var me = new GameObject("me").AddComponent<Character>();
		var him = new GameObject("him").AddComponent<Player>();
		me.playerInfo = new PlayerInfo(1) { skinId = 400001 };
		him.playerInfo = new PlayerInfo(2) { skinId = 400001 };
		me.runeSlots = new List<PropInfo>();
		him.runeSlots = new List<PropInfo>();
		me.playerId = 1;
		him.playerId = 2;
		him.armorSlots[0] = new PropInfo(500001, 1);    // general defence 5
		him.armorSlots[2] = new PropInfo(520001, 1);    // melee and range defence 5
		System.Func<float, float, List<LockStepCmd>> hit = (melee, range) => {
			lockStep.sendBuffer.Clear();
			me.hitPlayer(him, melee, range);
			return new List<LockStepCmd>(lockStep.sendBuffer);
		};
		try {
			Assert.Equal(90, hit(100, 0)[0].damage);     // 100 less 5 %, then less 5 %
			Assert.Equal(180, hit(100, 100)[0].damage);  // each part less its own 5 %, the sum less the general 5 %
			var angry = With(me, b => b.critical = 100);
			var critical = hit(100, 0)[0];
			Assert.Equal(LockStepCmd.Flag.critical, critical.flag);
			Assert.Equal(180, critical.damage);
			me.buffList.Remove(angry);
			var dodging = With(him, b => { b.dodge = 100; b.throns = 0.5f; });
			var dodged = hit(100, 0);
			Assert.Equal(LockStepCmd.Flag.miss, Assert.Single(dodged).flag);
			Assert.Equal(0, dodged[0].damage);
			dodging.dodge = 0;
			var thorned = hit(100, 0);
			Assert.Equal(2, thorned.Count);
			Assert.Equal((1, 1, 45), (thorned[1].playerId, thorned[1].targetId, (int)thorned[1].damage));    // half of 90 back
			him.buffList.Clear();
			for (int i = 0; i < 8; i++) him.armorSlots.Add(new PropInfo(510001, 1));    // general defence 80 more
			Assert.Equal(30, hit(100, 0)[0].damage);     // never under 30 % of the attack
		} finally {
			foreach (var go in new[] { scene, me.gameObject, him.gameObject }) Object.DestroyImmediate(go);
		}
	}
}
