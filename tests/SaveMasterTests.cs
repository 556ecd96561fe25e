/*
 * Checks SaveMaster's round trip and its refusals. Each test makes a fresh master with Init(type,
 * format) and works on files in its own temporary folder. Saved objects must load back with their
 * values in every format. Missing, garbled, wrongly typed or disallowed files must load as null
 * instead of throwing, and a failed save must leave the earlier file readable.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace BattleRoyale.Tests
{
	[Serializable]
	public class SaveSample
	{
		public int level;
		public string nick;
		public float[] scores;
	}

	[Serializable]
	public class OtherSample
	{
		public int value;
	}

	/// <summary>Writes a file whose data names a delegate type, as a crafted save would.</summary>
	internal class RenameToDelegate : System.Runtime.Serialization.SerializationBinder
	{
		/// <summary>
		/// Every written type is named as System.Action, whatever it really is.
		/// </summary>
		public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
		{
			assemblyName = typeof(Action).Assembly.FullName;
			typeName = typeof(Action).FullName;
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			// Returning null leaves reading to the formatter's own type resolution; this binder is
			// only used for writing.
			return null;
		}
	}

	public class SaveMasterTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own folder, which
		/// Dispose removes along with its contents.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N"));

		public SaveMasterTests()
		{
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		private SaveMaster Master(Type type, SaveFormat format)
		{
			SaveMaster master = new SaveMaster();
			// Init must come before Save or Load; it fixes the format and the type expected on
			// load.
			master.Init(type, format);
			return master;
		}

		[Theory]
		[InlineData(SaveFormat.Binary)]
		[InlineData(SaveFormat.XML)]
		[InlineData(SaveFormat.JSON)]
		public void SavedObjectLoadsBackWithItsValues(SaveFormat format)
		{
			SaveMaster master = Master(typeof(SaveSample), format);
			string file = Path.Combine(dir, "profile.save");
			master.Save(file, new SaveSample { level = 7, nick = "Hawk", scores = new[] { 1.5f, 2f } });

			SaveSample loaded = (SaveSample)master.Load(file);

			Assert.Equal(7, loaded.level);
			Assert.Equal("Hawk", loaded.nick);
			Assert.Equal(new[] { 1.5f, 2f }, loaded.scores);
		}

		[Theory]
		[InlineData(SaveFormat.Binary)]
		[InlineData(SaveFormat.XML)]
		[InlineData(SaveFormat.JSON)]
		public void MissingOrGarbledFileLoadsAsNull(SaveFormat format)
		{
			SaveMaster master = Master(typeof(SaveSample), format);
			string garbled = Path.Combine(dir, "garbled.save");
			File.WriteAllText(garbled, "<<not a save>>");

			Assert.Null(master.Load(Path.Combine(dir, "missing.save")));
			Assert.Null(master.Load(garbled));
		}

		[Theory]
		[InlineData(SaveFormat.Binary)]
		[InlineData(SaveFormat.XML)]
		public void SaveThatFailsKeepsThePreviousSave(SaveFormat format)
		{
			SaveMaster master = Master(typeof(SaveSample), format);
			string file = Path.Combine(dir, "profile.save");
			master.Save(file, new SaveSample { level = 7 });

			// Saving a MemoryStream in place of a SaveSample is expected to fail, and the file
			// must still load with level 7 from the first save.
			master.Save(file, new MemoryStream());

			Assert.Equal(7, ((SaveSample)master.Load(file)).level);
		}

		[Fact]
		public void FileOfAnotherTypeLoadsAsNull()
		{
			string file = Path.Combine(dir, "other.save");
			// The file is written as OtherSample, so a master initialized for SaveSample must
			// reject it.
			Master(typeof(OtherSample), SaveFormat.Binary).Save(file, new OtherSample { value = 3 });

			Assert.Null(Master(typeof(SaveSample), SaveFormat.Binary).Load(file));
		}

		[Fact]
		public void BinderRefusesForeignAndCoreLibraryTypesAndDelegates()
		{
			SaveMaster master = Master(typeof(SaveSample), SaveFormat.Binary);
			string foreign = Path.Combine(dir, "foreign.save");
			string callback = Path.Combine(dir, "delegate.save");
			string core = Path.Combine(dir, "core.save");
#pragma warning disable SYSLIB0011
			// The three files are written directly with BinaryFormatter rather than through
			// SaveMaster. They hold a Uri from outside the core library, a stream renamed to a
			// delegate type, and a StringBuilder from the core library itself.
			using (FileStream stream = File.Create(foreign))
			{
				new BinaryFormatter().Serialize(stream, new Uri("http://localhost/"));
			}
			using (FileStream stream = File.Create(callback))
			{
				new BinaryFormatter { Binder = new RenameToDelegate() }.Serialize(stream, new OtherSample());
			}
			using (FileStream stream = File.Create(core))
			{
				new BinaryFormatter().Serialize(stream, new System.Text.StringBuilder("core"));
			}
#pragma warning restore SYSLIB0011

			TextWriter error = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try
			{
				Assert.Null(master.Load(foreign));
				Assert.Null(master.Load(callback));
				Assert.Null(master.Load(core));
			}
			finally
			{
				Console.SetError(error);
			}
			// Each refusal writes the message once to the error stream, so splitting on it gives
			// four pieces, meaning three occurrences.
			Assert.Equal(3, log.ToString().Split("Type not allowed in save data").Length - 1);
		}

		[Fact]
		public void UnknownFormatThrows()
		{
			// The unknown format value is rejected in Init, which Master calls.
			Assert.Throws<NotImplementedException>(() => Master(typeof(SaveSample), (SaveFormat)99));
		}
	}
}
