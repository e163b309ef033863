/*
 * Returns the UI culture's name, except under the zh-Hans parent, where zh-CN, for example,
 * becomes zh-Hans-CN.
 */
using System.Globalization;

public class LocalizationPlugin
{
	/// <summary>
	/// 取得系統語系, 例如 zh-Hans-CN
	/// </summary>
	public static string GetSystemLanguage()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		return culture.Parent.Name == "zh-Hans" ? culture.Parent.Name + culture.Name.Substring(culture.Name.LastIndexOf('-')) : culture.Name;
	}
}
