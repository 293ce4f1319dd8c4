/*
 * Exposes two fixed prefix strings through internal read-only static properties, one for level
 * keys and one for level scene names.
 */
using UnityEngine;

namespace Briveno
{
	internal static class SharedResources
	{
		internal static string LevelKeyPrefix
		{
			get { return "LevelKey";}
		}
		internal static string LevelScenePrefix
		{
			get { return "Level";}
		}
	}
}
