namespace idol
{
	namespace Const
	{
		/// <summary>
		/// How the asset bundles of an idol's card and cut-in are named: folder and prefix, then the
		/// idol id padded to ID_DIGITS digits, as the icon sprites are.
		/// </summary>
		public static class ResourceConst
		{
			public	const	string	CARD_PATH	= "card/card_";
			public	const	string	CUT_PATH	= "cut/cut_";
			public	const	string	EXTENSION	= ".assetbundle";
			public	const	int		ID_DIGITS	= 8;
		}
	}
}
