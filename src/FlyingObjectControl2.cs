// the resources spawned over the garden slots (Global.SpamItem2)
public class FlyingObjectControl2 : FlyingObjectControl
{
	protected override void Awake()
	{
		Global.SpamItem2 = this;
	}
}
