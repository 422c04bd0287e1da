/// <summary>
/// What AudioManager plays; the Bgm values first, in the numbers that AudioManager.BgmNumber keeps.
/// </summary>
public enum Audio
{
	BgmOriginal = 0,
	BgmOde = 1,
	BgmHw = 2,
	BgmTitle,
	SeAllButton,
	SeLine,
	SeBestScore,
	SeDailyBest,
	SeDeath,
	NewSeGasaGasa,
	NewSeBigShadow1,
	NewSeBigShadow2
}
