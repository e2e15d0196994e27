using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ConstantsTests
{
	static void LoadTables()
	{
		DataDB.InitAll();
		TextDB.Init();
		ProfileDB.Init();
		KeyChain.InitSpecialKeys();
	}

	// The Farmer's swing row names its handler type; that number, the key KeyChain gives the first
	// swing, must be the slot InitSkillHandler fills with the first swing's handler.
	[Fact]
	public void TheFarmersFirstSwingReachesItsHandler()
	{
		LoadTables();
		Data_Object farmer = DataDB.FindObjectData(KeyChain.PC_Farmer);
		Data_Skill swing = farmer.Skills.Find(s => s.ID == KeyChain.StringKeyToIntKey("SKILL_FARMER_SWING"));
		SkillHandlerType handlerType = swing.Handlers[0].HandlerType;
		Assert.Equal(KeyChain.SKILL_FarmerSwing1, (int)handlerType);

		TriggerManager trigger = new TriggerManager();
		trigger.InitSkillHandler();
		// The table is private and nothing outside runs a handler without a battle.
		Delegate[] handlers = (Delegate[])typeof(TriggerManager).GetField("m_SkillHandlerDelegates", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(trigger);
		Assert.Equal("SkillHandler_FarmerSwing1", handlers[(int)handlerType].Method.Name);
	}

	// A title button's release (LCButtonC.OnMouseUp) sends TouchEnd_MouseUp; the title's click
	// branch must act on it: the sound button turns the effects off and back on.
	[Fact]
	public void ATitleButtonsReleaseReachesTheTitlesClickBranch()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Start.NewDataFolder());
		List<GameObject> built = PlayerLoop.Build(new string[] { "Title: TitleUIListener", "SoundButton: LCButtonC" }, false);
		TitleUIListener title = built[0].GetComponent<TitleUIListener>();
		LCButtonC button = built[1].GetComponent<LCButtonC>();
		Type buttons = typeof(TitleUIListener).GetNestedType("Btn_ID", BindingFlags.NonPublic);
		button.m_MethodDeliver[0].m_EventListener = title;
		button.m_MethodDeliver[0].m_EventID = (int)Enum.Parse(buttons, "SFX");
		button.m_MethodDeliver[0].m_TouchEventType = TouchEventType.TouchEnd_MouseUp;
		bool sfxOn = Preference.IsSFXOn;

		button.OnMouseUp();
		Assert.Equal(!sfxOn, Preference.IsSFXOn);
		Assert.Equal(sfxOn ? "ui_title_sfx_no" : "ui_title_sfx", title.m_SFXOnOff.material.mainTexture.name);

		button.OnMouseUp();
		Assert.Equal(sfxOn, Preference.IsSFXOn);
	}
}
