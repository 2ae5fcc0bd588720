// 컷씬 대사 코드로 현재 언어의 문자열을 얻는 인터페이스
public interface GarlicStringAdapterInterface
{
	/// <summary>
	/// Implemented by StringAdapterMain, which reads the game's stringFormat language file.
	/// </summary>
	string get_language(string code);
}
