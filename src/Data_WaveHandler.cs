using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Wave Handler (row of "Data_WaveHandler")
// =============================================================================

public class Data_WaveHandler
{
	public int ID;
	public WaveHandlerType HandlerType;

	public string XML_u_id			{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_handlerType	{ set { HandlerType = (WaveHandlerType)Enum.Parse(typeof(WaveHandlerType), value); } }
}
