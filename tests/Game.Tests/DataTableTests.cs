using System;
using System.IO;
using System.Reflection;
using Xunit;

public class DataTableTests
{
	// The shipped tables load, and every text, character, stage, episode and item key the code names has its row.
	[Fact]
	public void TheShippedTablesHoldEveryKeyTheCodeNames()
	{
		FreshGame.LoadTables();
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
