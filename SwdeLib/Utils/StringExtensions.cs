namespace SwdeLib.Utils {
	/// <summary>
	/// The reader calls trimStart() on the split fields as on a Java string: leading white space removed.
	/// </summary>
	public static class StringExtensions {
		public static string trimStart(this string value) {
			return StringUtil.trimStart(value);
		}
	}
}
