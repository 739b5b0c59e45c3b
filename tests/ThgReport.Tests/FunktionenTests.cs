// Tests der Hilfsfunktionen aus nsFunktionen.Funktionen.
using nsFunktionen;
using Xunit;

namespace ThgReport.Tests
{
	public class FunktionenTests
	{
		[Fact]
		public void OpsKodeUndDatumstext()
		{
			Assert.Equal("8-162.2", Funktionen.TransformOpsToFullKode("81622"));
			Assert.Equal("5-361.03", Funktionen.TransformOpsToFullKode("5-361.03"));
			Assert.Equal("18.12.2026 14:05:00", Funktionen.transformDateTimeStringToAussgabe("202612181405"));
		}
	}
}
