/// <summary>
/// Quality levels: iOS values are 0 to 4 and Android values 5 to 7.
/// </summary>
public enum QualityLevels
{
	iOSDefault = 0,
	iOSBad = 1,
	iOSLow = 2,
	iOSMiddle = 3,
	iOSHigh = 4,
	AndroidLow = 5,
	AndroidMiddle = 6,
	AndroidHigh = 7
}
