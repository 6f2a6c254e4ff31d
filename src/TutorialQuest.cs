using UnityEngine;

/// <summary>
/// The guided first quest, on the QuestMain "Controler" beside GameMain. Outside the tutorial it
/// removes itself, and GameMain and the other quest classes take its absence as a normal quest.
/// </summary>
public class TutorialQuest : MonoBehaviour {
	// Param.TutorialTextQuest の並び。first から last までを1つずつ送る
	private const int TEXT_DRAW = 0;				// ドローカード〜カードの選択
	private const int TEXT_DRAW_END = 7;
	private const int TEXT_STOCK = 8;				// ストック〜SP
	private const int TEXT_STOCK_END = 14;
	private const int TEXT_OUGI_END = 16;			// SP満タン〜奥義の使い方
	private const int TEXT_SUKETTO = 17;			// 奥義の後〜助っ人の奥義
	private const int TEXT_SUKETTO_END = 22;
	private const int TEXT_BONUS = 23;				// ドローボーナス
	private const int TEXT_BONUS_END = 26;
	private const int TEXT_CHANCE = 27;				// 高確演出
	private const int TEXT_CHANCE_END = 30;
	private const int TEXT_FEVER = 31;				// ドリバトRUSH
	private const int TEXT_FEVER_END = 33;
	private const int TEXT_FEVER_AFTER = 34;
	private const int TEXT_FEVER_AFTER_END = 35;
	private const int TEXT_CLEAR = 36;				// クエストクリア
	private const int TEXT_CLEAR_END = 37;
	/// <summary>
	/// HP lost per card hit, in % of max HP, while the ougi is not playing.
	/// </summary>
	private const int DAMAGE_PERCENTAGE = 20;
	/// <summary>
	/// The hand of three same cards comes on the first draw of this wave or later.
	/// </summary>
	private const int WAVE_BONUS = 2;
	private static readonly Vector3 WINDOW_POS = new Vector3(0.0f, 60.0f, 0.0f);

	private enum STEP {
		draw,
		stock,
		bonus,
		chance,
		fever,
		end,
	}

	TutorialDialog td;
	GameMain gm;
	STEP step;
	int waveMax;
	int textLast;
	string textEnd;
	bool waitTap;
	bool waitOugi;
	bool ougiUsed;
	bool ougiText;
	bool sameHand;
	bool feverText;
	bool feverAfterText;

	public void TutorialCheck(int waveMax)
	{
		if (Share.get().save.tutorialFlag[(int)Save.TUTORIAL_FLAG.QUESTTUTORIAL] == 0)
		{
			if (!td)
			{
				td = GameObject.Find("PopUpParent").transform.Find("TutorialPop").GetComponent<TutorialDialog>();
				gm = gameObject.GetComponent<GameMain>();
				this.waveMax = waveMax;
				step = STEP.draw;
				// オート停止ボタン無効化
				GameObject.Find("front_Camera").transform.Find("auto_button").GetComponent<BoxCollider>().enabled = false;
				// メニューボタン無効
				GameObject.Find("front_Camera").transform.Find("menu_button").GetComponent<BoxCollider>().enabled = false;
				// テキストデータセット
				Share.get().param.TutorialTextQuestInit();
				Share.get().param.tutorialCnt = 0;
			}
		}
		else
		{
			NotTutorial();
		}
	}

	/// <summary>
	/// Called after the reels stop on every draw; each step shows its texts once.
	/// </summary>
	public void TutorialText(int wave)
	{
		switch (step)
		{
			case STEP.draw:
				TextStart(TEXT_DRAW, TEXT_DRAW_END, "WaitTap");
				step = STEP.stock;
				break;
			case STEP.stock:
				TextStart(TEXT_STOCK, TEXT_STOCK_END, "SpCharge");
				step = STEP.bonus;
				break;
			case STEP.bonus:
				// 同じカードが3枚揃ったドローの時だけ
				if (sameHand)
				{
					TextStart(TEXT_BONUS, TEXT_BONUS_END, "WaitTap");
					step = STEP.chance;
				}
				break;
			case STEP.chance:
				// The draw after the three same cards starts the chance effect. With no card of
				// rarity 3 or more there is no chance, and its texts are skipped.
				if (gameObject.GetComponent<QuestFever>().IsKoukaku())
				{
					TextStart(TEXT_CHANCE, TEXT_CHANCE_END, "WaitTap");
				}
				step = STEP.fever;
				break;
		}
	}

