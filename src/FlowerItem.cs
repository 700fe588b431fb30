/// <summary>
/// Item with a growth time, where timeToAdult is one third of that time. For example, 90 gives 30.
/// </summary>
public class FlowerItem : CommonItem
{
    public float time;
    public float timeToAdult;
    
    public FlowerItem(int cat_ = 0, int type_ = 0, int amount_ = 0, float time_ = 0)
    {
    	init(cat_, type_, amount_);
        time = time_;
        timeToAdult = time / 3;
    }
 }
