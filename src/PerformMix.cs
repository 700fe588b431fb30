// A pending rope mix between two pots: from the pot picked on the shelf to this slot, with the rope type.
public class PerformMix
{
	public int from;
	public int to;
	public int type;
}
