using System;
using System.IO;
using System.Reflection;
using Xunit;

public class DataTableTests
{
	// A table of the test's own, put where ResourceManager.LoadText looks, under a name no code uses.
	static string WriteTable(string xml)
	{
		string name = "TestTable_" + Guid.NewGuid().ToString("N");
		File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", name + ".xml"), xml);
		return name;
	}

	// One row object per row element, each attribute through its XML_ setter; an attribute with no
	// setter is skipped, a value that does not convert leaves its field alone (and says so) and the
	// rest of the row is still filled, a bool given as a number goes through SetProperty's int try.
	[Fact]
	public void RowsFillFromTheirAttributes()
	{
		string name = WriteTable(
			"<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
			"<NativeData version=\"1\">\n" +
			"<u_row u_id=\"TEST_SKILL_A\" cooltime=\"0.8\" animationName=\"ATTACK_01\" effectOnce=\"True\" needChase=\"1\" note=\"no such field\"/>\n" +
			"<u_row u_id=\"TEST_SKILL_B\" cooltime=\"fast\" range=\"60\"/>\n" +
			"<u_row u_id=\"TEST_SKILL_C\"></u_row>\n" +
			"</NativeData>");
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		XMLSerializer<Data_Skill> table;
		try
		{
			table = new XMLSerializer<Data_Skill>(name);
		}
		finally
		{
			Console.SetOut(console);
			File.Delete(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", name + ".xml"));
		}

		Assert.Equal(3, table.ResultObjects.Count);
		Data_Skill a = table.ResultObjects[0];
		Data_Skill b = table.ResultObjects[1];
		Data_Skill c = table.ResultObjects[2];
		Assert.Equal(KeyChain.StringKeyToIntKey("TEST_SKILL_A"), a.ID);
		Assert.Equal(0.8f, a.Cooltime);
		Assert.Equal("ATTACK_01", a.AnimationName);
		Assert.True(a.EffectOnce);
		Assert.True(a.TargettingPattern.NeedChase);

		Assert.Equal(KeyChain.StringKeyToIntKey("TEST_SKILL_B"), b.ID);
		Assert.Equal(0f, b.Cooltime);
		Assert.Equal(60f, b.Range);
		Assert.Contains("XML_cooltime/fast", log.ToString());

		Assert.Equal(KeyChain.StringKeyToIntKey("TEST_SKILL_C"), c.ID);
		Assert.Equal("None", c.AnimationName);
	}

	// The shipped tables load, and every text, character, stage, episode and item key the code names has its row.
	[Fact]
	public void TheShippedTablesHoldEveryKeyTheCodeNames()
	{
		DataDB.InitAll();
		TextDB.Init();
		ProfileDB.Init();
		KeyChain.InitSpecialKeys();
		// As DataInitializer sets it once the tables are in.
		UserStatus.Language = LanguageType.En_US;

		foreach (FieldInfo key in typeof(KeyChain).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			if (key.FieldType != typeof(int))
			{
				continue;
			}
			int id = (int)key.GetValue(null);
			if (key.Name.StartsWith("TEXT_"))
			{
				Assert.True(TextDB.FindText(id) != string.Empty, "no text for KeyChain." + key.Name);
			}
			else if (key.Name.StartsWith("PC_"))
			{
				Assert.True(DataDB.FindObjectData(id) != null && ProfileDB.FindPCProfile(id) != null, "no character for KeyChain." + key.Name);
			}
			else if (key.Name.StartsWith("STAGE_"))
			{
				Assert.True(ProfileDB.FindStageProfile(id) != null, "no stage for KeyChain." + key.Name);
			}
			else if (key.Name.StartsWith("EPISODE_"))
			{
				Assert.True(ProfileDB.FindEpisodeProfile(id) != null, "no episode for KeyChain." + key.Name);
			}
			else if (key.Name.StartsWith("ITEM_") || key.Name.StartsWith("CURRENCY_"))
			{
				Assert.True(ProfileDB.FindGameItemProfile(id) != null, "no item for KeyChain." + key.Name);
			}
		}
		Assert.Equal(string.Empty, TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_NOT_IN_THE_TABLE")));
	}
}
