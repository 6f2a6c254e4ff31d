using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The rules the quest battle and the raid rest on, called in this process on the battle's own components, placed
	/// on the QuestMain (or RaidMain) scene's objects (its builder, without frames: nothing of GameMain runs) with only the data
	/// each rule reads: the deck and character in Share's param, the master rows in its table manager, and a resumed
	/// quest's values in Save where the game takes them from there.</summary>
	public class BattleRulesTests
	{
		// The game's constants (GameConst is internal to its assembly): attributes, skill and subject types, effect and range types.
		const int SHIN = 1, GI = 2, TAI = 3, INN = 4;
		const int ATTACK = 1, HEAL = 2, ATK_BUF = 3, DEF_BUF = 4, ATK_DEBUF = 5, DEF_DEBUF = 6, ADD_ABNORMALSTATUS = 15, DOKU = 17, FUUIN = 18, MAHI = 19;
		const int PSV_DEF_BUFSKILL = 11, PSV_ATK_DEBUFSKILL = 12;
		const int FIXEDVALUE = 1, MAGNI = 2, ALL = 1, ONE = 2, DECK = 9, MAXHP = 11;

		static BattleRulesTests()
		{
			Scenes.Register();
			Scenes.RegisterPrefabs();
		}

		static GameObject Scene() { return Scene<TutorialQuest>("QuestMain"); }

		/// <summary>Builds the battle's scene (its objects only) and returns its "Controler" without the tutorial.</summary>
		static GameObject Scene<TTutorial>(string scene) where TTutorial : Component
		{
			Runtime.Start(scene);
			GameObject controler = GameObject.Find("Controler");
			Object.DestroyImmediate(controler.GetComponent<TTutorial>());
			Share share = Share.get();
			share.save = new Save();
			share.param.questGameData = new List<Param.QuestGameData>();
			share.dataTableManager.skillTabl = new[] { new SKILL { id = 1, effect_type = FIXEDVALUE } };
			share.dataTableManager.categoryGroupTable = new CATEGORY_GROUP[0];
			// The skill effects' asset bundle, as if it were already in the cache.
			share.resource.splitStr = new[] { "other/skillEff" };
			share.asset = new[] { new AssetBundleData() };
			UnityEngine.Random.seed = 1;
			return controler;
		}

		static Param.Skill Skill(int type, int value, int effect = 1, int range = 2)
		{
			return new Param.Skill { id = 1, skill_type = type, skill_subjectType = type, value = value, effect_type = effect, range_type = range, turn = 3 };
		}

		/// <summary>A card of the deck: its attribute, character, machine, category and attack skill's value.</summary>
		static Param.CardData Card(int no, int attribute, int charactor, int machine, int category, int value)
		{
			var card = new Param.CardData { No = no, Attribute = attribute, charctorId = charactor, Models = machine, categoryId = category, MaxHp = 1000, AT = 10, Rarity = 1 };
			card.skill = new List<Param.Skill> { Skill(ATTACK, value) };
			return card;
		}

		/// <summary>The player's deck in Share's param: the given cards (the rest blank) and a character of attack 100
		/// and defence DEF.</summary>
		static void Deck(int def, params Param.CardData[] cards)
		{
			var deck = new Param.DeckData { card = new Param.CardData[DECK] };
			cards.CopyTo(deck.card, 0);
			deck.mychar = new Param.Mycharctor { atk = 100, def = def, recov = 50, hp = 1000 };
			deck.mychar.skill = new List<Param.MycharctorOugi>();
			deck.mychar.passiveSkill = new List<Param.MycharctorPassiveSkill>();
			Share.get().param.userData = new Param.UserData { useDeck = 0, deckData = new List<Param.DeckData> { deck }, nickName = "Helper" };
		}

		/// <summary>The player's side on the scene with that deck.</summary>
		static QuestPlayer Player(GameObject controler, int def, params Param.CardData[] cards)
		{
			Deck(def, cards);
			var player = controler.AddComponent<QuestPlayer>();
			player.Init();
			return player;
		}

		/// <summary>The damage the enemy at POS takes from an attack of VALUE by an attacker of ATTRIBUTE (QuestEnemy's
		/// own computation, before it shows it).</summary>
		static int Hit(QuestEnemy enemy, int pos, int value, int attribute)
		{
			MethodInfo damage = typeof(QuestEnemy).GetMethod("Damage", BindingFlags.Instance | BindingFlags.NonPublic);
			return (int)damage.Invoke(enemy, new object[] { pos, Skill(ATTACK, value), 0, new[] { attribute }, 1 });
		}

		[Fact]
		public void DamageToAnEnemyTakesTheAttributeBonusThenItsDefenceAfterItsBuffsAndDebuffs()
		{
			GameObject controler = Scene();
			// A resumed quest's enemy 1 carries a defence debuff of 30 % (its slots come back from Save).
			Save save = Share.get().save;
			save.enemy_bStatusIcon[0] = true;
			save.enemy_statusType[0] = DEF_DEBUF;
			save.enemy_statusEffectType[0] = MAGNI;
			save.enemy_statusRange[0] = ONE;
			save.enemy_statusValue[0] = 30;
			var enemy = controler.AddComponent<QuestEnemy>();
			enemy.SetRestart(true);
			enemy.Init();
			enemy.data[0].attribute = TAI;
			enemy.data[0].defence = 100;
			enemy.data[1].attribute = TAI;
			enemy.data[1].defence = 100;

			Assert.Equal(2000 - 70, Hit(enemy, 0, 1000, SHIN));
			Assert.Equal(2000 - 100, Hit(enemy, 1, 1000, SHIN));
			Assert.Equal(500 - 100, Hit(enemy, 1, 1000, GI));
			Assert.Equal(1000 - 100, Hit(enemy, 1, 1000, TAI));
			Assert.Equal(1000 - 100, Hit(enemy, 1, 1000, INN));
			Assert.Equal(1, Hit(enemy, 1, 60, TAI));
			Assert.Equal(1, enemy.lastDamage);
		}

		[Fact]
		public void DamageToThePlayerTakesTheAttributeBonusAgainstTheDecksAttributeThenTheCharactersDefence()
		{
			GameObject controler = Scene();
			// Two TAI cards and one SHIN: the deck's attribute is TAI.
			QuestPlayer player = Player(controler, 100, Card(1, TAI, 1, 1, 1, 100), Card(2, TAI, 2, 2, 2, 100), Card(3, SHIN, 3, 3, 3, 100));
			int max = player.getPlayerMaxHp();
			Assert.Equal(3000 + 1000, max);

			Param.Skill bite = Skill(ATTACK, 1000);
			bite.targetAttribute = GI;
			player.Damage(bite, 0);
			Assert.Equal(max - (500 - 100), player.getPlayerNowHp());

			bite.targetAttribute = SHIN;
			player.Damage(bite, 0);
			Assert.Equal(max - 400 - (2000 - 100), player.getPlayerNowHp());

			// A defence buff of 50 % (the enemy's debuff on the player takes the same slots) and a hit below it does 0.
			Assert.True(player.SetBufDeBufChangeValueStatus(Skill(DEF_BUF, 50, MAGNI, ALL), 0));
			bite.targetAttribute = TAI;
			player.Damage(bite, 0);
			Assert.Equal(max - 400 - 1900 - (1000 - 150), player.getPlayerNowHp());
		}

		[Fact]
		public void HealsRestoreAFixedValueOrAShareOfMaxHpAndAilmentsLandByTheirRateTickEachTurnAndARecoveryLiftsThemAll()
		{
			GameObject controler = Scene();
			QuestPlayer player = Player(controler, 0, Card(1, TAI, 1, 1, 1, 100));
			Assert.Equal(2000, player.getPlayerMaxHp());
			player.Damage(Skill(ATTACK, 1000), 0);
			Param.Skill heal = Skill(HEAL, 10, MAGNI);
			heal.influence_place = MAXHP;
			player.Heal(heal);
			player.Heal(50);
			Assert.Equal(1000 + 200 + 50, player.getPlayerNowHp());

			// The poison breath's rate (SKILL_ABNORMAL, hundredths of a percent: 3000) against the turn's roll, 0..99.
			Param.Skill poison = Skill(ADD_ABNORMALSTATUS, 0);
			poison.skill_subjectType = DOKU;
			poison.rate = 3000;
			Param.Skill seal = Skill(ADD_ABNORMALSTATUS, 0);
			seal.skill_subjectType = FUUIN;
			seal.rate = 3000;
			player.SetRestart(true);
			Share.get().save.thisTurnLotNum = 31;
			player.LotThisTurnLotNum();
			Assert.False(player.SetAbnormalStatus(poison));
			Share.get().save.thisTurnLotNum = 30;
			player.LotThisTurnLotNum();
			Assert.True(player.SetAbnormalStatus(poison));
			Assert.False(player.SetAbnormalStatus(poison));
			Assert.True(player.SetAbnormalStatus(seal));
			Assert.True(player.bFuuin);

			// Each turn's state check ticks the buffs and each ailment (GameMain's STATECHECK): the poison takes 5 % of
			// max HP a turn and stays, the seal lasts five turns.
			for (int turn = 1; turn <= 5; turn++)
			{
				Assert.True(player.bFuuin);
				player.UpdateStatusIcon(true, ATK_BUF, ATK_BUF);
				player.UpdateStatusIcon(true, ATK_DEBUF, ATK_DEBUF);
				Assert.True(player.UpdateStatusIcon(true, ADD_ABNORMALSTATUS, DOKU));
				player.UpdateStatusIcon(true, ADD_ABNORMALSTATUS, MAHI);
				player.UpdateStatusIcon(true, ADD_ABNORMALSTATUS, FUUIN);
				Assert.Equal(1250 - 100 * turn, player.getPlayerNowHp());
			}
			Assert.False(player.bFuuin);

			// One recovery lifts the poison and a new seal alike, and the seal's hold on the cards with it.
			Assert.True(player.SetAbnormalStatus(seal));
			Assert.True(player.RecoveryAbnormalStatus());
			Assert.False(player.bFuuin);
			Assert.False(player.UpdateStatusIcon(true, ADD_ABNORMALSTATUS, DOKU));
			Assert.Equal(750, player.getPlayerNowHp());

			// An enemy's heal of a share of its max HP takes that many percent of it: 10 % of 2000.
			var enemy = controler.AddComponent<QuestEnemy>();
			enemy.SetRestart(true);
			enemy.Init();
			var enemyHp = ((QuestProgressBar[])typeof(QuestEnemy).GetField("hp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(enemy))[0];
			new GameObject("EnemyHp").AddComponent<UIProgressBar>();
			enemyHp.Init("EnemyHp", 2000);
			enemyHp.SetValue(100);
			enemy.Heal(heal, 0);
			Assert.Equal(100 + 200, enemy.getEnemyHp(0));
		}

		[Fact]
		public void TheSlotsLineBonusesMultiplyEachMatchingCardsPowerByHowManyCardsOfTheHandShareIt()
		{
			GameObject controler = Scene();
			// Cards 1 and 2 share their character, 2 and 3 their machine; the fourth slot is blank.
			QuestPlayer player = Player(controler, 0, Card(1, TAI, 7, 1, 1, 100), Card(2, TAI, 7, 2, 2, 100), Card(3, TAI, 8, 2, 3, 100));
			int flat = 100 + 3 * 10;
			Assert.Equal(new[] { 120 + flat, (int)(100 * 1.2f * 1.15f) + flat, 115 + flat }, Hand(player, 0, 1, 2));
			Assert.Equal(new[] { 100 + flat, 100 + flat, 0 }, Hand(player, 0, 2, 3));
			// The first and the last card the same: every line of the two counts two.
			int pair = (int)(100 * 1.1f * 1.2f * 1.15f * 1.25f) + flat;
			Assert.Equal(new[] { pair, 100 + flat, pair }, Hand(player, 0, 2, 0));
			// Three of the same card: its card, character, machine and category lines all count three.
			Assert.Equal((int)(100 * 1.2f * 1.4f * 1.3f * 1.5f) + flat, Hand(player, 1, 1, 1)[0]);
		}

		[Fact]
		public void ACharactersPassiveRaisesTheCardsOfTheSkillTypeItNames()
		{
			GameObject controler = Scene();
			// A defence-buff card and an attack-debuff card that share no line, and passives of 20 % on defence-buff skills
			// and 10 % on attack-debuff skills (their MYCHAR_PASSIVE rows point at SKILL rows naming the cards they raise).
			Param.CardData buff = Card(1, TAI, 1, 1, 1, 100), debuff = Card(2, TAI, 2, 2, 2, 100);
			buff.skill[0] = Skill(DEF_BUF, 100);
			debuff.skill[0] = Skill(ATK_DEBUF, 100);
			Deck(0, buff, debuff);
			List<Param.MycharctorPassiveSkill> passives = Share.get().param.userData.deckData[0].mychar.passiveSkill;
			passives.Add(new Param.MycharctorPassiveSkill { skill_id = 1, level = 1 });
			passives.Add(new Param.MycharctorPassiveSkill { skill_id = 2, level = 1 });
			DataTableManager tables = Share.get().dataTableManager;
			tables.mycharPassiveTable = new[] { new MYCHAR_PASSIVE { skill_id = 1, level = 1, target_id = 11 }, new MYCHAR_PASSIVE { skill_id = 2, level = 1, target_id = 12 } };
			tables.skillTabl = tables.skillTabl.Concat(new[] { new SKILL { id = 11, subject_type = PSV_DEF_BUFSKILL, base_value = 20 }, new SKILL { id = 12, subject_type = PSV_ATK_DEBUFSKILL, base_value = 10 } }).ToArray();
			var player = controler.AddComponent<QuestPlayer>();
			player.Init();

			int[] power = Hand(player, 0, 1, 2);
			Assert.Equal(120 - 110, power[0] - power[1]);
		}

		/// <summary>The hand's card powers when the slot stops on these deck slots (a resumed turn's hand, from Save).</summary>
		static int[] Hand(QuestPlayer player, params int[] slots)
		{
			player.SetRestart(true);
			Share.get().save.handCard_id = slots;
			player.UpdateHandCard(true);
			return player.skillValue.ToArray();
		}

		[Fact]
		public void TheFeverIsDrawnByItsOddsForAtLeastFiveGamesOfCoinsAndEachTapPlaysAGameUntilTheOneShotPlaysTheRest()
		{
			GameObject controler = Scene();
			var fever = controler.AddComponent<QuestFever>();
			fever.Init();
			fever.LotFever(0);
			Assert.False(fever.IsFever());
			fever.LotFever(100);
			Assert.True(fever.IsFever());
			int games = fever.GetGameMax();
			Assert.InRange(games, 5, 100);
			Assert.InRange(fever.GetTotalCoin(), 100 * games, 999 * games);

			fever.ModeStart();
			for (int tap = 1; tap <= 3; tap++)
			{
				Assert.False(fever.FeverEnd());
				fever.FeverMain();
				Assert.Equal(games - tap, fever.IchigekiCnt());
			}
			fever.Ichigeki();
			Assert.Equal(0, fever.IchigekiCnt());
		}

		[Fact]
		public void AnEnemyUsesTheSkillInWhoseShareOfTheSumOfOddsItsTurnsRollFalls()
		{
			GameObject controler = Scene();
			Deck(0, Card(1, TAI, 1, 1, 1, 100));
			// The helper lends the same deck.
			Share.get().param.userDetailData = new Param.UserDetailData { user = Share.get().param.userData };
			Share.get().sound.bundleBgm = new AssetBundle();
			Share.get().dataTableManager.questTabl = new[] { new QUEST() };
			// GameMain's own start of the battle (its scripts on the scene, then its INIT frame), then the enemy's
			// turn (ENEMYATTACK, 12) a frame at a time.
			GameMain main = controler.GetComponent<GameMain>();
			typeof(GameMain).GetMethod("GameInit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, null);
			MethodInfo update = typeof(GameMain).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);
			QuestManager.setScene(0);
			update.Invoke(main, null);
			UsesTheSkillInWhoseShareOfTheSumOfOddsTheRollFalls(controler, () => update.Invoke(main, null));
		}

		[Fact]
		public void ARaidBossUsesTheSkillInWhoseShareOfTheSumOfOddsItsTurnsRollFalls()
		{
			GameObject controler = Scene<TutorialRaid>("RaidMain");
			Share share = Share.get();
			Deck(0, Card(1, TAI, 1, 1, 1, 100));
			share.param.userDetailData = new Param.UserDetailData { user = share.param.userData };
			share.sound.bundleBgm = new AssetBundle();
			share.param.raidBossData = new Param.RaidBossData { id = 1, maxHp = 10000, nowHp = 10000, lv = 1 };
			share.dataTableManager.enemyTable = new[] { new ENEMY { id = 1 } };
			share.dataTableManager.enemySkillTabl = new ENEMY_SKILL[0];
			RaidMainGame main = controler.GetComponent<RaidMainGame>();
			typeof(RaidMainGame).GetMethod("GameInit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, null);
			MethodInfo update = typeof(RaidMainGame).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);
			UsesTheSkillInWhoseShareOfTheSumOfOddsTheRollFalls(controler, () => update.Invoke(main, null));
		}

		/// <summary>Gives the first enemy odds 30 for a scratch of 100 and 70 for a bite of 500 (rolls 0..29 scratch,
		/// 30..99 bite), and plays its turn (ENEMYATTACK, 12) a frame at a time for rolls on either side of each bound.</summary>
		static void UsesTheSkillInWhoseShareOfTheSumOfOddsTheRollFalls(GameObject controler, System.Action frame)
		{
			QuestPlayer player = controler.GetComponent<QuestPlayer>();
			QuestEnemy enemy = controler.GetComponent<QuestEnemy>();
			enemy.thisWaveEnemyNum = 1;
			enemy.data[0].skill = new[] {
				new Param.EnemySkill { skill_type = ATTACK, skill_subjectType = ATTACK, value = 100, effect_type = FIXEDVALUE, range_type = ONE, odds = 30 },
				new Param.EnemySkill { skill_type = ATTACK, skill_subjectType = ATTACK, value = 500, effect_type = FIXEDVALUE, range_type = ONE, odds = 70 } };
			int hp = player.getPlayerNowHp();
			foreach (int roll in new[] { 0, 29, 30, 99 })
			{
				enemy.thisTurnLotNum[0] = roll;
				QuestManager.setScene(12);
				frame();
				Assert.Equal(roll < 30 ? hp - 100 : hp - 500, player.getPlayerNowHp());
				hp = player.getPlayerNowHp();
			}
		}
	}
}
