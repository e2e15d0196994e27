using UnityEngine;

/// <summary>
/// Screen size, animation names and the depth bands of the battle view. The camera looks down +z,
/// so a smaller z is drawn in front. Bands from front to back: top effects, HP bars, standing
/// objects, shadows, floor-laid objects, floor effects, drag markers, ground plane, far plane.
/// </summary>
public static class VisualConstants
{
	/// <summary>
	/// The screen the game is laid out for (CameraManager's camera size).
	/// </summary>
	public static readonly Vector2 ScreenSize = new Vector2(960.0f, 640.0f);

	/// <summary>
	/// The hero moves freely until it comes within this share of the screen width of either edge.
	/// </summary>
	public const float ScrollRatio = 0.4f;
	/// <summary>
	/// Share of the far plane's texture that scrolls with the camera (parallax).
	/// </summary>
	public const float FarPlaneScrollSpeedRatio = 0.5f;

	#region Animation

	/// <summary>
	/// Frame rate of the model clips; sound event frames are divided by it to give seconds.
	/// </summary>
	public const float AnimationFPS = 30.0f;

	/// <summary>
	/// Clip name per AnimationID.
	/// </summary>
	public static readonly string[] AnimationIDString = new string[]
	{
		"Take 001",
		"Idle",
		"Move",
		"Death",
		"Skill0",
		"Skill1",
		"Skill2",
		"Skill3",
		"Skill4",
		"Birth",
		"Groggy",
		"Collect",
		"Skill",
		"Unique01",
		"Unique02",
		"SFX_REWIND",
		"WAIT",
	};

	/// <summary>
	/// Seconds per CinematicType; the logic waits exactly this long for the visual.
	/// </summary>
	public static readonly float[] CinematicDuration = new float[]
	{
		0.0f,	// None
		0.5f,	// DropFromCorpse
		1.0f,	// DropFromSky
		1.5f,	// Disappear
		0.5f,	// PlayCollect
		0.7f,	// MoveToHPUI
		0.7f,	// MoveToCoinUI
		0.7f,	// MoveToCrystalUI
		1.5f,	// Blink
	};

	/// <summary>
	/// Model scale per ObjectDirection: the models face right, Left mirrors them on x.
	/// </summary>
	public static readonly Vector3[] DirectionScales = new Vector3[]
	{
		new Vector3(-1.0f, 1.0f, 1.0f),	// Left
		new Vector3(1.0f, 1.0f, 1.0f),	// Right
		new Vector3(1.0f, 1.0f, 1.0f),	// Front
		new Vector3(1.0f, 1.0f, 1.0f),	// Back
	};

	/// <summary>
	/// Squared screen distance at which a visual move counts as arrived.
	/// </summary>
	public const float ScreenSqrMarginOfError = 16.0f;

	#endregion

	#region Depth bands

	public const float TopEffectAreaNearZ = 0.0f;
	public const float TopEffectAreaDepth = 10.0f;
	public const float HPBarAreaNearZ = 10.0f;
	public const float GroundAreaNearZ = 100.0f;
	public const float ShadowAreaNearZ = 400.0f;
	public const float FloorAreaNearZ = 500.0f;
	public const float BottomEffectAreaNearZ = 700.0f;
	public const float BottomEffectAreaDepth = 10.0f;
	public const float EndMarkerZ = 800.0f;
	public const float BeginMarkerZ = 801.0f;
	public const float MarkerLineZ = 802.0f;
	public const float BackgroundGroundPlaneZ = 900.0f;
	public const float BackgroundFarPlaneZ = 950.0f;

	/// <summary>
	/// Depth of one object's band (one ZOrder step), and of the model in its middle.
	/// </summary>
	public const float ObjectDepth = 1.0f;
	public const float ObjectModelDepth = 0.2f;
	/// <summary>
	/// Effect slots per object: floor slots, then back slots, then front slots; each slot is one
	/// buff depth further from the model, and all stay inside the object's band.
	/// </summary>
	public const int ObjectBuffFloorSlotCount = 2;
	public const int ObjectBuffObjectSlotCount = 4;
	public const float ObjectBuffDepth = 0.05f;

	/// <summary>
	/// Local z for an object's HP bar, shadow and floor effects that puts them in their bands.
	/// </summary>
	public static float CalcObjectHPBarZ(float objectZ)
	{
		return HPBarAreaNearZ - objectZ;
	}

	public static float CalcObjectShadowZ(float objectZ)
	{
		return ShadowAreaNearZ - objectZ;
	}

	public static float CalcObjectFloorZ(float objectZ)
	{
		return BottomEffectAreaNearZ - objectZ;
	}

	#endregion
}
