// the rewards spawned over the daily quest panel (Global.SpamItem3)
public class FlyingObjectControl3 : FlyingObjectControl
{
	protected override void Awake()
	{
		Global.SpamItem3 = this;
	}
}
