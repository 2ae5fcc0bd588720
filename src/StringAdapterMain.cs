// 본 게임의 언어 파일(stringFormat)에서 컷씬 대사를 얻음
public class StringAdapterMain : GarlicStringAdapterInterface
{
	/// <summary>
	/// Passes the code straight through; a missing code behaves as stringFormat does.
	/// </summary>
	public string get_language(string code)
	{
		return stringFormat.get_language(code);
	}
}
