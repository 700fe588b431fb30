public static class PetHandlerScript
{
	// MsgPet.Type of each kind of pet
	public enum PetTypeInfo
	{
		Pet = 0,
		Cat = 1,
		Pinguin = 2
	}
}
