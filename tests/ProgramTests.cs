/*
 * Runs the internal Program through reflection: its entry point with console input and output
 * swapped for in-memory ones, and its private static probes on a scratch Graphics with chosen font
 * families, checking the returned strings and booleans.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Xunit;

namespace GraphicFontTest.Tests
{
	public class ProgramTests
	{
		// Program is internal, so it is reached through its assembly.
		private static readonly Type program = Type.GetType("GraphicFontTest.Program, GraphicFontTest", true);

		/// <summary>
		/// Finds a non-public static method by name and passes it a Graphics over a 100 by 100
		/// bitmap plus the family; both are disposed once the call returns.
		/// </summary>
		private static object Call(string name, FontFamily fontFamily)
		{
			using (var img = new Bitmap(100, 100))
			using (var graphics = Graphics.FromImage(img))
			{
				var method = program.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
				return method.Invoke(null, new object[] { graphics, fontFamily });
			}
		}

		/// <summary>
		/// A disposed family yields the probes' error results checked below.
		/// </summary>
		private static FontFamily Disposed()
		{
			var fontFamily = new FontFamily("DejaVu Sans");
			fontFamily.Dispose();
			return fontFamily;
		}

		[Fact]
		public void ScanReportsCountAndTimeThenWaitsForEnter()
		{
			var output = new StringWriter();
			var oldIn = Console.In;
			var oldOut = Console.Out;
			// One newline answers the Enter prompt so the entry point returns instead of waiting.
			Console.SetIn(new StringReader(Environment.NewLine));
			Console.SetOut(output);
			try
			{
				program.Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
			}
			finally
			{
				// Restored in finally so later tests use the real console even if the run throws.
				Console.SetIn(oldIn);
				Console.SetOut(oldOut);
			}

			var text = output.ToString();
			Assert.StartsWith(Environment.NewLine + "0 Fonts have issues." + Environment.NewLine, text);
			Assert.Contains("Execution time: ", text);
			Assert.EndsWith("Press Enter to quit.  ", text);
		}

		[Fact]
		public void ProbesTellPitchFaultsAndCharacteristics()
		{
			Assert.True((bool)Call("CheckIfFixed", new FontFamily("DejaVu Sans Mono")));
			Assert.False((bool)Call("CheckIfFixed", new FontFamily("DejaVu Sans")));

			Assert.False((bool)Call("RaisesException", new FontFamily("DejaVu Sans")));
			Assert.True((bool)Call("RaisesException", Disposed()));

			Assert.Equal(" True  True  True  True  True", Call("FontCharacteristics", new FontFamily("DejaVu Sans Mono")));
			Assert.Equal(" True  True  True  True False", Call("FontCharacteristics", new FontFamily("DejaVu Sans")));
			Assert.Equal("False False False False False", Call("FontCharacteristics", Disposed()));
		}
	}
}
