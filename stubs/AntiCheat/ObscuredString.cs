// Stand-in for the CodeStage Anti-Cheat Toolkit's ObscuredString: wraps a plain string and
// converts to and from string. It hides nothing.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public sealed class ObscuredString
	{
		readonly string value;

		ObscuredString(string value) { this.value = value; }

		public static implicit operator ObscuredString(string value)
		{
			return value == null ? null : new ObscuredString(value);
		}

		public static implicit operator string(ObscuredString value)
		{
			return value == null ? null : value.value;
		}

		public override string ToString() { return value; }

		public override bool Equals(object obj)
		{
			var other = obj as ObscuredString;
			if (other != null) return value == other.value;
			var s = obj as string;
			return s != null && value == s;
		}

		public override int GetHashCode() { return value.GetHashCode(); }
	}
}

// The game imports this namespace but uses nothing from it; a namespace needs a type to exist.
namespace CodeStage.AntiCheat.Utils
{
	internal static class StandInPlaceholder { }
}
