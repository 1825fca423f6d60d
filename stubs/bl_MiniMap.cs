// Stand-in for the minimap asset: the target it follows and the items it can hide, with no map drawn.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
	public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
	public void HideItem()
	{
		Console.WriteLine("Minimap: " + gameObject.name + " hidden");
	}
}
