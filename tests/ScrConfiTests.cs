/*
 * Checks ScrConfiPrompt against four rows in an in-memory SQLite database built from the
 * ScrConfi.sql schema. The cases cover the lower key bounds, prefix filters whose trailing spaces
 * are trimmed, a From and To window, and Count using the same filters.
 */
using System;
using System.IO;
using GeneXus.Application;
using Microsoft.Data.Sqlite;
using Xunit;

public class ScrConfiTests
{
	static ScrConfiPrompt Prompt()
	{
		// An in-memory database lives only on this one connection, so the schema and rows must be
		// created through the same context that the prompt uses.
		GxContext context = new GxContext { ConnectionString = "Data Source=:memory:" };
		SqliteCommand command = context.Connection.CreateCommand();
		command.CommandText = File.ReadAllText( Path.Combine( AppContext.BaseDirectory, "ScrConfi.sql" ) )
			+ "INSERT INTO ScrConfi VALUES (2,1,1,'Alba','Norte'),(1,2,3,'Alto','Sur'),(1,1,5,'Bajo','Norte'),(1,1,2,'Alto',NULL);";
		command.ExecuteNonQuery();
		return new ScrConfiPrompt( context );
	}

	[Fact]
	public void ListAppliesBoundsFiltersAndPagesInKeyOrder()
	{
		ScrConfiPrompt prompt = Prompt();
		// The NULL ScrCamImpo prints as an empty string, which leaves the trailing space in "1 1 2
		// Alto ".
		Assert.Equal( new[] { "1 1 2 Alto ", "1 1 5 Bajo Norte", "1 2 3 Alto Sur" }, prompt.List( 1, 1, 2, "", "", 1, 0 ) );
		Assert.Equal( new[] { "1 1 2 Alto ", "1 2 3 Alto Sur", "2 1 1 Alba Norte" }, prompt.List( 0, 0, 0, "Al  ", "  ", 1, 0 ) );
		// Rows 2 to 3 of the key order; in the next case To 0 leaves the window open from row 3
		// on.
		Assert.Equal( new[] { "1 1 5 Bajo Norte", "1 2 3 Alto Sur" }, prompt.List( 0, 0, 0, "", "", 2, 3 ) );
		Assert.Equal( new[] { "1 2 3 Alto Sur", "2 1 1 Alba Norte" }, prompt.List( 0, 0, 0, "", "", 3, 0 ) );
	}

	[Fact]
	public void CountMatchesTheFilteredRows()
	{
		ScrConfiPrompt prompt = Prompt();
		Assert.Equal( 3, prompt.Count( 0, 0, 0, "Al  ", "  " ) );
		Assert.Equal( 1, prompt.Count( 1, 1, 2, "", "Nor" ) );
	}
}
