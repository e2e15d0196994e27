/*
 * Static formulas that turn an object's data, level and multipliers into stat values. CalcStat is
 * the base, and every formula here except move speed builds on it. The bonus formulas share one
 * curve: a seed clamped to [-0.5, 0.5] feeds cos((1.5 + seed)π), which runs from -1 through 0 to 1
 * as the seed rises, so the bonus moves smoothly between minus and plus its cap.
 */
using UnityEngine;

public class Formula
{
	public Formula()
	{
	}
	
	/// <summary>
	/// The stat's growth grade picks a row of GrowthMultipliers and level indexes into that row, so
	/// level must be a valid index; e.g. initial 100 with multiplier 1.5 gives 150.
	/// </summary>
	public	static	float	CalcStat( Data_Object data, int level, ObjectStat statType )
	{
		// 스탯이 커지는 방식 계산
		// 레벨을 각 커브타입에 대입하여 나온 배율값을 
		// 초기값에 곱하여 스탯설정
		float multiplier = GameConstants.GrowthMultipliers[ ( int )data.GrowthFactorGrade[( int )statType] ][level];
		return data.InitialStat[( int )statType] * multiplier;
	}
	
	public	static	float	CalcMoveSpeed( Data_Object data, int level, float statMultiplier = 1.0f )
	{
		float multiplier = GameConstants.GrowthMultipliers[ ( int )data.GrowthFactorGrade[( int )ObjectStat.Move] ][level];
		// The seed measures growth away from 1: a multiplier of exactly 1 gives seed 0, cos(1.5π)
		// = 0 on the next line, and so the bonus factor is 1.
		float seed       = Mathf.Clamp( ( multiplier - 1 ) / ( GameConstants.MoveSpeedSeedCap * 2 ), -0.5f, 0.5f );
		float speedBonus = 1 + (GameConstants.MoveSpeedBonusCap * Mathf.Cos( ( 1.5f + seed ) * Mathf.PI ));
		float moveSppedOneFrame = ( data.InitialStat[( int )ObjectStat.Move] * speedBonus ) * GameConstants.FixedTimeStep;
		return moveSppedOneFrame * statMultiplier;
	}
	
	public	static	float	CalcDamage( Data_Object data, int level, float statMultiplier = 1.0f, float skillMultiplier = 1.0f )
	{
		return CalcStat( data, level, ObjectStat.Strength ) * statMultiplier * skillMultiplier;
	}
	
	public	static	float	CalcDefenseRate( Data_Object data, int level, float statMultiplier = 1.0f )
	{
		float defense = CalcStat( data, level, ObjectStat.Defence ) * statMultiplier;  
		// d / (d + DefenseConstant) stays below 1 for non-negative defense and equals 0.5 when
		// defense matches the constant.
		float defenseRate = defense / ( defense + GameConstants.DefenseConstant );
		
		return defenseRate;
	}
	
	public	static	float	CalcBonusSeed( Data_Object data, int level, float statMultiplier, ObjectStat statType, float seedCap )
	{
		// Unlike move speed, the raw stat is used here, so any positive stat gives a non-negative
		// seed.
		float seed = Mathf.Clamp( ( CalcStat( data, level, statType ) * statMultiplier ) / ( seedCap * 2 ), -0.5f, 0.5f );
		return seed;
	}
	
	public	static	float	CalcCriticalRate( Data_Object data, int level, float statMultiplier = 1.0f, float calculatedStatBonus = 0 )
	{
		float dexterity  = CalcStat( data, level, ObjectStat.Dexterity ) * statMultiplier;
		float rate       = dexterity / ( dexterity + GameConstants.CriticalRateConstant );
		
		return rate;
	}
	
	public	static	float	CalcCriticalMultiplier( Data_Object data, int level, float statMultiplier = 1.0f, float calculatedStatBonus = 0 )
	{
		float seed       = CalcBonusSeed( data, level, statMultiplier, ObjectStat.Dexterity, GameConstants.CriticalMultiplierSeedCap );
		// Max stops the cosine term from going negative, so the result is at least 1 plus the
		// bonus; seed 0.5 gives cos(2π) = 1 and so 1 + cap + bonus.
		float multiplier = 1 + Mathf.Max( ( GameConstants.CriticalMultiplierBonusCap * Mathf.Cos( ( 1.5f + seed ) * Mathf.PI ) ), 0.0f ) + calculatedStatBonus;
		
		return multiplier;
	}
	
	public	static	float	CalcAttackSpeedRate( Data_Object data, int level, float statMultiplier = 1.0f )
	{
		float seed       = CalcBonusSeed( data, level, statMultiplier, ObjectStat.Dexterity, GameConstants.AttackSpeedSeedCap );
		float rate       = 1 + ( GameConstants.AttackSpeedBonusCap * Mathf.Cos( ( 1.5f + seed ) * Mathf.PI ) );
		
		return rate;
	}
	
	public	static	float	CalcHealth( Data_Object data, int level, float statMultiplier = 1 )
	{
		return CalcStat( data, level, ObjectStat.Health );
	}
}
