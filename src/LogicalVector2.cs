/*
 * Wraps a Unity Vector2 as a value type for positions and sizes in the stage's logical coordinate
 * space, whose extent is StageConstants.LogicalScreenSize. Static converters map touch coordinates
 * or camera-relative world coordinates into that space and back, using the camera size, camera
 * position and stage margin. Equality compares the wrapped vectors exactly, so the InvalidValue
 * and Zero constants act as sentinels for IsInvalid and IsZero. Operators and the Calc helpers
 * return new values, while Normalize, Transpose and Scale change this value in place.
 */
using UnityEngine;
using System;

public struct LogicalVector2 : IEquatable<LogicalVector2>
{
	/// <summary>
	/// Sentinel that IsInvalid tests by exact equality, so a vector only near these coordinates
	/// does not count as invalid.
	/// </summary>
	public static readonly LogicalVector2 InvalidValue = new LogicalVector2(10000000.0f, 10000000.0f);
	public static readonly LogicalVector2 Zero = new LogicalVector2(0.0f, 0.0f);

	UnityEngine.Vector2	m_Value;

	public UnityEngine.Vector2 Value 
	{ 
		get{ return m_Value; }
		set{ m_Value = value; }
	}

	public LogicalVector2(float x, float y) 
	{
		this.m_Value = new UnityEngine.Vector2(x, y);
	}
	
	public LogicalVector2(UnityEngine.Vector2 vector) 
	{
		this.m_Value = vector;
	}
	
	public LogicalVector2(LogicalVector2 lvector) 
	{
		this.m_Value = lvector.m_Value;
	}

	/// <summary>
	/// Reads and writes the same storage as Value, for when the vector holds a width and height.
	/// </summary>
	public UnityEngine.Vector2 Size
	{ 
		get{ return m_Value; }
		set{ m_Value = value; }
	}
	
	public float x 
	{ 
		get{ return m_Value.x; }
		set{ m_Value.x = value; } 
	}
	
	public float y 
	{ 
		get{ return m_Value.y; }
		set{ m_Value.y = value; } 
	}

	/// <summary>
	/// Turns x and y into fractions of the screen (x shifted by the camera position, y flipped so
	/// it grows downward, less the stage margin), then scales them to logical units. Example: a
	/// touch at x = CurrentPosition + ScreenSize.x / 2 gives 0.5 * LogicalScreenSize.x.
	/// </summary>
	public static LogicalVector2 CreatePosition(Vector2 touchPos)
	{
		Vector2 pos = new Vector2(
			(touchPos.x - CameraManager.CurrentPosition) / VisualConstants.ScreenSize.x, 
			(VisualConstants.ScreenSize.y - touchPos.y - GlobalVariables.StageMargin.y) / VisualConstants.ScreenSize.y);
		pos.Scale (StageConstants.LogicalScreenSize.Value);
		return new LogicalVector2( pos );
	}

	/// <summary>
	/// Inverse of ConvertToScreenPosition: dividing by camera width and adding 0.5 maps the camera
	/// centre to half the logical width, and the negation makes logical y grow downward.
	/// </summary>
	public static LogicalVector2 CreatePosition(Vector3 screenPos)
	{	
		Vector2 pos = new Vector2( 
		    (screenPos.x / CameraManager.CameraWidth) + 0.5f,
		    -((screenPos.y + GlobalVariables.StageMargin.y) / CameraManager.CameraHeight - 0.5f)
		    );

		pos.Scale(StageConstants.LogicalScreenSize.Value);
		return new LogicalVector2( pos );
	}

	/// <summary>
	/// Logical (0, 0) maps to (-0.5 * CameraWidth, 0.5 * CameraHeight - margin) and the logical
	/// centre maps to (0, -margin).
	/// </summary>
	public static UnityEngine.Vector3 ConvertToScreenPosition(LogicalVector2 position)
	{
		return new UnityEngine.Vector3(
			(position.x / StageConstants.LogicalScreenSize.x - 0.5f) * CameraManager.CameraWidth,
			(position.y / StageConstants.LogicalScreenSize.y - 0.5f) * -CameraManager.CameraHeight - GlobalVariables.StageMargin.y,
			0.0f
			);
	}

	public Vector3 ToScreenPosition()
	{
		return ConvertToScreenPosition(this);
	}

	/// <summary>
	/// Same scaling as ConvertToScreenPosition without the centre offset or margin, so a positive
	/// logical height gives a negative screen height.
	/// </summary>
	public static UnityEngine.Vector3 ConvertToScreenSize(LogicalVector2 size)
	{
		return new UnityEngine.Vector3(
			size.x / StageConstants.LogicalScreenSize.x * CameraManager.CameraWidth,
			size.y / StageConstants.LogicalScreenSize.y * -CameraManager.CameraHeight,
			0.0f
			);
	}
	
	public Vector3 ToScreenSize()
	{
		return ConvertToScreenSize(this);
	}

	/// <summary>
	/// Unit direction from pos1 toward pos2 times speed; Unity's normalized yields zero for a
	/// near-zero vector, so equal positions give zero velocity.
	/// </summary>
	public static LogicalVector2 CalcVelocity(LogicalVector2 pos1, LogicalVector2 pos2, float speed)
	{
		return new LogicalVector2(( pos2.m_Value - pos1.m_Value ).normalized * speed);
	}

	public static float CalcDistance(LogicalVector2 vec1, LogicalVector2 vec2)
	{
		return (vec1.Value - vec2.Value).magnitude;
	}

	/// <summary>
	/// Squared distance skips the square root; compare it with a squared radius.
	/// </summary>
	public static float CalcSqrDistance(LogicalVector2 vec1, LogicalVector2 vec2)
	{
		return (vec1.Value - vec2.Value).sqrMagnitude;
	}


	public override String ToString() 
	{
		return String.Format("[LogicalVector2] {0}, {1}", x, y);
	}

	public bool Equals(LogicalVector2 otherVector)
	{
		return m_Value.Equals(otherVector.m_Value);
	}
	
	public bool IsInvalid()
	{
		return Equals(InvalidValue);
	}

	public bool IsZero()
	{
		return Equals(Zero);
	}
	
	/// <summary>
	/// These mutate the struct itself, so calling them on a copy, such as a value returned by a
	/// property, leaves the source unchanged.
	/// </summary>
	public void Normalize()
	{
		m_Value.Normalize();
	}
	
	public void Transpose()
	{
		float tmp = m_Value.x;
		m_Value.x = m_Value.y;
		m_Value.y = tmp;
	}

	public void Scale(float scale)
	{
		m_Value.Scale(new Vector2(scale, scale));
	}
		
	public static LogicalVector2 operator+(LogicalVector2 vec1 , LogicalVector2 vec2) 
	{
		return new LogicalVector2(vec1.x + vec2.x, vec1.y + vec2.y);
	}
	public static LogicalVector2 operator-(LogicalVector2 vec1 , LogicalVector2 vec2) 
	{
		return new LogicalVector2(vec1.x - vec2.x, vec1.y - vec2.y);
	}

	/// <summary>
	/// Only vector * float is defined, not float * vector.
	/// </summary>
	public static LogicalVector2 operator*(LogicalVector2 vec, float multiplier) 
	{
		return new LogicalVector2(vec.x * multiplier, vec.y * multiplier);
	}

}
