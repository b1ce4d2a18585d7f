/*
 * Tests Data against a twelve-record order set, covering the total count, inclusive page bounds
 * and bad or null bounds.
 */
using System;
using Anbar.Business;
using Xunit;

public class DataTests
{
    [Fact]
    public void TotalRecordCountsTheOrders() => Assert.Equal(12, new Data().TotalRecord());

    [Fact]
    public void ListGivesThePageBothEndsIncluded()
    {
        var rows = new Data().List("11", "20").Rows;
        // Bounds 11 and 20 over twelve records leave rows 11 and 12, so two rows.
        Assert.Equal(2, rows.Count);
        Assert.Equal("ERNSH", rows[0]["CustomerId"]);
        Assert.Equal(new DateTime(1996, 7, 18), rows[1]["OrderDate"]);
        Assert.Equal(12L, Convert.ToInt64(rows[1]["number"]));
    }

    [Fact]
    public void ListFailsOnABadBoundAndMatchesNoRowOnANullOne()
    {
        var data = new Data();
        Assert.Null(data.List("x", "20"));
        Assert.Contains("'x'", data.Message);
        // A null bound gives an empty table, while a non-numeric one gives null.
        Assert.Empty(data.List(null, "20").Rows);
    }
}
