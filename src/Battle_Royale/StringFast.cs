using System.Text;

namespace Battle_Royale
{
	/// <summary>
	/// A reusable text buffer for labels that change every frame: S sets its content to the
	/// value and returns the buffer, ToString gives the text.
	/// </summary>
	public class StringFast
	{
		private readonly StringBuilder builder;

		public StringFast(int capacity)
		{
			builder = new StringBuilder(capacity);
		}

		public StringFast S(int value)
		{
			builder.Clear().Append(value);
			return this;
		}

		public StringFast S(string value)
		{
			builder.Clear().Append(value);
			return this;
		}

		public override string ToString()
		{
			return builder.ToString();
		}
	}
}
