using System.Globalization;

public class LocalizationPlugin
{
	/// <summary>
	/// 取得系統語系, 例如 zh-Hans-CN
	/// </summary>
	public static string GetSystemLanguage()
	{
		return CultureInfo.CurrentUICulture.Name;
	}
}
