/*
 * Axis-aligned rectangle in logical coordinates held as two corners. Its factories place a skill's
 * area in front of an object, measured along the given facing direction.
 */
using UnityEngine;
public struct LogicalRect{
	public LogicalVector2 LeftTop;
	public LogicalVector2 RightBottom;
	public LogicalRect(LogicalVector2 leftTop, LogicalVector2 rightBottom){
		LeftTop		= leftTop;
		RightBottom = rightBottom;
	}
	
	public LogicalRect(float left, float top, float right, float bottom){
		LeftTop 	= new LogicalVector2(left, top);
		RightBottom = new LogicalVector2(right, bottom);
	}
	
	/// <summary>
	/// Margin and width are offsets along the facing direction, and the height is centred on the
	/// object's y. Margin 10, width 50, height 40 spans 10 to 60 ahead of it and y from -20 to +20.
	/// </summary>
	public static LogicalRect CreateSkillRectArea (LogicComponent lc, ObjectDirection direction, float margin, float width, float height)
	{
		// 생산자는 방향성과 관계 없이 Margin, Width, Height를 지정한다.
		LogicalVector2 newLeftTop		= lc.CalcRelativePositon(direction, new LogicalVector2(margin, 0));
		LogicalVector2 newRightBottom	= lc.CalcRelativePositon(direction, new LogicalVector2(margin + width, 0));
				
		newLeftTop.y 		-= (height/2.0f);
		newRightBottom.y 	+= (height/2.0f);
		
		return new LogicalRect(newLeftTop, newRightBottom);
	}
	
	/// <summary>
	/// yMargin shifts the band vertically: height 40 with yMargin 15 gives y from -5 to +35
	/// relative to the object.
	/// </summary>
	public static LogicalRect CreateSkillRectArea (LogicComponent lc, ObjectDirection direction, float xMargin, float yMargin, float width, float height)
	{
		// 생산자는 방향성과 관계 없이 Margin, Width, Height를 지정한다.
		LogicalVector2 newLeftTop		= lc.CalcRelativePositon(direction, new LogicalVector2(xMargin, 0));
		LogicalVector2 newRightBottom	= lc.CalcRelativePositon(direction, new LogicalVector2(xMargin + width, 0));
		
		newLeftTop.y 		+= (-(height/2.0f) + yMargin);
		newRightBottom.y 	+= ( (height/2.0f) + yMargin);
		
		return new LogicalRect(newLeftTop, newRightBottom);
	}
}
