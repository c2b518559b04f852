// Stand-in for the bl_MiniMap minimap asset, which no registry serves: it holds the target the minimap follows;
// nothing is drawn.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour {
	public GameObject m_Target;
}
