/// <summary>
/// Serializable pair of ids linking a slot to a props entry.
/// </summary>
[System.Serializable]
public class PropsSettingData {
	public long slotId;
	public long propsId;
}
