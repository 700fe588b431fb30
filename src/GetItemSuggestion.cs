/// <summary>
/// Pairs a suggestion kind (ask friend, buy or get offer) with an item. When no item is passed, the
/// constructors create one with type 0 and amount 1, and category 2 unless a category is given.
/// </summary>
public class GetItemSuggestion
{
	public const int TYPE_ASK_FRIEND = 0;
    public const int TYPE_BUY = 1;
    public const int TYPE_GET_OFFER = 2;
    public int m_iSuggestionType;
    public CommonItem m_oItem;
    
    public GetItemSuggestion(int type)
    {
    	m_iSuggestionType = type;
    	m_oItem = new CommonItem(2, 0, 1);
    }
        
    public GetItemSuggestion(int type, int cat)
    {
    	m_iSuggestionType = type;
    	m_oItem = new CommonItem(cat, 0, 1);
    }
    
    public GetItemSuggestion(int type, CommonItem item)
    {
    	m_iSuggestionType = type;
    	m_oItem = item;
    }
}
