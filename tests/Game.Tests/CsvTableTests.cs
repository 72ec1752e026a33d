/*
 * Checks that a CSV table is loaded only when its final row matches the table's contents. Two
 * small tables share the same data rows and differ only in that last row. Harness.Init writes both
 * tables into the resources before either is read.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>The tests' own tables, written into the test resources by Harness.Init.</summary>
static class TestTables
{
	/// <summary>
	/// A header row and two data rows, keyed by id.
	/// </summary>
	const string Rows = "id,name,value\n1,item_a,10\n2,item_b,20\n";
	public static readonly Dictionary<string, string> All = new Dictionary<string, string> {
		{ "TestGood", Rows + "c3192312767,,\n" },
		{ "TestBad", Rows + "00000000,,\n" },
	};
}

class GoodTable : CSVManager<GoodTable>
{
	protected override void initKey() { filePath = "TestGood"; keyDataId = "id"; }
}

class BadTable : CSVManager<BadTable>
{
	protected override void initKey() { filePath = "TestBad"; keyDataId = "id"; }
}

public class CsvTableTests
{
	[Fact]
	public void TableIsKeptOnlyWhenItsChecksumRowMatches()
	{
		Harness.Init();
		var good = GoodTable.sharedManager();
		// The final row is not counted as data, so only ids 1 and 2 remain.
		Assert.Equal(2, good.getDataNum());
		Assert.Equal(20, good.getDataInfo(2).intForKey("value", 0));
		// A mismatched final row leaves the table empty, so every lookup returns null.
		Assert.Equal(0, BadTable.sharedManager().getDataNum());
		Assert.Null(BadTable.sharedManager().getDataInfo(1));
	}
}
