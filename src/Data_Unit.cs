using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Unit (units in play; rows come from "Data_Character" as Data_ReservableUnit)
// =============================================================================

public class Data_Unit : Data_Object
{
	public string MainModel;
	public string FacialSet;
	public float WatchRange;
	public bool IsBoss;
	public int Score;
	public Vector2 InputSize;
	public Vector2 InputCenter;
	public bool IsPickupDropObject;
	public bool IsHealthRegenerationEnabled;
	public float HealthRegenerationRate;

	public string XML_mainModel						{ set { MainModel = value; } }
	public string XML_facialSet						{ set { FacialSet = value; } }
	public float XML_watchRange						{ set { WatchRange = value; } }
	public bool XML_isBoss							{ set { IsBoss = value; } }
	public int XML_score							{ set { Score = value; } }
	public float XML_inputSizeX						{ set { InputSize.x = value; } }
	public float XML_inputSizeY						{ set { InputSize.y = value; } }
	public float XML_inputCenterX					{ set { InputCenter.x = value; } }
	public float XML_inputCenterY					{ set { InputCenter.y = value; } }
	public bool XML_isPickupDropObject				{ set { IsPickupDropObject = value; } }
	public bool XML_isHealthRegenerationEnabled		{ set { IsHealthRegenerationEnabled = value; } }
	public float XML_healthRegenerationRate			{ set { HealthRegenerationRate = value; } }
}
