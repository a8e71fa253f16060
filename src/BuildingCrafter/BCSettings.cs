/*
 * Declares a serializable settings class that has no members.
 */
using System;
using UnityEngine;

namespace BuildingCrafter
{
	[Serializable]
	public class BCSettings
	{
	}
}
