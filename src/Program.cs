/*
 * Scans the installed font families and reports each one where querying its styles or measuring
 * text throws an ArgumentException. Main walks the collection using one Graphics taken from a
 * small bitmap. RaisesException probes each family, and for a flagged family FontCharacteristics
 * reruns the same probes to print a row of style and fixed-width flags. The run ends with the
 * issue count and elapsed time, then waits for Enter.
 */
using System;
using System.Drawing;
using System.Linq;

namespace GraphicFontTest
{
	class Program
	{
		/// <summary>
		/// Measures at 12 points; a family counts as fixed-width only if every sample character is
		/// within 1e-7 of the width of "I". An exception from the Font constructor propagates to
		/// the caller.
		/// </summary>
		private static bool CheckIfFixed(Graphics graphics, FontFamily fontFamily)
		{
			char[] chars = new char[] { 'i', 'a', 'Z', '%', '#', 'a', 'B', 'l', 'm', ',', '.' };
			using (var f = new Font(fontFamily, 12))
			{
				var charWidth = graphics.MeasureString("I", f).Width;

				return chars.All(delegate (char c) {
					return Math.Abs(graphics.MeasureString(c.ToString(System.Globalization.CultureInfo.InvariantCulture), f).Width - (charWidth)) < 0.0000001;
				});
			}
		}
		/// <summary>
		/// Returns true on the first ArgumentException from the Regular, Strikeout or Italic
		/// queries or from CheckIfFixed; an exception from the Bold query is caught without
		/// flagging the family.
		/// </summary>
		private static bool RaisesException(Graphics graphics, FontFamily fontFamily)
		{
			{
				try
				{
					fontFamily.IsStyleAvailable(FontStyle.Bold);
				}
				catch (ArgumentException) { }
				
				try
				{
					fontFamily.IsStyleAvailable(FontStyle.Regular);
				}
				catch (ArgumentException)
				{ 
					return true; }
				
				try
				{
					fontFamily.IsStyleAvailable(FontStyle.Strikeout);
				}
				catch (ArgumentException) { return true; } 
				
				try
				{
					fontFamily.IsStyleAvailable(FontStyle.Italic);
				}
				catch (ArgumentException) { return true; }

				try
				{
					CheckIfFixed(graphics, fontFamily);
				}
				catch (ArgumentException) { return true; }
			}

			return false;
		}
		private static string FontCharacteristics(Graphics graphics, FontFamily fontFamily)
		{
			bool bold_flag = false;
			bool regular_flag = false;
			bool strikeout_flag = false;
			bool italic_flag = false;
			bool isfixed_flag = false;

			try
			{
				bold_flag = fontFamily.IsStyleAvailable(FontStyle.Bold);
			}
			catch (ArgumentException) { bold_flag = false; }
			try
			{
				regular_flag = fontFamily.IsStyleAvailable(FontStyle.Regular);
			}
			catch (ArgumentException) { regular_flag = false; }
			try
			{
				strikeout_flag = fontFamily.IsStyleAvailable(FontStyle.Strikeout);
			}
			catch (ArgumentException) { strikeout_flag = false; }
			try
			{
				italic_flag = fontFamily.IsStyleAvailable(FontStyle.Italic);
			}
			catch (ArgumentException) { italic_flag = false; }

			try
			{
				isfixed_flag = CheckIfFixed(graphics, fontFamily);
			}
			catch (ArgumentException) { isfixed_flag = false; }
			// Five booleans, each right-aligned in 5 columns, for example " True  True False  True
			// False".
			return string.Format("{0,5} {1,5} {2,5} {3,5} {4,5}",
				bold_flag, regular_flag, strikeout_flag, italic_flag, isfixed_flag);
		}
		static void Main(string[] args)
		{
			var collection = new System.Drawing.Text.InstalledFontCollection();
			var fontFamilies = collection.Families;
			// The bitmap only supplies a Graphics for measuring text; its pixels are never read.
			var img = new Bitmap(100, 100);
			int numIssues = 0;
			var time = DateTime.Now;
			using (var graphics = Graphics.FromImage(img))
			{
				// Any exception escaping the probes ends the scan early; it is printed, and the
				// count so far is still reported below.
				try
				{
					foreach (var fontFamily in fontFamilies)
					{
						if (RaisesException(graphics, fontFamily))
						{
							numIssues++;
							Console.WriteLine("{0,3} {1,30} {2} - Font's registration is incomplete or corrupted.",
								numIssues, fontFamily.Name, FontCharacteristics(graphics, fontFamily));
						}
					}
				}
				catch (Exception e)
				{
					Console.WriteLine(e);
				}

			}
			Console.WriteLine();
			Console.WriteLine("{0} Fonts have issues.", numIssues);

			{
				var span = DateTime.Now.Subtract(time);
				Console.WriteLine("Execution time: {0}", span);
			}
			
			Console.WriteLine();
			Console.Write("Press Enter to quit.  ");
			Console.ReadLine();
		}
	}
}
