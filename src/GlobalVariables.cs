/*
 * Holds process-wide static settings for the battle stage: the logical stage rectangle,
 * screen-space limits, time scales, rewards, and the current stage and enemy level. Every position
 * helper reads StageLimit (x = left, y = top, z = right, w = bottom) to clamp, reflect or test a
 * logical position, so changing StageLimit changes all of them at once. StageScreenTop and
 * StageScreenBottom are stored values, not derived ones, and they only follow StageLimit when
 * CalcScreenLimit runs.
 */
using UnityEngine;

public class GlobalVariables
{
	public static int CrushedDeveloperCount = 0;
	
	public static float BackgroundTextureSize = 2048;
	
	public static Vector2 StageMargin
		= new Vector2(0, 0);
	
	public static Vector4 StageLimit
		= new Vector4(0, 80, 480, 320);	// left, top, right, bottom
	
	/// <summary>
	/// Recomputed on each read, so with the default limit it is 480 - 0 = 480, and StageHeight is
	/// 320 - 80 = 240.
	/// </summary>
	public static float StageWidth
	{
		get { return StageLimit.z - StageLimit.x; } 
	}
	
	public static float StageHeight
	{
		get { return StageLimit.w - StageLimit.y; }
	}
	
	public static float StageScreenTop = 160;
	public static float StageScreenBottom = -320;
	
	/// <summary>
	/// Clamps each axis into the stage shrunk by a fixed 20-unit margin on every side; with the
	/// default limit, x = 5 becomes 20 and y = 400 becomes 300.
	/// </summary>
	public static LogicalVector2 ClippingPosition(LogicalVector2 position)
	{
		float markin = 20;
		if (position.x < StageLimit.x + markin)
			position.x = StageLimit.x + markin;
		if (position.y < StageLimit.y + markin)
			position.y = StageLimit.y + markin;
		if (position.x > StageLimit.z - markin)
			position.x = StageLimit.z - markin;
		if (position.y > StageLimit.w - markin)
			position.y = StageLimit.w - markin;
		return position;
	}
	
	public static LogicalVector2 ClippingPosition(LogicComponent component, LogicalVector2 position)
	{
		// Components whose type orders below ObjectType.Unit come back untouched; only Unit and
		// later types are kept inside the stage.
		if (component.Type < ObjectType.Unit)
			return position;
		
		// The body radius keeps the whole body inside, and the left bound also adds StageLeftGap,
		// e.g. radius 10 and gap 0 turn x = 3 into 10.
		float boundary = component.BodyRadius;
		if (position.x < StageLimit.x + boundary + StageLeftGap)
			position.x = StageLimit.x + boundary + StageLeftGap;
		if (position.y < StageLimit.y + boundary)
			position.y = StageLimit.y + boundary;
		if (position.x > StageLimit.z - boundary)
			position.x = StageLimit.z - boundary;
		if (position.y > StageLimit.w - boundary)
			position.y = StageLimit.w - boundary;
		return position;
	}
	
	/// <summary>
	/// Mirrors an overshoot back inside instead of clamping: with radius 10, x = 4 is 6 past the
	/// bound of 10 and becomes 16; each axis is reflected at most once.
	/// </summary>
	public static LogicalVector2 BouncePosition(LogicComponent component, LogicalVector2 position)
	{
		float boundary = component.BodyRadius;
		if (position.x < StageLimit.x + boundary)
			position.x = StageLimit.x + boundary + (StageLimit.x + boundary - position.x);
		if (position.y < StageLimit.y + boundary)
			position.y = StageLimit.y + boundary + (StageLimit.y + boundary - position.y);
		if (position.x > StageLimit.z - boundary)
			position.x = StageLimit.z - boundary + (StageLimit.z - boundary - position.x);
		if (position.y > StageLimit.w - boundary)
			position.y = StageLimit.w - boundary + (StageLimit.w - boundary - position.y);
		return position;
	}
		
	/// <summary>
	/// Tests only the left and right edges; top and bottom are not checked, and StageLeftGap is not
	/// added here.
	/// </summary>
	public static bool IsStageBoundaryReached(LogicComponent component, LogicalVector2 position)
	{
		float boundary = component.BodyRadius;
		if (position.x < StageLimit.x + boundary)
			return true;
		if (position.x > StageLimit.z - boundary)
			return true;
		return false;
	}
	
	public static bool IsAvailablePosition(LogicalVector2 position)
	{
		// Strict comparisons, so a point exactly on an edge counts as unavailable; no radius or
		// margin is applied.
		return position.x > StageLimit.x && position.y > StageLimit.y && position.x < StageLimit.z && position.y < StageLimit.w;
	}
	
    public static int StageLeftGap = 0;

	public static readonly ulong AudioSec
		= 44100;

    public static float BattleTimeScale = 1.15f;
	public static float DefaultTimeScale = 1.00f;
	
	public static readonly int FaceBookReward = 5000;

	/// <summary>
	/// Only the y of each converted point is kept, so the x of 0 does not matter; the values are
	/// read from StageLimit.
	/// </summary>
	public static void CalcScreenLimit(Vector4 stageLimit)
	{
		StageScreenTop = new LogicalVector2(0, StageLimit.y).ToScreenPosition().y;
		StageScreenBottom = new LogicalVector2(0, StageLimit.w).ToScreenPosition().y;
	}

	public static int StageID = KeyChain.StringKeyToIntKey("STAGE_EP1_TEXAS_FARM_1");

	public static int EnemyLevel = 1;
	
	public static int CoinDoubler = 1;

	public static LogicalVector2 GetRandomPointOnScreen()
	{
		// Spreads up to 40% of the range to each side of the visible stage center, e.g. a 480
		// stage width on a wider screen gives rangeX 192 and rangeY 96; the result is not clamped
		// to the stage.
		var position = TriggerManager.CameraManagerInstance.GetVisibleStageCenter();
		var rangeX = Mathf.Min(StageConstants.LogicalScreenSize.x, StageWidth) * 0.4f;
		var rangeY = StageHeight * 0.4f;
		position.x += Random.Range(-rangeX, rangeX);
		position.y += Random.Range(-rangeY, rangeY);
		return position;
	}
}
