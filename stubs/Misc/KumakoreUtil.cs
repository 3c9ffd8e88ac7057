// Stand-in for Kumakore's name check: 3 to 16 letters, digits, '_' or '-'.
namespace com.kumakore
{
	public static class KumakoreUtil
	{
		public static bool isName(string name)
		{
			if (name == null || name.Length < 3 || name.Length > 16) return false;
			foreach (char c in name)
				if (!char.IsLetterOrDigit(c) && c != '_' && c != '-') return false;
			return true;
		}
	}
}
