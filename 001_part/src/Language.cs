/// <summary>
/// Interface languages, in the order of StringID.ADMIN_LANG_EN..ADMIN_LANG_CHI; the value is what
/// PlayerPrefs "Language" keeps.
/// </summary>
public enum Language
{
	En,
	Fr,
	It,
	Ge,
	Sp,
	Br,
	Kor,
	Jpn,
	Rus,
	CHI,
}
