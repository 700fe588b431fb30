// the pet species, as the pet type numbers of the server
public static class ConstantData
{
	public const int SPECIES_DOG = PetType.PET_DOG;
	public const int SPECIES_CAT = PetType.PET_CAT;
	public const int SPECIES_PENGUIN = PetType.PET_PENGUIN;
}
