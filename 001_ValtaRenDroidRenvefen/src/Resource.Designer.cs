#pragma warning disable 1591

[assembly: Android.Runtime.ResourceDesignerAttribute("ValtaRen.Droid.Renvefen.Resource", IsApplication=true)]

namespace ValtaRen.Droid.Renvefen
{
	/// <summary>
	///  This class was automatically generated and should not be edited. If you update your Android SDK or tools, you may experience errors in this file. Simply delete this file and a new Resource.designer.cs file will be automatically generated in its place with the correct values.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public partial class Style
		{
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			  }

			private Style()
			{
			  }
		}
	}
}
#pragma warning restore 1591
