/*
 * Two components holding inspector-set fields: a download type and three atlases.
 */
using UnityEngine;

public class ABDownloadType : MonoBehaviour
{
	public ABDownloadTypes type;
}

public class AtlasList : MonoBehaviour {
	public UIAtlas icon_general;
	public UIAtlas icon_item_01;
	public UIAtlas icon_goal;
}
