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
			Assert.Equal("Unknown QRServer error Code: 12", Assert.Throws<SearchEngineException>(() => Parse("#CNT 0\n#ERC 12\n")).Message);
			Assert.Equal("index down Code: 13", Assert.Throws<SearchEngineException>(() => Parse("$ERC 13\n#ERT index down\n")).Message);
		}

		private static object[] ToArray(IEnumerator items)
		{
			ArrayList list = new ArrayList();
			while (items.MoveNext())
				list.Add(items.Current);
			return list.ToArray();
		}

		[Fact]
		public void ClusterNamesTypesAndPathsReachTheNodes()
		{
			ICluster cluster = Parse("#CLU NID C\n#CLU CNT 3\n####\n#CLU NID C 0\n#CLU LAB sport\n#CLU CNT 2\n#CLU MEM 0|1|\n####\n"
				+ "#CLU NID C 0.0\n#CLU LAB football\n#CLU CNT 1\n#CLU MEM 1\n####\n#CLU NID C 1\n#CLU LAB science\n#CLU CNT 1\n#CLU MEM 2\n####\n").Cluster;
			Assert.Equal(new object[] { "sport", "science" }, ToArray(cluster.NodeNames("C")));
			Assert.Equal(new object[] { "C" }, ToArray(cluster.ClusterNodeTypes()));
			Assert.Equal("football", cluster.GetNodeByPath(new[] { "sport", "football" }.GetEnumerator()).Name);
			Assert.Null(cluster.GetNodeByPath(new[] { "tennis", "football" }.GetEnumerator()));
		}

		[Fact]
		public void MissingModsAndTransformationsGiveEmptyValues()
		{
			IQueryResult result = Parse("#NAV NAME n\n#NAV TYPE STRING\n#NAV NAMES a|b|c\n#NAV MODS x|y\n#NAV CNTS 1|2|3\n####\n");
			Assert.Equal("", result.GetNavigator("n").GetModifier("c").Value);
			Assert.Equal(new object[] { "n" }, ToArray(new QueryResult.Iterator((QueryResult)result)));
			Assert.Null(result.GetQueryTransformations(false).SubmittedQuery);
		}

		[Fact]
		public void SplitSkipsEmptyPiecesAndHonoursMax()
		{
			Assert.Equal(new[] { "a", "b" }, ParseUtils.Split("a::b::", "::"));
			Assert.Equal(new[] { "a", "b c" }, ParseUtils.Split(" a  b c", 2));
		}
	}
}
