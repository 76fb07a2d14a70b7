/// <summary>
/// Sound names for animal characters. Each of eleven characters has a Hello and a RunAway entry,
/// and Alien has entries for jumping inside and outside. Every value is identical to its constant's
/// identifier, unlike the sfx_-prefixed names in the other sound name classes.
/// </summary>
public class TkSoundNameAnimal
{
	public const string Alien_JumpInside = "Alien_JumpInside";
	public const string Alien_JumpOutside = "Alien_JumpOutside";

	public const string Bing_Hello = "Bing_Hello";
	public const string Bing_RunAway = "Bing_RunAway";

	public const string Bip_Hello = "Bip_Hello";
	public const string Bip_RunAway = "Bip_RunAway";

	public const string Hoopa_Hello = "Hoopa_Hello";
	public const string Hoopa_RunAway = "Hoopa_RunAway";

	public const string Jeff_Hello = "Jeff_Hello";
	public const string Jeff_RunAway = "Jeff_RunAway";

	public const string Meimei_Hello = "Meimei_Hello";
	public const string Meimei_RunAway = "Meimei_RunAway";

	public const string Moo_Hello = "Moo_Hello";
	public const string Moo_RunAway = "Moo_RunAway";

	public const string Ollie_Hello = "Ollie_Hello";
	public const string Ollie_RunAway = "Ollie_RunAway";

	public const string Panda_Hello = "Panda_Hello";
	public const string Panda_RunAway = "Panda_RunAway";

	public const string Ritchy_Hello = "Ritchy_Hello";
	public const string Ritchy_RunAway = "Ritchy_RunAway";

	public const string Tao_Hello = "Tao_Hello";
	public const string Tao_RunAway = "Tao_RunAway";

	public const string Ziggy_Hello = "Ziggy_Hello";
	public const string Ziggy_RunAway = "Ziggy_RunAway";
}
