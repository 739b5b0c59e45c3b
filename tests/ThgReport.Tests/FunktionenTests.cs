// Tests der Hilfsfunktionen aus nsFunktionen.Funktionen.
using nsFunktionen;
using Xunit;

namespace ThgReport.Tests
{
	public class FunktionenTests
	{
		/// <summary>
		/// A dash goes after the first digit and a dot after the fourth, so "81622" becomes
		/// "8-162.2". Formatted kodes stay as they are, "5361" gets no dot, and "536" is left
		/// unchanged.
		/// </summary>
		[Fact]
		public void OpsKodeUndDatumstext()
		{
			Assert.Equal("8-162.2", Funktionen.TransformOpsToFullKode("81622"));
			Assert.Equal("5-361.03", Funktionen.TransformOpsToFullKode("5-361.03"));
			// Seconds are appended as :00.
			Assert.Equal("18.12.2026 14:05:00", Funktionen.transformDateTimeStringToAussgabe("202612181405"));
			Assert.Equal("536", Funktionen.TransformOpsToFullKode("536"));
			Assert.Equal("5-361", Funktionen.TransformOpsToFullKode("5361"));
		}

		/// <summary>
		/// Reversed or invalid dates give 1 day and 0 years. ICD kodes are trimmed and dotted, and
		/// "*", "!", ".-" and a trailing dot are removed.
		/// </summary>
		[Fact]
		public void DatumsdifferenzenIcdKodeUndDateipfad()
		{
			Assert.Equal(10, Funktionen.GetDateDifferenz_Days("20260101", "20260111"));
			Assert.Equal(1, Funktionen.GetDateDifferenz_Days("20260111", "20260101"));
			Assert.Equal(1, Funktionen.GetDateDifferenz_Days("20261301", "20261311"));
			Assert.Equal(76, Funktionen.GetDateDifferenz_Years("19500412", "20260412"));
			Assert.Equal(0, Funktionen.GetDateDifferenz_Years("20260412", "19500412"));

			Assert.Equal("I25.13", Funktionen.TransformIcdKode(" I2513 "));
			Assert.Equal("E11.90", Funktionen.TransformIcdKode("E11.90*"));
			Assert.Equal("I10", Funktionen.TransformIcdKode("I10.-"));
			Assert.Equal("U69.00", Funktionen.TransformIcdKode("U69.00!"));
			Assert.Equal("I10", Funktionen.TransformIcdKode("I10."));

			// Only the file name is kept, placed under the new folder; an empty path stays empty.
			Assert.Equal("/neu/fall.csv", Funktionen.ChangeFilePath("/alt/daten/fall.csv", "/neu/"));
			Assert.Equal("", Funktionen.ChangeFilePath("", "/neu/"));
		}
	}
}
