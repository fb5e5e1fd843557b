/// <summary>
///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
/// </summary>
// このクラスは StronglyTypedResourceBuilder クラスが ResGen
// または Visual Studio のようなツールを使用して自動生成されました。
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class ResourceStrings
{

	private static global::System.Resources.ResourceManager resourceMan;

	/// <summary>
	/// While this is null, lookups fall back to the thread's CurrentUICulture.
	/// </summary>
	private static global::System.Globalization.CultureInfo resourceCulture;

	[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
	internal ResourceStrings()
	{
	}

	/// <summary>
	///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
	/// </summary>
	internal static global::System.Resources.ResourceManager GetResourceManager()
	{
		// Created on the first call and reused afterwards; the check has no lock, so two threads
		// calling at once could each create one.
		if ((resourceMan == null))
		{
			resourceMan = new global::System.Resources.ResourceManager("BelneDor.globalResource", typeof(ResourceStrings).Assembly);
		}
		return resourceMan;
	}

	/// <summary>
	///   すべての文字列リソースに対して使用するカルチャを返します。
	/// </summary>
	internal static global::System.Globalization.CultureInfo GetCulture()
	{
		// Returns null until SetCulture has been called.
		return resourceCulture;
	}

	/// <summary>
	///   厳密に型指定されたこのリソース クラスを使用して、すべての文字列リソースに対する
	///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
	/// </summary>
	internal static void SetCulture(global::System.Globalization.CultureInfo culture)
	{
		resourceCulture = culture;
	}
}
