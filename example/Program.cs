/*
 * Runs one of two commands: "session" stores two files' text under the session keys datos_conexion
 * and global and prints the XML the two get procedures return, while "list" prints ScrConfi rows
 * filtered and paged, then their count. ScrConfiPrompt drives one DataStoreProvider: cursor 0
 * fills the shared row buffer once per fetched row, cursor 1 fills the count buffer, and each
 * query calls dynParam before execute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Programs;
using GeneXus.Utils;

GxContext context = new GxContext();
DataStoreUtil.LoadDataStores( context );
if ( args.Length == 3 && args[0] == "session" )
{
	context.GetSession().Set( "datos_conexion", File.ReadAllText( args[1] ) );
	context.GetSession().Set( "global", File.ReadAllText( args[2] ) );
	Console.WriteLine( "datos_conexion: " + new get_sdt_datos_conexion().executeUdp().ToXml() );
	Console.WriteLine( "global: " + new get_sdtglobal( context ).executeUdp().ToXml() );
	return 0;
}
// Any first argument other than "list", including none, prints the usage and exits with 1.
if ( args.Length == 0 || args[0] != "list" )
{
	Console.Error.WriteLine( "usage: session DATOS_CONEXION_FILE GLOBAL_FILE | list [ScrConId ScrEspId ScrFunId [ScrCamCant ScrCamImpo [From To]]]" );
	return 1;
}
// Missing trailing arguments fall back to defaults (keys 0, filters empty, From 1, To 0), so "list
// 1 1" gives conId 1, espId 1, funId 0; a non-numeric value makes Parse throw.
string Arg( int i, string otherwise ) => args.Length > i ? args[i] : otherwise;
short conId = short.Parse( Arg( 1, "0" ) );
int espId = int.Parse( Arg( 2, "0" ) ), funId = int.Parse( Arg( 3, "0" ) );
string cantidad = Arg( 4, "" ), importe = Arg( 5, "" );
ScrConfiPrompt prompt = new ScrConfiPrompt( context );
Console.WriteLine( "ScrConId ScrEspId ScrFunId ScrCamCant ScrCamImpo" );
foreach ( string row in prompt.List( conId, espId, funId, cantidad, importe, int.Parse( Arg( 6, "1" ) ), int.Parse( Arg( 7, "0" ) ) ) )
	Console.WriteLine( row );
// Count takes the same bounds and filters but no paging, so it counts every matching row.
Console.WriteLine( "count: " + prompt.Count( conId, espId, funId, cantidad, importe ) );
context.CloseConnections();
return 0;

public class ScrConfiPrompt
{
	/// <summary>
	/// One-element arrays let the provider write each fetched row in place; by List's output order,
	/// index 6 is ScrConId, 5 ScrEspId, 4 ScrFunId, 2 ScrCamCant and 0 ScrCamImpo.
	/// </summary>
	readonly Object[] row = { new string[1], new bool[1], new string[1], new bool[1], new int[1], new int[1], new short[1] };
	readonly long[] count = new long[1];
	readonly DataStoreProvider provider;

	public ScrConfiPrompt( IGxContext context )
	{
		// Buffer index matches cursor number: row for cursor 0, the count for cursor 1.
		provider = new DataStoreProvider( context, new gx0240__default(), new Object[][] { row, new Object[] { count } } );
	}

	public List<string> List( short conId, int espId, int funId, string cantidad, string importe, int from, int to )
	{
		provider.dynParam( 0, new Object[] { cantidad, importe, "", "", conId, espId, funId } );
		// From and To appear twice because the parameter list names them twice; the order must
		// match the cursor's parameter definitions.
		provider.execute( 0, new Object[] { conId, espId, funId, Like( cantidad ), Like( importe ), from, to, from, to } );
		List<string> rows = new List<string>();
		// execute has already read the first row, so an empty result adds nothing; each row must
		// be formatted before readNext overwrites the buffer.
		for ( ; provider.getStatus( 0 ) != 101; provider.readNext( 0 ) )
			rows.Add( $"{((short[])row[6])[0]} {((int[])row[5])[0]} {((int[])row[4])[0]} {((string[])row[2])[0]} {((string[])row[0])[0]}" );
		provider.close( 0 );
		return rows;
	}

	public long Count( short conId, int espId, int funId, string cantidad, string importe )
	{
		provider.dynParam( 1, new Object[] { cantidad, importe, "", "", conId, espId, funId } );
		// execute reads the single result row into count[0], which close leaves untouched.
		provider.execute( 1, new Object[] { conId, espId, funId, Like( cantidad ), Like( importe ) } );
		provider.close( 1 );
		return count[0];
	}

	/// <summary>
	/// "Al  " becomes "Al%"; a blank filter becomes "%".
	/// </summary>
	static string Like( string filter ) => StringUtil.RTrim( filter ) + "%";
}
