using UnityEngine;

/// <summary>
/// Placed in a page's contents where a player avatar should stand: which avatar and which
/// equipment and clothes it wears, and the widget it draws with.
/// </summary>
public class PlayerAvatarSetting : MonoBehaviour
{
	public int avatarId;
	public bool isSchoolUniform;
	public int batId;
	public int gloveId;
	public int spikeId;
	public int uniformId;
	public int faceId;
	public int capId;
	public int emblemId;
	public int beltId;
	public UIWidget targetWidget;
}
