using System;
using AssemblyCSharp.UVUtils;

namespace AssemblyCSharp
{
	/// <summary>A coin pack of the store; ID is the store SKU and Value the coins it credits.</summary>
	[Serializable]
	public class Product
	{
		public string ID;
		public string Name;
		public string Description;
		public string Price;
		public bool IsBestBuy;
		public int Value;
		public AtlasImagePosition Icon;
	}
}
