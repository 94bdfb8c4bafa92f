// Stands in for FyberPlugin.FyberGameObject: the SDK's scene object; the stand-in's callbacks come from PluginRunner.
using UnityEngine;

namespace FyberPlugin
{
	public class FyberGameObject : MonoBehaviour
	{
	}
}
