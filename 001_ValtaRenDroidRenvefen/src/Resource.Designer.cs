#pragma warning disable 1591

[assembly: Android.Runtime.ResourceDesignerAttribute("ValtaRen.Droid.Renvefen.Resource", IsApplication=true)]

namespace ValtaRen.Droid.Renvefen
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
#pragma warning restore 1591
