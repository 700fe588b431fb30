// an event the HUD shows an icon for (UIEventIcon): its id, when it ends, the level it opens at
public class EventInfo
{
	public string eventname = string.Empty;
	public long endTime;
	public int requireLevel;
}
