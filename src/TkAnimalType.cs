/// <summary>
/// Animal types as distinct powers of two, so values can be combined bitwise; None is 0.
/// </summary>
public enum TkAnimalType
{
	None = 0,
	Animal_Bear = 1,
	Animal_Cat = 2,
	Animal_Cow = 4,
	Animal_Dog = 8,
	Animal_Elephant = 16,
	Animal_Hippo = 32,
	Animal_Mole = 64,
	Animal_Monkey = 128,
	Animal_Pig = 256,
	Animal_Raccon = 512,
	Animal_Alien = 1024
}
