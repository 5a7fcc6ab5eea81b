using System;
using System.Collections;
using no.fast.ds.search;
using Xunit;

namespace Tests
{
	public class ParserTests
	{
		private static IQueryResult Parse(string text)
		{
			return new TextResultParser().Parse(text.Replace('|', '\u001E'));
		}

		[Fact]
		public void SemicolonSeparatorPairsIntegerRangeValues()
		{
			IQueryResult result = Parse("#MTA SEP ;\n#NAV NAME sizes\n#NAV TYPE INTEGER\n#NAV MODI size\n#NAV NAMES small;large\n#NAV MODS [1;5];[6;10]\n#NAV CNTS 3;4\n####\n");
			INavigator sizes = result.GetNavigator("sizes");
			Assert.Equal("[1;5]", sizes.GetModifier("small").Value);
			Assert.Equal("[6;10]", sizes.GetModifier("large").Value);
			Assert.Equal(4, sizes.GetModifier("large").Count);
		}

		[Fact]
		public void MalformedAnswersAreRefused()
		{
			Assert.Throws<ParseException>(() => Parse("#QTF NAM Original query\n#QTF FOO bar\n"));
			ParseException counts = Assert.Throws<ParseException>(() => Parse("#NAV NAME n\n#NAV TYPE STRING\n#NAV NAMES a|b\n#NAV MODS a|b\n#NAV CNTS 1\n####\n"));
			Assert.Contains("too few counts", counts.InnerException.Message);
			string navigator = "#NAV NAME twice\n#NAV TYPE STRING\n#NAV NAMES a\n#NAV MODS a\n#NAV CNTS 1\n####\n";
			Assert.Throws<ParseException>(() => Parse(navigator + navigator));
			Assert.Equal("Unknown QRServer error Code: 12", Assert.Throws<SearchEngineException>(() => Parse("#ERC 12 failed\n#CNT 0\n")).Message);
		}
	}
}
