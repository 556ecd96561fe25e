// Stand-in for the Anti-Cheat Toolkit's obscured types: ObscuredInt and ObscuredBool hold the plain value.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	// The value is a public field so that JsonUtility, BinaryFormatter and XmlSerializer all keep it.
	[Serializable]
	public struct ObscuredInt
	{
		public int value;

		public ObscuredInt(int value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt obscured)
		{
			return obscured.value;
		}

		public static ObscuredInt operator ++(ObscuredInt obscured)
		{
			return new ObscuredInt(obscured.value + 1);
		}

		public static ObscuredInt operator --(ObscuredInt obscured)
		{
			return new ObscuredInt(obscured.value - 1);
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	[Serializable]
	public struct ObscuredBool
	{
		public bool value;

		public ObscuredBool(bool value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredBool(bool value)
		{
			return new ObscuredBool(value);
		}

		public static implicit operator bool(ObscuredBool obscured)
		{
			return obscured.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
