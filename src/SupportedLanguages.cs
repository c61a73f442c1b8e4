/// <summary>
/// Declares twelve languages with explicit gapped values from 10 to 40, so the default value 0
/// matches no member.
/// </summary>
public enum SupportedLanguages
{
	English = 10,
	French = 14,
	German = 15,
	Italian = 21,
	Japanese = 22,
	Korean = 23,
	Polish = 27,
	Portuguese = 28,
	Russian = 30,
	Spanish = 34,
	Turkish = 37,
	ChineseSimplified = 40
}
