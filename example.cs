/*
 * Prints the total record count from Data, then either each row of the page bounded by the two
 * command-line arguments or Data's message when List returns null.
 */
#:project src/Anbar.Business.csproj
using System.Data;
using Anbar.Business;

var data = new Data();
Console.WriteLine(data.TotalRecord());
var page = data.List(args[0], args[1]);
if (page == null)
    Console.WriteLine(data.Message);
else
    foreach (DataRow row in page.Rows)
        Console.WriteLine(string.Join(" ", row.ItemArray));
