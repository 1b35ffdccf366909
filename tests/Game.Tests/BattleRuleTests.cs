using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Common.GlobalWork;
using AttackId = Game.Utility.AttackId;
using static Game.Tests.MenuTests;

namespace Game.Tests
{
	/// <summary>The quest battle lost, and the rules the battle rests on: targeting, attack history, damage with attribute and guard.</summary>
	public class BattleRuleTests
	{
		static void Tap(GameRun run, GameScreen.ButtonLocalId local) => run.Host.Click((int)eButtonUniqueId.Battle, (int)local);

		/// <summary>A party of 1 HP and no attack (the player's units and the supporters, set up on the server) falls on auto:
		/// the continue question, no, give up, yes, the tips' OK: endBattle reports a loss (0), the retire screen, no clear.</summary>
		[Fact]
		public void FallenPartyGivesUpAtTheContinueAndRetires()
		{
			string result = null;
			using (GameRun run = new GameRun(server => {
				var endBattle = server.Api.On("Battles/endBattle", null);
				server.Api.On("Battles/endBattle", req => { result = req["result"].ToString(); return endBattle(req); });
				Fallen(server);
			})) {
				var player = run.Server.Api.Player;
				int stone = player.Stone;
				ToContinueQuestion(run);
				Tap(run, GameScreen.ButtonLocalId.StarPurchaseNo);
				Wait(run, () => At<objectBattleMenuGiveUp>("Wait") && Get(Obj<objectBattleMenuGiveUp>(), "iCategory_").ToString() == "ContinueGiveUp", "the give-up question");
				Tap(run, GameScreen.ButtonLocalId.StarPurchaseYes);
				Wait(run, () => Get(Obj<objectBattleMenuGiveUp>(), "iCategory_")?.ToString() == "GiveUpTips", "the tips");
				Tap(run, GameScreen.ButtonLocalId.GiveUpTipsOk);
				Wait(run, () => run.Alive<screenQuestRetire>(), "the retire screen");
				Assert.Equal("0", result);	// 0 lost (1 won, 2 left)
				Assert.False(run.Called("Shops/recoverBattle"));
				Assert.Equal(1, player.Records["battle_lose"]);
				Assert.False(player.Records.ContainsKey("battle_win"));
				Assert.Null(player.Battle);
				Assert.False(player.QuestClears.ContainsKey(QuestTests.FirstQuest));
				Assert.Equal(stone, player.Stone);
				Wait(run, () => At<objectQuestMission>("Wait"), "the quest list after the retire");
				Assert.False(run.Called("Battles/calcQuestResult"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The fallen party (as above) with stones continues: yes, the confirm's OK: recoverBattle spends a stone on the
		/// server, the party stands again and its next turn comes. Without stones, yes opens the purchase question instead, and its
		/// buy the stone purchase window with the packs the server lists.</summary>
		[Fact]
		public void FallenPartyContinuesWithStonesAndIsOfferedThePurchaseWithout()
		{
			foreach (int stones in new[] { 5, 0 })
			using (GameRun run = new GameRun(server => {
				server.Api.Player.Stone = stones;
				Fallen(server);
			})) {
				ToContinueQuestion(run);
				Tap(run, GameScreen.ButtonLocalId.StarPurchaseYes);
				if (stones == 0) {
					Wait(run, () => Get(Obj<objectBattleMenuGiveUp>(), "iCategory_")?.ToString() == "PurchaseConfirmation" && At<CommonDialog>("Wait", "phase_"), "the purchase question");
					Assert.True(run.Host.ClickDialogButton(1));	// buy: the stone packs (Shops/getItemList) in the purchase window
					Wait(run, () => At<objectShopDiamondPurchase>("Wait") && run.Called("Shops/getItemList"), "the stone purchase");
					Assert.False(run.Called("Shops/recoverBattle"));
					Assert.Equal(0, run.Server.Api.Player.Stone);
					Assert.Empty(run.Exceptions);
					continue;
				}
				Wait(run, () => At<objectBattleMenuGiveUp>("Wait") && Get(Obj<objectBattleMenuGiveUp>(), "iCategory_").ToString() == "ContinueConfirm", "the continue confirm");
				Tap(run, GameScreen.ButtonLocalId.GiveupYes);
				GameScreen screen = run.Screen<GameScreen>();
				string Step() => Get(Get(screen, "m_gameProcessBase"), "m_step")?.ToString();
				Wait(run, () => Step() == "EnemyTurnEndDamage", "the battle after the continue");
				Assert.Equal(stones - 1, run.Server.Api.Player.Stone);
				Assert.Equal(stones - 1, GameManager.GetDiaCount());
				var chara = (GameCharaManager)screen.GetGameManager(GameManagerType.Chara);
				Assert.False(chara.IsDeadAll_DeadFlag(PartySideType.Player));
				Wait(run, () => Step() == "PlayerTurn" || Step() == "PlayerTurnStart", "the party's next turn");
				Assert.False(run.Called("Battles/endBattle"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The player's units and the supporters, on the server: 1 HP and no attack.</summary>
		static void Fallen(GameServer.GameServerHost server)
		{
			foreach (var u in server.Api.Player.Units.Concat(server.Api.Player.Others.Select(o => o.Leader)).Where(u => u != null)) { u.hp = 1; u.attack = 0; }
		}

		/// <summary>The first quest's battle on auto until the fallen party's continue question.</summary>
		static void ToContinueQuestion(GameRun run)
		{
			QuestTests.ToBattle(run);
			Wait(run, () => {
				if (run.Screen<GameScreen>() is GameScreen game && !game.IsBattleAuto()) Tap(run, GameScreen.ButtonLocalId.Auto);
				Tap(run, GameScreen.ButtonLocalId.Screen_Touch);
				return At<objectBattleMenuGiveUp>("Wait") && Get(Obj<objectBattleMenuGiveUp>(), "iCategory_").ToString() == "Continue";
			}, "the continue question");
		}

		/// <summary>The first quest's battle at the party's first turn; answers its character manager.</summary>
		static GameCharaManager AtFirstTurn(GameRun run)
		{
			QuestTests.ToBattle(run);
			Wait(run, () => run.Screen<GameScreen>() is GameScreen game && Get(Get(game, "m_gameProcessBase"), "m_step")?.ToString() == "PlayerTurn", "the party's first turn");
			return (GameCharaManager)run.Screen<GameScreen>().GetGameManager(GameManagerType.Chara);
		}

		/// <summary>A healing item in the item formation's first slot (three of five held, set up on the server) used at the first
		/// turn: the item button, its slot, the hurt member's card: the member's HP rises and one use is counted; the battle won
		/// on auto, endBattle reports the use and the server takes one from the slot and from the held items. The last one held, used
		/// up, leaves the held items and the slot (the chemist's formation lists every item held).</summary>
		[Fact]
		public void ItemUsedInBattleHealsAndTheServerTakesIt()
		{
			ulong potion = GameServer.GameApi.Uid(GameServer.GameApi.GlobalType.Item, 1);
			foreach (int held in new[] { 5, 1 })
			using (GameRun run = new GameRun(server => {
				server.Api.Player.Items.Add(new GameServer.ServerPlayer.Item { item_id = potion, image_no = 1, amount = held });
				server.Api.Player.ItemFormation[0] = new GameServer.ServerPlayer.Slot { slot_no = 0, item_id = potion, image_no = 1, amount = System.Math.Min(3, held), amount_max = 3 };
			})) {
				GameCharaStatus.ParamData member = AtFirstTurn(run).GetCharaParam(PartySideType.Player, PartyCharaID.Member1);
				member.hpNow.val = 1;
				Tap(run, GameScreen.ButtonLocalId.Item);
				Tap(run, GameScreen.ButtonLocalId.Item_1);
				Tap(run, GameScreen.ButtonLocalId.Cockpit_Item_1);
				Assert.True(member.hpNow.val > 1);
				Assert.Equal(1, s_gameSaveData.GetUseItemNum(0));
				BattleTests.WinOnAuto(run);
				Assert.Equal(held == 1 ? 0 : 2, run.Server.Api.Player.ItemFormation[0].amount);
				Assert.Equal(held == 1 ? 0UL : potion, run.Server.Api.Player.ItemFormation[0].item_id);
				Assert.Equal(held - 1, run.Server.Api.Player.Items.SingleOrDefault(i => i.item_id == potion)?.amount ?? 0);
				Assert.Equal(held > 1, run.Server.Api.Player.Items.Exists(i => i.item_id == potion));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A typed tap on an enemy's model (the game gives it a UIButtonMessage: battle group, slot + 1, on press)
		/// reaches ButtonMessageThread and locks the party's target on that enemy.</summary>
		[Fact]
		public void TappingAnEnemyModelLocksTheTargetOnIt()
		{
			using (GameRun run = new GameRun()) {
				GameCharaManager chara = AtFirstTurn(run);
				UIButtonMessage enemy = Player.PlayerHost.ActiveObjects().SelectMany(go => go.GetComponents<UIButtonMessage>())
					.Where(m => m.uniqueId == (int)eButtonUniqueId.Battle && m.localId >= 1).OrderByDescending(m => m.localId).FirstOrDefault();
				Assert.NotNull(enemy);
				Common.GlobalWork.PartyCharaID slot = (Common.GlobalWork.PartyCharaID)(enemy.localId - 1);
				Assert.True(run.Host.Tap(enemy.gameObject.name));
				Wait(run, () => chara.isTarget, "the target lock");
				Assert.Equal(slot, chara.cockpitTargetChara);
			}
		}

		/// <summary>Targeting: the party's own target order puts the enemy of least (virtual) HP first and leaves out the fallen;
		/// an enemy's AI (number 1, weighted by HP rank) never picks a fallen or absent member, and picks the healthier more often.</summary>
		[Fact]
		public void TargetsFollowHpAndSkipTheFallen()
		{
			using (GameRun run = new GameRun()) {
				GameCharaManager chara = AtFirstTurn(run);
				GameCharaStatus.ParamData e1 = chara.GetCharaParam(PartySideType.Enemy, PartyCharaID.Member1), e2 = chara.GetCharaParam(PartySideType.Enemy, PartyCharaID.Member2);
				e1.virtualHp = 50; e2.virtualHp = 10;
				Assert.Equal(new[] { PartyCharaID.Member2, PartyCharaID.Member1 }, chara.GetTargetList(PartySideType.Player));
				e2.dead = true;
				Assert.Equal(new[] { PartyCharaID.Member1 }, chara.GetTargetList(PartySideType.Player));

				// the party: members 1-3 and the supporter (member 5); member 4 is absent. Member 1 falls.
				var live = new[] { PartyCharaID.Member2, PartyCharaID.Member3, PartyCharaID.Member5 };
				for (int i = 0; i < live.Length; i++) chara.GetCharaParam(PartySideType.Player, live[i]).hpNow.val = 10 * (i + 1);
				chara.GetCharaParam(PartySideType.Player, PartyCharaID.Member1).dead = true;
				GameCharaBase enemy = chara.GetCharaBaseObjectLocation(PartySideType.Enemy, PartyCharaID.Member1);
				enemy.SetAiData();	// as the enemy turn starts: the server's AI number takes over
				GameCharaAIBase ai = enemy.GetAiData();
				Assert.IsType<GameCharaAIType001>(ai);
				ai.NewTurnStart();
				UnityEngine.Random.seed = 1;
				var picked = new Dictionary<PartyCharaID, int>();
				for (int n = 0; n < 300; n++) {
					AttackId id = AttackId.Max; List<PartyCharaID> targets = null;
					ai.AttackAction(ref id, ref targets);
					Assert.Equal(AttackId.Normal, id);
					picked[targets[0]] = picked.GetValueOrDefault(targets[0]) + 1;
				}
				Assert.Equal(live.OrderBy(x => x), picked.Keys.OrderBy(x => x));	// only the live members
				Assert.True(picked[PartyCharaID.Member2] < picked[PartyCharaID.Member3] && picked[PartyCharaID.Member3] < picked[PartyCharaID.Member5]);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Attack history: an AI switched in (16000: a ranged skill on turn 1, unless it used it this turn) reads the
		/// turn's attacks; a new turn forgets them; five turns are kept; an AI that records before any turn start (10056) has its turn made.</summary>
		[Fact]
		public void AttackHistoryRulesTheNextAttack()
		{
			using (GameRun run = new GameRun()) {
				GameCharaManager chara = AtFirstTurn(run);
				GameCharaBase enemy = chara.GetCharaBaseObjectLocation(PartySideType.Enemy, PartyCharaID.Member1);
				Assert.Equal(1, run.Screen<GameScreen>().GetTurnNow());
				enemy.GetCharaParam().ChangeAiNo(16000);
				Assert.True(enemy.SetAiData());
				GameCharaAIBase ai = enemy.GetAiData();
				Assert.IsType<GameCharaAIType16000>(ai);
				AttackId Act() { AttackId id = AttackId.Normal; List<PartyCharaID> targets = null; ai.AttackAction(ref id, ref targets); return id; }
				ai.NewTurnStart();
				Assert.Equal(AttackId.Skill_1, Act());
				Assert.Equal(AttackId.Normal, Act());	// used this turn
				ai.NewTurnStart();
				Assert.Equal(AttackId.Skill_1, Act());
				for (int i = 0; i < 7; i++) ai.NewTurnStart();
				Assert.Equal(5, ai.GetGameCharaAITurnHistory().Count);

				enemy.GetCharaParam().ChangeAiNo(10056);
				enemy.SetAiData();
				ai = enemy.GetAiData();
				Assert.IsType<GameCharaAIType10056>(ai);
				ai.SetGameCharaAITurnHistory(new List<GameCharaAIBase.TurnHistory>());
				int attacks = 0;
				ai.AttackStart(ref attacks);
				AttackId used = Act();
				Assert.Equal(new[] { used }, ai.GetGameCharaAITurnHistory().Single().attackId);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Damage: the same hit (same random draws) on an enemy deals 1.5 times as much at an attribute advantage,
		/// half at a disadvantage, and half on a guarding target.</summary>
		[Fact]
		public void AttributeRaisesAndGuardLowersDamage()
		{
			using (GameRun run = new GameRun()) {
				GameCharaManager chara = AtFirstTurn(run);
				var damage = (GameDamageManager)run.Screen<GameScreen>().GetGameManager(GameManagerType.Damage);
				GameCharaStatus.ParamData attacker = chara.GetCharaParam(PartySideType.Player, PartyCharaID.Member1);
				GameCharaStatus.ParamData target = chara.GetCharaParam(PartySideType.Enemy, PartyCharaID.Member1);
				float Hit(CharaAttr attack, CharaAttr defend, bool guard)
				{
					attacker.GetResponceUnit().attribute = (int)attack;
					target.GetResponceUnit().attribute = (int)defend;
					target.guardNow = guard;
					UnityEngine.Random.seed = 7;
					damage.SetAttackDamage(PartySideType.Player, PartyCharaID.Member1, attacker.GetResponceUnit().attack.effects, new List<PartyCharaID> { PartyCharaID.Member1 });
					return attacker.attackData.damageDataList.Single().damageList[(int)PartyCharaID.Member1].Sum(h => h.damageValF);
				}
				float even = Hit(CharaAttr.Red, CharaAttr.Yellow, false);
				Assert.True(even > 1);
				Assert.Equal(even * 1.5f, Hit(CharaAttr.Red, CharaAttr.Green, false), 2);
				Assert.Equal(even * 0.5f, Hit(CharaAttr.Red, CharaAttr.Blue, false), 2);
				Assert.Equal(even * 1.5f, Hit(CharaAttr.Yellow, CharaAttr.Purple, false), 2);
				Assert.Equal(even * 0.5f, Hit(CharaAttr.Red, CharaAttr.Yellow, true), 2);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A skill by the player's gesture: member 1's gauge full at the first turn, a finger on its card flicked up
		/// fires its skill (the server's: damage on one enemy) at once and spends the gauge; it hits one enemy only, the other
		/// keeps its HP, and the use is counted for endBattle.</summary>
		[Fact]
		public void FlickedCardWithAFullGaugeFiresTheSkill()
		{
			using (GameRun run = new GameRun()) {
				GameCharaManager chara = AtFirstTurn(run);
				GameCharaStatus.ParamData member = chara.GetCharaParam(PartySideType.Player, PartyCharaID.Member1);
				member.AddSp(member.GetSpMax());
				GameCharaStatus.ParamData[] enemies = { chara.GetCharaParam(PartySideType.Enemy, PartyCharaID.Member1), chara.GetCharaParam(PartySideType.Enemy, PartyCharaID.Member2) };
				int[] hp = enemies.Select(e => e.hpNow.val).ToArray();
				Assert.True(run.Host.Flick("chara_0"));
				Assert.Equal(AttackId.Skill_1, member.attackData.attackId);
				Assert.Equal(member.GetResponcePartyUnit().skill.skill_id, member.attackData.spAttackId);
				Assert.Equal(0, member.spNow);
				Wait(run, () => member.attackData.attackEnd, "the skill's hits");
				GameCharaStatus.ParamDamageData hit = member.attackData.damageDataList.Single();
				int target = enemies[0].hpNow.val < hp[0] ? 0 : 1;
				Assert.True(hit.GetTotalDamage((PartyCharaID)target) > 0 && enemies[target].hpNow.val < hp[target]);
				Assert.Equal(hp[1 - target], enemies[1 - target].hpNow.val);
				Assert.Equal(0f, hit.GetTotalDamage((PartyCharaID)(1 - target)));
				Assert.Equal(1, run.Screen<GameScreen>().GetRecordDataSaveBaseData().skill_count_list.Sum(d => d.Values.Sum()));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A combination of members 1 and 2 (their units' combination opened on the server, its hit on all enemies): member 1's
		/// skill flicked, then member 2's during the cut-in: member 1 leads the combination, its process plays it, and its hit, put before
		/// member 1's skill, lands on both enemies.</summary>
		[Fact]
		public void MembersFlickedInTurnFireTheirCombination()
		{
			using (GameRun run = new GameRun(server => {
				var player = server.Api.Player;
				player.Combinations.Add(new GameServer.ServerPlayer.Combination { unit_id_1 = player.Units[0].unit_id, unit_id_2 = player.Units[1].unit_id, combination_id = 7 });
			})) {
				GameCharaManager chara = AtFirstTurn(run);
				GameCharaStatus.ParamData[] members = { chara.GetCharaParam(PartySideType.Player, PartyCharaID.Member1), chara.GetCharaParam(PartySideType.Player, PartyCharaID.Member2) };
				foreach (GameCharaStatus.ParamData m in members) m.AddSp(m.GetSpMax());
				GameCharaStatus.ParamData[] enemies = { chara.GetCharaParam(PartySideType.Enemy, PartyCharaID.Member1), chara.GetCharaParam(PartySideType.Enemy, PartyCharaID.Member2) };
				int[] hp = enemies.Select(e => e.hpNow.val).ToArray();
				Assert.True(run.Host.Flick("chara_0"));
				Assert.True(run.Host.Flick("chara_1"));
				var combi = (CombinationSkill)Get(members[0].GetCharaBaseObj(), "m_combinationSkill");
				Assert.Equal(7u, combi.combination_id);
				Assert.Equal(PartyCharaID.Member2, combi.GetOtherChara(PartyCharaID.Member1));
				GameCharaStatus.ParamDamageData hit = members[0].attackData.damageDataList.First();
				Assert.Equal(2, members[0].attackData.damageDataList.Count);
				Assert.True(hit.GetTotalDamage(PartyCharaID.Member1) > 0 && hit.GetTotalDamage(PartyCharaID.Member2) > 0);
				var process = (UnityEngine.Component)Get(run.Screen<GameScreen>(), "m_gameProcessBase");
				Wait(run, () => enemies[0].hpNow.val < hp[0] && enemies[1].hpNow.val < hp[1], "the combination's hit");
				Assert.NotNull(process.GetComponent<GameProcessCombiSkill>());	// still playing
				Assert.Single(members[0].attackData.damageDataList);	// the skill's own hit is left
				Wait(run, () => process.GetComponent<GameProcessCombiSkill>() == null && members[0].attackData.attackEnd, "the combination's end");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A special move: a fourth unit in the deck (five members with the supporter) and the party's special skill 150000 (a
		/// Skill5Type100 move, its hit on all enemies), set on the server. Five full gauges flicked in one cut-in: the fifth skill of the chain
		/// is the special, the close-up and its Type100 process run, and its hit lands on both enemies.</summary>
		[Fact]
		public void FifthSkillOfAChainFiresTheSpecialMove()
		{
			using (GameRun run = new GameRun(server => {
				var player = server.Api.Player;
				GameServer.ServerPlayer.Unit unit = player.NewUnit(4);
				player.Units.Add(unit);
				foreach (var deck in player.Decks) deck.partyList.Add(new GameServer.ServerPlayer.Party { location = 3, unit_seq_id = unit.unit_seq_id, equip_seq_id = new long[] { -1, -1 } });
				player.SpecialSkill = 150000;
			})) {
				GameCharaManager chara = AtFirstTurn(run);
				var members = Enumerable.Range(0, 5).Select(i => chara.GetCharaParam(PartySideType.Player, (PartyCharaID)i)).ToList();
				Assert.All(members, m => Assert.True(m.enable));
				members.ForEach(m => m.AddSp(m.GetSpMax()));
				GameCharaStatus.ParamData[] enemies = { chara.GetCharaParam(PartySideType.Enemy, PartyCharaID.Member1), chara.GetCharaParam(PartySideType.Enemy, PartyCharaID.Member2) };
				int[] hp = enemies.Select(e => e.hpNow.val).ToArray();
				for (int i = 0; i < 5; i++) Assert.True(run.Host.Flick("chara_" + i));
				GameCharaStatus.ParamData fifth = members[4];
				Assert.Equal(AttackId.Skill_1, members[3].attackData.attackId);
				Assert.Equal(AttackId.Special, fifth.attackData.attackId);
				Assert.Equal(150000u, fifth.attackData.spAttackId);
				var process = (UnityEngine.Component)Get(run.Screen<GameScreen>(), "m_gameProcessBase");
				Wait(run, () => process.GetComponent<GameProcessSkill5Type100>() != null, "the special move's process");
				Assert.NotNull(process.GetComponent<GameProcessCharaZoom>());
				Wait(run, () => process.GetComponent<GameProcessSkill5Type100>() == null && fifth.attackData.attackEnd, "the special move's end");
				GameCharaStatus.ParamDamageData hit = fifth.attackData.damageDataList.Single();
				Assert.True(hit.GetTotalDamage(PartyCharaID.Member1) > 0 && hit.GetTotalDamage(PartyCharaID.Member2) > 0);
				Assert.True(enemies[0].hpNow.val < hp[0] && enemies[1].hpNow.val < hp[1]);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A script AI (the quests' enemies carry AI number 10000000; the party's attack is 0, its units' HP 1, the supporters'
		/// 10000: set on the server): the game runs Lua/AI/Ai10000000 for each enemy, each enemy attacks twice a turn (the script's count;
		/// the game's default is once), and no enemy strikes a member already fallen.</summary>
		[Fact]
		public void ScriptAiEnemiesStrikeNoFallenMember()
		{
			using (GameRun run = new GameRun(server => {
				server.Api.Player.EnemyAi = 10000000;
				foreach (var u in server.Api.Player.Units) { u.hp = 1; u.attack = 0; }
				foreach (var u in server.Api.Player.Others.Select(o => o.Leader).Where(u => u != null)) { u.hp = 10000; u.attack = 0; }
			})) {
				GameCharaManager chara = AtFirstTurn(run);
				var party = Enumerable.Range(0, 5).Select(i => chara.GetCharaParam(PartySideType.Player, (PartyCharaID)i)).ToList();
				var enemies = Enumerable.Range(0, 5).Select(i => chara.GetCharaParam(PartySideType.Enemy, (PartyCharaID)i)).Where(p => p.enable).ToList();
				var seen = new HashSet<GameCharaStatus.ParamDamageData>();
				int after = 0, struck = 0, most = 0;	// enemy attacks begun after a fall, the fallen they struck, most attacks an enemy began in a turn
				Wait(run, () => {
					if (!run.Screen<GameScreen>().IsBattleAuto()) Tap(run, GameScreen.ButtonLocalId.Auto);
					Tap(run, GameScreen.ButtonLocalId.Screen_Touch);
					most = System.Math.Max(most, enemies.Max(e => e.attackData.attackNumNow));
					foreach (var d in enemies.SelectMany(e => e.attackData.damageDataList).ToList())
						if (seen.Add(d) && party.Any(p => p.enable && p.dead)) {
							after++;
							struck += Enumerable.Range(0, 5).Count(i => party[i].enable && party[i].dead && d.GetTotalDamage((PartyCharaID)i) > 0);
						}
					return after >= 3;
				}, "three enemy attacks after a member's fall");
				Assert.IsType<GameCharaAIScript>(chara.GetCharaBaseObjectLocation(PartySideType.Enemy, PartyCharaID.Member1).GetAiData());
				Assert.Equal(0, struck);
				Assert.Equal(2, most);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A stage gimmick: the quests' enemies leave treasure boxes of 3 hearts (set on the server). When the first wave falls
		/// the boxes open at the wave's end and the hearts fly to the party and heal it; with empty boxes (none set) the party's HP stays.</summary>
		[Fact]
		public void TreasureHeartsAtTheWaveEndHealTheParty()
		{
			foreach (int hearts in new[] { 3, 0 })
			using (GameRun run = new GameRun(server => server.Api.Player.EnemyHearts = hearts)) {
				GameCharaManager chara = AtFirstTurn(run);
				GameScreen screen = run.Screen<GameScreen>();
				string Step() => Get(Get(screen, "m_gameProcessBase"), "m_step")?.ToString();
				Wait(run, () => {
					if (!screen.IsBattleAuto()) Tap(run, GameScreen.ButtonLocalId.Auto);
					Tap(run, GameScreen.ButtonLocalId.Screen_Touch);
					return Step() == "TreasureOpen";
				}, "the first wave's end");
				var party = Enumerable.Range(0, 5).Select(i => chara.GetCharaParam(PartySideType.Player, (PartyCharaID)i)).Where(p => p.enable && !p.dead).ToList();
				party.ForEach(p => p.hpNow.val = 1);
				Wait(run, () => Step() != "TreasureOpen" && Step() != "TreasureWait", "the boxes opened and collected");
				Assert.Equal(hearts > 0, party.Sum(p => p.hpNow.val) > party.Count);
				Assert.Equal(2, screen.GetEnemyBattleNo() + 1);	// the next wave
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A skill's cut-in on auto (the party's gauges filled by the crystals their hits drop): the dark backdrop behind the
		/// cut-in plays its way out when the cut-in ends and is hidden then; the battle is not left under it.</summary>
		[Fact]
		public void CutInBackdropIsHiddenWhenTheCutInEnds()
		{
			using (GameRun run = new GameRun()) {
				AtFirstTurn(run);
				object cockpit = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit);
				var getObject = typeof(GameCockpitManager).GetMethod("GetObject", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { typeof(GameCockpitManager.CockpitType) }, null);
				UnityEngine.GameObject back = (UnityEngine.GameObject)getObject.Invoke(cockpit, new object[] { GameCockpitManager.CockpitType.CUT_IN_BACK });
				bool cut = false;
				Wait(run, () => {
					if (!run.Screen<GameScreen>().IsBattleAuto()) Tap(run, GameScreen.ButtonLocalId.Auto);
					string phase = Get(cockpit, "m_cutInPhase").ToString();
					cut |= phase != "NONE";
					return cut && phase == "NONE";
				}, "a skill's cut-in and its end");
				Assert.False(back.activeSelf);
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
