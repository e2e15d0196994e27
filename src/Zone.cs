using UnityEngine;


/// <summary>
/// Circular area in metres used to pick spawn or move spots.
/// </summary>
public class Zone
{
	private int m_ID;
	private LogicalVector2 m_Position;
	private float m_Radius;

	/// <summary>
	/// Zone 생성
	/// </summary>
	/// <param name="id">id</param>
	/// <param name="position">미터 단위의 위치</param>
	/// <param name="radius">미터 단위의 반지름</param>
	public Zone(int id, LogicalVector2 position, float radius)
	{
		m_ID = id;
		m_Position = position;
		m_Radius = radius;
	}

	public int ID { get { return m_ID; } }
	public LogicalVector2 Position { get { return m_Position; } }
	public float Radius { get { return m_Radius; } }

	/// <summary>
	/// 해당 Zone내 아무 곳에 이용 가능한 위치
	/// </summary>
	public LogicalVector2 RandomPosition
	{
		get
		{
			// Retries until a sampled point passes IsAvailablePosition; if no point in the circle
			// ever passes, this never returns.
			while (true)
			{
				// insideUnitCircle is uniform over the disc, so scaling by the radius keeps points
				// within m_Radius of the centre.
				Vector2 offset = Random.insideUnitCircle;
				LogicalVector2 v = new LogicalVector2(
					m_Position.x + offset.x * m_Radius,
					m_Position.y + offset.y * m_Radius);

				if (GlobalVariables.IsAvailablePosition(v)) return v;
			}
		}
	}
}
