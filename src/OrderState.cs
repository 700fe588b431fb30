// The order board's modes as the other order screens name them.
public static class OrderState
{
	// the board shows the customers' bag orders (the cat order button is shown only then)
	public const OrderManager.Mode SHOW_ALL = OrderManager.Mode.Bag;
}