	/// <summary>
	/// Fixes the hand on the first draw (best attack card in the middle) and on the bonus draw
	/// (three of the rarest attack card); other draws are left to the normal lottery.
	/// </summary>
	public bool TutorialCardDraw2()
	{
		QuestPlayer player = gm.GetQuestPlayer();
		sameHand = false;

		if (step == STEP.draw)
		{
			int best = -1;
			int bestValue = 0;
			for (int i = 0; i < GameConst.DECKCARD_MAX; ++i)
			{
				if (player.deck[i].data[0].cardId != -1 && player.deck[i].data[0].skill.Count > 0 && player.deck[i].data[0].skill[0].skill_type == GameConst.SKILLTYPE_ID.ATTACK && bestValue < player.deck[i].data[0].skill[0].value)
				{
					bestValue = player.deck[i].data[0].skill[0].value;
					best = i;
				}
			}
			int left = -1;
			int right = -1;
			for (int i = 0; i < GameConst.DECKCARD_MAX; ++i)
			{
				if (i == best || player.deck[i].data[0].cardId == -1)
				{
					continue;
				}
				if (left == -1)
				{
					left = i;
				}
				else if (right == -1)
				{
					right = i;
				}
			}
			if (best == -1 || right == -1)
			{
				return false;
			}
			player.handCard_id[0] = left;
			player.handCard_id[1] = best;
			player.handCard_id[2] = right;
			return true;
		}

		if (step == STEP.bonus && QuestManager.waveNum >= Mathf.Min(WAVE_BONUS, waveMax))
		{
			int best = -1;
			int bestRare = 0;
			for (int i = 0; i < GameConst.DECKCARD_MAX; ++i)
			{
				if (player.deck[i].data[0].cardId != -1 && player.deck[i].data[0].skill.Count > 0 && player.deck[i].data[0].skill[0].skill_type == GameConst.SKILLTYPE_ID.ATTACK && bestRare < player.deck[i].data[0].rare)
				{
					bestRare = player.deck[i].data[0].rare;
					best = i;
				}
			}
			if (best == -1)
			{
				return false;
			}
			player.handCard_id[0] = best;
			player.handCard_id[1] = best;
			player.handCard_id[2] = best;
			sameHand = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The helper always plays its strongest attack card; with none the normal lottery runs.
	/// </summary>
	public bool TutorialFriendDraw()
	{
		QuestFriend friend = gm.GetQuestFriend();
		int best = -1;
		int bestValue = 0;
		for (int i = 0; i < friend.cards.Length; ++i)
		{
			if (friend.cards[i].No != 0 && friend.cards[i].skill.Count > 0 && friend.cards[i].skill[0].skill_type == GameConst.SKILLTYPE_ID.ATTACK && bestValue < friend.cards[i].skill[0].value)
			{
				bestValue = friend.cards[i].skill[0].value;
				best = i;
			}
		}
		if (best == -1)
		{
			return false;
		}
		friend.handCard_id = best;
		return true;
	}

	/// <summary>
	/// Chance % for the chance lottery: certain on the three-same-cards draw, never otherwise.
	/// </summary>
	public int TutorialKoukaku()
	{
		return sameHand ? 100 : 0;
	}

	public int TutorialDamage()
	{
		return DAMAGE_PERCENTAGE;
	}

	/// <summary>
	/// True while an ougi plays, so it deals its real damage.
	/// </summary>
	public bool CheckOugi()
	{
		return QuestManager.checkScene(GameConst.SCENE.OUGI);
	}

	public void TutorialTapCard()
	{
		if (!waitTap)
		{
			return;
		}
		waitTap = false;
		td.Close();
	}

	/// <summary>
	/// Hides the text while the ougi window is open (true), shows it again when closed unused.
	/// </summary>
	public void TutorialOugiTap(bool open)
	{
		if (!waitOugi)
		{
			return;
		}
		td.gameObject.SetActive(!open);
	}

	/// <summary>
	/// The ougi has started; the text that asked for it goes.
	/// </summary>
	public void Close()
	{
		if (!waitOugi)
		{
			return;
		}
		waitOugi = false;
		ougiUsed = true;
		if (td.gameObject.activeSelf)
		{
			td.Close();
		}
	}

	/// <summary>
	/// After the asked-for ougi: true once, with GameMain waiting until OugiEnd restarts OUGI_END.
	/// </summary>
	public bool SukettoMyCharText()
	{
		if (!ougiUsed || ougiText)
		{
			return false;
		}
		ougiText = true;
		TextStart(TEXT_SUKETTO, TEXT_SUKETTO_END, "OugiEnd");
		return true;
	}

	/// <summary>
	/// After the fever: true once, with GameMain waiting until FeverEnd restarts FEVER_END.
	/// </summary>
	public bool FiverAfterText()
	{
		if (!feverText || feverAfterText)
		{
			return false;
		}
		feverAfterText = true;
		TextStart(TEXT_FEVER_AFTER, TEXT_FEVER_AFTER_END, "FeverEnd");
		return true;
	}

	/// <summary>
	/// At the fever's start, and after the clear is reported (wave past waveMax) for the last
	/// texts before the result.
	/// </summary>
	public void TutorialProgrres(int wave)
	{
		if (wave > waveMax)
		{
			step = STEP.end;
			TextStart(TEXT_CLEAR, TEXT_CLEAR_END, "TutorialEnd");
		}
		else if (!feverText)
		{
			feverText = true;
			TextStart(TEXT_FEVER, TEXT_FEVER_END, "FeverMainStart");
		}
	}

	private void TextStart(int first, int last, string endMethod)
	{
		waitTap = false;
		waitOugi = false;
		textLast = last;
		textEnd = endMethod;
		Share.get().param.tutorialCnt = first;
		td.Open(Share.get().param.TutorialTextQuest[first], gameObject, "TextNext", WINDOW_POS, Vector3.zero, Vector3.zero);
		td.ColliderSwitch(true);
	}

	/// <summary>
	/// The dialog calls this back on each tap until the last text, then the step's end method.
	/// </summary>
	private void TextNext()
	{
		if (Share.get().param.tutorialCnt >= textLast)
		{
			SendMessage(textEnd);
			return;
		}
		++Share.get().param.tutorialCnt;
		td.SetText(Share.get().param.TutorialTextQuest[Share.get().param.tutorialCnt]);
		td.ColliderSwitch(true);
	}

	private void WaitTap()
	{
		// テキストは残したまま、カードをタップできるようにする
		td.ColliderSwitch(false);
		waitTap = true;
	}

	private void SpCharge()
	{
		// 特別にSPを満タンにする
		QuestOugi ougi = gm.GetOugiData();
		for (int i = 0; i < ougi.ougiBar.Length; i++) ougi.AddMator(i, ougi.ougiSpMax[i], 1.15f);
		ougi.OpenShutter();
		ougi.bOpenShutter = true;

		textLast = TEXT_OUGI_END;
		textEnd = "WaitOugi";
		TextNext();
	}

	private void WaitOugi()
	{
		td.ColliderSwitch(false);
		waitOugi = true;
	}

	private void OugiEnd()
	{
		td.Close();
		// Back to OUGI_END with its timer run out; SukettoMyCharText is now false, so GameMain ends
		// the ougi as usual.
		QuestManager.setScene(GameConst.SCENE.OUGI, GameConst.SUBSCENE.OUGI_END);
		GameMain.eventTimer = GameConst.OUGI_END_TIME;
	}

	private void FeverMainStart()
	{
		td.Close();
	}

	private void FeverEnd()
	{
		td.Close();
		// As GameMain does when nobody died: 3.0 lets FEVER_END finish on the next frame.
		QuestManager.setScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_END);
		GameMain.eventTimer = 3.0f;
	}

	private void TutorialEnd()
	{
		td.Close();
		// The reply of the tutorial quest result is still in NetUtility.jsonData; GameMain clears
		// the quest up and goes to the QuestResult scene as for any quest.
		SendMessage("QuestConnectResult");
	}

	void NotTutorial()
	{
		Destroy(GameObject.Find("PopUpParent").transform.Find("TutorialPop").gameObject);
		Destroy(this);
	}
}
