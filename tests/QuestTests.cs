using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
	public class QuestTests
	{
		/// <summary>Sets bytes of the save's tutorialFlag (DpFile's format: a count, then each field's name,
		/// its length and its bytes; a byte array is its length and its bytes), as a player who closed the
		/// app during the first quest has them: the opening done (0-2), the rest not (3-9).</summary>
		static void InTheFirstQuest(Play play)
		{
			string path = Path.Combine(play.Data, "Save.bin");
			byte[] data = File.ReadAllBytes(path);
			using (var r = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
			{
				int count = r.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					string name = r.ReadString();
					int length = r.ReadInt32();
					long at = r.BaseStream.Position;
					if (name == "tutorialFlag")
						for (int k = 3; k < 10; k++)
							data[at + 4 + k] = 0;
					r.BaseStream.Position = at + length;
				}
			}
			File.WriteAllBytes(path, data);
		}

		/// <summary>Taps on whatever the battle shows for SECONDS: the tutorial's text, the middle card, the
		/// fever's screen and its last attack, a second apart.</summary>
		static string Battle(int seconds)
		{
			return string.Concat(Enumerable.Repeat("tap ReplicaButton/button; tap root_2; tap collision_quad; tap last_attack; wait 1; ", seconds));
		}

		[Fact]
		public void TheFirstQuestResumedFromTitleIsPlayedToItsClearItsResultAndTheMenu()
		{
			using (var play = new Play().WithReturningPlayer())
			{
				play.Run(Play.Handover);
				InTheFirstQuest(play);
				string output = play.Run("wait 8; tap Start; wait 30; show; " + Battle(420));
				Assert.Contains("LoadLevel: QuestMain", output);
				Assert.Contains("TutorialPop/Parent/Text \"下にカードが3枚出てきたね。", output);
				Assert.Contains("LoadLevel: QuestResult", output);
				Assert.Contains("LoadLevel: Menu", output.Substring(output.IndexOf("LoadLevel: QuestResult")));
				Assert.Contains("/tutorial/tutorial/quest_result/ user=1 cod=0", play.ServerLog);
				string players = File.ReadAllText(play.Players);
				Assert.Contains("\"cleared_quests\":[1]", players);
				Assert.Contains("\"playing_quest\":0", players);
				Assert.DoesNotContain("Exception", output.Substring(0, output.IndexOf("LoadLevel: Menu")));
			}
		}
	}
}
